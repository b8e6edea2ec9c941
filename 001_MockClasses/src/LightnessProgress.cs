/*
 * Keeps a slider showing the lightness of the chosen color. Start seeds it from the drive
 * control's current color, then it follows each new color reported by the linked color select
 * controller until it is destroyed.
 */
using UnityEngine;

[RequireComponent( typeof(UISlider) )]
public class LightnessProgress : MonoBehaviour
{
    private UISlider m_slider;
    private DriveControl m_driveControl;
    
    [SerializeField]
    private ColorSelectController m_colorSelectController;

    private void Awake()
    {
        m_slider = GetComponent<UISlider>();
    }
    
    private void Start()
    {
        SpheroApp app = SpheroApp.Instance;
        GameUtils.EditorAssert( app != null, "Cannot find SpheroApp" );
        if( app != null )
        {
            m_driveControl = app.DriveControl;
            GameUtils.EditorAssert( m_driveControl != null, "Cannot find DriveControl" );
        }
        
        if( m_driveControl != null )
        {
            // Lightness already lies in the 0 to 1 range of the slider value, so it is assigned
            // unchanged.
            m_slider.sliderValue = m_driveControl.Color.Lightness;
        }

        RegisterEventHandlers();
    }
    
    private void OnDestroy()
    {
        UnregisterEventHandlers();
    }
    
    private void OnNewColorChosen( HSLColor color )
    {
        m_slider.sliderValue = color.Lightness;
    }
    
    private void RegisterEventHandlers()
    {
        // Without a linked controller the slider keeps only its starting value.
        if( m_colorSelectController != null )
        {
            m_colorSelectController.OnNewColorChosen += OnNewColorChosen;
        }
    }
    
    private void UnregisterEventHandlers()
    {
        if( m_colorSelectController != null )
        {
            m_colorSelectController.OnNewColorChosen -= OnNewColorChosen;
        }
    }
}
