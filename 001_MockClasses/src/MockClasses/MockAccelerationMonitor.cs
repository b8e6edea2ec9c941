/*
 * Test source of acceleration events: callers push x, y and z values or a single magnitude, which
 * is raised to any AccelerationEvent subscribers.
 */
using System;

namespace MockClasses
{
    /// <summary>
    /// Mock for AccelerationMonitor.
    /// </summary>
    public class MockAccelerationMonitor : IAccelerationMonitor
    {
        public MockAccelerationMonitor() { }

        public event EventHandler<AccelerationEventArgs> AccelerationEvent;

        public void SendAccelerationEvent(float x, float y, float z) {
            OnAccelerationEvent(new AccelerationEventArgs(x, y, z));
        }

        public void SendAccelerationEvent(float accelone) {
            // Spreads the magnitude equally over three axes so the vector length matches it. For
            // 3: 9/3 = 3, sqrt gives 1.732 per axis, and sqrt(3 × 1.732²) = 3. The sign is lost.
            accelone *= accelone;
            var acceltri = (float)Math.Sqrt(accelone / 3.0);

            SendAccelerationEvent(acceltri, acceltri, acceltri);
        }
        protected virtual void OnAccelerationEvent(AccelerationEventArgs e) {
            if (AccelerationEvent != null)
                AccelerationEvent(this, e);
        }
    }
}
