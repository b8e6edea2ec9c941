/*
 * Turns touches on a radial color wheel into a hue and a lightness. A press claims a single touch.
 * The press, each drag of that touch and its release cast a ray onto the wheel's plane, and the
 * local hit point becomes an angle for the hue and a radius for the lightness. Each chosen color
 * goes to the drive control, the preview sprite and the OnNewColorChosen listeners, and the
 * reticule moves to the touched point. At Start the reverse mapping places the reticule for the
 * drive control's current color.
 */
using UnityEngine;

[RequireComponent( typeof(RadialSprite) )]
[ExecuteInEditMode]
public class ColorSelectController : MonoBehaviour
{
    /// <summary>
    /// Raised after each chosen color has been written to the drive control and the preview sprite.
    /// </summary>
    public delegate void OnNewColorChosenListener( HSLColor color );
    public event OnNewColorChosenListener OnNewColorChosen;
    
    [SerializeField]
    private Transform m_reticule;
    [SerializeField]
    private UISprite m_selectedColorSprite;
    private RadialSprite m_radialSprite;

    /// <summary>
    /// Inner radius, as a fraction of the wheel's half size. The reticule never goes inside it, and
    /// it maps to zero lightness.
    /// </summary>
    [SerializeField]
    private float m_minRadius;
    /// <summary>
    /// Radius at which lightness is 50 percent. Below it the color darkens toward the minimum
    /// radius, and above it the color brightens toward RingMaxRadius.
    /// </summary>
    [SerializeField]
    private float m_hueHalfRadius = 0.86f;
    [SerializeField]
    private ColorLevel m_colorLevel;

    private BoxCollider m_collider;
    /// <summary>
    /// The single touch this wheel follows, or null when none is held. A second finger is ignored
    /// until the first one lifts.
    /// </summary>
    private UICamera.MouseOrTouch m_currentTouch;
    private DriveControl m_driveControl;

    public RadialSprite RadialSprite
    {
        get
        {
            // Outside play mode the component is looked up on every call instead of relying on the
            // field that Awake caches.
            return Application.isPlaying ? m_radialSprite : GetComponent<RadialSprite>();
        }
    }

    public float HueHalfRadius
    {
        get
        {
            return m_hueHalfRadius;
        }
    }
    
    public float HueMaxRadius
    {
        get
        {
            return m_colorLevel.RingMaxRadius;
        }
    }
    
    private void Awake()
    {
        m_radialSprite = GetComponent<RadialSprite>();
        GameUtils.EditorAssert( m_radialSprite != null, "Cannot find RadialSprite" );
        // The component runs in edit mode, so Awake sets up the collider in the editor as well.
        InitializeCollider();
    }

    private void Start()
    {
        // The app and the drive control are looked up only while playing.
        if( !Application.isPlaying )
        {
            return;
        }

        SpheroApp app = SpheroApp.Instance;
        GameUtils.EditorAssert( app != null, "Cannot find SpheroApp" );
        if( app != null )
        {
            m_driveControl = app.DriveControl;
            GameUtils.EditorAssert( m_driveControl != null, "Cannot find DriveControl" );
        }

        // With no drive control, the reticule is placed for the default color instead.
        ConfigureFromDriveControl();
        UpdateRadius();
    }

    private void UpdateRadius()
    {
        if( m_collider == null )
        {
            return;
        }

        m_collider.center = Vector3.zero;
        // Centers the collider on this object and sizes it to the sprite size scaled by its
        // radius, so presses over the wheel reach OnPress.
        m_collider.size = RadialSprite.Size * RadialSprite.Radius;
    }

    private void InitializeCollider()
    {
        Collider collider = GetComponent<Collider>();
        if( collider != null )
        {
            m_collider = collider as BoxCollider;
            if( m_collider != null )
            {
                return;
            }
            
            // A collider of another type is removed and replaced by a BoxCollider whose size
            // UpdateRadius can set.
            Destroy( collider );
        }
        
        m_collider = gameObject.AddComponent<BoxCollider>();
    }

    private void ChooseColorFromPosition( Vector2 position )
    {
        Vector2 radialSpriteHalfSize = RadialSprite.Size * 0.5f;
        // Dividing by the half size puts the wheel's edge at radius 1 on both axes, so an
        // elliptical wheel maps the same way as a round one.
        Vector2 normalized = new Vector2(position.x / radialSpriteHalfSize.x, position.y / radialSpriteHalfSize.y);
        float theta = Mathf.Atan2( normalized.y, normalized.x );
        float radius = normalized.magnitude;

        // Subtracting a quarter turn puts hue zero straight up, and ConfigureFromDriveControl adds
        // it back. The color uses the radius from before the reticule clamp below.
        HSLColor color = ColorFromCoordinates( theta - Mathf.PI / 2f, radius );
        
        // Lock the radius to between the minimum radius and 1.
        radius = Mathf.Clamp( radius, m_minRadius, 1.0f );
        
        // convert coords to rectilinear space.
        m_reticule.transform.localPosition = new Vector3( Mathf.Cos( theta ) * radius * radialSpriteHalfSize.x,
                                                          Mathf.Sin( theta ) * radius * radialSpriteHalfSize.y,
                                                          m_reticule.transform.localPosition.z );
        
        m_driveControl.Color = color;
        m_selectedColorSprite.color = color.ToColor();
        
        if( OnNewColorChosen != null )
        {
            OnNewColorChosen( color );
        }
    }

    /// <summary>
    /// Maps a polar point to a fully saturated color. The angle is the hue in radians, and the
    /// radius, clamped between the minimum radius and RingMaxRadius, sets the lightness in two
    /// linear halves.
    /// </summary>
    private HSLColor ColorFromCoordinates( float theta, float radius )
    {
        // Note: currently, we're not supporting gray. Our minimum lightness is
        // set by the color select radius.
        float hueHalfRadius = HueHalfRadius;
        float hueMaxRadius = HueMaxRadius;
        float minRadiusGreyPoint = m_minRadius;
        float maxRing = m_colorLevel.RingMaxRadius;
        
        // Lock the radius to between HueMaxRadius and the minimum radius.
        radius = Mathf.Clamp( radius, minRadiusGreyPoint, maxRing );

        // Find the hue (an angle between 0 and 2 PI.  Hue is set radially).
        float hue = theta % (Mathf.PI * 2f);
        // The remainder keeps the sign of theta, so negative values are wrapped into the range 0
        // to 2 pi. A touch straight down gives minus pi, which wraps to pi.
        if( hue < 0 )
        {
            hue += Mathf.PI * 2f;
        }

        // Find the brightness.
        float lightness = 0;
        // Example with minimum 0.2, half 0.86 and maximum 1: radius 0.53 gives 0.33 / 0.66 * 0.5 =
        // 0.25, and radius 0.93 gives 0.07 / 0.14 * 0.5 + 0.5 = 0.75.
        if( radius <= hueHalfRadius )
        {
            // On the "dark" half of the spectrum, everything gets darker the
            // closer we get to minRadius.
            lightness = ( radius - minRadiusGreyPoint ) / ( hueHalfRadius - minRadiusGreyPoint );
            lightness *= 0.5f;
        }
        else
        {
            // On the "bright" half, lightness goes from 50% at hueHalfRadius
            // to 100% at hueMaxRadius.
            lightness = ( radius - hueHalfRadius ) / ( hueMaxRadius - hueHalfRadius );
            lightness *= 0.5f;
            lightness += 0.5f;
        }

        return new HSLColor( hue, 1.0f, lightness );
    }

    /// <summary>
    /// Inverts ColorFromCoordinates: finds the radius that yields the current lightness and the
    /// angle for its hue, then places the reticule and the preview there.
    /// </summary>
    private void ConfigureFromDriveControl()
    {
        HSLColor initialColor = m_driveControl != null
            ? m_driveControl.Color
            : SettingsControl.kDefaultColor;
        
        // Assume this is in the 0 - 1 range, with 0.5 representing 50% lightness.
        float radius;
        // Lightness 0.75 maps back to a radius halfway from HueHalfRadius to HueMaxRadius, and
        // lightness 0.25 maps to a radius halfway from the minimum radius to HueHalfRadius.
        if( initialColor.Lightness > 0.5f )
        {
            float extent = HueMaxRadius - HueHalfRadius;
            float lightnessCorrected = ( initialColor.Lightness - 0.5f ) * 2.0f;
            float correctedExtent = lightnessCorrected * extent;
            radius = correctedExtent + HueHalfRadius;
        }
        else
        {
            float extent = HueHalfRadius - m_minRadius;
            float lightnessCorrected = Mathf.Min( 0.5f, initialColor.Lightness ) * 2.0f;
            float correctedExtent = lightnessCorrected * extent;
            radius = correctedExtent + m_minRadius;
        }

        // Adds back the quarter turn that ChooseColorFromPosition subtracts.
        float theta = initialColor.Hue + Mathf.PI / 2f;
        
        Vector2 radialSpriteHalfSize = RadialSprite.Size * 0.5f;
        m_reticule.localPosition = new Vector3( Mathf.Cos( theta ) * radius * radialSpriteHalfSize.x,
                                                Mathf.Sin( theta ) * radius * radialSpriteHalfSize.y,
                                                m_reticule.localPosition.z );
        m_selectedColorSprite.color = initialColor.ToColor();
    }
    
    /// <summary>
    /// Handle a touch being pressed or released.
    /// </summary>
    /// <param name="isDown">
    /// If <c>true</c> is down; otherwise, <c>false</c>.
    /// </param>
    void OnPress( bool isDown )
    {
        if( isDown )
        {
            HandleTouchDown( UICamera.currentTouch );
        }
        else
        {
            HandleTouchUp( UICamera.currentTouch );
        }
    }

    /// <summary>
    /// Assumes at least one touch is pressed and is in view.
    /// </summary>
    /// <param name='delta'>
    /// Delta.
    /// </param>
    void OnDrag( Vector2 delta )
    {
        if( UICamera.currentTouch == m_currentTouch )
        {
            ChooseColorFromPosition( PositionFromTouch( m_currentTouch ) );
        }
    }
    
    private void HandleTouchDown( UICamera.MouseOrTouch currentTouch )
    {
        // Only the first press is claimed; any other touch returns here while one is held.
        if( m_currentTouch != null )
        {
            return;
        }

        m_currentTouch = currentTouch;

        ChooseColorFromPosition( PositionFromTouch( currentTouch ) );
    }
    
    private void HandleTouchUp( UICamera.MouseOrTouch currentTouch )
    {
        // Releases of any other touch are ignored. The claimed touch picks a final color at its
        // release point and then frees the wheel.
        if( m_currentTouch != currentTouch )
        {
            return;
        }

        ChooseColorFromPosition( PositionFromTouch( currentTouch ) );
        m_currentTouch = null;
    }


    /// <summary>
    /// Intersects the camera ray through the touch with the plane through this object that faces
    /// its forward axis, and returns the hit in local space. Converting to Vector2 drops the z
    /// part.
    /// </summary>
    private Vector2 PositionFromTouch( UICamera.MouseOrTouch currentTouch )
    {
        Ray r = currentTouch.pressedCam.ScreenPointToRay( currentTouch.pos );

        Vector3 normal = transform.forward;
        Vector3 point = transform.position;

        // Use the ray from the camera to get the intersection with this plane:
        Vector3 difference = point - r.origin;
        float distanceToPlane = Vector3.Dot( difference, normal );
        float cameraToPlane = Vector3.Dot( r.direction, normal );
        // A zero denominator means the ray runs parallel to the plane, and the wheel's center is
        // returned instead.
        if( cameraToPlane != 0 )
        {
            float distance = distanceToPlane / cameraToPlane;

            // We have the distance from the ray's start, so compute the point:
            Vector3 worldPoint = r.GetPoint( distance );

            Vector3 localPos = transform.InverseTransformPoint( worldPoint );

            return localPos;
        }

        return Vector2.zero;
    }
    
    /// <summary>
    /// Draws the radius rings in this object's space, red for the minimum, green for the 50 percent
    /// and maximum rings, and white for RingRadius, then restores the previous gizmo matrix.
    /// </summary>
    private void OnDrawGizmos()
    {
        Matrix4x4 oldMatrix = Gizmos.matrix;
        Gizmos.matrix = transform.localToWorldMatrix;

        Gizmos.color = Color.red;
        DrawGizmoRing( m_minRadius );
        Gizmos.color = Color.green;
        DrawGizmoRing( m_hueHalfRadius );
        Gizmos.color = Color.white;
        DrawGizmoRing( m_colorLevel.RingRadius );
        Gizmos.color = Color.green;
        DrawGizmoRing( m_colorLevel.RingMaxRadius );

        Gizmos.matrix = oldMatrix;
    }

    private void DrawGizmoRing( float radius )
    {
        RadialSprite radialSprite = RadialSprite;
        if( radialSprite != null )
        {
            GizmoUtils.DrawEllipse( transform.localPosition, radialSprite.Size * 0.5f * radius, 32 );
        }
    }
    
    /// <summary>
    /// This class defines a circle from which color luminance can be extracted.
    /// </summary>
    [System.Serializable]
    private class ColorLevel
    {
        /// <summary>
        /// Used here only for the white gizmo ring.
        /// </summary>
        [SerializeField]
        private float m_ringRadius;
        /// <summary>
        /// Outer bound of the lightness mapping, where the color reaches full lightness.
        /// </summary>
        [SerializeField]
        private float m_ringMaxRadius;
        
        public float RingRadius
        {
            get
            {
                return m_ringRadius;
            }
        }
        
        public float RingMaxRadius
        {
            get
            {
                return m_ringMaxRadius;
            }
        }
    }
}
