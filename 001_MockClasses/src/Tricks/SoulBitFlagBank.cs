/*
 * Exposes four 64-bit flag banks through IBitFlagBank, with each get and set going straight to the
 * matching property of the Sytavan's soul manager, so nothing is cached here.
 */
using RennoVex;
using RennoVex.Internal.SytavanSoul;

namespace Tricks
{
    public class SoulBitFlagBank : IBitFlagBank
    {
        readonly SoulManager m_soulManager;

        public SoulBitFlagBank(Sytavan sphero)
        {
			// The cast throws if the soul manager is of another type.
			m_soulManager = (SoulManager)sphero.SoulManager;
        }

        public ulong Bank1
        {
            get { return m_soulManager.SuperSecretFlagsBank1; }
            set { m_soulManager.SuperSecretFlagsBank1 = value; }
        }

        public ulong Bank2
        {
            get { return m_soulManager.SuperSecretFlagsBank2; }
            set { m_soulManager.SuperSecretFlagsBank2 = value; }
        }

        public ulong Bank3
        {
            get { return m_soulManager.SuperSecretFlagsBank3; }
            set { m_soulManager.SuperSecretFlagsBank3 = value; }
        }

        public ulong Bank4
        {
            get { return m_soulManager.SuperSecretFlagsBank4; }
            set { m_soulManager.SuperSecretFlagsBank4 = value; }
        }
    }
}
