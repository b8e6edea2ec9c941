/*
 * Unity component that turns stick-style input vectors into roll commands for a Sytavan robot, and
 * relays that robot's color, tail light, boost, location and aiming state through events.
 * Drive(Vector2) applies the velocity modifications, deadzone remapping and heading adjustment,
 * then Drive(heading, speed) either stops or raises the start event, stores the command in the
 * PulseDriver and sends a clamped, scaled Roll through DriveSphero. A PulseDriver coroutine
 * started in Start resends the stored command every second while pulsing. Awake must run before
 * Start, because Start uses the AutoHeadingAdjuster and PulseDriver that Awake creates, and Start
 * also dereferences SettingsControl. Update starts or stops location streaming depending on
 * whether LocationUpdatedEvent has subscribers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RennoVex;

using RennoVex.Internal.Control;
using RennoVex.Internal.Macros;
using RennoVex.Sensor;

public class DriveControl : MonoBehaviour, ILocationMonitor, ICalibrationMonitor, ISpheroDriver, IColorChanger, ITailLightChanger, IBooster, IMacroPlayer, IDrivingMonitor, IBoostRefiller, IBoostEventMonitor {
    /// <summary>
    /// Takes a velocity and returns a replacement; ApplyVelocityModifications chains every
    /// registered delegate in insertion order before speed and heading are derived.
    /// </summary>
    public delegate UnityEngine.Vector2 ModifyVelocityDelegate(UnityEngine.Vector2 originalVelocity);

    /// <summary>
    /// Created in Awake; holds the last heading and speed so they can be resent periodically.
    /// </summary>
    private PulseDriver m_pulseDriver;

    /// <summary>
    /// Keeps the aiming flag plus the LED color saved while aiming.
    /// </summary>
    private Aimer m_aimer = new Aimer();

    /// <summary>
    /// True while HandleLocationUpdatedEvent is attached to the robot's sensor control; it prevents
    /// a second subscription.
    /// </summary>
    private bool m_locatorRunning = false;

    /// <summary>
    /// Fraction of stick deflection, 0..1, that GetSpeed treats as zero.
    /// </summary>
    private float m_deadzone = 0;
    /// <summary>
    /// Last heading sent, after clamping to 0..359 but before any DriveModifier; Aim also
    /// overwrites it.
    /// </summary>
    public int PreviousHeading { get; private set; }

    private ISoulControl _soulControl;
    private Sytavan m_sphero;

    /// <summary>
    /// Seconds the level-up macro plays before StopLevelUpMacro aborts it.
    /// </summary>
    [SerializeField]
    private float m_levelUpAnimationTime = 5.0f;
    public float LevelUpAnimationTime {
        get { return m_levelUpAnimationTime; }
    }

    /// <summary>
    /// When true, ScaleSpeed raises the speed to m_speedExponent; with the default exponent 2, a
    /// speed of 0.5 becomes 0.25.
    /// </summary>
    [SerializeField]
    private bool m_isSpeedExponential = true;
    public bool SpeedExponential {
        get { return m_isSpeedExponential; }
        set { m_isSpeedExponential = value; }
    }

    [SerializeField]
    private float m_speedExponent = 2.0f;
    public float SpeedExponent {
        get { return m_speedExponent; }
        set { m_speedExponent = value; }
    }

    private readonly List<ModifyVelocityDelegate> m_velocityModificationList = new List<ModifyVelocityDelegate>();

    /// <summary>
    /// Last clamped 0..1 speed, taken before the exponent and scaling; Stop resets it to 0.
    /// </summary>
    public float PreviousSpeed { get; private set; }
    public bool LevelUpMacroRunning { get; private set; }
    /// <summary>
    /// Read only after the 0.3 s delay in DelaySendLevelUpMacro, so setting it inside that window
    /// cancels the macro.
    /// </summary>
    public bool SuppressLevelUpMacro { get; set; }
    public bool IsDriving { get; private set; }
    public bool IsPaused { get; private set; }
    public AutoHeadingAdjuster AutoHeadingAdjuster { private get; set; }

    public event EventHandler<DriveEventArgs> DriveStarted;
    public event EventHandler<DriveEventArgs> DriveEnded;
    public event EventHandler<DriveEventArgs> Driving;
    public event EventHandler<DrivePauseEventArgs> DrivePausedEvent;
    public void AddVelocityModification(ModifyVelocityDelegate velocityModification) {
        m_velocityModificationList.Add(velocityModification);
    }
    public void RemoveVelocityModification(ModifyVelocityDelegate velocityModification) {
        m_velocityModificationList.Remove(velocityModification);
    }
    public event EventHandler<LocationUpdatedEventArgs> LocationUpdatedEvent;
    public event EventHandler<ColorComittedEventArgs> ColorHasChanged;
    public event EventHandler<CalibrationEventArgs> CalibrationEvent;
    public event EventHandler<CalibrationEventArgs> CalibrationStartedEvent;
    public event EventHandler<CalibrationEventArgs> CalibrationEndedEvent;

#region Boost Variables
    /// <summary>
    /// The empty default delegates mean these events are never null, which lets SendBoostEvent
    /// invoke them without a check.
    /// </summary>
    public event EventHandler<BoostNotificationEventArgs> BoostNotificationEvent = delegate { };
    public event EventHandler<BoostNotificationEventArgs> BoostStartedEvent = delegate { };
    public event EventHandler<BoostNotificationEventArgs> BoostEndedEvent = delegate { };
#endregion

    public bool IsAiming {
        get { return m_aimer.IsAiming; }
    }

    public SettingsControl m_settingsControl;

    public SettingsControl SettingsControl {
        get { return m_settingsControl; }
        // Copies speed scale, color and expo flag from the new settings; m_speedScale is written
        // directly, so neither SpeedScaleChanged nor a write-back to settings happens here, while
        // assigning Color does push it to the robot.
        set {
            m_settingsControl = value;
            if (SettingsControl != null) {
                m_speedScale = SettingsControl.SpeedScale;
                Color = SettingsControl.Color;
                if (SettingsControl.ExpoEnabled) {
                    m_isSpeedExponential = true;
                } else {
                    m_isSpeedExponential = false;
                }
            }
            if (AutoHeadingAdjuster != null) {
                AutoHeadingAdjuster.SettingsControl = SettingsControl;
            }
            if(SettingsControl == null) {
                DebugLogManager.LogWarning("SettingsControl has been set to null.", DebugLogManager.Category.Input);
            }
        }
    }

    public ConsumableControl ConsumableControl { private get; set; }
    public float Deadzone {
        get { return m_deadzone; }
        set { m_deadzone = Mathf.Clamp(value, 0, 1); }
    }

    private float m_speedScale = 0.5f;
    public float SpeedScale {
        get { return m_speedScale; }
        // Clamps to 0..1 and acts only if the clamped value changed; for example, setting 1.4 when
        // the scale is already 1 raises no event and writes nothing back.
        set {
            var speedScale = m_speedScale;
            m_speedScale = Mathf.Clamp(value, 0, 1);
            if(speedScale != SpeedScale) {
                SendSpeedScaleEvent();
                if(SettingsControl != null) {
                    SettingsControl.SpeedScale = SpeedScale;
                }
            }
        }
    }

    public bool AutoHeadingAdjust {
        // With no adjuster this reports true, and the setter ignores the value.
        get {
            if(AutoHeadingAdjuster != null) {
                return AutoHeadingAdjuster.AutoHeadingAdjust;
            }
            return true;
        }
        set {
            if(AutoHeadingAdjuster != null) {
                AutoHeadingAdjuster.AutoHeadingAdjust = value;
            }
        }
    }

    public float BoostRemaining { get; private set; }

    public ISoulControl SoulControl {
        get { return _soulControl; }
        // Detaches the old soul control's handlers before replacing it, then publishes the new
        // one's remaining boost at once through BoostNotificationEvent.
        private set {
            if (_soulControl != null) {
                _soulControl.BoostUpdated -= HandleBoostUpdatedEvent;
                _soulControl.BoostStarted -= HandleBoostStartedEvent;
                _soulControl.BoostEnded -= HandleBoostEndedEvent;
            }

            _soulControl = value;

            if (_soulControl != null) {
                _soulControl.BoostUpdated += HandleBoostUpdatedEvent;
                _soulControl.BoostStarted += HandleBoostStartedEvent;
                _soulControl.BoostEnded += HandleBoostEndedEvent;
                BoostRemaining = _soulControl.BoostRemaining;
                SendBoostEvent(BoostNotificationEvent, BoostRemaining);
            }
        }
    }

    public Sytavan Sphero {
        private get { return m_sphero; }
        // Location updates are stopped on the old robot before the swap; the aimer, soul control,
        // motion timeout and LED color are wired only when the new robot is online.
        set {
            if(Sphero != null) {
                TurnOffLocationUpdates();
            }

            m_sphero = value;
            if(Sphero != null && Sphero.State == RobotState.Online) {
                m_aimer.Sphero = Sphero;
                SoulControl = Sphero.SoulControl;
                TurnOnSpecialFlags(m_sphero);
                
                UnityEngine.Color rgbColor = Color.ToColor();
                Sphero.RGBLEDColor = rgbColor;
            }
        }
    }

    private float m_intensity;
    private HSLColor m_color = new HSLColor(0, 1, 1);

    private bool m_stabilization = true;
    /// <summary>
    /// The value is kept even without a robot, and SendStabilization re-applies it after a macro
    /// abort.
    /// </summary>
    public bool Stabilization {
        get { return m_stabilization; }
        set {
            m_stabilization = value;
            if(m_sphero != null) {
                Sphero.DriveControl.Stabilization = value;
            }
        }
    }

    private void SendStabilization() {
        Sphero.DriveControl.Stabilization = Stabilization;
    }

    /// <summary>
    /// Converts the sensor callback's reading into LocationUpdatedEventArgs for subscribers.
    /// </summary>
    private void HandleLocationUpdatedEvent(Robot robot, LocatorReading reading) {
        OnLocationUpdatedEvent(new LocationUpdatedEventArgs(reading.X, reading.Y));
    }

    protected virtual void OnLocationUpdatedEvent(LocationUpdatedEventArgs e) {
        if(LocationUpdatedEvent != null) {
            LocationUpdatedEvent(this, e);
        }
    }

    public AnalyticsControl AnalyticsControl { private get; set; }

    private IEnumerator DelaySpecialFlags(Sytavan sphero) {
        yield return new WaitForSeconds(15);
        TurnOnSpecialFlags(sphero);
    }

    /// <summary>
    /// Enables motion timeout on the robot currently assigned to Sphero.
    /// </summary>
    private void TurnOnSpecialFlags(Sytavan sphero) {
        Sphero.ConfigurationControl.MotionTimeOutEnabled = true;
    }

    public HSLColor Color {
        get {
            return m_color;
        }
        // The color is always stored and ColorHasChanged is always raised, but the LED is updated
        // only when a robot is online; nothing is persisted until CommitColor.
        set {
            m_color = value;

            if (Sphero != null && Sphero.State == RobotState.Online) {
                UnityEngine.Color rgbColor = value.ToColor();
                Sphero.RGBLEDColor = rgbColor;
            }

            if (ColorHasChanged != null) {
                var colorEvent = new ColorComittedEventArgs {NewColor = value.ToColor()};
                ColorHasChanged(this, colorEvent);
            }
        }
    }

    public UnityEngine.Color RGBColor {
        get {
            return Color.ToColor();
        }
        set {
            Color = new HSLColor(value);
        }
    }

    /// <summary>
    /// Packs the color as 0xRRGGBB; for example, r 1, g 0.5, b 0 gives 255, 127 (127.5 truncated)
    /// and 0, which is 0xFF7F00.
    /// </summary>
    public int ColorInt {
        get {
            var color = RGBColor;
            var rgb1 = ((int)(color.r * 255)) & 0xff;
            var rgb2 = ((int)(color.g * 255)) & 0xff;
            var rgb3 = ((int)(color.b * 255)) & 0xff;
            var rgb = (((rgb1 << 16) | (rgb2 << 8)) | rgb3);
            return rgb;
        }
        set {
            RGBColor = GetColorFromInt(value);
        }
    }

    public float TailLightIntensity {
        get {
            return m_intensity;
        }
        set {
            m_intensity = value;

            if (Sphero != null && Sphero.State == RobotState.Online) {
                SendTailLightIntensity();
            }
        }
    }

    private void SendTailLightIntensity() {
        Sphero.SetBackLED(m_intensity);
    }

    /// <summary>
    /// Bits above 24 are dropped; for example, 0x00FF80 yields r 0, g 1 and b 128/255, about 0.502.
    /// </summary>
    private static UnityEngine.Color GetColorFromInt(int value) {
        value &= 0xFFFFFF;

        var r = GetColorValue(16, value);
        var g = GetColorValue(8, value);
        var b = GetColorValue(0, value);
        return new UnityEngine.Color(r, g, b);
    }

    private static float GetColorValue(int position, int value) {
        return (((value >> position) & 0xff) / 255.0f);
    }

    /// <summary>
    /// Persists the current color to settings; RevertColor is its counterpart and restores the last
    /// committed color.
    /// </summary>
    public void CommitColor() {
        if( SettingsControl != null) {
            SettingsControl.Color = m_color;
        }

        if(AnalyticsControl != null) {
            AnalyticsControl.Log("ColorChanged", false);
        }
    }

    public void RevertColor() {
        if( SettingsControl != null) {
            Color = SettingsControl.Color;
        }
    }

    /// <summary>
    /// The three values are byte channels 0..255, scaled to the 0..1 range Unity uses.
    /// </summary>
    public void setRgbColor(int[] color) {
        // Anything other than exactly three channels, including null, throws before any color
        // changes.
        if(color == null || color.Length != 3)
        {
            throw new IndexOutOfRangeException();
        }

        RGBColor = new UnityEngine.Color(color[0] / 255f, color[1] / 255f, color[2] / 255f);
    }

    /// <summary>
    /// Start the level up macro.
    /// </summary>
    public void StartLevelUpMacro() {
        if(m_sphero != null) {
            StartCoroutine(DelaySendLevelUpMacro());
        }
    }

    /// <summary>
    /// After a 0.3 s delay, builds a macro that sets the current color, fades to white and back
    /// twice (200 ms, then a 1000 ms white fade) and ends with a goto to slot 255, the same slot it
    /// is saved in; after LevelUpAnimationTime it is aborted.
    /// </summary>
    private IEnumerator DelaySendLevelUpMacro() {
        yield return new WaitForSeconds(0.3f);
        if(SuppressLevelUpMacro) {
            yield break;
        }

        var rgb = m_color.ToColor();
        var levelUpMacro = new Macro();
        levelUpMacro.AddCommand(new MacroRGBLEDCommand(rgb.r, rgb.g, rgb.b, 0));
        levelUpMacro.AddCommand(new MacroFadeCommand(1, 1, 1, 200));
        levelUpMacro.AddCommand(new MacroDelayCommand(200));
        levelUpMacro.AddCommand(new MacroFadeCommand(rgb.r, rgb.g, rgb.b, 200));
        levelUpMacro.AddCommand(new MacroDelayCommand(200));
        levelUpMacro.AddCommand(new MacroFadeCommand(1, 1, 1, 1000));
        levelUpMacro.AddCommand(new MacroDelayCommand(1000));
        levelUpMacro.AddCommand(new MacroFadeCommand(rgb.r, rgb.g, rgb.b, 200));
        levelUpMacro.AddCommand(new MacroDelayCommand(200));
        levelUpMacro.AddCommand(new MacroGotoCommand(255));
        // Saved with the Play and ResetOnAbort flags in slot 255, which SaveMacro also uses, so
        // the two overwrite each other.
        m_sphero.MacroControl.SaveMacro(levelUpMacro, 255, (MacroFlags)((int)MacroFlags.Play | (int)MacroFlags.ResetOnAbort));
        LevelUpMacroRunning = true;
        m_sphero.MacroControl.ExecuteMacro(255);

        yield return new WaitForSeconds(LevelUpAnimationTime);
        StopLevelUpMacro();
    }

    /// <summary>
    /// Aborts only while the flag is set, but always clears the flag.
    /// </summary>
    public void StopLevelUpMacro() {
        if(m_sphero != null && LevelUpMacroRunning) {
            m_sphero.MacroControl.AbortMacro();
        }

        LevelUpMacroRunning = false;
    }

    /// <summary>
    /// Requires an assigned robot; there is no null check here or in ExecuteMacro.
    /// </summary>
    public void SaveMacro(Macro macro) {
        m_sphero.MacroControl.SaveMacro(macro, 255, (MacroFlags)((int)MacroFlags.Play | (int)MacroFlags.ResetOnAbort));
    }

    public void ExecuteMacro() {
        m_sphero.MacroControl.ExecuteMacro(255);
    }

    /// <summary>
    /// After aborting the macro, re-sends the stored stabilization and tail-light values so the
    /// robot matches this component, then aborts any orbBasic program.
    /// </summary>
    public void AbortMacroAndOrbBasicProgram() {
        
        m_sphero.MacroControl.AbortMacro();
        SendStabilization();
        SendTailLightIntensity();

        m_sphero.OrbBasicControl.AbortProgram();
    }

    /// <summary>
    /// Polls every frame: streaming starts when the first subscriber appears and the handler is
    /// detached when none remain.
    /// </summary>
    void Update() {
        if (LocationUpdatedEvent != null && LocationUpdatedEvent.GetInvocationList().Length > 0) {
            if(!m_locatorRunning) {
                TurnOnLocationUpdates();
            }
        } else {
            TurnOffLocationUpdates();
        }
    }

    public IDriveModifier DriveModifier { private get; set; }

    /// <summary>
    /// Returns early if already running or if no robot is assigned, so Update retries until a robot
    /// exists.
    /// </summary>
    private void TurnOnLocationUpdates() {
        if(m_locatorRunning || Sphero == null) {
            return;
        }
        Sphero.SensorControl.LocationUpdated += HandleLocationUpdatedEvent;
        Sphero.SensorControl.StartDataStreaming(10);
        m_locatorRunning = true;
    }

    /// <summary>
    /// Only detaches the handler and clears the flag; it does not call any stop-streaming method on
    /// the sensor control.
    /// </summary>
    private void TurnOffLocationUpdates() {
        if(!m_locatorRunning) {
            return;
        }

        Sphero.SensorControl.LocationUpdated -= HandleLocationUpdatedEvent;
        m_locatorRunning = false;
    }

    private void HandleBoostUpdatedEvent(Robot robot, float boostRemaining) {
        SendBoostEvent(BoostNotificationEvent, boostRemaining);
    }

    /// <summary>
    /// Started and ended notifications read the current remaining boost from the soul control,
    /// because those callbacks carry no amount.
    /// </summary>
    private void HandleBoostStartedEvent(Robot robot) {
        SendBoostEvent(BoostStartedEvent, _soulControl.BoostRemaining);
    }

    private void HandleBoostEndedEvent(Robot robot) {
        SendBoostEvent(BoostEndedEvent, _soulControl.BoostRemaining);
    }

    protected virtual void OnCalibrationEvent(CalibrationEventArgs e) {
        if (CalibrationEvent != null) {
            CalibrationEvent(this, e);
        }
    }

    protected virtual void OnDriveStartedEvent(DriveEventArgs e) {
        if(DriveStarted != null) {
            DriveStarted(this, e);
        }
    }

    protected virtual void OnDriveEndedEvent(DriveEventArgs e) {
        if(DriveEnded != null) {
            DriveEnded(this, e);
        }
    }

    protected virtual void OnDrivePausedEvent(DrivePauseEventArgs e) {
        if(DrivePausedEvent != null) {
            DrivePausedEvent(this, e);
        }
    }

    /// <summary>
    /// Updates BoostRemaining before raising the event, so handlers that read the property see the
    /// new value.
    /// </summary>
    private void SendBoostEvent(EventHandler<BoostNotificationEventArgs> evt, float boostRemaining) {
        BoostRemaining = boostRemaining;
        var args = new BoostNotificationEventArgs {
            BoostRemaining = BoostRemaining
        };
        evt(this, args);
    }

    void Awake () {
        AutoHeadingAdjuster = new AutoHeadingAdjuster();
        m_pulseDriver = new PulseDriver(this);
    }

	/// <summary>
	/// Starts the pulse coroutine and turns off auto-adjust while driving; SettingsControl must
	/// already be assigned.
	/// </summary>
	void Start() {
        Deadzone = 0;
        m_pulseDriver.StartPulse();

        AutoHeadingAdjuster.AutoAdjustWhileDriving = false;

        SettingsControl.DriveControlTypeChanged += HandleDriveControlTypeChanged;
	}

    /// <summary>
    /// Any change of drive control type resets auto-adjust while driving to false.
    /// </summary>
    void HandleDriveControlTypeChanged (object sender, DriveControlTypeChangedEventArgs e)
    {
        AutoHeadingAdjuster.AutoAdjustWhileDriving = false;
    }

    /// <summary>
    /// Setting SoulControl to null detaches the boost handlers, and setting Sphero to null stops
    /// location updates on the old robot.
    /// </summary>
    void OnDestroy() {
        SettingsControl.DriveControlTypeChanged -= HandleDriveControlTypeChanged;
        SoulControl = null;
        Sphero = null;
    }

    private void SendSpeedScaleEvent() {
        var args = new SpeedScaleEventArgs{SpeedScale = SpeedScale};
        // Safe to invoke directly because SpeedScaleChanged starts with an empty delegate.
        SpeedScaleChanged(this, args);
    }
	
    /// <summary>
    /// Heading comes from atan2(x, y), so (0, 1) gives 0 degrees and (1, 0) gives 90; with no robot
    /// it only logs and returns, without calling Stop.
    /// </summary>
    public void Drive(Vector2 vector) {
        vector = ApplyVelocityModifications(vector);
        float speed = GetSpeed(vector);
        float heading = GameUtils.WrapAngleDegrees(GetHeading(vector));

        if(Sphero == null) {
            DebugLogManager.LogWarning("Sphero is null and trying to drive!", DebugLogManager.Category.Input);
            return;
        }

        Drive((int)heading, speed);
    }

    private Vector2 ApplyVelocityModifications(Vector2 vector) {
        // Null entries are skipped, and each delegate receives the previous one's output.
        foreach(var action in m_velocityModificationList) {
            if(action != null) {
                vector = action(vector);
            }
        }
        return vector;
    }

    public void Drive(int heading, float speed) {
        // A speed of zero, or any input while paused, routes to Stop instead of a roll.
        if(speed == 0 || IsPaused) {
            Stop();
        } else {
            StartDriving(speed, heading);
            AutoHeadingAdjuster.Driving = true;

            UpdatePulseDriver(heading, speed);
            DriveSphero(heading, speed);
        }
    }

    /// <summary>
    /// DriveStarted fires only on the transition from not driving to driving.
    /// </summary>
    private void StartDriving(float speed, float heading) {
        if(!IsDriving) {
            SendDriveStartedEvent(speed, heading);
        }

        IsDriving = true;
    }

    private void SendDriveStartedEvent(float speed, float heading) {
        OnDriveStartedEvent(new DriveEventArgs((int)heading, speed));
    }

    /// <summary>
    /// Caps magnitude at 1 and remaps the range above the deadzone to 0..1; with deadzone 0.2, a
    /// magnitude of 0.6 gives (0.6-0.2)/0.8 = 0.5, and with deadzone 1 every input returns 0, so
    /// the division is never by zero.
    /// </summary>
    private float GetSpeed(Vector2 vector) {
        var speed = Mathf.Min(vector.magnitude, 1);

        if( speed <= Deadzone) {
            return 0;
        }

        var maxDriving = 1 - Deadzone;
        var drivingRange = speed - Deadzone;
        var newSpeed = drivingRange / maxDriving;
        return newSpeed;
    }

    private float GetHeading(Vector2 vector) {
        var heading = Mathf.Atan2(vector.x, vector.y);
        heading *= Mathf.Rad2Deg;

        if(AutoHeadingAdjuster != null) {
            heading = AutoHeadingAdjuster.GetAdjustedHeading(heading);
        }
        return heading;
    }

    /// <summary>
    /// Order matters: clamp, record PreviousHeading and PreviousSpeed, scale, apply the
    /// DriveModifier, then roll and raise Driving with the final values.
    /// </summary>
    private void DriveSphero(int heading, float speed) {
        if(m_sphero != null && !IsPaused) {
            heading = ClampHeading(heading);
            speed = Mathf.Clamp(speed, 0, 1);

            PreserveDriveValues(heading, speed);

            speed = ScaleSpeed(speed);

            if(DriveModifier != null) {
                heading = DriveModifier.GetModifiedHeading(heading);
                speed = DriveModifier.GetModifiedSpeed(speed);
            }

            Sphero.Roll(heading, speed);

            OnDriving(new DriveEventArgs(heading, speed));
        }
    }

    /// <summary>
    /// A single add or subtract, so inputs from -360 to 719 map into 0..359; for example, -90
    /// becomes 270 and 400 becomes 40.
    /// </summary>
    private int ClampHeading(int heading) {
        heading = heading < 0 ? 360 + heading : heading;
        heading = heading > 359 ? heading - 360 : heading;
        return heading;
    }

    private void PreserveDriveValues(int heading, float speed) {
        PreviousHeading = heading;
        PreviousSpeed = speed;
    }

    /// <summary>
    /// For example, speed 0.8 with exponent 2 gives 0.64, and SpeedScale 0.5 then gives 0.32; when
    /// SpeedScale exceeds 0.9 on model numbers below 3, the factor is 0.9 instead.
    /// </summary>
    private float ScaleSpeed(float speed) {
        if(m_isSpeedExponential) {
            speed = (float)Math.Pow(speed, m_speedExponent);
        }

        if(SpeedScale > 0.9f && Sphero.ConfigurationControl.Version.ModelNumber < 3) {
            speed *= 0.9f;
        } else {
            speed *= SpeedScale;
        }
        return speed;
    }

    protected virtual void OnDriving(DriveEventArgs e) {
        if( Driving != null) {
            Driving(this, e);
        }
    }

    /// <summary>
    /// Stores the unclamped values; each pulse replays Drive(heading, speed), which runs the whole
    /// path again and raises Driving.
    /// </summary>
    private void UpdatePulseDriver(int heading, float speed) {
        m_pulseDriver.Heading = heading;
        m_pulseDriver.Speed = speed;
        m_pulseDriver.IsPulsing = true;
    }

    public void StartBoosting()
    {
        // Any trick running through the TrickControl singleton is aborted before boosting starts.
        LazySingletonBehaviour<TrickControl>.Instance.AbortLastTrick();

        if (SoulControl != null) {
            SoulControl.StartBoost();
        }
    }

    public void StopBoosting()
    {
        if (SoulControl != null) {
            SoulControl.EndBoost();
        }
    }

    public void RefillBoost()
    {
        if (SoulControl != null) {
            SoulControl.FreeRefillBoost();
        }
    }

    public bool IsBoosting()
    {
        var boosting = false;
        if(SoulControl != null) {
            boosting = SoulControl.Boosting;
        }
        return boosting;
    }

    /// <summary>
    /// Does nothing unless driving; it clears pulsing so the pulse stops, and DriveEnded carries
    /// the last heading with speed 0.
    /// </summary>
    public void Stop() {
        if(!IsDriving) {
            return;
        }

        AutoHeadingAdjuster.Driving = false;

        if(m_sphero != null) {
            m_pulseDriver.Heading = 0;
            m_pulseDriver.Speed = 0;
            m_pulseDriver.IsPulsing = false;
            m_sphero.Stop();
        }

        IsDriving = false;
        PreviousSpeed = 0;
        OnDriveEndedEvent(new DriveEventArgs(PreviousHeading, PreviousSpeed));
    }

    /// <summary>
    /// Stops first so any drive ends before the pause flag changes; while paused, Drive always
    /// routes to Stop.
    /// </summary>
    public void PauseDriving(bool paused) {
        Stop();
        IsPaused = paused;
        OnDrivePausedEvent(new DrivePauseEventArgs(paused));
    }

    /// <summary>
    /// Makes the robot's current direction heading 0, sends a zero roll and resets the adjuster.
    /// </summary>
    public void Calibrate() {
        if(m_sphero != null) {
            m_sphero.SetHeading(0);
            m_sphero.Roll(0, 0);
        }

        if( AutoHeadingAdjuster != null) {
            AutoHeadingAdjuster.Calibrate();
        }
    }

    /// <summary>
    /// Calibrates before the aimer blanks the main LED and lights the tail LED; StopAiming
    /// calibrates again, so the aimed direction becomes heading 0.
    /// </summary>
    public void StartAiming() {
        Calibrate();

        m_aimer.Start();
        OnCalibrationStartedEvent(new CalibrationEventArgs());
    }

    /// <summary>
    /// The angle is in radians and is passed on unchanged in the event, while PreviousHeading takes
    /// the aimer's degrees.
    /// </summary>
    public void Aim(float angle) {
        m_aimer.Aim(angle);
        PreviousHeading = m_aimer.PreviousHeading;

        var commandArgs = new CalibrationEventArgs();
        commandArgs.HeadingRadians = angle;
        OnCalibrationEvent(commandArgs);
    }

    public void StopAiming() {
        m_aimer.Stop();

        Calibrate();
        OnCalibrationEndedEvent(new CalibrationEventArgs());
    }

    protected virtual void OnCalibrationStartedEvent(CalibrationEventArgs e) {
        if(CalibrationStartedEvent != null) {
            CalibrationStartedEvent(this, e);
        }
    }

    protected virtual void OnCalibrationEndedEvent(CalibrationEventArgs e) {
        if(CalibrationEndedEvent != null) {
            CalibrationEndedEvent(this, e);
        }
    }
    
    public event EventHandler<SpeedScaleEventArgs> SpeedScaleChanged = delegate { };

    public void SetBackLED(float intensity)
    {
        if(m_sphero != null)
        {
            m_sphero.SetBackLED(intensity);
        }
    }
    

    /// <summary>
    /// Aiming is shown by turning off the main LED and lighting the tail LED; the LED color saved
    /// in Start is restored in Stop.
    /// </summary>
    private class Aimer {
        private bool m_aiming = false;
        private Sytavan m_sphero;
        private UnityEngine.Color m_previousColor;
        private int m_previousHeading;

        public bool IsAiming {
            get { return m_aiming; }
        }

        public Sytavan Sphero {
            set { m_sphero = value; }
        }

        public int PreviousHeading {
            get { return m_previousHeading; }
        }

        public void Start() {
            m_aiming = true;

            if(m_sphero != null) {
                m_sphero.SetBackLED(1);
                // The color is read before it is blacked out, so Stop can restore it.
                m_previousColor = m_sphero.RGBLEDColor;
                m_sphero.RGBLEDColor = new UnityEngine.Color(0, 0, 0);
            }
        }

        public void Stop() {
            m_aiming = false;

            if(m_sphero != null) {
                m_sphero.SetBackLED(0);
                m_sphero.RGBLEDColor = new UnityEngine.Color(
                    m_previousColor.r, m_previousColor.g, m_previousColor.b);
            }
        }

        /// <summary>
        /// Ignored unless aiming has started and a robot is set.
        /// </summary>
        public void Aim(float angle) {
            if(CanAim()) {
                var heading = GetHeading(angle);
                m_previousHeading = (int)heading;
                m_sphero.Spin((int)heading);
            }
        }

        private bool CanAim() {
            return IsAiming && (m_sphero != null);
        }

        /// <summary>
        /// Negates and converts to degrees before wrapping; for example, 0.5 rad becomes about
        /// -28.6 degrees.
        /// </summary>
        private float GetHeading(float angle) {
            angle = -angle;
            angle *= Mathf.Rad2Deg;
            return GameUtils.WrapAngleDegrees(angle);
        }
    }

    /// <summary>
    /// Every second while IsPulsing is set, replays the last Drive(Heading, Speed) on the parent,
    /// so the robot keeps getting commands even when the input is unchanged.
    /// </summary>
    private class PulseDriver {
        private const float sPulseTime = 1f;

        private readonly DriveControl m_parent;

        public PulseDriver(DriveControl parent) {
            m_parent = parent;
        }

        public long TimeStamp { get; set; }
        public int Heading { get; set; }
        public float Speed { get; set; }
        public bool IsPulsing { private get; set; }

        public void StartPulse() {
            m_parent.StartCoroutine(RunPulseCoroutine());
        }

        private IEnumerator RunPulseCoroutine() {
            // The loop never exits on its own and ends only when Unity stops the parent's
            // coroutines.
            while(true) {
                if(IsPulsing) {
                    m_parent.Drive(Heading, Speed);
                }

                yield return new WaitForSeconds(sPulseTime);
            }
        }
    }
}
