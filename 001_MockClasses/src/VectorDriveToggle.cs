/*
 * Keeps a checkbox in step with the vector-drive bit, value 2, of the robot's persistent option
 * flags. Start reads the bit into the checkbox and then subscribes. Each change writes
 * VectorDriveEnabled on the configuration.
 */
using UnityEngine;
using RennoVex;
using RennoVex.Internal.Control;

[RequireComponent(typeof(UIToggle))]
/// <summary>
/// This toggle sets the vector drive option flags
/// </summary>
public class VectorDriveToggle : MonoBehaviour 
{
	private const uint VectorDriveFlag = 2;

	private UIToggle m_checkbox;
	
	private ConfigurationControl m_configuration;
	
	private void Awake()
	{
		m_checkbox = GetComponent<UIToggle>();
	}
	
	private void Start()
	{
		SpheroApp spheroApp = SpheroApp.Instance;
		GameUtils.EditorAssert(spheroApp != null, "Cannot find SpheroApp");
		
		if(spheroApp == null)
		{
			return;
		}
		
		m_configuration = spheroApp.Sphero.ConfigurationControl;
		
		// The value is assigned before subscribing, so this initial sync does not write the
		// setting back.
		m_checkbox.value = IsVectorDriveEnabled();
		
		EventDelegate.Add( m_checkbox.onChange, OnStateChange );
	}
	
	private void OnDestroy()
	{
		if(m_checkbox != null)
		{
			// The handler is removed on destroy, so the checkbox no longer calls into this
			// component.
			EventDelegate.Remove( m_checkbox.onChange , OnStateChange);
		}
	}
	
	private bool IsVectorDriveEnabled()
	{
		ulong flags = m_configuration.CurrentPersistentOptionFlags.LongValue;
		// For example, flags 3 give 3 & 2 = 2, which is true; flags 8 give 0, which is false.
		return (flags & VectorDriveFlag) != 0L;
	}
	
	private void SetVectorDriveEnabled(bool isEnabled)
	{
		m_configuration.VectorDriveEnabled = isEnabled;
	}
	
	private void OnStateChange()
	{
		SetVectorDriveEnabled(m_checkbox.value);
	}
}
