using System;
using RennoVex;
using RennoVex.Internal.Control;
using RennoVex.Sensor;
using UnityEngine;

/// <summary>
/// Turns the connected robot's streamed accelerometer readings and collision reports into the
/// game's acceleration and collision events. Streaming itself is started by ConnectionControl,
/// for the sensors that have listeners at that moment.
/// </summary>
public class StreamingControl : MonoBehaviour, ICollisionMonitor, IAccelerationMonitor
{
    /// <summary>
    /// The robot streams accelerometer values in its raw scale, this many to 1 g.
    /// </summary>
    private const float kAccelerometerPerG = 4096f;

    public event EventHandler<CollisionEventArgs> CollisionEvent;

    public event EventHandler<AccelerationEventArgs> AccelerationEvent;

    public SensorControl SensorControl { private get; set; }

    public CollisionControl CollisionControl { private get; set; }

    public void StartAccelerationStreaming()
    {
        SensorControl.AccelerometerUpdated += HandleAccelerometerUpdated;
    }

    public void StopAccelerationStreaming()
    {
        if (SensorControl != null)
        {
            SensorControl.AccelerometerUpdated -= HandleAccelerometerUpdated;
        }
    }

    public void StartCollisionDetection()
    {
        CollisionControl.CollisionDetected += HandleCollisionDetected;
        CollisionControl.StartDetectionForWallCollisions();
    }

    public void StopCollisionDetection()
    {
        if (CollisionControl != null)
        {
            CollisionControl.CollisionDetected -= HandleCollisionDetected;
        }
    }

    private void HandleAccelerometerUpdated(Robot robot, AccelerometerReading reading)
    {
        if (AccelerationEvent != null)
        {
            AccelerationEvent(this, new AccelerationEventArgs(reading.X / kAccelerometerPerG, reading.Y / kAccelerometerPerG, reading.Z / kAccelerometerPerG));
        }
    }

    private void HandleCollisionDetected(Robot robot, CollisionData data)
    {
        if (CollisionEvent != null)
        {
            CollisionEvent(this, new CollisionEventArgs());
        }
    }
}
