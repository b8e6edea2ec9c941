/*
 * Copies SpheroApp's Sphero name into this object's UILabel once in Start; if the app, the Sphero,
 * its ConfigurationControl or the name is missing, the label keeps its text.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class NameLabel : MonoBehaviour {
    private UILabel m_label;

    // Use this for initialization
    void Awake()
    {
        m_label = GetComponent<UILabel>();
        GameUtils.EditorAssert(m_label != null, "Cannot find UILabel");

    }

    void Start()
    {
        SpheroApp spheroApp = SingletonBehaviour<SpheroApp>.Instance;

        GameUtils.EditorAssert(spheroApp != null, "Cannot find SpheroApp");

        if (spheroApp != null && spheroApp.Sphero != null && spheroApp.Sphero.ConfigurationControl != null && spheroApp.Sphero.Name != null)
        {
            m_label.text = spheroApp.Sphero.Name;
        }
    }
}
