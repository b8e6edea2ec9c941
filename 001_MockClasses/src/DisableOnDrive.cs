/*
 * Keeps this object's ConditionalActivation from activating it while the robot drives. Start
 * builds a private Condition over the app's DriveControl, subscribes it to DriveStarted and
 * DriveEnded, and adds it to the ConditionalActivation. The Condition then reports inactive when
 * driving starts and active when it ends, and OnDestroy undoes both steps. If the
 * ConditionalActivation, SpheroApp or DriveControl is missing, no condition is added.
 */
using UnityEngine;

public class DisableOnDrive : MonoBehaviour
{
    private ConditionalActivation m_conditionalActivation;
    private Condition m_condition;

    void Awake()
    {
        m_conditionalActivation = GetComponent<ConditionalActivation>();
    }

    void Start()
    {
        if(m_conditionalActivation == null)
        {
            return;
        }

        SpheroApp app = SingletonBehaviour<SpheroApp>.Instance;
        
        if(app == null)
        {
            return;
        }

        DriveControl driveControl = app.DriveControl;

        if(driveControl == null)
        {
            return;
        }

        m_condition = new Condition(driveControl);
        m_condition.RegisterListeners();
        m_conditionalActivation.AddActiveCondition(m_condition);
    }

    /// <summary>
    /// Removes the condition first, then detaches from the DriveControl events so the Condition
    /// stops receiving them once this object is gone.
    /// </summary>
    void OnDestroy()
    {
        if(m_conditionalActivation != null)
        {
            m_conditionalActivation.RemoveActiveCondition(m_condition);
        }

        if(m_condition != null)
        {
            m_condition.UnregisterListeners();
        }
    }

    private class Condition : IActivatedCondition
    {
        private DriveControl m_driveControl;

        public event System.EventHandler<ActiveConditionChangedEvent> OnActiveChanged;

        public Condition(DriveControl driveControl)
        {
            this.m_driveControl = driveControl;
        }

        public void RegisterListeners()
        {
            if(m_driveControl != null)
            {
                m_driveControl.DriveStarted += HandleDriving;
                m_driveControl.DriveEnded += HandleStop;
            }
        }

        public void UnregisterListeners()
        {
            if(m_driveControl != null)
            {
                m_driveControl.DriveStarted -= HandleDriving;
                m_driveControl.DriveEnded -= HandleStop;
            }
        }

        /// <summary>
        /// Driving began, so listeners are told the condition is now inactive.
        /// </summary>
        void HandleDriving(object sender, DriveEventArgs driveEvent)
        {
            if(OnActiveChanged != null)
            {
                OnActiveChanged(this, new ActiveConditionChangedEvent(false));
            }
        }

        void HandleStop(object sender, DriveEventArgs driveEvent)
        {
            if (OnActiveChanged != null)
            {
                OnActiveChanged(this, new ActiveConditionChangedEvent(true));
            }
        }

        /// <summary>
        /// Polled state that matches the events: active when not driving, and with no DriveControl
        /// the condition never blocks activation.
        /// </summary>
        public bool Active()
        {
            return m_driveControl == null || !m_driveControl.IsDriving;
        }

        public string Name
        {
            get { return "DisableOnDrive"; }
        }
    }
}
