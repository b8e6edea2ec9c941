/*
 * Writes the current robot's name into the StringReplaceLabel on the same object once, at Start;
 * if the label, the app singleton or its robot is missing, the label stays unchanged.
 */
using RennoVex;
using UnityEngine;

[RequireComponent( typeof( StringReplaceLabel ) )]
public class DeviceNameLabel : MonoBehaviour
{
    private StringReplaceLabel m_label;

    private void Awake()
    {
        m_label = GetComponent< StringReplaceLabel >();
    }

    private void Start()
    {
        if (m_label == null)
        {
            return;
        }

        SetLabel();
    }

    private void SetLabel()
    {
        SpheroApp sphero = SpheroApp.Instance;

        if (sphero == null)
        {
            return;
        }
        // Only Start calls this, so a robot that appears later is not shown.
        Sytavan robot = sphero.Sphero;

        if (robot == null)
        {
            return;
        }

        string name = ((Robot)robot).Name;
        m_label.SetValue(name);
    }
}
