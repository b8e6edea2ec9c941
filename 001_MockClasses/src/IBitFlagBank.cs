/// <summary>
/// Four 64-bit banks of flags (256 flags in all), read and written a whole bank at a time.
/// </summary>
public interface IBitFlagBank
{
    ulong Bank1 { get; set; }

    ulong Bank2 { get; set; }

    ulong Bank3 { get; set; }

    ulong Bank4 { get; set; }
}
