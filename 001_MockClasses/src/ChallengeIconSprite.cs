/*
 * Shows a mission icon by giving this object's UISprite the atlas and sprite name that a
 * serialized ChallengeIconList returns for an icon id, and hides or shows it through a Renderer;
 * both calls rely on the sprite cached in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class ChallengeIconSprite : MonoBehaviour
{
    [SerializeField] private ChallengeIconList m_challengeIconList;

    private UISprite m_sprite;

    private void Awake()
    {
        m_sprite = GetComponent<UISprite>();
    }

    public void DrawIcon(MissionIconId iconId)
    {
        // Without an icon list the call does nothing and the previous icon stays.
        if (m_challengeIconList != null)
        {
            var atlas = m_challengeIconList.GetAtlasForId(iconId);
            m_sprite.atlas = atlas;
            m_sprite.spriteName = m_challengeIconList.GetSpriteForId(iconId);
            m_sprite.MakePixelPerfect();
        }
    }

    public void SetVisibility(bool visibility)
    {
        var spriteRenderer = m_sprite.gameObject.GetComponent<Renderer>();
        spriteRenderer.enabled = visibility;
    }
}
