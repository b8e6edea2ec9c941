using System;

/// <summary>
/// A goal of driving for Goal milliseconds at TargetSpeed, give or take Tolerance (speeds from 0
/// to 1). The robot's LED shows CorrectSpeedColor while the speed is right and
/// IncorrectSpeedColor while it is not; the player's colour comes back when the part stops.
/// </summary>
public class TargetSpeedChallengePart : MissionPart
{
    private readonly ISpheroDriver m_driver;
    private readonly IMacroPlayer m_macroPlayer;
    private readonly IColorChanger m_colorChanger;

    private float m_correctMilliseconds;
    private int m_originalColor;
    private bool? m_showingCorrect;

    public TargetSpeedChallengePart(ISpheroDriver driver, IMacroPlayer macroPlayer, IColorChanger colorChanger)
    {
        m_driver = driver;
        m_macroPlayer = macroPlayer;
        m_colorChanger = colorChanger;
        DisplayNameKey = "MISSION_DISPLAY_NAME_TARGET_SPEED";
        Icon = MissionIconId.TargetSpeedPart;
    }

    public float TargetSpeed { get; set; }
    public float Tolerance { get; set; }
    public int IncorrectSpeedColor { get; set; }
    public int CorrectSpeedColor { get; set; }

    private bool IsAtTargetSpeed
    {
        get { return m_driver.IsDriving && Math.Abs(m_driver.PreviousSpeed - TargetSpeed) <= Tolerance; }
    }

    protected override void OnStart()
    {
        m_correctMilliseconds = 0;
        m_showingCorrect = null;
        m_originalColor = m_colorChanger.ColorInt;
        m_macroPlayer.AbortMacroAndOrbBasicProgram();
        ShowSpeedColor();
    }

    protected override void OnStop()
    {
        m_colorChanger.ColorInt = m_originalColor;
    }

    public override void Update(float deltaTime)
    {
        if (!IsStarted || IsPaused || IsCompleted)
        {
            return;
        }

        ShowSpeedColor();
        if (IsAtTargetSpeed)
        {
            m_correctMilliseconds += deltaTime * 1000f;
            CurrentProgress = (int)m_correctMilliseconds;
            CheckProgress();
        }
    }

    public override void DrawToParameterView(IChallengePartParameterView view)
    {
    }

    /// <summary>
    /// The LED is written only when the state changes.
    /// </summary>
    private void ShowSpeedColor()
    {
        bool correct = IsAtTargetSpeed;
        if (m_showingCorrect != correct)
        {
            m_showingCorrect = correct;
            m_colorChanger.ColorInt = correct ? CorrectSpeedColor : IncorrectSpeedColor;
        }
    }
}
