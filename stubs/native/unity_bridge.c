/* Stand-in for the phone's native Bluetooth plug-in "unity_bridge": there is no radio here, so it
   only keeps the callbacks the game registers. On this machine the robot is the SDK's mock, whose
   packets reach the game through the editor platform classes, not through these callbacks. */
typedef void (*callback_t)(void);

static callback_t notification_callback, response_callback, async_callback, signal_callback, bluetooth_callback;

void _RegisterNotificationCallback(callback_t callback) { notification_callback = callback; }
void _RegisterResponseCallback(callback_t callback) { response_callback = callback; }
void _RegisterAsyncMessageCallback(callback_t callback) { async_callback = callback; }
void _RegisterSignalStrengthCallback(callback_t callback) { signal_callback = callback; }
void _RegisterBluetoothStateCallback(callback_t callback) { bluetooth_callback = callback; }
