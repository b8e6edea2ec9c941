/*
 * Lays out one button per visible trick in an NGUI scroll grid, orders them unlocked-first, and
 * tracks the selected one by trick Type. TrickSelectUI passes fresh entry lists to
 * InitializeScrollView or RefreshScrollView. Both filter, sort and reassign entries to buttons,
 * then scroll to and select the remembered trick. Clicks and the next-new-trick search both end in
 * UpdateSelectedTrickIndex. m_trickButtons and m_trickButtonLookup are rebuilt together.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the trick button grid once, then re-sorts and re-assigns the same button objects on each
/// refresh, creating new ones only for entries beyond the existing buttons.
/// </summary>
public class TrickSelectRoot : MonoBehaviour 
{
    /// <summary>
    /// Raised with the button chosen by a click, by the scroll to the remembered selection, or by
    /// MoveScrollViewToNextNewTrick.
    /// </summary>
    public event System.EventHandler<TrickSelectButtonEventArgs> SelectedTrickIndexChanged;
    public event System.EventHandler<TrickSelectButtonEventArgs> NewTrickAvailable;
    /// <summary>
    /// Forwards each button's TrickSelectButtonUseStateSet, which is wired on every button this
    /// class creates.
    /// </summary>
    public event System.EventHandler<TrickSelectButtonUsedEventArgs> ButtonChangedUsedState;

    [SerializeField] private TrickSelectButton m_trickSelectButtonPrefab;

    [SerializeField] private TrickInfoPanel _trickInfoPanel;

    [SerializeField] int m_numColumns;
    
    [SerializeField] UIScrollView m_scrollView;
    
    [SerializeField] UIPanel m_uiPanel;
    [SerializeField] Transform m_scrollBounds;

    private TrickControl TrickControl
    {
        // Resolved from the lazy singleton on first use and cached in m_trickControl.
        get { return m_trickControl ?? (m_trickControl = LazySingletonBehaviour<TrickControl>.Instance); }
    }

    List<TrickSelectButton> m_trickButtons;
    /// <summary>
    /// Keyed by Trick.Type, so two listed entries sharing a Type make Dictionary.Add throw.
    /// </summary>
    Dictionary<string, TrickSelectButton> m_trickButtonLookup = new Dictionary<string, TrickSelectButton>();

    SettingsControl m_settingsControl;
    TrickControl m_trickControl;
    TrickUsageSettings m_trickUsageSettings;

    /// <summary>
    /// Trick Type of the selected button, used as a key into m_trickButtonLookup.
    /// </summary>
    string m_currentSelectedTrickButton;
    UnityEngine.Vector3 m_lastPosition;
    int m_newTrickSearchStartIndex;

    bool m_trickListGenerated;
    bool m_scrollViewSettingsInitialized;

    float m_scrollColumnPositionX;
    float m_buttonHeight;
    float m_buttonColumnSizeDiff;
    float m_buttonSpacing;

    List<TrickIndex.Entry> _sortedEntries;

    /// <summary>
    /// The scroll position is captured and the drag handler hooked before the app check, so both
    /// happen even without a SpheroApp.
    /// </summary>
    void Start() {
        m_lastPosition = m_scrollView.transform.localPosition;
        m_scrollView.onDragFinished += HandleOnDragFinished;

        SpheroApp app = SingletonBehaviour<SpheroApp>.Instance;
        if (app == null) {
            return;
        }

        m_settingsControl = app.SettingsControl;
        m_trickUsageSettings = app.TrickUsageSettings;
        m_trickUsageSettings.WriteTricks();

        // Buttons already exist if InitializeScrollView ran before this Start. Those were created
        // with a null SettingsControl, so it is filled in here.
        if (m_trickButtons == null) {
            return;
        }

        foreach (TrickSelectButton button in m_trickButtons) {
            button.SettingsControl = m_settingsControl;
        }
    }

    void OnDestroy() {
        m_scrollView.onDragFinished -= HandleOnDragFinished;
    }

    void HandleOnDragFinished() {
        m_lastPosition = m_scrollView.transform.localPosition;
    }

    void ResetScrollView() {
        if (m_scrollView != null) {
            m_scrollView.ResetPosition();
            m_lastPosition = m_scrollView.transform.localPosition;
        }
    }

    /// <summary>
    /// Reuses the existing buttons in place and adds one for each entry beyond them. The filtered
    /// entries must number at least as many as the buttons, or indexing _sortedEntries throws.
    /// </summary>
    void SortButtons(List<TrickIndex.Entry> trickEntries) {
        List<TrickIndex.Entry> validTrickEntries = new List<TrickIndex.Entry>();
        TrickSelectButton[] buttonsToSort = new TrickSelectButton[m_trickButtons.Count];
        m_trickButtons.CopyTo(buttonsToSort);
        m_trickButtons.Clear();
        m_trickButtonLookup.Clear();

        for (int i = 0; i < trickEntries.Count; i++) {
            if (ShowButtonInScrollView(trickEntries[i])) {
                validTrickEntries.Add(trickEntries[i]);
            }
        }

        _sortedEntries = SortEntries(validTrickEntries);
        // Existing buttons keep their grid positions and only receive new entries, so slot i now
        // shows the i-th sorted trick.
        for (int i = 0; i < buttonsToSort.Length; i++) {
            TrickSelectButton button = buttonsToSort[i];

            button.gameObject.layer = this.gameObject.layer;
            button.Trick = _sortedEntries[i];
            button = RefreshTrickButtonIcon(button);
            button.gameObject.SetActive(true);

            // Toggles are cleared here; MoveScrollBarToSelectedButton sets the selected one again
            // afterwards.
            button.Toggled = false;
            m_trickButtons.Add(button);
            m_trickButtonLookup.Add(button.Trick.Type, button);
        }

        // Buttons beyond the old count get the same event wiring as in GenerateTrickList and are
        // placed at slot i.
        for (int i = buttonsToSort.Length; i < _sortedEntries.Count; i++) {
            TrickSelectButton button = GameUtils.Instantiate(this.transform, m_trickSelectButtonPrefab);

            button.gameObject.layer = this.gameObject.layer;
            button.Trick = _sortedEntries[i];
            button.SettingsControl = m_settingsControl;
            button.OnTrickSelectButtonClicked += TrickSelectButton_OnTrickSelectButtonClicked;
            button.TrickSelectButtonUseStateSet += TrickSelectButton_OnUsedStateChanged;
            button = RefreshTrickButtonIcon(button);
            button.gameObject.SetActive(true);

            button.Toggled = false;
            m_trickButtons.Add(button);
            m_trickButtonLookup.Add(button.Trick.Type, button);
            PositionScrollViewButton(button, i);
        }
    }

    /// <summary>
    /// Unlocked tricks come first, sorted by Name. Locked ones follow in this order:
    /// ShowInCoreExchange first, then level rewards, then supply-drop tricks, then ascending Cost.
    /// Descending order puts true before false, so a locked exchange trick costing 500 precedes a
    /// non-exchange one costing 100. Special tricks are excluded from both groups.
    /// </summary>
    List<TrickIndex.Entry> SortEntries(List<TrickIndex.Entry> trickEntries) {
        IEnumerable<TrickIndex.Entry> unlockedTricks = trickEntries
            .Where(t => TrickUnlocked(t) && !t.IsSpecialTrick)
            .OrderBy(t => t.Name);
        IEnumerable<TrickIndex.Entry> lockedTricks = trickEntries
            .Where(t => !TrickUnlocked(t) && !t.IsSpecialTrick)
            .OrderByDescending(t => t.ShowInCoreExchange)
            .ThenByDescending(t => LevelRewardTrick(t))
            .ThenByDescending(t => AcquiredThroughSupplyDrop(t))
            .ThenBy(t => t.Cost);
        List<TrickIndex.Entry> sortedEntries = new List<TrickIndex.Entry>();
        sortedEntries.AddRange(unlockedTricks);
        sortedEntries.AddRange(lockedTricks);

        return sortedEntries;
    }

    /// <summary>
    /// Button objects are generated only on the first call. Later calls, including those from
    /// trick-list changes, just re-sort and reassign them, then restore the selection from
    /// SettingsControl.SelectedTrickId.
    /// </summary>
    public void InitializeScrollView(List<TrickIndex.Entry> trickEntries) {
        if (!m_trickListGenerated) {
            m_trickListGenerated = true;
            GenerateTrickList(trickEntries);
        }

        if (m_settingsControl != null) {
            m_currentSelectedTrickButton = m_settingsControl.SelectedTrickId;
        }

        SortButtons(trickEntries);
        MoveScrollBarToSelectedButton();
    }

    public void RefreshScrollView(List<TrickIndex.Entry> trickEntries) {
        SortButtons(trickEntries);
        MoveScrollBarToSelectedButton();
    }

    public TrickSelectButton GetSelectedButton() {
        if (Application.isEditor) {
            return null;
        }

        return m_trickButtonLookup.ContainsKey(m_settingsControl.SelectedTrickId) ? m_trickButtonLookup[m_settingsControl.SelectedTrickId] : null;
    }

    void MoveScrollBarToSelectedButton() {
        // Skipped in the editor or when the remembered trick is no longer listed, leaving the
        // scroll position and toggles as they are.
        if (!Application.isEditor && m_currentSelectedTrickButton != null && m_trickButtonLookup.ContainsKey(m_currentSelectedTrickButton)) {
            TrickSelectButton button = m_trickButtonLookup[m_currentSelectedTrickButton];

            MoveScrollViewToButton(button);
            UpdateSelectedTrickIndex(button);
            _trickInfoPanel.RefreshInfoPanelFromButton(button);
        }
    }

    void CheckForNewTrick(TrickSelectButton button) {
        bool unlocked = TrickUnlocked(button.Trick);

        if (unlocked && !button.IsUsed) {
            if (NewTrickAvailable != null) {
                NewTrickAvailable(this, new TrickSelectButtonEventArgs { TrickButton = button });
            }
        }
    }

    void UpdateSelectedTrickIndex(TrickSelectButton selectedButton) {
        // Usage is recorded before the event is raised, so listeners see it already recorded.
        selectedButton.SetTrickUsed();

        if (SelectedTrickIndexChanged != null) {
            SelectedTrickIndexChanged(this, new TrickSelectButtonEventArgs { TrickButton = selectedButton });
        }

        ToggleTrickButton(selectedButton);
    }

    void MoveScrollViewToButton(TrickSelectButton button) {
        int buttonIndex = m_trickButtons.IndexOf(button);
        if (buttonIndex >= 0) {
            m_lastPosition = m_scrollView.transform.localPosition;
            // Negating the button's position in panel space gives the panel offset that brings the
            // button to the panel's origin.
            Vector3 newPosition = -m_uiPanel.cachedTransform.InverseTransformPoint(button.transform.position);

            // The first m_numColumns slots get the offset raised by 1.5 button heights, and the
            // last m_numColumns slots lowered by the same amount. With 3 columns and 10 buttons,
            // that is slots 0 to 2 and slots 7 to 9.
            if (buttonIndex < m_numColumns) {
                newPosition.y += m_buttonHeight * 1.5f;
            }
            else if (buttonIndex >= m_trickButtons.Count - m_numColumns) {
                newPosition.y -= m_buttonHeight * 1.5f;
            }

            MoveScrollViewFromOffset(newPosition);
        }
    }

    void MoveScrollViewFromOffset(Vector3 offset) {
        // An axis the scroll view cannot move keeps the panel's current coordinate, so the spring
        // travels only along scrollable axes.
        if (!m_scrollView.canMoveHorizontally) {
            offset.x = m_uiPanel.cachedTransform.localPosition.x;
        }
        if (!m_scrollView.canMoveVertically) {
            offset.y = m_uiPanel.cachedTransform.localPosition.y;
        }

        SpringPanel springPanel = SpringPanel.Begin(m_scrollView.panel.cachedGameObject, offset, 8f);
    }

    public void MoveScrollViewToNextNewTrick() {

        // A start index past the end, for example after the list shrinks, wraps back to 0.
        if (m_newTrickSearchStartIndex >= m_trickButtons.Count) {
            m_newTrickSearchStartIndex = 0;
        }

        // Visits every button once, starting at the stored index and wrapping: with 5 buttons and
        // start 3 it checks 3, 4, 0, 1, 2. The found button becomes the next start and has
        // SetTrickUsed called on it.
        for (int n = 0; n < m_trickButtons.Count; n++) {
            int i = (m_newTrickSearchStartIndex + n) % m_trickButtons.Count;
            if (!m_trickButtons[i].IsUsed) {
                m_newTrickSearchStartIndex = i;
                MoveScrollViewToButton(m_trickButtons[i]);
                UpdateSelectedTrickIndex(m_trickButtons[i]);
                break;
            }
        }
    }

    TrickSelectButton RefreshTrickButtonIcon(TrickSelectButton trickButton) {
        // The lock shows exactly when the trick is not unlocked; in the editor every trick counts
        // as unlocked.
        bool showLock = !TrickUnlocked(trickButton.Trick);
        trickButton.ShowLock = showLock;

        return trickButton;
    }

    void GenerateTrickList(IList<TrickIndex.Entry> trickEntries) {
        int index = 0;
        Transform parent = this.transform;

        ResetScrollView();

        if (m_trickButtons != null) { // clean up previous buttons
            DestroyTrickButtons();
        }

        m_trickButtonLookup.Clear();

        // Ensure we have at least one entry
        if (trickEntries.Count <= 0) {
            // The placeholder entry is added to the caller's list; TrickSelectUI passes a copy
            // made by ToList.
            trickEntries.Add(new TrickIndex.Entry());
        }

        m_trickButtons = new List<TrickSelectButton>();
        for (int i = 0; i < trickEntries.Count; i++) {
            if (ShowButtonInScrollView(trickEntries[i])) {
                TrickSelectButton button = GameUtils.Instantiate(parent, m_trickSelectButtonPrefab);

                button.gameObject.layer = this.gameObject.layer;

                button.Trick = trickEntries[i];
                button.SettingsControl = m_settingsControl;
                button.OnTrickSelectButtonClicked += TrickSelectButton_OnTrickSelectButtonClicked;
                button.TrickSelectButtonUseStateSet += TrickSelectButton_OnUsedStateChanged;

                button = RefreshTrickButtonIcon(button);
                button.gameObject.SetActive(true);

                m_trickButtons.Add(button);
                m_trickButtonLookup.Add(button.Trick.Type, button);
                // index counts only shown entries, so hidden tricks leave no gap in the grid.
                PositionScrollViewButton(button, index);

                index++;
            }
        }

        ResetScrollView();
    }

    void PositionScrollViewButton(TrickSelectButton button, int index) {
        Vector3 position = new Vector3();

        if (m_trickButtons != null) {
            // Runs on the first call, using m_trickButtons[0] as the size reference; the caller
            // has already added that button.
            if (!m_scrollViewSettingsInitialized) {
                m_scrollViewSettingsInitialized = true;

                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(m_scrollBounds.transform);
                UIWidget widget = m_trickButtons[0].gameObject.GetComponent<UIWidget>();

                m_buttonHeight = widget.height;
                m_buttonSpacing = bounds.size.x / m_numColumns;
                m_buttonColumnSizeDiff = (m_buttonSpacing - widget.width) * 0.5f;

                // Centres each button in its column. With bounds 600 wide, 3 columns and a
                // 160-wide button, spacing is 200 and the margin 20. The first X is -300 + 200 -
                // 100 = -200, so the columns sit at -200, 0 and 200.
                m_scrollColumnPositionX = -bounds.extents.x + m_buttonSpacing - (widget.width * 0.5f + m_buttonColumnSizeDiff);
            }

            // Slots fill row by row: with 3 columns, index 4 is column 1, row 1.
            int positionX = index % m_numColumns;
            int positionY = index / m_numColumns;

            position.x = m_scrollColumnPositionX + (positionX * m_buttonSpacing);
            // Rows step down by m_buttonSpacing, the same step as columns, offset by one button
            // height from the top.
            position.y = -((positionY * m_buttonSpacing) + m_buttonHeight);
            position.z = -1f;

            // The position is local to m_scrollBounds and converted to world space.
            button.transform.position = m_scrollBounds.TransformPoint(position);
        }
    }

    void TrickSelectButton_OnTrickSelectButtonClicked(TrickSelectButton sender) {
        _trickInfoPanel.RefreshInfoPanelFromButton(sender);
        UpdateSelectedTrickIndex(sender);
    }

    void ToggleTrickButton(TrickSelectButton trickSelectButton) {

        // The previous button is untoggled only when a selection exists and is still listed.
        TrickSelectButton previousButton;
        if (m_currentSelectedTrickButton != null && m_trickButtonLookup.TryGetValue(m_currentSelectedTrickButton, out previousButton) && previousButton != trickSelectButton) {
            previousButton.Toggled = false;
        }

        m_currentSelectedTrickButton = trickSelectButton.Trick.Type;

        trickSelectButton.Toggled = true;
    }

    void TrickSelectButton_OnUsedStateChanged(object sender, TrickSelectButtonUsedEventArgs e) {
        if (ButtonChangedUsedState != null) {
            ButtonChangedUsedState(this, e);
        }
    }

    bool ShowButtonInScrollView(TrickIndex.Entry trickEntry) {
        bool unlocked = TrickUnlocked(trickEntry);
        bool levelReward = LevelRewardTrick(trickEntry);
        bool redeemedByCode = AcquiredThroughSupplyDrop(trickEntry);
        bool unlockedByCodeRedemption = UnlockedByCodeRedemption(trickEntry);
        // Special tricks never show. Code-redemption tricks show only once unlocked, unless they
        // are also supply-drop or level-reward tricks; all others show. In the editor
        // LevelRewardTrick returns true, so every non-special trick shows.
        return !trickEntry.IsSpecialTrick && ((!unlockedByCodeRedemption) || (unlockedByCodeRedemption && unlocked) || redeemedByCode || levelReward);
    }

    bool TrickUnlocked(TrickIndex.Entry trickEntry) {
        return Application.isEditor || trickEntry != null && (trickEntry.GetTrick(this.TrickControl).IsUnlocked || trickEntry.GetTrick(this.TrickControl).UnlockedByDefault);
    }

    bool UnlockedByCodeRedemption(TrickIndex.Entry trickEntry) {
        return !Application.isEditor && trickEntry != null && trickEntry.GetTrick(this.TrickControl).UnlockedByCodeRedemption;
    }

    bool LevelRewardTrick(TrickIndex.Entry trickEntry) {
        if (Application.isEditor) {
            return true;
        }

        // Matches the starting trick by Id, then any level reward by the entry's Type.
        if (trickEntry.GetTrick(LazySingletonBehaviour<TrickControl>.Instance).Id == LevelProgressControl.Instance.StartingTrickName)
        {
            return true;
        }

        for (int i = 0; i < LevelProgressControl.Instance.LevelRewards.Length; i++) {
            if (LevelProgressControl.Instance.LevelRewards[i].TrickId == trickEntry.Type) {
                return true;
            }
        }

        return false;
    }

    bool AcquiredThroughSupplyDrop(TrickIndex.Entry trickEntry) {
        return Application.isEditor || trickEntry != null && trickEntry.GetTrick(this.TrickControl).IsHiddenInSupplyDrop;
    }

    /// <summary>
    /// Unhooks the click handler, destroys each button object and drops the list, which
    /// GenerateTrickList then recreates.
    /// </summary>
    void DestroyTrickButtons()
    {
        foreach (TrickSelectButton button in m_trickButtons)
        {
            button.OnTrickSelectButtonClicked -= TrickSelectButton_OnTrickSelectButtonClicked;
            Destroy(button.gameObject);
        }
        m_trickButtons = null;
    }
}
