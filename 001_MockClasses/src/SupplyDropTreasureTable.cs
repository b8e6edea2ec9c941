/*
 * Rolls a random supply drop reward in two weighted steps: first a treasure group by relative
 * chance, then an entry inside that group. Group weights are summed once in Awake. Entry weights
 * are summed on each roll, over the entries still available only. Non-trick rewards always stay in
 * the pool. A trick reward drops out once its trick is unlocked, hidden from supply drops or
 * already in the current run's results. The chosen treasure is stamped with its group's rarity.
 */
using System;
using System.Linq;
using UnityEngine;

public class SupplyDropTreasureTable : MonoBehaviour {

    [Serializable]
    private class TreasureGroup {

        [SerializeField]
        private string m_name;

        [SerializeField]
        private TreasureGroupType m_rarity;
        public TreasureGroupType Rarity {
            get { return m_rarity; }
        }

        [SerializeField]
        private float m_relativeChance;
        public float RelativeChance {
            get { return m_relativeChance; }
        }

        [SerializeField]
        private TreasureEntry [] m_aTreasureEntries;
        public TreasureEntry [] TreasureEntries {
            get { return m_aTreasureEntries; }
        }

        private bool m_initialized;
        private float m_maxChance;

        private void Init() {
            m_maxChance = 0;
            foreach (TreasureEntry treasureEntry in m_aTreasureEntries) {
                // update max weight for this item
                m_maxChance += treasureEntry.RelativeChance;
                treasureEntry.Treasure.Rarity = m_rarity;
            }

            m_initialized = true;
        }

        public SupplyDropTreasure GetTreasure(TrickControl trickControl, SupplyDrop supplyDrop) {
            // maxChance is added up inside the lazy Where predicate, so it holds the right total
            // only after the query is enumerated by ToArray below.
            float maxChance = 0;

            var availableTreasures = m_aTreasureEntries.Where(
                (TreasureEntry treasure) => {
                    //Always include treasures that are not tricks.
                    if (string.IsNullOrEmpty(treasure.Treasure.TrickName)) {
                        maxChance += treasure.RelativeChance;
                        return true;
                    } else {
                        Tricks.Trick trick = trickControl.GetTrickById(treasure.Treasure.TrickName);
                        //Include this trick if the user doesn't have it, it is not hidden in supply drops, and it was not found in this run yet.
                        if (trick != null && !trick.IsUnlocked && !trick.IsHiddenInSupplyDrop) {
                            // A null CurrentResults list excludes nothing. Otherwise a treasure
                            // object already in the results is left out of this roll.
                            if (supplyDrop.CurrentResults == null || !supplyDrop.CurrentResults.Contains(treasure.Treasure)) {
                                maxChance += treasure.RelativeChance;
                                return true;
                            }
                        }
                    }
                    return false;
                });

            TreasureEntry [] availableTreasuresArray = availableTreasures as TreasureEntry [] ?? availableTreasures.ToArray();

            TreasureEntry targetTreasure = FindInArrayByWeight(availableTreasuresArray, maxChance, treasureEntry => treasureEntry.RelativeChance);
            // When no entry is available, FindInArrayByWeight returns null, so the group yields no
            // treasure.
            SupplyDropTreasure result = (targetTreasure != null) ? targetTreasure.Treasure : null;

            if (result != null) {
                // The entry's own treasure object is returned rather than a copy, and its rarity
                // is set on that shared object.
                result.Rarity = m_rarity;
            }

            return result;
        }
    }

    [Serializable]
    private class TreasureEntry {

        [SerializeField]
        private float m_relativeChance;
        public float RelativeChance {
            get { return m_relativeChance; }
        }

        [SerializeField]
        private SupplyDropTreasure m_treasure;
        public SupplyDropTreasure Treasure {
            get { return m_treasure; }
        }
    }

    [SerializeField]
    private TreasureGroup[] m_aTreasureGroups;
    private float m_maxTreasureGroupChance;

    private TrickControl m_trickControl;
    private SupplyDrop m_supplyDrop;

    /// <summary>
    /// The group total is fixed here, so later changes to group chances are not reflected in the
    /// roll range.
    /// </summary>
    void Awake() {
        m_maxTreasureGroupChance  = 0;
        foreach (TreasureGroup group in m_aTreasureGroups) {
            m_maxTreasureGroupChance += group.RelativeChance;
        }
    }

    void Start() {
        SpheroApp spheroApp = SpheroApp.Instance;
        if (spheroApp != null) {
            m_trickControl = spheroApp.TrickControl;
        }
        m_supplyDrop = SupplyDrop.Instance;
    }

    public SupplyDropTreasure GetTreasure() {
        if (m_aTreasureGroups == null || m_aTreasureGroups.Length <= 0) {
            return null;
        }

        // determine what group we are rolling for now
        TreasureGroup group = GetTreasureGroup();
        return group == null ? null : group.GetTreasure(m_trickControl, m_supplyDrop);
    }

    private delegate float ComputeWeight<T>(T weight);

    private TreasureGroup GetTreasureGroup() {
        return FindInArrayByWeight(m_aTreasureGroups, m_maxTreasureGroupChance, treasureGroup => treasureGroup.RelativeChance);
    }

    /// <summary>
    /// Draws a value in [0, maxWeight] and walks the array, subtracting each weight; the first
    /// element whose weight exceeds what remains wins. The last element is taken without a test,
    /// which catches rounding and a roll equal to maxWeight. For example, weights 5, 3, 2 with a
    /// roll of 6.5: 5 is not above 6.5, leaving 1.5, and 3 is above 1.5, so the second element
    /// wins.
    /// </summary>
    private static T FindInArrayByWeight<T>(T[] array, float maxWeight, ComputeWeight<T> weightComputation) {
        if (array.Length == 0) {
            return default(T);
        }
        float randomValue = UnityEngine.Random.value * maxWeight;
        // search for group that should satisfy this random value
        T target = array[array.Length - 1];
        for (int groupIndex = 0; groupIndex < array.Length - 1; groupIndex++) {
            float weight = weightComputation(array[groupIndex]);
            if (weight > randomValue) {
                // found our target!
                target = array[groupIndex];
                break;
            } else {
                // take a step back for next iteration
                randomValue -= weight;
            }
        }

        return target;
    }

    public float TrickCollectionCompletion() {
        int unlocked = 0;
        int total = 0;

        // Counts trick entries that resolve to a trick not hidden in supply drops. A trick listed
        // in several entries or groups is counted each time. Before Start sets m_trickControl,
        // nothing is counted and the result is 0.
        foreach (TreasureGroup group in m_aTreasureGroups) {
            foreach (TreasureEntry entry in group.TreasureEntries) {
                string trickName = entry.Treasure.TrickName;
                //Count every trick that is not hidden in supply drops, and how many of those the player has unlocked.
                if (!string.IsNullOrEmpty(trickName)
                    && m_trickControl != null) {
                    Tricks.Trick trick = m_trickControl.GetTrickById(trickName);
                    if (trick != null && !trick.IsHiddenInSupplyDrop) {
                        total += 1;
                        if (trick.IsUnlocked) {
                            unlocked += 1;
                        }
                    }
                }
            }
        }

        if (total == 0) {
            return 0;
        }

        // For example, 3 unlocked tricks out of 8 counted gives 0.375. An empty count returns 0
        // above instead of dividing by zero.
        return (float)unlocked / (float)total;
    }
}
