/// <summary>
/// Treasure group rarities numbered 0 to 3, from Common to Epic.
/// </summary>
public enum TreasureGroupType
{
    Common = 0,
    Uncommon = 1,
    Rare = 2,
    Epic = 3,
}
