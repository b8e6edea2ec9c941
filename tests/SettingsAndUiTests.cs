using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The screens that hold the game together: UI states, dialogs, the back button, settings, palettes, sounds.</summary>
    public class SettingsAndUiTests
    {
        const float Frame = 1f / 60f;

        // A serialized field as the scene would hold it.
        static void Serialize(object component, string field, object value)
        {
            for (var t = component.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(component, value); return; }
            }
            throw new System.MissingFieldException(component.GetType().Name, field);
        }

        [Fact]
        public void AUIStateChangeShowsTheElementsOfTheNewStateAndRemovesTheRootOfTheOld()
        {
            EngineLoop.Reset();
            var manager = new GameObject("UI").AddComponent<UIStateManager>();
            var selectOnly = new GameObject("ChallengeSelectButton");
            Serialize(selectOnly.AddComponent<ActivateForUIState>(), "m_aStates", new[] { UIStateManager.States.ChallengeSelect });
            var driveRoot = new GameObject("DriveUI");
            driveRoot.AddComponent<UIStateRoot>();
            EngineLoop.RunFrame(Frame);
            Assert.False(selectOnly.activeSelf);

            manager.ChangeState(UIStateManager.States.ChallengeSelect);
            EngineLoop.RunFor(0.1f);

            Assert.Equal(UIStateManager.States.ChallengeSelect, manager.CurrentState);
            Assert.True(selectOnly.activeSelf);
            Assert.True(driveRoot == null);
        }

        [Fact]
        public void WhileAStateChangeIsPendingFurtherRequestsAreDropped()
        {
            EngineLoop.Reset();
            var manager = new GameObject("UI").AddComponent<UIStateManager>();
            EngineLoop.RunFrame(Frame);

            manager.ChangeState(UIStateManager.States.ChallengeSelect, 0.5f);
            EngineLoop.RunFrame(Frame);
            manager.ChangeState(UIStateManager.States.ChallengeFail, 0f);
            EngineLoop.RunFor(0.3f);
            Assert.Equal(UIStateManager.States.Driving, manager.CurrentState);

            EngineLoop.RunFor(0.3f);
            Assert.Equal(UIStateManager.States.ChallengeSelect, manager.CurrentState);
        }

        [Fact]
        public void TheBackKeyLeavesTheCurrentStateForItsTarget()
        {
            EngineLoop.Reset();
            var manager = new GameObject("UI").AddComponent<UIStateManager>();
            Serialize(manager, "m_state", UIStateManager.States.ChallengeSelect);
            Serialize(new GameObject("Back").AddComponent<SwitchStateOnBackPressed>(), "m_state", UIStateManager.States.Driving);
            EngineLoop.RunFrame(Frame);

            Input.SetKey(KeyCode.Escape, true);
            EngineLoop.RunFrame(Frame);
            Assert.Equal(UIStateManager.States.ChallengeSelect, manager.CurrentState);
            Input.SetKey(KeyCode.Escape, false);
            EngineLoop.RunFor(0.1f);

            Assert.Equal(UIStateManager.States.Driving, manager.CurrentState);
        }

        [Fact]
        public void ADialogShowsACopyWithItsTextsAndItsButtonDismissesItWithTheButtonsResult()
        {
            EngineLoop.Reset();
            var prefab = new GameObject("Dialog");
            var dialog = prefab.AddComponent<Dialog>();
            var description = new GameObject("Description");
            description.transform.parent = prefab.transform;
            description.AddComponent<UILabel>();
            Serialize(description.AddComponent<DialogDescriptionLabel>(), "m_dialog", dialog);
            var cancel = new GameObject("Cancel");
            cancel.transform.parent = prefab.transform;
            Serialize(cancel.AddComponent<DialogDismissButton>(), "m_dialog", dialog);
            Serialize(cancel.GetComponent<DialogDismissButton>(), "m_result", Dialog.Result.Cancel);
            Serialize(prefab.AddComponent<DialogDestroyWhenDismissed>(), "m_dialog", dialog);
            prefab.SetActive(false);

            Dialog.Result? result = null;
            dialog.Show(new Dialog.Configuration { DescriptionKey = "CANCEL_MISSION?", DialogDismissedDelegateHandler = r => result = r });
            EngineLoop.RunFrame(Frame);

            var copy = Assert.Single(Object.FindObjectsOfType<DialogDescriptionLabel>()).transform.parent.gameObject;
            Assert.NotSame(prefab, copy);
            Assert.Equal("CANCEL_MISSION?", copy.GetComponentInChildren<UILabel>().text);

            UICamera.Click(copy.transform.Find("Cancel").gameObject, 0, Vector2.zero);
            EngineLoop.RunFrame(Frame);

            Assert.Equal(Dialog.Result.Cancel, result);
            Assert.True(copy == null);
            Assert.True(prefab != null);
        }
        [Fact]
        public void NotificationsShowOneAtATimeAndEachAnswerGoesToItsHandler()
        {
            EngineLoop.Reset();
            var answers = new List<(ulong, UserNotificationManager.NotificationResultType)>();
            var manager = UserNotificationManager.Instance;
            ulong first = manager.AddYesNoCancelNotification("SURE?", (id, r) => answers.Add((id, r)));
            ulong second = manager.AddRawConfirmationNotification("Saved", (id, r) => answers.Add((id, r)));
            Assert.Equal(new[] { "Alert", "SURE?", "YES", "NO" }, EtceteraAndroid.currentAlert);

            EtceteraAndroidManager.alertButtonClicked("NO");
            Assert.Equal((first, UserNotificationManager.NotificationResultType.No), Assert.Single(answers));
            Assert.Equal(new[] { "Alert", "Saved", "BTN_OK" }, EtceteraAndroid.currentAlert);

            // Dismissing an alert without a button counts as No.
            EtceteraAndroidManager.alertCancelled();
            Assert.Equal((second, UserNotificationManager.NotificationResultType.No), answers[1]);
            Assert.Null(EtceteraAndroid.currentAlert);
        }
        [Fact]
        public void TheShiftingCameraDriftsAroundItsStartWithinTheConfiguredRadius()
        {
            EngineLoop.Reset();
            var configurator = new GameObject("CameraShift");
            configurator.SetActive(false);
            var config = configurator.AddComponent<ShiftingCameraControllerConfigurator>();
            Serialize(config, "m_randomAngleOscillation", new Vector3(4f, 4f, 0f));
            Serialize(config, "m_randomTranslationOscillationRadius", 0.5f);
            Serialize(config, "m_minOscillationTime", 0.5f);
            Serialize(config, "m_maxOscillationTime", 1f);
            configurator.SetActive(true);
            var camera = new GameObject("Camera");
            camera.transform.localPosition = new Vector3(0f, 0f, -10f);
            camera.AddComponent<ShiftingCamera>();

            var seen = new List<Vector3>();
            for (int i = 0; i < 180; i++)
            {
                EngineLoop.RunFrame(Frame);
                seen.Add(camera.transform.localPosition - new Vector3(0f, 0f, -10f));
            }

            Assert.All(seen, offset => Assert.True(offset.magnitude <= 0.5f + 1e-4f && offset.z == 0f));
            Assert.True(seen[0] != seen[179]);
        }
    }
}
