/*
 * A singleton that shows, hides or toggles the ShowHideRoot required on the same object, using its
 * Shown flag to pick the toggle direction.
 */
using UnityEngine;

[RequireComponent( typeof( ShowHideRoot ) )]
public class ColorSelection : SingletonBehaviour<ColorSelection>
{
    private ShowHideRoot m_root;

    public override void Awake()
    {
        base.Awake();
        m_root = GetComponent<ShowHideRoot>();
    }

    public void Show()
    {
        m_root.Show();
    }
    
    public void Hide()
    {
        m_root.Hide();
    }
    
    public void Toggle()
    {
        if( m_root.Shown )
        {
            m_root.Hide();
        }
        else
        {
            m_root.Show();
        }
    }
}
