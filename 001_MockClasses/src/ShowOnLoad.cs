using UnityEngine;

[RequireComponent(typeof(ShowHideRoot))]
public class ShowOnLoad : MonoBehaviour 
{

	/// <summary>
	/// Shows in Start, after every Awake, so the panel animates in as soon as it loads.
	/// </summary>
	private ShowHideRoot root;

	void Awake () 
	{
	 	root = GetComponent<ShowHideRoot>();
		GameUtils.EditorAssert(root != null, "Cannot find root!");
	}

	void Start ()
	{
		root.Show();
	}
}
