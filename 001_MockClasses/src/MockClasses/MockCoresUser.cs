/*
 * In-memory cores balance that can be added to and spent. The Cores setter is private, so only
 * AddCores and SpendCores change the balance.
 */
using System;

namespace MockClasses {
    public class MockCoresUser : ICoresUser {
        private uint m_cores;

        public MockCoresUser() {
        }

        #region ICoresMonitor implementation
        public event EventHandler<CoresNotificationEventArgs> CoresChangedEvent;

        protected virtual void OnCoresChangedEvent( CoresNotificationEventArgs e ) {
            if ( CoresChangedEvent != null ) {
                CoresChangedEvent( this, e );
            }
        }

        public uint Cores {
            get { return m_cores; }
            private set { m_cores = value; }
        }
        #endregion // ICoresMonitor implementation

        #region ICoreSpender implementation

        public void SpendCores( uint cores ) {
            // Spending more than the balance empties it instead of failing, so 30 cores minus 50
            // gives 0. An unsigned value cannot hold a negative result.
            if ( Cores >= cores ) {
                Cores -= cores;
            }
            else {
                Cores = 0; // don't underflow!
            }
        }

        #endregion // ICoreSpender implementation


        #region ICoreAdder implementation

        /// <summary>
        /// No upper limit is checked when adding.
        /// </summary>
        public void AddCores( uint cores ) {
            Cores += cores;
        }

        #endregion // ICoreAdder implementation
    }
}
