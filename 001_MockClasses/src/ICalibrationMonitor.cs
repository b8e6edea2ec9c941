/*
 * Publishes calibration changes through one event carrying CalibrationEventArgs.
 */
using System;

public interface ICalibrationMonitor
{
    event EventHandler<CalibrationEventArgs> CalibrationEvent;
}
