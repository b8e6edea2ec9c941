/*
 * Places circular treasure spots at random inside a ring around FieldCenter and answers proximity
 * and dig queries against them. GenerateTreasures clears the list and adds a random number of
 * spots with random radii. Each spot is retried until it avoids earlier spots, with a linear
 * push-out solver as the last resort. Spots are stored relative to FieldCenter, so
 * OffsetTreasureField moves all of them at once. A dig inside a spot's radius removes that spot
 * and draws a reward from the treasure table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SupplyDropTreasureField : MonoBehaviour {

    [SerializeField]
    private float m_treasureFieldMinRadius;
    [SerializeField]
    private float m_treasureFieldMaxRadius;

    [SerializeField]
    private float m_minTreasures;
    [SerializeField]
    private float m_maxTreasures;

    [SerializeField]
    private float m_minTreasureRadius;
    [SerializeField]
    private float m_maxTreasureRadius;

    [SerializeField]
    private SupplyDropTreasureTable m_treasureTable;

    [SerializeField]
    private int m_maxTreasurePositionRetries;

    private readonly List<TreasureSpot> m_treasureSpotList = new List<TreasureSpot>();

    public Vector2 FieldCenter { get; set; }

    public float FieldMaxRadius { get { return m_treasureFieldMaxRadius; } }

    /// <summary>
    /// Returns the distance to the edge of the spot with the nearest center, clamped to zero inside
    /// it. A spot centered 5 away with radius 2 gives 3. With no spots, the result is the square
    /// root of float.MaxValue.
    /// </summary>
    public float DistanceToNearestTreasure(Vector2 position) {
        TreasureSpot? nearestTreasure;
        float distanceFromTreasureCenter = NearestTreasure(position, out nearestTreasure);
        return nearestTreasure.HasValue ? Mathf.Max(0, distanceFromTreasureCenter - nearestTreasure.Value.TreasureRadius) : distanceFromTreasureCenter;
    }

    public SupplyDropTreasure DigUpTreasure(Vector2 position) {
        // find which treasure this dig corresponds to
        TreasureSpot? nearestTreasure;
        float distanceFromTreasureCenter = NearestTreasure(position, out nearestTreasure);

        if (!nearestTreasure.HasValue) {
            // no treasure was found for this position
            return null;
        } else {
            // determine if the dig is successful or not
            if (distanceFromTreasureCenter < nearestTreasure.Value.TreasureRadius) {
                // player dug the right spot!
                // generate treasure
                SupplyDropTreasure treasure = m_treasureTable.GetTreasure();

                // TreasureSpot is a struct, so Remove deletes the first spot with equal location
                // and radius.
                m_treasureSpotList.Remove(nearestTreasure.Value);
                return treasure;
            }
        }

        return null;
    }

    public void OffsetTreasureField(Vector2 offset) {
        FieldCenter += offset;
    }

    /// <summary>
    /// A linear scan over squared distances, taking one square root at the end; on a tie the
    /// earlier spot is kept. With an empty list, the out value stays null.
    /// </summary>
    private float NearestTreasure(Vector2 position, out TreasureSpot? nearestTreasure) {
        nearestTreasure = null;
        Vector2 posLocal = WorldToLocalPoint(position);
        float nearestTreasureSqr = float.MaxValue;
        foreach (TreasureSpot spot in m_treasureSpotList) {
            Vector2 vectorFromSpot = posLocal - spot.TreasureLocation;
            float treasureSpotSqr = vectorFromSpot.sqrMagnitude;
            if (treasureSpotSqr < nearestTreasureSqr) {
                nearestTreasureSqr = treasureSpotSqr;
                nearestTreasure = spot;
            }
        }
        float nearestTreasureDistance = Mathf.Sqrt(nearestTreasureSqr);
        return nearestTreasureDistance;
    }

    private void AddTreasure(float treasureRadius) {
        // Generate a random position for the treasure
        float theta = UnityEngine.Random.value * 2.0f * Mathf.PI;
        // The allowed range for the center is shrunk by the spot's own radius so the whole circle
        // fits in the ring. For example, a ring from 2 to 10 with radius 1 gives center distances
        // between 3 and 9. The distance is uniform in r rather than in area, so spots are denser
        // per unit area near the inner edge.
        float minR = m_treasureFieldMinRadius + treasureRadius;
        float maxR = m_treasureFieldMaxRadius - treasureRadius;
        float r = minR + UnityEngine.Random.value * (maxR - minR);

        Vector2 pos;
        bool overlapsExistingTreasure = false;
        // Check whether the position overlaps an existing treasure
        int i = 0;
        // The first pass reuses the position rolled above and later passes roll a new one. The
        // loop makes at most m_maxTreasurePositionRetries + 1 attempts and breaks on the first
        // position that clears every existing spot.
        do {
            if (i > 0) {
                theta = UnityEngine.Random.value * 2.0f * Mathf.PI;
                r = minR + UnityEngine.Random.value * (maxR - minR);
            }
            pos = new Vector2(Mathf.Cos(theta) * r, Mathf.Sin(theta) * r);
            // Assigning inside the condition keeps overlapsExistingTreasure equal to the result of
            // the last attempt, which decides whether the solver runs.
            if (!(overlapsExistingTreasure = OverlapsAnyTreasure(pos, treasureRadius))) {
                break;
            }
        } while (i++ < m_maxTreasurePositionRetries);

        if (overlapsExistingTreasure) {
            ResolveOverlapLinearSolver(ref pos, ref treasureRadius);
        }

        // Add to list
        TreasureSpot spot = new TreasureSpot {
            TreasureLocation = pos,
            TreasureRadius = treasureRadius,
        };

        m_treasureSpotList.Add(spot);
    }

    // Try to resolve the new treasure position by moving it along some axis
    private void ResolveOverlapLinearSolver(ref Vector2 position, ref float radius) {
        // Pushes the spot outward along the ray from the field center through its position, or
        // straight up if it sits exactly at the center. Each pass moves it away from the first
        // overlapping spot found. Passes stop when one finds no overlap, or after one pass per
        // existing spot.
        Vector2 direction = (position != Vector2.zero) ? position.normalized : Vector2.up;

        bool overlaps = false;
        for (int i = 0; i < m_treasureSpotList.Count && !overlaps; i++) {
            overlaps = true;
            foreach (TreasureSpot other in m_treasureSpotList) {
                if (OverlapsTreasure(position, radius, other)) {
                    overlaps = false;

                    // Move it away from the treasure that we overlap
                    MoveAwayFromTreasure(direction, other, ref position, radius);
                    break;
                }
            }
        }
    }

    private void MoveAwayFromTreasure(Vector2 direction, TreasureSpot treasure, ref Vector2 position, float radius) {
        // Use the quadratic solver to find the new position in the given direction so it just barely clears the treasure
        float totalRadius = treasure.TreasureRadius + radius;
        // Solves |t·direction − center|² = R² for t, where R is the combined radius and direction
        // is a unit vector. Expanded, this is t² − 2(direction·center)t + |center|² − R² = 0, and
        // the larger root places the new spot just touching the far side of the other one.
        float rDotQ = Vector2.Dot(direction, treasure.TreasureLocation);

        float discriminant = (-2 * rDotQ) * (-2 * rDotQ) - (4 * (treasure.TreasureLocation.sqrMagnitude - totalRadius * totalRadius));
        if (discriminant < 0) { //if no real roots, then we don't actually overlap with the treasure.  
            DebugLogManager.LogWarning("No real roots, the position isn't overlapping the treasure!");
            position = position + direction * radius * treasure.TreasureRadius;
        }
        float sqrtDiscriminant = Mathf.Sqrt(discriminant);

        // Example: direction (1,0), a spot at (4,0) and combined radius 3 give a dot product of 4,
        // a discriminant of 36 and roots 7 and 1. The larger root moves the position to (7,0),
        // exactly 3 from the spot's center.
        float sumRoots = 2 * rDotQ + sqrtDiscriminant;
        sumRoots /= 2;

        float productRoots = 2 * rDotQ - sqrtDiscriminant;
        productRoots /= 2;

        // Use the larger of the two roots
        float finalRadius = Mathf.Max(sumRoots, productRoots);
        position = direction * finalRadius;
    }

    // Determines if a set of treasures overlap with the given position and radius
    private bool OverlapsAnyTreasure(Vector2 position, float radius) {
        foreach (TreasureSpot spot in m_treasureSpotList) {
            float combinedR = radius + spot.TreasureRadius;
            // Uses a strict comparison of squared distances, so circles that only touch do not
            // count as overlapping.
            if ((spot.TreasureLocation - position).SqrMagnitude() < (combinedR * combinedR)) {
                return true;
            }
        }

        return false;
    }

    private bool OverlapsTreasure(Vector2 position, float radius, TreasureSpot treasure) {
        float combinedR = radius + treasure.TreasureRadius;
        return(position - treasure.TreasureLocation).sqrMagnitude < (combinedR * combinedR);
    }

    public void GenerateTreasures() {
        ClearTreasures();

        float alpha = m_maxTreasures - m_minTreasures;
        // The count is a float compared against the loop index. For example, a minimum of 3, a
        // maximum of 5 and a roll giving 3.4 add spots for i = 0 to 3, which is 4 spots.
        float treasureCount = m_minTreasures + UnityEngine.Random.value * alpha;
        for (int i = 0; i < treasureCount; i++) {
            AddTreasure(GenerateRandomTreasureRadius());
        }
    }

    private float GenerateRandomTreasureRadius() {
        float alpha = m_maxTreasureRadius - m_minTreasureRadius;
        return m_minTreasureRadius + UnityEngine.Random.value * alpha;
    }

    private Vector2 WorldToLocalPoint(Vector2 position) {
        // Only a translation by FieldCenter, with no rotation or scale; every stored spot lives in
        // this local frame.
        Vector2 local = position - FieldCenter;
        return local;
    }

    public void ClearTreasures() {
        m_treasureSpotList.Clear();
    }

    public float TrickCollectionCompletion() {
        return m_treasureTable.TrickCollectionCompletion();
    }


    /// <summary>
    /// A value type: the copies read from the list are independent, and equality compares both
    /// fields.
    /// </summary>
    private struct TreasureSpot {
        public Vector2 TreasureLocation;
        public float TreasureRadius;
    }
}
