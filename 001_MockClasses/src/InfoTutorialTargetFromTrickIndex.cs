using UnityEngine;
using Tricks;

/// <summary>
/// Gets all the tutorial pages for all the tricks and attaches them as targets
/// to whatever gameobject this script is attached to.
/// </summary>
public class InfoTutorialTargetFromTrickIndex : MonoBehaviour
{
	/// <summary>
	/// Adds one centred TutorialTarget per page of every trick tutorial, so any of those pages can
	/// show on this object.
	/// </summary>
	void Start()
	{
		TrickIndexManager manager = TrickControl.Instance.TrickIndexManager;

		foreach (TrickIndex.Entry entry in manager.GetEntries())
		{
			foreach (TutorialPage page in entry.TrickTutorial.PageList)
			{
				TutorialTarget target = gameObject.AddComponent<TutorialTarget>();
				target.Page = page;
				target.Alignment = TutorialTarget.Anchor.Center;
			}
		}
	}
}
