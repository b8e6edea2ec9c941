/*
 * Starts a supply drop from the UI. Start resolves the SupplyDrop, TutorialController and settings
 * control. It then raises the static OnConfigurationBecameAvailable so listeners receive this
 * instance. StartSupplyDrop raises OnSupplyDropUIConfigStarted, stops any running tutorial and
 * opens the challenge preparation UI with the supply drop mission. When that UI calls back, the
 * private overload starts the game. It uses the tutorial configuration while the settings still
 * require the supply drop tutorial, and the serialized default otherwise.
 */
using UnityEngine;

public class SupplyDropStartUIConfiguration : SingletonBehaviour<SupplyDropStartUIConfiguration> {

    public delegate void ConfigurationBecameAvailableDelegate(SupplyDropStartUIConfiguration configuration);
    /// <summary>
    /// The event is static, so listeners can subscribe before any instance exists. Each instance
    /// raises it once from its Start.
    /// </summary>
    static public event ConfigurationBecameAvailableDelegate OnConfigurationBecameAvailable;

    public delegate void SupplyDropUIConfigDelegate();
    public event SupplyDropUIConfigDelegate OnSupplyDropUIConfigStarted;

    [SerializeField]
    private SupplyDrop.KnownConfigurations m_defaultConfiguration;

    [SerializeField]
    private ChallengePreparationUI m_challengePreparationUi;
    [SerializeField]
    private SupplyDropPreparationUI m_supplyDropPreparationUi;

    private SupplyDrop m_supplyDrop;
    private TutorialController m_tutorialController;

    private SettingsControl m_settingsControl;

    void Start() {
        m_supplyDrop = SupplyDrop.Instance;
        m_tutorialController = TutorialController.Instance;

        SpheroApp spheroApp = SpheroApp.Instance;
        if (spheroApp != null) {
            m_settingsControl = spheroApp.SettingsControl;
        }

        if (OnConfigurationBecameAvailable != null) {
            OnConfigurationBecameAvailable(this);
        }
    }

    public void StartSupplyDrop() {
        // If any of the three references is missing, the call does nothing, not even raising
        // OnSupplyDropUIConfigStarted.
        if (m_challengePreparationUi == null || m_supplyDrop == null || m_supplyDropPreparationUi == null) {
            return;
        }

        if (OnSupplyDropUIConfigStarted != null) {
            OnSupplyDropUIConfigStarted();
        }

        //Stop the current tutorial before starting supply drop.  The supply drop can be triggered during a tutorial, but we don't want the tutorial to influence the supply drop.
        m_tutorialController.StopCurrentTutorial();

        // The method group passed here resolves to the private overload that takes a Mission, so
        // the callback starts the game instead of reopening the UI.
        m_challengePreparationUi.ShowForChallenge(m_supplyDrop.Mission, StartSupplyDrop);

    }

    private SupplyDrop.KnownConfigurations GetGenerator() {
        if (m_settingsControl != null && m_settingsControl.NeedsSupplyDropTutorial) {
            return SupplyDrop.KnownConfigurations.Tutorial;
        }
        return m_defaultConfiguration;
    }

    private void StartSupplyDrop(Mission challenge) {
        m_supplyDrop.StartGameWithKnownConfiguration(GetGenerator());
    }
}
