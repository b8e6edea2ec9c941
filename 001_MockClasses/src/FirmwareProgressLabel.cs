/*
 * Shows firmware update progress on a StringReplaceLabel. Start fetches the robot's
 * FirmwareControl, sets the label to 0 and subscribes to progress events, each of which passes the
 * raw progress float to SetValue. Registration and unregistration both skip when no
 * FirmwareControl was found, and the label then stays at 0.
 */
using UnityEngine;

using RennoVex;
using RennoVex.Internal.Control;

/// <summary>
/// Monobehaviour to update the firmware download progress label.
/// </summary>	
[RequireComponent(typeof(StringReplaceLabel))]
public class FirmwareProgressLabel : MonoBehaviour
{			
	private StringReplaceLabel m_label;
	
	private FirmwareControl m_firmwareControl;
	
	void Awake()
	{
		m_label = GetComponent<StringReplaceLabel>();
        GameUtils.EditorAssert(m_label != null, "Cannot find UILabel");
	}
	
	void Start()
	{		
		m_firmwareControl = ((Robot)SingletonBehaviour<SpheroApp>.Instance.Sphero).FirmwareControl;
        GameUtils.EditorAssert(m_firmwareControl != null, "Cannot find FirmwareControl");
		// The label reads 0 until the first progress event arrives.
		m_label.SetValue(0f);
		RegisterEventHandlers();
	}
	
	void OnDestroy()
	{
		UnregisterEventHandlers();
	}
	
	private void OnProgressUpdated(Robot robot, float progress)
	{
		m_label.SetValue(progress);
	}
	
	private void RegisterEventHandlers()
	{
        if (m_firmwareControl != null)
        {
            m_firmwareControl.OnFirmwareUpdateProgressChanged += OnProgressUpdated;
        }
	}
	
	private void UnregisterEventHandlers()
	{
        if (m_firmwareControl != null)
        {
            m_firmwareControl.OnFirmwareUpdateProgressChanged -= OnProgressUpdated;
        }
	}
}
