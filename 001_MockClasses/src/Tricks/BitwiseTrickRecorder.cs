using RennoVex.Internal.Control;

namespace Tricks
{
    /// <summary>
    /// Records each unlocked trick as one bit in the soul's flag banks, so the unlock lives on the
    /// robot's soul. Bit location n is bit n % 64 of bank n / 64 + 1 (0-63 in Bank1, 64-127 in
    /// Bank2, ...).
    /// </summary>
    public class BitwiseTrickRecorder : ITrickRecorder
    {
        const int kBitsPerBank = 64;

        readonly ISoulControl m_soulControl;

        public BitwiseTrickRecorder(ISoulControl soulControl)
        {
            m_soulControl = soulControl;
        }

        public bool HasUnlocked(Trick trick)
        {
            return (GetBank(trick.RecorderBitLocation / kBitsPerBank) & Mask(trick)) != 0;
        }

        public void RecordAsPurchased(Trick trick)
        {
            int bank = trick.RecorderBitLocation / kBitsPerBank;
            ulong flags = GetBank(bank);
            // Only a missing bit is written, so an unlock already on the soul sends nothing.
            if ((flags & Mask(trick)) == 0)
            {
                SetBank(bank, flags | Mask(trick));
            }
        }

        static ulong Mask(Trick trick)
        {
            return 1UL << (trick.RecorderBitLocation % kBitsPerBank);
        }

        ulong GetBank(int bank)
        {
            switch (bank)
            {
                case 0: return m_soulControl.SuperSecretFlagsBank1;
                case 1: return m_soulControl.SuperSecretFlagsBank2;
                case 2: return m_soulControl.SuperSecretFlagsBank3;
                default: return m_soulControl.SuperSecretFlagsBank4;
            }
        }

        void SetBank(int bank, ulong flags)
        {
            switch (bank)
            {
                case 0: m_soulControl.SuperSecretFlagsBank1 = flags; break;
                case 1: m_soulControl.SuperSecretFlagsBank2 = flags; break;
                case 2: m_soulControl.SuperSecretFlagsBank3 = flags; break;
                default: m_soulControl.SuperSecretFlagsBank4 = flags; break;
            }
        }
    }
}
