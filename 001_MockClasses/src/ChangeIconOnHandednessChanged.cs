/*
 * Swaps this object's UISprite between a left and a right IconData to match the handedness in the
 * SpheroApp singleton's SettingsControl. Awake caches the sprite. Start subscribes to
 * SettingsControl.HandednessChanged and applies the current setting by calling the handler
 * directly, and OnDestroy unsubscribes. When no SpheroApp instance exists, nothing is subscribed
 * or applied.
 */
using UnityEngine;

public class ChangeIconOnHandednessChanged : MonoBehaviour
{
    [SerializeField]
    private IconData m_leftIcon;

    [SerializeField]
    private IconData m_rightIcon;

    private UISprite m_sprite;

    void Awake()
    {
        m_sprite = GetComponent<UISprite>();
        GameUtils.EditorAssert(m_sprite != null, "Cannot find UISprite");
    }

    void Start()
    {
        RegisterEventHandlers();

        SpheroApp app = SingletonBehaviour<SpheroApp>.Instance;
        if (app != null)
        {
            // Builds event args by hand so that the first icon comes from the same handler as
            // later changes.
            HandleOnHandednessChanged(this, new SettingsControl.HandednessChangedEventArgs(app.SettingsControl.IsRightHanded));
        }

    }

    void OnDestroy()
    {
        UnregisterEventHandlers();
    }

    void UnregisterEventHandlers()
    {
        SpheroApp app = SingletonBehaviour<SpheroApp>.Instance;
        if (app != null)
        {
            app.SettingsControl.HandednessChanged -= HandleOnHandednessChanged;
        }
    }

    private void HandleOnHandednessChanged(object sender, SettingsControl.HandednessChangedEventArgs e)
    {
        if (e.IsRightHanded)
        {
            // The sprite is passed by ref, so ApplyToSprite is able to reassign the cached
            // m_sprite field itself.
            m_rightIcon.ApplyToSprite(ref m_sprite);
        }
        else
        {
           m_leftIcon.ApplyToSprite(ref m_sprite);
        }
    }

    void RegisterEventHandlers()
    {
        SpheroApp app = SingletonBehaviour<SpheroApp>.Instance;
        if (app != null)
        {
            app.SettingsControl.HandednessChanged += HandleOnHandednessChanged;
        }
    }
}
