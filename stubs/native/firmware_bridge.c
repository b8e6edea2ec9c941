/* Stand-in for the phone's native firmware-update plug-in "firmware_bridge": it only keeps the
   callbacks the game registers; the editor firmware bridge answers on this machine. */
typedef void (*callback_t)(void);

static callback_t notification_callback, progress_callback, error_callback;

void _RegisterFirmwareBridgeNotificationCallback(callback_t callback) { notification_callback = callback; }
void _RegisterFirmwareBridgeProgressCallback(callback_t callback) { progress_callback = callback; }
void _RegisterFirmwareBridgeErrorCallback(callback_t callback) { error_callback = callback; }
