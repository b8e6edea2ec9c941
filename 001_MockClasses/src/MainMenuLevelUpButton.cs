using UnityEngine;

public class MainMenuLevelUpButton : MonoBehaviour
{

	private const string kIntroCinematicScene = "IntroCinematic";
	private const string kDriveScene = "DriveScene";

	/// <summary>
	/// Call this to advance to the next drive screen.
	/// </summary>
	private void OnClick()
	{
		// Scene choice depends on whether the intro cinematic has already been shown.
		Application.LoadLevel(MovieController.s_cinematicShown ? kDriveScene : kIntroCinematicScene);
	}
}
