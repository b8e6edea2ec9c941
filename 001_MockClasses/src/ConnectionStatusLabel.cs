/*
 * Shows the robot's connection state as text on the sibling StringReplaceLabel. Start sets a
 * localized default text and then subscribes, so later RobotChangedState events replace it. The
 * handler is detached in OnDestroy.
 */
using RennoVex;
using UnityEngine;

[RequireComponent(typeof(StringReplaceLabel))]
public class ConnectionStatusLabel : MonoBehaviour
{
    private StringReplaceLabel m_label;
    private RobotProvider m_provider;

    [SerializeField]
    private string m_defaultConnectionTextKey = "CONNECTION_DEFAULT_TEXT";

    private void Awake()
    {
        m_label = GetComponent<StringReplaceLabel>();
    }

    private void Start()
    {
        m_provider = RobotProvider.Instance;

        var localizer = Localizer.DefaultLocalizer;
        m_label.SetValue(localizer.Localize(m_defaultConnectionTextKey));

        m_provider.RobotChangedState += OnConnectionStatusChanged;
    }

    private void OnDestroy()
    {
        // m_provider stays null if the object is destroyed before Start runs.
        if (m_provider != null)
        {
            m_provider.RobotChangedState -= OnConnectionStatusChanged;
        }
    }

    private void OnConnectionStatusChanged(Robot robot, RobotState oldState, RobotState newState)
    {
        // Shows the name of newState as declared in RobotState, with no localization.
        m_label.SetValue(System.Enum.GetName(typeof(RobotState), newState));
    }
}
