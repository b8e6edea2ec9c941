using UnityEngine;

/// <summary>
/// Hot/cold feedback for a supply drop: how far the robot is from the nearest treasure of its
/// field. The supply drop hands it the robot's locator position as it moves.
/// </summary>
public class TreasureDistanceReporter : MonoBehaviour
{
    [SerializeField]
    private SupplyDropTreasureField m_treasureField;

    public SupplyDropTreasureField TreasureField
    {
        get { return m_treasureField; }
    }

    public Vector2 RobotPosition { get; set; }

    /// <summary>
    /// True while the robot stands inside a treasure's disc, where a dig finds it.
    /// </summary>
    public bool CanDigForTreasure()
    {
        return m_treasureField.DistanceToNearestTreasure(RobotPosition) <= 0f;
    }

    /// <summary>
    /// 0 on a treasure, 1 a whole field radius or more away (or with no treasure left).
    /// </summary>
    public float ComputeTreasureDistanceNormalized()
    {
        return Mathf.Clamp01(m_treasureField.DistanceToNearestTreasure(RobotPosition) / m_treasureField.FieldMaxRadius);
    }
}
