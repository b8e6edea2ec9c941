/*
 * Changes to m_state when Escape is pressed and then released, and acts on the release. The flag
 * means a release whose press came before this object started does nothing.
 */
using UnityEngine;

public class SwitchStateOnBackPressed : MonoBehaviour
{
    private bool backKeyPressed;
    [SerializeField] private UIStateManager.States m_state;

    private void Start()
    {
        backKeyPressed = false;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            backKeyPressed = true;
        }
        else if (Input.GetKeyUp(KeyCode.Escape))
        {
            if(backKeyPressed)
            {
                backKeyPressed = false;
                SingletonBehaviour<UIStateManager>.Instance.ChangeState(m_state);
            }
        }
    }
}
