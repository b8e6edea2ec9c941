/*
 * Empty Unity component; any behavior comes from its MonoBehaviour base.
 */
using UnityEngine;
using Prime31;


public class StoreKitEventListener : MonoBehaviour
{
}
