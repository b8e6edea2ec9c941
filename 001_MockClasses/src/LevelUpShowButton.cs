using UnityEngine;

/// <summary>
/// Opens the level-up reward UI, creating it once and reusing it on later clicks.
/// </summary>
public class LevelUpShowButton : MonoBehaviour
{
    [SerializeField]
    RewardOptionUI m_levelUpPrefab;

    [SerializeField]
    private bool _shouldEndNotificationsOnClick;

    RewardOptionUI m_levelUpInstance;
  
    void OnClick()
    {
        //Instantiate a prefab of the Level Up UI if one hasn't been created yet, otherwise just
        //show the existing prefab
        if(m_levelUpInstance == null)
        {
            // Show on the prefab returns the created instance, which is kept so later clicks reuse
            // it.
            m_levelUpInstance = m_levelUpPrefab.Show();
        }
        else
        {
            m_levelUpInstance.Show();
        }

        if(_shouldEndNotificationsOnClick)
        {
          EndNotifications();
        }
    }

    void EndNotifications()
    {
        NotifyWidget[] notifyWidgets = this.GetComponentsInChildren<NotifyWidget>();
        foreach (NotifyWidget widget in notifyWidgets)
        {
            // Running notification coroutines are stopped first so none restart the notification
            // after it ends.
            widget.StopAllCoroutines();
            widget.EndNotification();
        }
        return;
    }
}
