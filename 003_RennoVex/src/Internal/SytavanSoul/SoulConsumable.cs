using RennoVex.Internal.Macros;

namespace RennoVex.Internal.SytavanSoul
{
    /// <summary>
    /// One kind of consumable trick in the soul: how many the robot holds, what one costs in
    /// cores, and the macro slot its macro runs from. The id doubles as its ConsumableType.
    /// </summary>
    public class SoulConsumable
    {
        public enum ConsumableType
        {
            RainbowDrive = 0,
            FlipTrick = 1,
            Jump = 2,
            Emergency = 3,
            /// <summary>
            /// The game's name for the rainbow drive consumable.
            /// </summary>
            DefaultDriveAddon = RainbowDrive
        }

        private Macro _macro;

        public SoulConsumable(byte id, byte availableCount, ushort cost, byte macroId)
        {
            Id = id;
            AvailableCount = availableCount;
            Cost = cost;
            MacroId = macroId;
        }

        public byte Id { get; private set; }

        public byte AvailableCount { get; set; }

        public ushort Cost { get; private set; }

        public byte MacroId { get; private set; }

        public ConsumableType Type
        {
            get { return (ConsumableType)Id; }
        }

        public Macro Macro
        {
            get
            {
                if (_macro == null)
                {
                    _macro = ConsumableMacroFactory.CreateMacroForCosumable(Type);
                }
                return _macro;
            }
        }

        public override string ToString()
        {
            return string.Format("[SoulConsumable: Id={0}, Type={1}, AvailableCount={2}, Cost={3}, MacroId={4}]", Id, Type, AvailableCount, Cost, MacroId);
        }
    }
}
