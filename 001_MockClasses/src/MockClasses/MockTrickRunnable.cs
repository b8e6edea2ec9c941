/*
 * Runnable trick that only records, through HasRun, that Begin was called; End and Abort do
 * nothing.
 */
using RennoVex;
using UITest;

namespace MockClasses {
    using Tricks;
    public class MockTrickRunnable : ITrickRunnable {
        public bool HasRun { get; set; }

        public bool AbortOnEnd { get; internal set; }

        public void Begin() {
            HasRun = true;
        }

        public void End() {
            
        }

        public void Abort() {
            
        }
    }
}
