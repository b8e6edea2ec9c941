/*
 * Editor robot provider that appends a new ConnectionMockSphero with a null id to its private
 * paired list on each addDiscoveredSphero call.
 */
using System;
using System.Collections.Generic;
using RennoVex;

[System.Obsolete("Refactor this from SDK mock classes, code deprecated")]
public class ConnectionMockSpheroProvider : RennoVex.Platform.EditorRobotProvider
{
    private List<Sytavan> m_nativePairedSpheros = new List<Sytavan>();

    private bool m_isAdapterEnabled = false;

    private bool m_isDiscoveryRunning = false;

    public void addDiscoveredSphero()
    {
        Sytavan newSphero = new ConnectionMockSphero(null);
        m_nativePairedSpheros.Add(newSphero);
    }
}
