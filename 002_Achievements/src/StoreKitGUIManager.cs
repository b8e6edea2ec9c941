/*
 * Empty GUI component; any behavior comes from its MonoBehaviourGUI base.
 */
using UnityEngine;
using Prime31;


public class StoreKitGUIManager : MonoBehaviourGUI
{
}
