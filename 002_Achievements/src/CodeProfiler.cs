using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Code profiler - this code profiler is a lazy singleton.
/// This code profiling is meant to give relative information, and not specific ms spent functions. 
/// To enable timing for individually scoped code use:
/// CodeProfiler.StartTracking("myFunction");
/// //Some code to be profiled.
/// CodeProfiler.StopTracking("myFunction");
/// 
/// 10 samples are taken at a time. 
/// Outputting timings will show the distribution of time spent for each of the marked code pieces.
/// </summary>
public class CodeProfiler : LazySingleton<CodeProfiler>
{
    /// <summary>
    /// Per-section state. timings holds at most kTrackingSamples durations in seconds, oldest
    /// first.
    /// </summary>
    private class TrackingSection
    {
        public LinkedList<float> timings;
        public float lastStartTime;
        public bool currentlyTracking;
    }

    /// <summary>
    /// Size of the sliding window. Once a section has 10 samples, each new one evicts the oldest,
    /// so averages reflect only the latest 10 runs.
    /// </summary>
    const int kTrackingSamples = 10;

    private Dictionary<string, TrackingSection> m_trackingMap = new Dictionary<string, TrackingSection>();

    /// <summary>
    /// Starts tracking. Note: a tracking section needs to be stopped before it can be restarted
    /// </summary>
    /// <param name="sectionName">Section name.</param>
    public void StartTracking(string sectionName)
    {
        var trackSection = GetTrackingSection(sectionName);
        trackSection.currentlyTracking = true;
        // Uses unscaled real time, so Time.timeScale does not affect samples. Calling this again
        // before StopTracking just overwrites the start time.
        trackSection.lastStartTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Stops the tracking and adds a sample to the timing samples.
    /// </summary>
    /// <param name="sectionName">Section name.</param>
    public void StopTracking(string sectionName)
    {
        float stopTime = Time.realtimeSinceStartup;
        var trackSection = GetTrackingSection(sectionName);
        // A stop with no matching start records nothing, though the lookup still creates the
        // section with no samples.
        if (trackSection.currentlyTracking)
        {
            trackSection.currentlyTracking = false;
            float elapsedTime = stopTime - trackSection.lastStartTime;
            if (trackSection.timings.Count >= kTrackingSamples)
            {
                trackSection.timings.RemoveFirst();
            }
            trackSection.timings.AddLast(elapsedTime);
        }
    }

    /// <summary>
    /// Outputs the time spent for the tracked code sections.
    /// </summary>
    public void OutputTimings()
    {
        string timingsText = "Timings:";
        foreach (var kv in m_trackingMap)
        {
            float average = 0.0f;
            var timings = kv.Value.timings;
            foreach (var time in timings)
            {
                average += time;
            }
            // Mean of up to 10 samples, e.g. 0.01s and 0.03s give 0.02s.
            average /= timings.Count;

            timingsText += "\n\t" + kv.Key + " :: " + average + "s";
        }

        Debug.Log(timingsText);
    }

    private TrackingSection GetTrackingSection(string sectionName)
    {
        TrackingSection section;
        if (!m_trackingMap.TryGetValue(sectionName, out section))
        {
            section = new TrackingSection();
            section.timings = new LinkedList<float>();
            section.lastStartTime = 0.0f;
            section.currentlyTracking = false;
            m_trackingMap.Add(sectionName, section);
        }

        return section;
    }
}
