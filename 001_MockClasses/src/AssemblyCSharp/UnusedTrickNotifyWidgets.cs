using System.Linq;
using Tricks;
using UnityEngine;

namespace AssemblyCSharp
{
	public class UnusedTrickNotifyWidgets : MonoBehaviour
	{
		private TrickIndexManager _trickIndexManager;
		private TrickUsageSettings _trickUsageSettings;

		[SerializeField]
		private bool _stopNotificationsOnclick = true;

		private void Start ()
		{
			//	Warning: Do NOT try to get rid of this singleton grab!!
			//	This must be done in Start() because this is attached to
			//	a UI prefab and Awake called late enough to cause real problems for these assets!
			var sytavanApp = SingletonBehaviour<SpheroApp>.Instance;
			// When the app singleton is missing, both fields stay null.
			if (sytavanApp != null)
			{
				_trickUsageSettings = sytavanApp.TrickUsageSettings;
				
				_trickIndexManager = sytavanApp.TrickIndexManager;
			}

			if (ShouldNotifyWidgets())
			{
				StartNotifications();
			}
		}

		private bool ShouldNotifyWidgets ()
		{
			// Always notifies in the editor, which skips the lookup of trick data.
			if (Application.isEditor)
			{
				return true;
			}
			
			// True if any trick that is locked by default has not been used yet. Null fields throw
			// here outside the editor.
			return _trickIndexManager.GetEntries().Any(t => {
				return !_trickUsageSettings.IsTrickUsed(t.Name) && !t.UnlockedByDefault;
			});
		}

		private void StartNotifications()
		{
			// Includes children that are active only. Widgets under inactive objects are not
			// started.
			var notifyWidgets = GetComponentsInChildren<NotifyWidget>();
			foreach (var notifyWidget in notifyWidgets)
			{
				notifyWidget.StartNotification();
			}
		}

		private void OnClick()
		{
			if (_stopNotificationsOnclick)
			{
				StopNotifications();
			}
		}

		private void StopNotifications()
		{
			var notifyWidgets = GetComponentsInChildren<NotifyWidget>();
			foreach (var notifyWidget in notifyWidgets)
			{
				notifyWidget.EndNotification();
			}
		}
	}

}
