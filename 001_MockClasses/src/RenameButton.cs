/*
 * Renames the robot to a fixed name, then loads the intro cinematic.
 */
using UnityEngine;

using RennoVex;

public class RenameButton : MonoBehaviour
{
    private void OnClick()
    {
        SpheroApp.Instance.Sphero.Name = "Sphero-RGB";
        Application.LoadLevel("IntroCinematic");
    }
}
