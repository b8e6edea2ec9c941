/// <summary>
/// In memory bit flag bank.  
/// Keeps 256 flags in memory.
/// </summary>
public class InMemoryBitFlagBank:IBitFlagBank
{
    #region IBitFlagBank

    /// <summary>
    /// Four 64-bit banks give the 256 flags.
    /// </summary>
    public ulong Bank1 { get; set; }

    public ulong Bank2 { get; set; }

    public ulong Bank3 { get; set; }

    public ulong Bank4 { get; set; }

    #endregion
}
