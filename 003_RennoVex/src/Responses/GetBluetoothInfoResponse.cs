/*
 * Splits an OK Bluetooth info reply into name, UUID and color beacon by character offsets from the
 * end of the decoded text; any other code sets placeholder values.
 */
using System.Text;

namespace RennoVex.Responses
{
    /// <summary>
    /// Response from GetBluetoothInfo API
    /// </summary>
    public class GetBluetoothInfoResponse : Response
    {
        public GetBluetoothInfoResponse(Robot sytavan, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd = null)
            : base(sytavan, code, seqNum, data, cmd)
        {
            if (code != ResponseCode.Ok)
            {
                Name = "Unknown";
                Uuid = "Unknown";
                ColorBeacon = "RRR";
            }
            else
            {
                // Replace null characters with spaces
                for (int i = 0; i < data.Length; ++i)
                {
                    if (data[i] != 0)
                        continue;
                    // Writing spaces into the caller's array lets Trim strip zero padding from the
                    // name and UUID.
                    data[i] = 32;
                }

                var str = Encoding.UTF8.GetString(data, 0, data.Length);
                // The last 16 characters hold the UUID's 12 plus four more that neither field
                // reads; a 30-character string gives a name from 0–13 and a UUID from 14–25.
                int uuidOffset = str.Length - 16;

                this.Name = str.Substring(0, uuidOffset).Trim();
                this.Uuid = str.Substring(uuidOffset, 12).Trim();
                this.Uuid = this.Uuid.ToUpper();

                if (this.Name.StartsWith("Sytavan-"))
                {
                    this.ColorBeacon = str.Substring(7, 3);
                }
                else
                {
                    this.ColorBeacon = str.Substring(str.Length - 3, 3);
                }
            }
        }

        public string Name { get; private set; }

        public string Uuid { get; private set; }

        public string ColorBeacon { get; private set; }
    }
}
