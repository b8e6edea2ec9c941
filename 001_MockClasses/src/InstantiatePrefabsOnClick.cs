/*
 * Instantiates each prefab in the Prefabs list, in list order, whenever the object receives an
 * OnClick message. Awake replaces a null list with an empty one, so a click then does nothing.
 */
using UnityEngine;
using System.Collections.Generic;


public class InstantiatePrefabsOnClick : MonoBehaviour
{
    public List< GameObject > Prefabs;

    void Awake()
    {
        if( Prefabs != null )
        {
            return;
        }

        Prefabs = new List<GameObject>();
    }

    void OnClick()
    {
        for( int i = 0 ; i < Prefabs.Count ; i++ )
        {
            GameObject tempPrefab = GameUtils.Instantiate( null, Prefabs[ i ] );
        }
    }
}
