using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the per-trick "used" flags in SettingsControl aligned with which tricks are unlocked. The
/// three collaborators are injected through write-only setters.
/// </summary>
public class TrickUsageSettings : MonoBehaviour
{

    #region Fields

    private SettingsControl _settingsControl;
    private Tricks.TrickIndexManager _trickIndex;
    private TrickControl _trickControl;

    #endregion Fields

    #region Accessors

    public SettingsControl SettingsControl
    {
        set { _settingsControl = value; }
    }

    public Tricks.TrickIndexManager TrickIndex
    {
        set { _trickIndex = value; }
    }

    public TrickControl TrickControl
    {
        set {
            // Unhooks the previous TrickControl so a replaced instance no longer calls back here;
            // assigning null would throw on the subscribe below.
            if(_trickControl != null) {
                _trickControl.TrickGifted -= TrickControl_TrickGifted;
            }
            _trickControl = value;
            _trickControl.TrickGifted += TrickControl_TrickGifted;
        }
    }

    #endregion Accessors

    #region Methods

    /// <summary>
    /// A gifted trick is marked unused so it shows up as new.
    /// </summary>
    void TrickControl_TrickGifted(global::Tricks.Trick trick) {
        SetTrickUse(trick.Name, false);
    }

    public void WriteTricks()
    {
        // trickIndex contains both locked and unlocked tricks,
        // so no need to distinguish.
        List<TrickIndex.Entry> trickIndexEntries = _trickIndex.GetEntries();

        foreach (TrickIndex.Entry currEntry in trickIndexEntries)
        {
            global::Tricks.Trick trick = currEntry.GetTrick(_trickControl);
            string trickName = currEntry.Name;
            // if trick is unlocked, and flag is not set,
            // reset trickName/"used" pair to false
            bool flag = (!trick.IsUnlocked) || IsTrickUsed(trickName);
            _settingsControl.SetTrickUseValue(trickName, flag);
        }
    }

    // Call this whenever an unlocked trick is changed to/from unused.
    public void SetTrickUse(string trickName, bool used)
    {
        if (_settingsControl == null)
            return;

        _settingsControl.SetTrickUseValue(trickName, used);
    }

    // is this trick currently used?
    public bool IsTrickUsed(string trickName)
    {
        return (_settingsControl != null) && (_settingsControl.GetTrickUseValue(trickName));
    }

    #endregion Methods

    /// <summary>
    /// Removes the handler so the TrickControl does not keep a reference to a destroyed component.
    /// </summary>
    void OnDestroy() {
        if (_trickControl != null) {
            _trickControl.TrickGifted -= TrickControl_TrickGifted;
        }
    }
}
