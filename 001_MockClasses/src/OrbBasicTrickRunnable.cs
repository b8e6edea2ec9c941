/*
 * Runs a trick as a script program on the robot. The constructor builds the program from a text
 * asset, and Begin hands it to the robot's script control; when a collision sound is set, Begin
 * also subscribes to collision events that play it. End aborts only when the runnable was built
 * with abortOnEnd. Abort removes the collision subscription, stops the script, turns stabilization
 * on, turns the tail light off and stops the robot. Begin returns without doing anything if the
 * app, robot or script control is missing.
 */
using UnityEngine;
using RennoVex.Language;
using RennoVex.Internal.Control;

/// <summary>
/// 用于执行Orb Basic脚本语言的Tricks
/// </summary>
internal class OrbBasicTrickRunnable : Tricks.ITrickRunnable
{
    /// <summary>
    /// 编译执行的Script Program
    /// </summary>
    private OrbBasicProgram m_program;

    private bool m_abortOnEnd;

    public bool AbortOnEnd
    {
        get
        {
            return m_abortOnEnd;
        }
    }
    
    public AudioClip CollisionSound { get; set; }

    /// <summary>
    /// Orb Basic 控制
    /// </summary>
    private OrbBasicControl m_orbBasicControl;

    /// <summary>
    /// 碰撞控制
    /// </summary>
    private ICollisionMonitor CollisionMonitor;

    /// <summary>
    /// 音频控制
    /// </summary>
    private SoundPlayer SoundPlayer;
    

    public OrbBasicTrickRunnable(TextAsset runnable, bool abortOnEnd)
    {
        m_program = new OrbBasicProgram(runnable);
        m_abortOnEnd = abortOnEnd;
    }

    public void Begin()
    {
        SpheroApp app = SpheroApp.Instance;
        if (app == null)
        {
            return;
        }

        RennoVex.Sytavan robot = app.Sphero;
        if (robot == null)
        {
            return;
        }

        m_orbBasicControl = robot.OrbBasicControl;
        if (m_orbBasicControl == null)
        {
            return;
        }

        m_orbBasicControl.ExecuteProgram(m_program);

        // CollisionSound has to be set before Begin for collisions to play it; setting it later
        // subscribes nothing.
        if (CollisionSound != null)
        {
            CollisionMonitor = SpheroApp.Instance.StreamingControl;
            SoundPlayer = SpheroApp.Instance.SoundPlayer;

            // Removing before adding keeps a repeated Begin from subscribing the handler twice,
            // which would play the sound twice per collision.
            CollisionMonitor.CollisionEvent -= HandleCollisionEvent;
            CollisionMonitor.CollisionEvent += HandleCollisionEvent;
        }
    }

    public void End()
    {
        if (m_abortOnEnd)
        {
            DebugLogManager.Log("OrbBasicTrickRunnable+End", DebugLogManager.LogLevel.Verbose);
            Abort();
        }
    }

    public void Abort()
    {
        DebugLogManager.Log("OrbBasicTrickRunnable+Abort", DebugLogManager.LogLevel.Verbose);

        // CollisionMonitor is assigned only in Begin, and only when a sound was set, so a null
        // here means nothing was subscribed.
        if (CollisionSound != null && CollisionMonitor != null)
        {
            DebugLogManager.Log("OrbBasicTrickRunnable+Abort: unregistering collisions", DebugLogManager.LogLevel.Verbose);
            CollisionMonitor.CollisionEvent -= HandleCollisionEvent;
        }

        // 停止脚本执行
        if (m_orbBasicControl != null)
        {
            m_orbBasicControl.AbortProgram();
        }

        // 停止机身
        SpheroApp app = SpheroApp.Instance;
        if (app != null)
        {
            DriveControl driveControl = app.DriveControl;
            if (driveControl != null)
            {
                driveControl.Stabilization = true;
                driveControl.TailLightIntensity = 0.0f;
            }

            RennoVex.Sytavan robot = app.Sphero;
            if (robot != null)
            {
                robot.Stop();
            }
        }
    }

    /// <summary>
    /// 碰撞事件处理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void HandleCollisionEvent(object sender, CollisionEventArgs e)
    {
        if (CollisionSound != null && SoundPlayer != null)
        {
            SoundPlayer.PlaySound(CollisionSound, 1.0f, 1.0f);
        }
    }
}
