/*
 * Drive modifier that scales speed by a per-level byte from the soul's speed tuning table and
 * leaves heading unchanged.
 */
using UnityEngine;
using RennoVex.Internal.SytavanSoul;

public class SpeedLevelingDriveModifier : IDriveModifier {

    private Attribute m_speedAttribute;
    private byte[] m_modifiers = new byte[6];

    private byte[] Modifiers => m_modifiers;
    private float SpeedModification {
        get {
            // SpeedAttribute must be set first. Its level indexes the six-byte table, so levels
            // outside 0 to 5 throw.
            var mod = Modifiers[SpeedLevel];
            var ret = (float)mod / 255.0f;
            return ret;
        }
    }
    private int SpeedLevel => SpeedAttribute.Level;

    public Soul Soul {
        set {
            value.ModifierValues.Speed.Tuning.CopyTo(Modifiers, 0);
            DebugLogManager.LogInfo("Applying soul to drive modifier.", DebugLogManager.Category.CONNECTIVITY);
        }
    }

    public Attribute SpeedAttribute {
        get { return m_speedAttribute; }
        set { m_speedAttribute = value; }
    }

    public float GetModifiedSpeed( float unmodifiedSpeed ) {
        // A byte of 128 gives 128/255, about 0.502, so speed 0.8 becomes about 0.40. The result is
        // clamped to 0..1.
        return Mathf.Clamp( unmodifiedSpeed * SpeedModification, 0.0f, 1.0f );
    }

    public int GetModifiedHeading( int unmodifiedHeading ) {
        return unmodifiedHeading;
    }
}
