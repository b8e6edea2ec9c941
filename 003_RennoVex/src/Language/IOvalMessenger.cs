using RennoVex.Language;

namespace RennoVex.Language
{
    /// <summary>
    /// Used to manage Oval communication of a robot.
    /// </summary>
    public interface IOvalMessenger
    {
        /// <summary>
        /// Oval notification received event.
        /// </summary>
        event OvalNotificationReceivedDelegate OvalNotificationReceived;

        /// <summary>
        /// Oval queue emptied event.
        /// </summary>
        event OvalQueueEmptiedDelegate OvalQueueEmptied;

        /// <summary>
        /// Oval ack event.
        /// </summary>
        event OvalAckReceivedDelegate OvalAckReceived;

        /// <summary>
        /// Ovm did reset event.
        /// </summary>
        event OvmDidResetDelegate OvmDidReset;

        /// <summary>
        /// Stash hash changed event.
        /// </summary>
        event OvalStashHashChangedDelegate OvalStashHashChanged;

        /// <summary>
        /// Synchronize programs complete event.
        /// </summary>
        event SynchronizeProgramsCompleteDelegate SynchronizeProgramsComplete;

        /// <summary>
        /// If API responses feature enabled/not.
        /// </summary>
        bool UseApiResponses { get; set;}

        #region Methods

        /// <summary>
        /// Synch the programs on running robot with an array of oval programs.
        /// </summary>
        /// <param name="stashId">
        /// Sets the robot's OVM stash ID.
        /// This is a version ID that the SDK uses to determine whether or not the
        /// routines uploaded need to be synchronized with the array of routines sent.
        /// </param>
        /// <param name="stashHash">
        /// The new stash hash, similar to version that the robot is expected to require synchronizing against.
        /// Incrementing this value well invalidate the previous hash and force a full upload.
        /// </param>
        /// <param name="programs">An array of strings that describe the routine compilations to sync to the robot.</param>
        void SynchronizePrograms(int stashId, uint stashHash, string[] programs);
        
        /// <summary>
        ///  Sends the program text to robot for execution.
        /// </summary>
        /// <param name="program">Program string.</param>
        void SendOval(string program);
        
        /// <summary>
        /// Multiple programs (array of strings) to the robot for execution.
        /// </summary>
        /// <param name="programs">Array of program strings.</param>
        void SendOval(string[] programs);

        /// <summary>
        /// Reset user memory on robot.
        /// </summary>
        void ResetOvm();

        #endregion
    }
}
