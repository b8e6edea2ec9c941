/*
 * Acts as a single channel between mission logic and the view. Writing the icon, time or progress
 * through the updater side raises the matching typed event on the monitor side, and each event
 * carries the new value. The setters skip both the store and the event when the value is
 * unchanged, so repeated writes stay silent.
 */
using System;
using UnityEngine;

/// <summary>
/// Like the other two argument classes here, its value can only be set in the constructor.
/// </summary>
public class ChallengeIconChangedEventArgs : EventArgs
{
    public ChallengeIconChangedEventArgs(MissionIconId icon)
    {
        IconId = icon;
    }

    public MissionIconId IconId { get; private set; }
}

public class ChallengeTimeChangedEventArgs : EventArgs
{
    public ChallengeTimeChangedEventArgs(float time)
    {
        Time = time;
    }

    public float Time { get; private set; }
}

public class ChallengeProgressChangedEventArgs : EventArgs
{
    public ChallengeProgressChangedEventArgs(float progress)
    {
        Progress = progress;
    }

    public float Progress { get; private set; }
}

public class MissionViewBoundary : IMissionViewMonitor, IMissionViewUpdater
{
    // IMissionViewUpdater members
    public MissionIconId Icon { 
        get {
            return m_iconId;
        }

        set {
            // Before any assignment, the field holds the enum's default value, so setting that
            // default first raises no event.
            if(m_iconId == value) {
                return;
            }

            m_iconId = value;
            OnIconChanged(new ChallengeIconChangedEventArgs(m_iconId));
        }
    }

    public float Time {
        get {
            return m_time;
        }

        set {
            // Uses exact float equality, so even a tiny difference, such as 0.1 against 0.1000001,
            // still raises TimeChanged.
            if(m_time == value) {
                return;
            }

            m_time = value;
            OnTimeChanged(new ChallengeTimeChangedEventArgs(m_time));
        }
    }

    public float Progress {
        get {
            return m_progress;
        }

        set {
            if(m_progress == value) {
                return;
            }

            m_progress = value;
            OnProgressChanged(new ChallengeProgressChangedEventArgs(m_progress));
        }
    }

    // IMissionViewMonitor events
    public event EventHandler<ChallengeIconChangedEventArgs> IconChanged;
    public event EventHandler<ChallengeTimeChangedEventArgs> TimeChanged;
    public event EventHandler<ChallengeProgressChangedEventArgs> ProgressChanged;

    protected virtual void OnIconChanged(ChallengeIconChangedEventArgs e)
    {
        // Copying the delegate to a local keeps the null check and the call on the same delegate
        // if a subscriber leaves in between.
        EventHandler<ChallengeIconChangedEventArgs> handler = IconChanged;
        if(handler != null) {
            handler(this, e);
        }
    }

    protected virtual void OnTimeChanged(ChallengeTimeChangedEventArgs e)
    {
        EventHandler<ChallengeTimeChangedEventArgs> handler = TimeChanged;
        if(handler != null) {
            handler(this, e);
        }
    }

    protected virtual void OnProgressChanged(ChallengeProgressChangedEventArgs e)
    {
        EventHandler<ChallengeProgressChangedEventArgs> handler = ProgressChanged;
        if(handler != null) {
            handler(this, e);
        }
    }

    private MissionIconId m_iconId;
    private float m_time;
    private float m_progress;
}
