/*
 * On click, marks the assigned tutorial as viewed, if one is set, then loads the drive scene.
 */
using UnityEngine;
using RennoVex;
using RennoVex.Internal.Control;

public class AimTutorialButton : MonoBehaviour
{
	[SerializeField]
	private Tutorial m_tutorial;
    
    void Start () 
    {
        
    }
    
    void Update () 
    {
        
    }
    
    private void OnClick()
    {
		if (m_tutorial != null)
		{
	        TutorialController.Instance.MarkTutorialAsViewed(m_tutorial, false);
		}

		// Loads even when no tutorial is assigned.
		Application.LoadLevel("DriveScene");
    }
}
