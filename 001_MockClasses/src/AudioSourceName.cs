/// <summary>
/// Names a shared AudioSource of SoundPlayer: a clip played on a named source replaces the one
/// playing there instead of overlapping it (e.g. one narration at a time).
/// </summary>
public enum AudioSourceName
{
    Narration,
}
