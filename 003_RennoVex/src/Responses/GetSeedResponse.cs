/*
 * Reads a four-byte seed, whatever the code, and derives Password from it by one linear
 * congruential step modulo 714025; a wrong length or an out-of-range seed only logs, leaving
 * Password 0.
 */
using RennoVex.Utils;
using UnityEngine;

namespace RennoVex.Responses
{
    public class GetSeedResponse : Response
    {
        #region Fields

        public readonly uint TheSeed;
        public readonly uint Password;

        #endregion Fields

        #region Constructors

        public GetSeedResponse(Robot robot, ResponseCode code, byte seqNum, byte[] data, DeviceMessage cmd)
            : base(robot, code, seqNum, data, cmd)
        {
            if (data.Length == 4)
            {
                var index = 0;
                TheSeed = BitUtils.ConvertTo32Bit(data, ref index, 4, false);

                // Seeds at or above the modulus are rejected before ComputePassword runs.
                if (TheSeed < 714025u)
                {
                    Password = ComputePassword(TheSeed);

                    DLog.Info(string.Format("{0} seed received", robot));
                }
                else
                {
                    DLog.Error("The Seed Value is Out of Range");
                }

            }
            else
            {
                DLog.Error("The Seed Length in Incorrect");
            }
        }

        #endregion Constructors

        #region Methods

        internal uint ComputePassword(uint seed)
        {
            var num = seed % 714025u;
            // Because num is below 714025, the product stays under 2^32 and the uint cannot
            // overflow; seed 1 gives 1366 + 150889 = 152255.
            num = (1366u * num + 150889u) % 714025u;
            return num;
        }

        #endregion Methods
    }
}
