/*
 * Shows this badge only for epic missions by activating or deactivating the GameObject that holds
 * the cached UISprite.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class EpicMissionBadge : MonoBehaviour
{
    private UISprite m_sprite;

    private void Awake()
    {
        m_sprite = GetComponent<UISprite>();
    }
    
    public void ShowForMission(Mission mission)
    {
        // A null mission, or a call before Awake has cached the sprite, leaves visibility
        // unchanged.
        if (mission == null || m_sprite == null)
        {
            return;
        }

        SetVisible(mission.IsEpic);
    }

    public void SetVisible(bool visible)
    {
        m_sprite.gameObject.SetActive(visible);
    }
}
