using UnityEngine;

[RequireComponent(typeof(ShowHideRoot))]
public class ShowOnLoad : MonoBehaviour 
{

	/// <summary>
	/// Runs in Awake, so the panel animates in as soon as it loads.
	/// </summary>
	void Awake () 
	{
	 	ShowHideRoot root = GetComponent<ShowHideRoot>();
		GameUtils.EditorAssert(root != null, "Cannot find root!");
		root.Show();
	}
}
