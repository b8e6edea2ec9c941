/// <summary>
/// Serializable pairing of a language string with an audio clip name.
/// </summary>
[System.Serializable]
public struct LocalizedAudioClipName
{
    public string Language;
    public string ClipName;
}
