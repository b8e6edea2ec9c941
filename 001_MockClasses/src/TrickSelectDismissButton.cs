/*
 * Holds a serialized reference to the trick selection UI and has no behaviour.
 */
using UnityEngine;

public class TrickSelectDismissButton : MonoBehaviour {
    [SerializeField]
    private TrickSelectUI m_trickSelectUi;
}
