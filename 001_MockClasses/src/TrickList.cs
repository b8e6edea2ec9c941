using System.Collections;
using System.Collections.Generic;
using Tricks;
using UnityEngine;

public class TrickList : MonoBehaviour
{
    public IEnumerator GetTrickEnumerator()
    {
        TrickControl trickControl = LazySingletonBehaviour<TrickControl>.Instance;
        TrickIndexManager trickIndex = trickControl.TrickIndexManager;

        // The list is copied again on every pass, so changes made through the index show up on the
        // next cycle.
        int safetyCounter = trickIndex.Count;

        while (true)
        {
            List<TrickIndex.Entry> trickEntries = new List<TrickIndex.Entry>(trickIndex.GetEntries());

            foreach (TrickIndex.Entry trickEntry in trickEntries)
            {
                if (trickEntry.ShowInTricksList)
                {
                    // The counter resets after each visible entry, so it only runs out after a
                    // full pass with nothing to show.
                    safetyCounter = trickIndex.Count;
                    yield return trickEntry;
                }
                else if(safetyCounter < 0)
                {
                    // looped through entire array without breaking out, infinite loop -- mark at least one trick to be displayed
                    DebugLogManager.LogWarning("Infinite loop detected, mark at least one trick for the TrickList!", DebugLogManager.Category.UIControl);
                    safetyCounter = trickIndex.Count;
                    // Yielding null once per empty pass stops the caller's loop from spinning
                    // forever without a frame break.
                    yield return null;  // so coroutine will run once more per frame so it is not infinite
                }

                safetyCounter--;
            }

            if (trickEntries.Count == 0)
            {
                yield return null;
            }
        }
    }
}
