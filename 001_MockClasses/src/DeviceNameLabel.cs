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

        // Set only once at start, so later robot changes do not update the label.
        SetLabel();
    }

    private void SetLabel()
    {
        SpheroApp sphero = SpheroApp.Instance;

        // With no app instance or no robot, the label keeps its current text.
        if (sphero == null)
        {
            return;
        }
        ISphero robot = sphero.Sphero;

        if (robot == null)
        {
            return;
        }

        string name = ((IRobot)robot).Name;
        m_label.SetValue(name);
    }
}
