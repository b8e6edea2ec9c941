/*
 * Starts one tutorial once the player reaches m_minLevel, unless a flag bit on the connected robot
 * says it was already shown. Awake resolves the runtime tutorial by Id. Start gathers the level
 * and robot controls, starts the tutorial at once if the current level already qualifies, and then
 * listens for level-ups, which apply the same check. While m_s1Active is false, robots with a
 * model number below 3 are skipped.
 */
using RennoVex;
using RennoVex.Internal.Control;
using UnityEngine;

public class StartFreeNubbyTutorial : MonoBehaviour
{
    public const int kFreeNubbyOfferedBit = 33;
    /// <summary>
    /// Bit 33 of the 64-bit flags value, that is 8589934592.
    /// </summary>
    public const ulong kFreeNubbyMask = 1UL << kFreeNubbyOfferedBit;

    [SerializeField]
    private Tutorial m_editorTutorial;

    [SerializeField]
    private bool m_s1Active = true;

    [SerializeField]
    private int m_minLevel = 2;
    private LevelControl m_levelControl;
    private ISoulControl _soulControl;

    private TutorialController m_tutorialController;

    public Tutorial Tutorial { get; private set; }

    private void Awake()
    {
        m_tutorialController = TutorialController.Instance;
        // Fetches the controller's instance by Id, so later calls pass the controller's own
        // Tutorial object rather than the serialized asset.
        Tutorial = m_tutorialController.GetTutorial(m_editorTutorial.Id);
    }

    private void Start()
    {
        SpheroApp sApp = SpheroApp.Instance;
        if (sApp != null)
        {
            m_levelControl = sApp.LevelControl;
            Sytavan sphero = sApp.Sphero;
            if (sphero != null)
            {
                _soulControl = ((ISoulControlManager)sphero).SoulControl;
            }

            if (m_levelControl != null && CanShowTutorial(m_levelControl.Level))
            {
                StartTutorial();
            }
        }

        // Subscribes after the immediate check. If level control was unavailable, no level-up
        // events are ever received.
        RegisterEventHandlers();
    }

    private void OnDestroy()
    {
        UnregisterEventHandlers();
    }

    private void RegisterEventHandlers()
    {
        if (m_levelControl != null)
        {
            m_levelControl.LevelUpEvent += OnLevelUp;
        }
    }

    private void UnregisterEventHandlers()
    {
        if (m_levelControl != null)
        {
            m_levelControl.LevelUpEvent -= OnLevelUp;
        }
    }

    private void OnLevelUp(object sender, LevelEventArgs e)
    {
        if (CanShowTutorial(e.Level))
        {
            StartTutorial();
        }
    }

    private void StartTutorial()
    {
        // Checked on every start attempt. With m_s1Active true, the model check is skipped.
        if (!m_s1Active &&
            ((Robot)SpheroApp.Instance.Sphero).ConfigurationControl.Version.ModelNumber < 3)
        {
            return;
        }
        
        m_tutorialController.StartTutorial(Tutorial);
    }

    private bool CanShowTutorial(int level)
    {
        // With m_minLevel 2, level 1 never starts the tutorial, while level 2 starts it if the
        // flag bit is clear.
        return level >= m_minLevel && !FreeNubbyHasBeenShown();
    }

    private bool FreeNubbyHasBeenShown()
    {
        // Without soul control the tutorial counts as shown, so it is never started.
        if (_soulControl == null) return true;
        ulong value = _soulControl.SuperSecretFlagsBank3;

        // Any flags value with bit 33 set, such as 8589934592, counts as shown.
        return (value & kFreeNubbyMask) != 0;
    }
}
