/*
 * On Start, fills the StringReplaceLabel with the name of the treasure held by the nearest parent
 * SupplyDropTreasureAlert.
 */
using UnityEngine;

[RequireComponent(typeof(StringReplaceLabel))]
public class SupplyDropTreasureAlertNameLabel : MonoBehaviour {

    void Start() {
        StringReplaceLabel label = GetComponent<StringReplaceLabel>();
        if (label == null) {
            return;
        }

        SupplyDropTreasureAlert alert = NGUITools.FindInParents<SupplyDropTreasureAlert>(gameObject);
        // The alert's Treasure must already be set when this Start runs; otherwise the label is
        // left unchanged.
        if (alert == null || alert.Treasure == null) {
            return;
        }

        label.SetValue(alert.Treasure.Name);
    }
}
