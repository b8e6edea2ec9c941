/*
 * A serializable timed subtitle entry. Its start time and duration are compared with the movie's
 * elapsed time, its key is passed to the localizer, and its anchor side and offset place the
 * label. Per-language offsets can override the default offset.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MovieSubtitle {
    [SerializeField]
    private float m_startTime;

    [SerializeField]
    private float m_duration;

    [SerializeField]
    private string m_localizedKey = string.Empty;

    [SerializeField]
    private string m_humanReadable = string.Empty;
    [SerializeField]
    private UIAnchor.Side m_anchor = UIAnchor.Side.Bottom;
    [SerializeField]
    private Vector2 m_relativeOffset = new Vector2(0, 0.2f);
    [SerializeField]
    private List<LocalizedOffset> m_localizedOffsets = new List<LocalizedOffset>();

    public string LocalizedKey
    {
        get { return m_localizedKey; }
    }

    public float StartTime
    {
        get { return m_startTime; }
    }

    public float Duration
    {
        get { return m_duration; }
    }

    public UIAnchor.Side Anchor
    {
        get { return m_anchor; }
    }

    public Vector2 RelativeOffset
    {
        get
        {
            // The first LocalizedOffset matching the system language wins. Otherwise the default
            // (0, 0.2) applies. For example, with a German system and one German entry of (0,
            // 0.3), it returns (0, 0.3).
            foreach (LocalizedOffset offset in m_localizedOffsets) {
                if (Application.systemLanguage == offset.Langauge) {
                    return offset.RelativeOffset;
                }
            }
            return m_relativeOffset;
        }
    }


}

/// <summary>
/// Pairs one language with the label offset to use for it.
/// </summary>
[System.Serializable]
public class LocalizedOffset {
    [SerializeField]
    private SystemLanguage m_language = SystemLanguage.English;
    [SerializeField]
    private Vector2 m_relativeOffset = new Vector2(0, 0.2f);

    public SystemLanguage Langauge
    {
        get { return m_language; }
    }

    public Vector2 RelativeOffset
    {
        get { return m_relativeOffset; }
    }
}
