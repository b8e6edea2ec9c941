using RennoVex.Internal.Bridge;

namespace RennoVex.Internal.FirmwareUpdate
{
	/// <summary>
	/// Every call is keyed by robot id, so each robot keeps its own firmware settings.
	/// </summary>
	public interface IFirmwareUpdateBridge 
	{
		/// <summary>
		/// Gets the latest firmware available for update.
		/// </summary>
		/// <param name="robotId">Robot Id</param>
		/// <returns></returns>
		string GetUpdateVersion(string robotId);

		/// <summary>
		/// Checks if the robot has the latest firmware and produces either
		/// UpToDate message of NeedsUpdate.
		/// </summary>
		/// <param name="robotId">Robot Id</param>
		/// <param name="useRemote">Checks the remote server for latest firmware instead of local if true.</param>
		void CheckForUpdate (string robotId, bool useRemote);

		/// <summary>
		/// Flashes image found in local/remote to the robot.
		/// </summary>
		/// <param name="robotId">Robot Id</param>
		/// <param name="useRemote">Checks the remote server for latest firmware instead of local if true.</param>
		void FlashLatestImage (string robotId, bool useRemote);

		/// <summary>
		/// Used for setting the secret sauce number of the robot.
		/// </summary>
		/// <param name="robotId">Robot Id</param>
		/// <param name="accessCode">Access code.</param>
		void SetAccessCode (string robotId, string accessCode);

		/// <summary>
		/// Sets the firmware image's file path for the associated robot.
		/// </summary>
		/// <param name="robotId">Robot Id</param>
		/// <param name="path">Path to the firmware image.</param>
		void SetLocalFirmwareVersioningPath(string robotId, string path);

		/// <summary>
		/// Allows firmware update bridge to search for the latest firmware using the
		/// defined root URL.
		/// </summary>
		/// <param name="url">URL to the root location fo the firmware.</param>
		void SetFirmwareServerRootUrl(string url);
	}
}
