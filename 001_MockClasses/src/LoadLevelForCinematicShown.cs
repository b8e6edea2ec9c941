using UnityEngine;

/// <summary>
/// On click, loads one level once the intro cinematic has been shown and another before.
/// </summary>
public class LoadLevelForCinematicShown : MonoBehaviour
{
	public string LevelForCinematicShown { get; set; }
	public string LevelForCinematicNotShown { get; set; }

	private void OnClick()
	{
		Application.LoadLevel(MovieController.s_cinematicShown ? LevelForCinematicShown : LevelForCinematicNotShown);
	}
}
