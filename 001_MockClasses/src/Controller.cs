using System;
using UnityEngine;

/// <summary>
/// Sends commands based on a physical "controller," such as a joystick or
/// gamepad that can drive the robot.
/// </summary>
public class Controller : MonoBehaviour
{
    #region Types

    #region Enums

    /// <summary>
    /// An Action is a thing that the controller can do.
    /// </summary>
    public enum Action
    {
        Boost,
        Trick,
        SwitchTrick
    }

    #endregion
    #region Delegates

    /// <summary>
    /// A Controller is creating an Action.  This action can be begun or ended.
    /// </summary>
    /// <param name="sender">This Controller is the sender.</param>
    /// <param name="action">This is the action ("button") that the controller is
    /// performing.</param>
    /// <param name="begun">If this is true, then the action has been started, false
    /// ending.</param>
    public delegate void ActionPerformedDelegate(Controller sender,
        Action action,
        bool begun);

    #endregion
    #region CalibrationManager

    /// <summary>
    /// Turns the calibration stick into aim commands, sending StartAiming once when the stick
    /// leaves the dead zone and StopAiming once when it returns.
    /// </summary>
    class CalibrationManager
    {
        #region Member Variables

        readonly DriveControl m_driveControl = null;
        readonly float m_minCalibrationMagnitudeSqr;
        bool m_wasCalibrating = false;

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// minCalibrationMagnitude is squared once here so each frame can compare against
        /// sqrMagnitude without a square root; 0.75 becomes 0.5625.
        /// </summary>
        public CalibrationManager(DriveControl driveControl, float minCalibrationMagnitude)
        {
            // Initialize the members
            m_driveControl = driveControl;
            m_minCalibrationMagnitudeSqr = minCalibrationMagnitude * minCalibrationMagnitude;
        } // CalibrationManager

        #endregion Constructor / Destructor

        #region Methods

        /// <summary>
        /// Call this every frame, passing Vector2.zero when calibration is not allowed, so an aim
        /// in progress gets its StopAiming.
        /// </summary>
        public void SendJoystickPosition(Vector2 joystickPosition)
        {
            // Should we calibrate this time?
            bool shouldCalibrate = ShouldCalibrateFromVector(joystickPosition);

            // The setup change?
            if (shouldCalibrate != m_wasCalibrating)
            {
                // The state is stored before Start/Stop is called, so each edge is reported
                // exactly once even if input stays on one side of the threshold.
                m_wasCalibrating = shouldCalibrate;

                if (shouldCalibrate)
                {
                    StartCalibrating();
                }
                else
                {
                    StopCalibrating();
                }
            }

            // Are we calibrating?
            if (shouldCalibrate)
            {
                // Aim is sent every frame while past the threshold, not only on the first frame,
                // so the heading follows the stick.
                UpdateCalibration(joystickPosition);
            }
        } // SendJoystickPosition

        /// <summary>
        /// The stick is rotated by 90 degrees, (x, y) to (-y, x), before Atan2. Straight up (0, 1)
        /// becomes (-1, 0), giving a heading of pi radians, and right (1, 0) gives pi/2.
        /// </summary>
        void UpdateCalibration(Vector2 joystickPosition)
        {
            // Reverse the elements
            Vector2 offsetVector = new Vector2(-joystickPosition.y, joystickPosition.x);

            // We want a heading in the top hemisphere
            float headingRadians = Mathf.Atan2(offsetVector.y, offsetVector.x);

            // Send the joystick pos
            m_driveControl.Aim(headingRadians);
        } // UpdateCalibration

        void StartCalibrating()
        {
            m_driveControl.StartAiming();
        } // StartCalibrating

        void StopCalibrating()
        {
            m_driveControl.StopAiming();
        } // StopCalibrating

        /// <summary>
        /// A strict comparison means a stick exactly at the threshold does not calibrate; zero
        /// input never does while the threshold is non-negative.
        /// </summary>
        bool ShouldCalibrateFromVector(Vector2 joystickPosition)
        {
            return joystickPosition.sqrMagnitude > m_minCalibrationMagnitudeSqr;
        } // ShouldCalibrateFromVector

        #endregion Methods
    } // CalibrationManager

    #endregion

    #endregion
    #region Events

    /// <summary>
    /// The event is static, so subscribers hear actions from every Controller instance; the sender
    /// argument tells them apart.
    /// </summary>
    public static event ActionPerformedDelegate OnActionPerformed;

    #endregion
    #region Member Variables

    [SerializeField]
    private string m_horizontalAxisName = "Horizontal";

    [SerializeField]
    private string m_verticalAxisName = "Vertical";

    [SerializeField]
    private string m_trickButtonName = "Trick";

    [SerializeField]
    private string m_trickToggleButtonName = "TrickToggle";

    [SerializeField]
    private string m_boostButtonName = "Boost";

    [SerializeField]
    private string m_boostRefillButtonName = "BoostRefill";

    [SerializeField]
    private string m_calibrateHorizontalAxis = "CalibrateHorizontal";

    [SerializeField]
    private string m_calibrateVerticalAxis = "CalibrateVertical";

    /// <summary>
    /// This is compared as a squared length, so values above 1 mean a single axis can never reach
    /// it.
    /// </summary>
    [SerializeField]
    private float m_minCalibrationMagnitude = 0.75f;

    /// <summary>
    /// Refill is only offered once remaining boost drops below this value.
    /// </summary>
    [SerializeField]
    private float m_boostRefillThreshold = 0.01f;

    private TrickActivateButton m_trickActivateButton = null;

    private JoystickTouch m_joystick = null;

    private DriveControl m_driveControl = null;

    private ConsumableControl m_consumableControl = null;

    private ControllerControl m_controllerControl = null;
    private SettingsControl m_settingsControl = null;

    private CalibrationManager m_calibrationManager = null;

    private TutorialController m_tutorialController = null;

    private bool m_wasConnected = false;

    private bool m_isTrickActivated = false;

    private bool m_tutorialShowing = false;

    private const string kControllerInputHandlingCoroutineName = "ControllerInputHandlingCoroutine";

    #endregion
    #region Properties

    private TrickActivateButton TrickActivateButton
    {
        get
        {
            // The instance is looked up lazily and cached once non-null; while the singleton is
            // null it is queried again on every access.
            return m_trickActivateButton ?? (m_trickActivateButton = TrickActivateButton.Instance);
        }
    }

    #endregion
    #region Methods

    void Start()
    {
        // Try to grab the drive control
        SpheroApp spheroApp = SpheroApp.Instance;
        if (spheroApp != null)
        {
            m_driveControl = spheroApp.DriveControl;
            m_consumableControl = spheroApp.ConsumableControl;
            m_controllerControl = spheroApp.ControllerControl;
            m_settingsControl = spheroApp.SettingsControl;
        }

        // Handle the controller changing
        if (m_controllerControl != null)
        {
            // The current state is applied first so a controller already present at Start begins
            // the input coroutine, then later changes arrive through the event.
            HandleControllerConnected(m_controllerControl.ControllerConnected);
            m_controllerControl.OnControllerConnected += HandleControllerConnected;
        }

        // Setup the calibration
        if ( m_driveControl != null )
        {
            // Without a drive control no calibration manager exists, and HandleCalibration returns
            // early.
            m_calibrationManager = new CalibrationManager(m_driveControl, m_minCalibrationMagnitude );
        }

        // Grab the tutorial controller
        m_tutorialController = TutorialController.Instance;
        if (m_tutorialController != null)
        {
            m_tutorialController.OnTutorialStarted += HandleTutorialStarted;
            m_tutorialController.OnTutorialEnded += HandleTutorialEnded;
        }

        // Are we looking at a joystick?
        MainJoystick newJoystick = MainJoystick.Instance;
        if (newJoystick != null)
        {
            // Grab the joystick
            m_joystick = newJoystick.Joystick;
        }
    } // Start

    void OnDestroy()
    {
        // Make sure we unregister
        if (m_controllerControl != null)
        {
            m_controllerControl.OnControllerConnected -= HandleControllerConnected;
        }

        // Remove the tutorial
        if (m_tutorialController != null)
        {
            m_tutorialController.OnTutorialStarted -= HandleTutorialStarted;
            m_tutorialController.OnTutorialEnded -= HandleTutorialEnded;
        }
    } // OnDestroy

    private void PerformAction(Action action, bool begun)
    {
        // Perform the action
        if (OnActionPerformed != null)
        {
            OnActionPerformed(this, action, begun);
        }
    } // PerformAction

    /// <summary>
    /// This ignores repeats so StartCoroutine is never called twice for the same connection, which
    /// would run two input loops each frame.
    /// </summary>
    private void HandleControllerConnected(bool connected)
    {
        // Did it change?
        if (m_wasConnected == connected)
        {
            // Nothing to do
            return;
        }

        // Update the member
        m_wasConnected = connected;

        // How're we feeling
        if (connected)
        {
            // Start handling the input
            StartCoroutine(kControllerInputHandlingCoroutineName);
        }
        else
        {
            // Stop handling the input
            StopCoroutine(kControllerInputHandlingCoroutineName);
        }
    } // HandleControllerConnected

    /// <summary>
    /// Order matters only in that drive is skipped while a tutorial shows or another drive type is
    /// set; trick and boost buttons are still read.
    /// </summary>
    private void HandleControllerInput()
    {
        // Can we handle drive commands?
        if (CanIssueDriveCommands())
        {
            // We're driving
            IssueDriveCommand();
        }

        // Handle the trick buttons
        HandleTrickButtons();

        // Handle the boost buttons
        HandleBoostButtons();

        // Handle calibration requests
        HandleCalibration();
    } // HandleControllerInput

    private void HandleCalibration()
    {
        // No calibration without a drive control
        if (m_calibrationManager == null)
        {
            return;
        }

        // Can we handle the calibration?
        if (CanHandleCalibration())
        {
            // Grab the axis
            Vector2 controllerVector = new Vector2(Input.GetAxis(m_calibrateHorizontalAxis), Input.GetAxis(m_calibrateVerticalAxis));

            // Update the calibration
            m_calibrationManager.SendJoystickPosition(controllerVector);
        }
        else
        {
            // Reset the vector
            m_calibrationManager.SendJoystickPosition(Vector2.zero);
        }

    } // HandleCalibration

    /// <summary>
    /// This runs once per frame until stopped by name in HandleControllerInput's owner; it must be
    /// started by string so StopCoroutine by name can end it.
    /// </summary>
    private System.Collections.IEnumerator ControllerInputHandlingCoroutine()
    {
        while ( true )
        {
            // Go handle it
            HandleControllerInput();

            // Wait to the next frame
            yield return null;
        }
    } // ControllerInputHandlingCoroutine

    private void HandleBoostButtons()
    {
        // Boosting
        if (Input.GetButtonDown(m_boostButtonName))
        {
            // Boost!
            PerformAction(Action.Boost, true);
        }
        // Down and up are checked independently, so a press and release in the same frame sends
        // both begin and end.
        if (Input.GetButtonUp(m_boostButtonName))
        {
            // Boost!
            PerformAction(Action.Boost, false);
        }

        // Did the player push this button?
        if( Input.GetButtonDown(m_boostRefillButtonName))
        {
            // This path uses m_driveControl and m_consumableControl without null checks, so it
            // expects Start to have found SpheroApp.
            SpheroApp spheroApp = SpheroApp.Instance;
            if (m_driveControl.BoostRemaining < m_boostRefillThreshold &&
                m_consumableControl.CanAffordBoostRefill())
            {
                // try to do it
                spheroApp.ConsumableControl.CoreProducts.BoostRefill.Buy();
            }
        }
    } // HandleBoostButtons

    private void HandleTrickButtons()
    {
        // Trick!
        if (Input.GetButtonDown(m_trickButtonName))
        {
            // Trick pressed!
            PerformAction(Action.Trick, true);
        }

        if (Input.GetButtonUp(m_trickButtonName))
        {
            // Trick released!
            PerformAction(Action.Trick, false);
        }

        // Trick toggle
        if (Input.GetButtonDown(m_trickToggleButtonName))
        {
            // Send a begin and then end
            PerformAction(Action.SwitchTrick, true);
            // The toggle is a single press, so a begin and end pair is sent in the same frame to
            // keep listeners' begin/end pairing balanced.
            PerformAction(Action.SwitchTrick, false);
        }
    } // HandleTrickButtons

    /// <summary>
    /// Zero axis input releases the on-screen joystick override; any non-zero input takes it over
    /// with the same vector.
    /// </summary>
    private void IssueDriveCommand()
    {
        // Grab the vector
        Vector2 vector = new Vector2(Input.GetAxis(m_horizontalAxisName), Input.GetAxis(m_verticalAxisName));

        // Try to grab the drive control
        m_driveControl.Drive(vector);

        // If we have a joystick
        if (m_joystick != null)
        {
            // Overide it
            m_joystick.OverridePosition(vector != Vector2.zero, vector);
        }
    } // IssueDriveCommand

    /// <summary>
    /// Checks if we're able to issue drive commands.
    /// </summary>
    /// <returns>Returns true if we should issue commands, false otherwise.</returns>
    private bool CanIssueDriveCommands()
    {
        // The tutorial isn't showing
        return m_tutorialShowing == false && 
            ((m_settingsControl == null) || 
            (m_settingsControl.DriveControlType == DriveControlType.JOYSTICK));
    } // CanIssueDriveCommands

    /// <summary>
    /// Checks if we're able to handle calibration controls.
    /// </summary>
    /// <returns>Returns true if we should handle the calibration, false otherwise.</returns>
    private bool CanHandleCalibration()
    {
        // The tutorial isn't showing
        return m_tutorialShowing == false;
    } // CanHandleCalibration

    #region Tutorial Events

    private void HandleTutorialEnded(Tutorial tutorial, bool completed)
    {
        // It's not showing
        m_tutorialShowing = false;
    } // HandleTutorialEnded

    private void HandleTutorialStarted(Tutorial tutorial)
    {
        // The tutorial is showing
        m_tutorialShowing = true;
    } // HandleTutorialStarted

    #endregion Tutorial Events

    #endregion
}
