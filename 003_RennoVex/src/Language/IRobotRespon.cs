namespace RennoVex.Language
{
	/// <summary>
	/// Called when an oval ack message is received from the robot.
	/// </summary>
	/// <param name="robot">Robot object where action occurred.</param>
	public delegate void OvalAckReceivedDelegate(Robot robot);

	/// <summary>
	/// Delegate called when Oval notification received from robot.
	/// </summary>
	/// <param name="robot">Robot object where action occurred.</param>
	/// <param name="values">Values from the oval notification.</param>
	public delegate void OvalNotificationReceivedDelegate(Robot robot, float[] values);

	/// <summary>
	/// Called when the oval queue has been emptied.
	/// </summary>
	/// <param name="robot">Robot object where action occurred.</param>
	public delegate void OvalQueueEmptiedDelegate(Robot robot);

	/// <summary>
	/// Called when the robot's OVM has reset its memory.
	/// </summary>
	/// <param name="robot">Robot object where action occurred.</param>
	public delegate void OvmDidResetDelegate(Robot robot);

	/// <summary>
	/// Delegate for stash hash changed event.
	/// </summary>
	/// <param name="robot">Robot object where action occurred.</param>
	/// <param name="stashId">The current stashId</param>
	/// <param name="newStashHash">The new stashID hash the robot tells the phone is there</param>
	public delegate void OvalStashHashChangedDelegate(Robot robot, int stashId, uint newStashHash);

	/// <summary>
	/// The synchronize programs operation has been completed.
	/// </summary>
	/// <param name="robot">Robot object where action occurred.</param>
	public delegate void SynchronizeProgramsCompleteDelegate(Robot robot);
}
