namespace RennoVex.Internal.SytavanSoul
{
    /// <summary>
    /// The outcome of a consumable purchase or use: the consumable's id and how many remain.
    /// </summary>
    public class ConsumableStatus
    {
        public ConsumableStatus(bool success, byte id, byte count)
        {
            Success = success;
            Id = id;
            Count = count;
        }

        public bool Success { get; private set; }

        public byte Id { get; private set; }

        public byte Count { get; private set; }
    }
}
