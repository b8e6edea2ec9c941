/*
 * Starts the notification on each NotifyWidget under this object whenever the level system reports
 * a level-up. It subscribes in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class LevelUpTriggerNotifyWidgets : MonoBehaviour
{
    
    LevelControl m_levelControl;
    
    void 
    Start()
    {
        var spheroApp = SingletonBehaviour<SpheroApp>.Instance;
        if( spheroApp == null )
        {
            return;
        }

        m_levelControl = spheroApp.LevelControl;
        if( m_levelControl == null )
        {
            return;
        }

        m_levelControl.LevelUpEvent += HandleLevelUp;
    }

    void
    OnDestroy()
    {
        if( m_levelControl == null )
        {
            return;
        }

        m_levelControl.LevelUpEvent -= HandleLevelUp;
    }

    void
    HandleLevelUp(object sender, LevelEventArgs e)
    {
        // Called without includeInactive, GetComponentsInChildren also searches this object itself
        // but skips inactive children, so widgets on disabled objects are not started.
        NotifyWidget[] notifyWidgets = this.GetComponentsInChildren<NotifyWidget>();
        foreach (NotifyWidget widget in notifyWidgets)
        {
            widget.StartNotification();
        }
        return;
    }
}
