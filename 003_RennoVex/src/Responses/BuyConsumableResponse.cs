using RennoVex.Utils;

namespace RennoVex.Responses
{
    /// <summary>
    /// Buy consumable response.
    /// </summary>
    public class BuyConsumableResponse : Response
    {
        /// <summary>
        /// The type of consumale id
        /// </summary>
        /// 
        public byte Id { get; private set; }

        public uint CoresRemaining { get; private set; }

        public byte Quantity { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RennoVex.Responses.BuyConsumableResponse"/> class.
        /// </summary>
        /// <param name="robot">Robot.</param>
        /// <param name="code">Code.</param>
        /// <param name="seqNum">Seq number.</param>
        /// <param name="data">Data.</param>
        /// <param name="cmd">Command.</param>
        public BuyConsumableResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {        
            
            // The ID comes from the command that was sent, so it is set even when the response
            // fails. cmd must have at least one data byte.
            Id = cmd.Data[ 0 ];
            // Payload is 5 bytes: the quantity in byte 0, then the remaining cores as a UInt32
            // starting at byte 1. On any other length both stay 0.
            if(IsOK && data.Length == 5)
            {
                Quantity = data[ 0 ];
                CoresRemaining = BitUtils.ToUInt32(data,1);
            }
            else
            {
                DLog.Error( string.Format( "BuyConsumableResponse: invalid format {0}", System.BitConverter.ToString( data ) ) );
            }
        }
    }
}
