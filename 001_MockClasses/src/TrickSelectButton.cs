/*
 * Represents one trick in the selection grid. It holds the assigned trick entry, a lock sprite and
 * a toggled (selected) flag, and reports changes to subscribers such as TrickSelectRoot through
 * events. Usage state is read from and written to the app's TrickUsageSettings, which Awake
 * fetches once. A click marks the trick used before the clicked event fires, so click listeners
 * see the usage already recorded.
 */
using System.Collections;
using UnityEngine;


public class TrickSelectButton : MonoBehaviour 
{
    public delegate void TrickChangedDelegate(TrickSelectButton sender, TrickIndex.Entry trick);
    public event TrickChangedDelegate OnTrickChanged;

    public delegate void TrickSelectButtonClickedDelegate(TrickSelectButton sender);
    public event TrickSelectButtonClickedDelegate OnTrickSelectButtonClicked;

    public event System.EventHandler<TrickSelectButtonUsedEventArgs> TrickSelectButtonUseStateSet;
    public event System.EventHandler<TrickSelectButtonLockEventArgs> TrickSelectButtonChangedLock;
    public event System.EventHandler<TrickSelectButtonToggledEventArgs> TrickSelectButtonToggled;

    [SerializeField] private GameObject _lockSpriteObject;

    /// <summary>
    /// Setting a different entry raises OnTrickChanged and then rebuilds the collider; assigning
    /// the same entry does nothing.
    /// </summary>
    public TrickIndex.Entry Trick {
        get {
            return m_trick;
        }
        set {
            if (m_trick != value) {
                m_trick = value;
                if (OnTrickChanged != null) {
                    OnTrickChanged(this, m_trick);
                }

                ResizeCollider();
            }
        }
    }

    TrickUsageSettings _trickUsageSettings;

    bool m_showLock;
    bool m_toggled;

    TrickIndex.Entry m_trick;

    /// <summary>
    /// When no SpheroApp exists, _trickUsageSettings stays null, so IsUsed reads false and
    /// SetTrickUsed records nothing.
    /// </summary>
    void Awake() {
        SpheroApp app = SpheroApp.Instance;
        if (app == null) {
            return;
        }

        _trickUsageSettings = app.TrickUsageSettings;
    }

    public bool ShowLock {
        get {
            return m_showLock;
        }
        // The lock event fires on every assignment, even an unchanged value, but only when a lock
        // sprite object is assigned.
        set {
            m_showLock = value;

            if (_lockSpriteObject != null) {
                _lockSpriteObject.SetActive(m_showLock);

                if (this.TrickSelectButtonChangedLock != null) {
                    this.TrickSelectButtonChangedLock(this, new TrickSelectButtonLockEventArgs { IsLocked = this.m_showLock });
                }
            }
        }
    }

    public bool Toggled {
        get {
            return m_toggled;
        }
        set {
            if (this.m_toggled != value) {
                this.m_toggled = value;

                if (this.TrickSelectButtonToggled != null) {
                    this.TrickSelectButtonToggled(this, new TrickSelectButtonToggledEventArgs { IsToggled = this.m_toggled });
                }
            }
        }
    }

    public bool IsUsed {
        get {
            return _trickUsageSettings != null && _trickUsageSettings.IsTrickUsed(Trick.Name);
        }
    }

    public SettingsControl SettingsControl {
        get;
        set;
    }

    /// <summary>
    /// NGUI sends OnClick to the object. The trick is marked used first, so click listeners read
    /// the new usage state.
    /// </summary>
    void OnClick() {
        SetTrickUsed();
        
        if (OnTrickSelectButtonClicked != null) {
            OnTrickSelectButtonClicked(this);
        }
    }

    public void SetTrickUsed() {
        if (_trickUsageSettings != null) {
            _trickUsageSettings.SetTrickUse(Trick.Name, true);
        }

        // A locked trick has its usage recorded but raises no use-state event.
        if (TrickSelectButtonUseStateSet != null && !ShowLock) {
            TrickSelectButtonUseStateSet(this, new TrickSelectButtonUsedEventArgs { IsUsed = IsUsed });
        }
    }

    public void BuyTrick() {
        Trick.GetTrick(LazySingletonBehaviour<TrickControl>.Instance).Buy();

        TrickSelectButtonUseStateSet(this, new TrickSelectButtonUsedEventArgs { IsUsed = IsUsed });
    }

    void ResizeCollider() {
        StartCoroutine(DelayedResizeCollider());
    }

    /// <summary>
    /// Waits one frame before NGUITools.AddWidgetCollider sizes the collider to the widget.
    /// </summary>
    IEnumerator DelayedResizeCollider() {
        yield return null;

        NGUITools.AddWidgetCollider(this.gameObject);
    }
}
