/*
 * Reports build and robot details. The build number and version string come from an injected
 * monitor and fall back to 0 and "No version" when none is set. Assigning Sphero copies the
 * robot's firmware version and serial number.
 */
using UnityEngine;
using RennoVex;

public class StatusControl : MonoBehaviour 
{
    public IBuildNumberMonitor BuildNumberMonitor { private get; set; }

    public int BuildNumber
    {
        get
        {
            return BuildNumberMonitor == null ? 0 : BuildNumberMonitor.BuildNumber;
        }
    }

    public string BuildVersionString
    {
        get
        {
            return BuildNumberMonitor == null ? "No version" : BuildNumberMonitor.BuildVersionString;
        }
    }

    public string FirmwareVersion { get; private set; }
    /// <summary>
    /// Write-only. A null robot is ignored and keeps the previous FirmwareVersion and Mac.
    /// </summary>
    public Sytavan Sphero
    {
        set
        {
            if (value != null)
            {
                FirmwareVersion = value.ConfigurationControl.FirmwareVersion.ToString();
                Mac = value.SerialNumber;
            }
        }
    }

    public string Mac { get; private set; }
}
