/*
 * Stores each challenge's completion level as a bit field inside one 64-bit flags value held by an
 * ISoulControl. A fixed table maps challenge ids to a bit offset and width, four bits each, packed
 * from bit 0 to bit 27. Writing reads the whole value, clears the challenge's field, ORs in the
 * new level and writes it back. Reading shifts the field down and masks it to its width.
 */
using RennoVex.Internal.Control;

public class SoulChallengeCompletionRecorder : IMissionCompletionRecorder
{
    readonly ISoulControl _soulGameplayManager;

    /// <summary>
    /// Each four-bit field holds levels 0 to 15. Offsets must not overlap, or one challenge's
    /// writes would change another's level.
    /// </summary>
    readonly ChallengeRecordLocation[] _recordLocations = 
    {
        new ChallengeRecordLocation() {IdString = MissionManager.TUTORIAL_ID, Location = 0, Length = 4},
        new ChallengeRecordLocation() {IdString = MissionManager.AUTODRIVE_ID, Location = 4, Length = 4},
        new ChallengeRecordLocation() {IdString = MissionManager.BOOST_ID, Location = 8, Length = 4},
        new ChallengeRecordLocation() {IdString = MissionManager.CRASH_ID, Location = 12, Length = 4},
        new ChallengeRecordLocation() {IdString = MissionManager.DRIVE_DISTANCE_ID, Location = 16, Length = 4},
        new ChallengeRecordLocation() {IdString = MissionManager.SHAKE_ID, Location = 20, Length = 4},
        new ChallengeRecordLocation() {IdString = MissionManager.TARGET_SPEED_ID, Location = 24, Length = 4}
    };

    public SoulChallengeCompletionRecorder(ISoulControl soulGameplayManager)
    {
        _soulGameplayManager = soulGameplayManager;
    }

    #region IMissionCompletionRecorder Members

    public bool IsTutorialChallengeCompleted
    {
        get
        {
            return GetChallengeCompletionLevel("tutorial") > 0;
        }
    }

    public void RecordChallengeCompletion(string id, int level)
    {
        ulong flags = _soulGameplayManager.SuperSecretFlagsBank2;
        ulong locationValue = flags;
        ChallengeRecordLocation location = GetRecordLocationFromId(id);
        // An id not in the table yields a default location with Length 0, and nothing is written.
        if (location.Length == 0)
            return;

        locationValue = GetClearedValue(locationValue, location);
        locationValue |= (ulong)level << location.Location;

        _soulGameplayManager.SuperSecretFlagsBank2 = locationValue;
    }

    static ulong GetClearedValue(ulong value, ChallengeRecordLocation location)
    {
        // Inverts the field mask so that the AND clears only this challenge's bits. For Location 8
        // and Length 4 the mask is 0xF00, and every other bit survives.
        ulong newK = ~GetMaxLevelMask(location);
        return value & newK;
    }

    static ulong GetMaxLevelMask(SoulChallengeCompletionRecorder.ChallengeRecordLocation location)
    {
        uint maxLevel = GetMaxLevel(location);
        return (ulong)maxLevel << location.Location;
    }

    static uint GetMaxLevel(SoulChallengeCompletionRecorder.ChallengeRecordLocation location)
    {
        // Builds a run of Length one bits. Length 4 gives 15; Length 0 gives 0.
        return (uint)((1L << location.Length) - 1);
    }

    ChallengeRecordLocation GetRecordLocationFromId(string id)
    {
        foreach(ChallengeRecordLocation loc in _recordLocations)
        {
            if(loc.IdString == id)
                return loc;
        }

        // The default struct has Location 0 and Length 0, which readers and writers treat as no
        // field.
        return new ChallengeRecordLocation();
    }

    public int GetChallengeCompletionLevel(string id)
    {
        ulong flags = _soulGameplayManager.SuperSecretFlagsBank2;
        ulong locationValue = flags;
        ChallengeRecordLocation location = GetRecordLocationFromId(id);

        // Example: with BOOST at offset 8 and level 3 recorded, the value holds 0x300, shifting
        // gives 0x3 and the mask 15 leaves 3. An unknown id has mask 0, so it reads as level 0.
        locationValue >>= location.Location;
        ulong mask = GetMaxLevel(location);
        locationValue &= mask;

        return (int)locationValue;
    }

    #endregion

    #region Nested Type: ChallengeRecordLocation

    public struct ChallengeRecordLocation
    {
        #region Fields

        public string IdString;
        public ushort Location;
        public ushort Length;

        #endregion
    }

    #endregion
}
