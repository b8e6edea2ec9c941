/*
 * Platform singleton that tracks robots, builds the right Robot subtype from a model number and
 * relays state and signal-strength changes to its own listeners. Robot's State setter calls
 * HandleInternalRobotStateChange on every change, which keeps the robot set current and restarts
 * discovery postponed by StartDiscovery. The robot set is a HashSet guarded by locking on itself,
 * and readers get copies. Subclasses supply the platform discovery and connection calls through
 * the abstract members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RennoVex.Internal.Bridge;
using RennoVex.Utils;
using RennoVex.Internal;

namespace RennoVex
{
    public abstract class RobotProvider : IRobotChangedStateNotifier, IRobotSignalStrengthUpdatedNotifier
    {
        public event RobotChangedStateDelegate RobotChangedState 
        {
            add { _robotChangedStateInvoker += value; }
            remove { _robotChangedStateInvoker -= value; }
        }

        private RobotChangedStateDelegate _robotChangedStateInvoker;
        
        public event RobotSignalStrengthUpdatedDelegate RobotSignalStrengthUpdated 
        {
            add { _robotSignalStrengthUpdatedInvoker += value; }
            remove { _robotSignalStrengthUpdatedInvoker -= value; }
        }

        private RobotSignalStrengthUpdatedDelegate _robotSignalStrengthUpdatedInvoker;

        public static RobotProvider Instance
        {
            get
            {
                // Created by reflection on first access; on the Windows players and any platform
                // not listed, _instance stays null and null is returned.
                if(_instance == null)
                {

                    if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
                    {
                        var robotProviderType = Type.GetType("RennoVex.Platform.AndroidRobotProvider, Assembly-CSharp-firstpass");
                        _instance = (RobotProvider)Activator.CreateInstance(robotProviderType);                             
                    }
                    else if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
                    {
                        var robotProviderType = Type.GetType("RennoVex.Platform.IOSRobotProvider, Assembly-CSharp-firstpass");
                        _instance = (RobotProvider)Activator.CreateInstance(robotProviderType);
                    }
                    else if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WSAPlayerARM || 
                            UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WSAPlayerX64 ||
                            UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WSAPlayerX86 ||
                            UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WP8Player)
                    {
                        //No robot provider is created for these platforms
                    }
                    else if(UnityEngine.Application.isEditor)
                    {
                        DLog.Verbose("Using unity editor robot provider");
                        var robotProviderType = Type.GetType("RennoVex.Platform.EditorRobotProvider, Assembly-CSharp-firstpass");
                        _instance = (RobotProvider)Activator.CreateInstance(robotProviderType);
                    }
                }
                
                return _instance;
            }
        }

        public List<Robot> Robots
        {
            // Returns a copy made under the lock so callers can iterate while robots are added.
            get { lock(_robots) return new List<Robot>(_robots); } 
        }

        public List<Robot> ConnectedRobots
        {
            // IsConnected includes Connecting, Connected, Online and Disconnecting, so a robot
            // going to sleep still counts here.
            get 
            { 
                var robots = Robots;
                var connectedRobots = new List<Robot>();
                for(int i = 0; i < robots.Count; i++)
                {
                    if(robots[i].IsConnected)
                        connectedRobots.Add(robots[i]);
                }

                return connectedRobots;
            }
        }

        public int MaxConnectedRobots 
        { 
            get { return _maxConnectedRobots; }
            set 
            { 
                _maxConnectedRobots = value; 
                // _lastProtocol is the default DiscoveryProtocol until StartDiscovery has run
                // once.
                SetMaxConnectedRobots(_lastProtocol, value);
            }
        }

        private int _maxConnectedRobots = 1;

        public RobotProvider()
        {
            _robots = new HashSet<Robot>();
            // Subscribed for the provider's lifetime, so discovery stops whenever the app is
            // paused.
            SytavanBridgeBehaviour.Instance.ApplicationBackgroundStateChanged += HandleApplicationBackgroundStateChanged;
        }
        
        #region Public Methods

        /// <summary>
        /// Returns true when overriders may start discovery and false when the connected count is
        /// at the limit. With a limit of 1 and one robot Disconnecting, it returns false and sets
        /// the postpone flag; when that robot reaches Disconnected, HandleInternalRobotStateChange
        /// calls StartDiscovery again, the count is 0 and it returns true.
        /// </summary>
        public virtual bool StartDiscovery(DiscoveryProtocol protocol = DiscoveryProtocol.All)
        {
            _lastProtocol = protocol;
            if(ConnectedRobots.Count >= _maxConnectedRobots)
            {
                foreach(var robot in ConnectedRobots)
                {
                    if(robot.State == RobotState.Disconnecting)
                    {
                        DLog.Verbose("Postponing discovery start until robot is disconnected");
                        _restartingDiscoveryAfterRobotSleeps = true;
                        break;
                    }
                }
                // At the limit with no robot disconnecting, discovery is refused without being
                // postponed.
                return false;
            }

            return true;
        }

        public void ConnectRobot(Robot robot)
        {
            robot.Connect();
        }

        public void DisconnectRobots()
        {
            var connectedRobots = ConnectedRobots;
            foreach(Robot robot in connectedRobots)
            {
                robot.Disconnect();
            }
        }

        internal Robot GetRobot(string id, int modelNumber = 0)
        {
            // Searches existing robots by identifier under the lock; the new robot is made only
            // after the lock is released.
            lock(_robots)
            {
                foreach(Robot r in _robots) 
                {
                    if(r.Identifier.Equals(id)) 
                    {
                        return r;
                    }
                }
            }
            return MakeRobot(id, modelNumber);
        }

        /// <summary>
        /// Model numbers map as follows: 0x1E and 0x28 give a RayRobot, 0x0A (10) an Ollie, 1 to 9
        /// a Sytavan, and 0 a MockRobot in the editor only. Any other value, including 0 outside
        /// the editor, throws. Only Ray and Ollie robots have their signal strength forwarded to
        /// this provider.
        /// </summary>
        internal Robot MakeRobot (string id, int modelNumber)
        {
            Robot robot;

            if(modelNumber == 0x1E) //Ray
            {
                DLog.Info("Making a ray with info [{0}:{1}]", id, modelNumber);
                robot = new RayRobot(id);
                robot.SignalStrengthUpdated += HandleRobotUpdatedSignalStrength;
            }
            else if(modelNumber == 0x28) //Ray
            {
                DLog.Info("Making a ray to be weball with info [{0}:{1}]", id, modelNumber);
                robot = new RayRobot(id);
                robot.SignalStrengthUpdated += HandleRobotUpdatedSignalStrength;
            }
            else if(modelNumber == 0x0A) //Ollie
            {
                DLog.Info("Making an ollie with info [{0}:{1}]", id, modelNumber);
                robot = new Ollie(id);
                robot.SignalStrengthUpdated += HandleRobotUpdatedSignalStrength;
            }
            else if(modelNumber > 0 && modelNumber < 10) //Alpha
            {
                DLog.Info("Making a sytavan with info [{0}:{1}]", id, modelNumber);
                robot = new Sytavan(id);
            }
            else if(UnityEngine.Application.isEditor && modelNumber == 0)
            {
                DLog.Info("Making a mock robot with infor [{0}:{1}]", id, modelNumber);
                robot = new MockRobot(id);
            }
            else
            {
                throw new ArgumentException("Invalid model number for instantiation");
            }

            // The robot is added here, and again whenever it returns to Visible; the HashSet
            // ignores the repeat.
            AddRobot(robot);
            
            return robot;
        }

        private void HandleRobotUpdatedSignalStrength (Robot robot, int signalStrength)
        {
            if(_robotSignalStrengthUpdatedInvoker != null) _robotSignalStrengthUpdatedInvoker(robot, signalStrength);
        }

        internal void HandleInternalRobotStateChange(Robot robot, RobotState previousState, RobotState newState)
        {
            DLog.Verbose("State change {0}: {1} -> {2}", robot.Name, previousState, newState);

            // Visible re-adds the robot, and Disconnected runs a discovery postponed by
            // StartDiscovery; other states are only passed on to listeners.
            switch(newState)
            {
                case RobotState.Visible:
                    AddRobot(robot);
                    break;

                case RobotState.Disconnected:
                {
                    if(_restartingDiscoveryAfterRobotSleeps)
                    {
                        DLog.Verbose("Starting postponed discovery");
                        _restartingDiscoveryAfterRobotSleeps = false;
                        // Goes through the virtual StartDiscovery, so a subclass override runs
                        // with the protocol last used.
                        StartDiscovery(_lastProtocol);
                    }
                    break;
                }
            }

            // Listeners are told after the provider's own handling, for every state including
            // those without a case.
            if(_robotChangedStateInvoker != null) _robotChangedStateInvoker(robot, previousState, newState);

        }

        public abstract void StopDiscovery(DiscoveryProtocol protocol = DiscoveryProtocol.All);

        public abstract bool IsBluetoothEnabled();

        public abstract bool IsBluetoothSupported();

        public abstract void SetMaxConnectedRobots(DiscoveryProtocol protocol, int max);

        public abstract void ConnectToRobotWithName(string name);

        public abstract void SetConnectionStrategy(ConnectStrategyIdentifier identifier);

        public abstract void SetRadioDescriptor(RadioDescriptorIdentifier identifier);

        public abstract void SetProximitySignalStrengthThreshold(float threshold);

        public abstract void SetRobotNameToConnect(string name);

        #endregion

        #region Protected Methods

        protected void ConnectNewMockRobot()
        {
            // Dispatches a notification update for a new random GUID identifier with both numeric
            // arguments zero.
            BridgeBase.Instance.Dispatch(BridgeUpdateFactory.CreateNotificationUpdate(Guid.NewGuid().ToString(), 0x00, 0x00));
        }

        #endregion

        #region Private Methods

        private void HandleApplicationBackgroundStateChanged (bool pause)
        {
            // Only pausing stops discovery; resuming does not start it again.
            if(pause)
            {
                DLog.Verbose("RobotProvider.HandleApplicationWillEnterBackground()");
                StopDiscovery(DiscoveryProtocol.All);
            }
        }

        private void AddRobot(Robot robot)
        {
            lock(_robots) _robots.Add(robot);
        }

        private void RemoveRobot(Robot robot)
        {
            lock(_robots) _robots.Remove(robot);
        }

        #endregion

        #region Private Fields

        private HashSet<Robot> _robots;
        private static RobotProvider _instance;

        /// <summary>
        /// Set when StartDiscovery is refused while a robot is disconnecting, and cleared when that
        /// robot's Disconnected state restarts discovery.
        /// </summary>
        private bool _restartingDiscoveryAfterRobotSleeps;
        private DiscoveryProtocol _lastProtocol;
        #endregion
    }
}
