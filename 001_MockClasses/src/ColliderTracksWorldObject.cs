using UnityEngine;

/// <summary>
/// Keeps a BoxCollider on its own GameObject in sync with a tracked transform
/// and forwards clicks and presses to the tracked GameObject.
/// </summary>
[ExecuteInEditMode]
public class ColliderTracksWorldObject : MonoBehaviour
{
    private const string kColliderRootName = "Colliders";
    private const string kTrackingColliderSuffix = "_trackingCollider";

    [SerializeField]
    private Transform m_trackedTransform;
    private GameObject m_trackedGameObject;
    private Transform m_cachedTransform;
    private BoxCollider m_cachedCollider;
    private Vector3 m_lastPosition;
    private Quaternion m_lastRotation;
    private Vector3 m_lastScale;
    /// <summary>
    /// Static, so every tracker in the scene shares a single "Colliders" parent, created lazily on
    /// first Spawn.
    /// </summary>
    private static GameObject m_trackingRoot;

    public bool PendingUpdate
    {
        get;
        private set;
    }

    /// <summary>
    /// The new collider object is parented under the shared root, not under the tracked transform,
    /// so it is positioned each frame from world values.
    /// </summary>
    public static ColliderTracksWorldObject Spawn( Transform trans )
    {
        if( m_trackingRoot == null )
        {
            m_trackingRoot = new GameObject( kColliderRootName );
        }

        GameObject colliderObj = new GameObject( trans.name + kTrackingColliderSuffix );
        colliderObj.transform.parent = m_trackingRoot.transform;
        ColliderTracksWorldObject ret = colliderObj.AddComponent<ColliderTracksWorldObject>();
        ret.m_trackedTransform = trans;

        return ret;
    }
    
    private void Awake()
    {
        m_cachedCollider = GameUtils.GetOrCreateComponent<BoxCollider>( gameObject );
        // Forces the first LateUpdate to size the collider even if the tracked transform never
        // moves.
        PendingUpdate = true;
    }

    private void Start()
    {
        m_trackedGameObject = m_trackedTransform.gameObject;
        m_cachedTransform = transform;
        // Copies the layer so raycasts treat the collider like the tracked object; this is read
        // only once.
        gameObject.layer = m_trackedGameObject.layer;
    }

    // Use LateUpdate so that we always see the final (i.e. animated, dragged, 
    // etc.) version of the world object, instead of its position a frame ago.
    private void LateUpdate()
    {
        // Destroying the tracked object also removes its collider on the next LateUpdate.
        if( m_trackedGameObject == null )
        {
            Destroy( gameObject );
            return;
        }

        Vector3 currentPosition = m_trackedTransform.position;
        Quaternion currentRotation = m_trackedTransform.rotation;
        Vector3 currentScale = m_trackedTransform.lossyScale;
        
        // Update the tracked object if there's an update outstanding or if our
        // tracked object transform has changed since the last frame.
        PendingUpdate |= m_lastPosition != currentPosition ||
            m_lastRotation != currentRotation ||
            m_lastScale != currentScale;
        if( PendingUpdate )
        {
            UpdateTracking( currentPosition, currentRotation, currentScale );
        }
    }

    void OnClick()
    {
        m_trackedGameObject.SendMessage( "OnClick" );
    }

    void OnPress( bool pressed )
    {
        m_trackedGameObject.SendMessage( "OnPress", pressed );
    }

    private void UpdateTracking( Vector3 currentPosition, Quaternion currentRotation, Vector3 currentScale )
    {
        m_cachedTransform.position = currentPosition;
        
        // Only the signs of lossy scale matter here. With one axis negative, a mirrored sprite
        // turns the opposite way, so z is negated; a negative x adds a half turn. Example: scale
        // (-1, 1) with z 30 gives -30 + 180 = 150.
        Vector3 signs = currentScale;
        Vector3 rotation = currentRotation.eulerAngles;

        if( Mathf.Approximately( Mathf.Sign( signs.x ) + Mathf.Sign( signs.y ), 0.0f ) )
        {
            rotation.z = -rotation.z;
        }
        
        if( Mathf.Sign( signs.x ) < 0.0f )
        {
            rotation.z += 180.0f;
        }

        m_cachedTransform.rotation = Quaternion.Euler( rotation );
        
        // Bounds are measured in this object's space, so the collider's center and size are local
        // to the rotated tracker.
        Bounds newBounds = NGUIMath.CalculateRelativeWidgetBounds(m_cachedTransform, m_trackedTransform);

        m_cachedCollider.center = newBounds.center;
        m_cachedCollider.size = newBounds.size;
        
        m_lastPosition = currentPosition;
        m_lastRotation = currentRotation;
        m_lastScale = currentScale;
        PendingUpdate = false;
    }

    /// <summary>
    /// Lets callers force a resize when the widget's content changes without any transform change.
    /// </summary>
    public void RequestUpdate()
    {
        PendingUpdate = true;
    }
}
