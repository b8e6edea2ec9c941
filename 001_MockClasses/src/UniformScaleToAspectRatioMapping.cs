using UnityEngine;

// Use to scale an item based on aspect ratio which linear buts
// in the range specified.
// The logic here is designed around the screen matching mechanism
// cited by Apple: https://developer.apple.com/library/ios/documentation/UserExperience/Conceptual/MobileHIG/LayoutandAppearance.html#//apple_ref/doc/uid/TP40006556-CH32-SW6
//
// however since this is run-time evaluate is designed to work in ALL instances,
// not just the cited cases
//
public class UniformScaleToAspectRatioMapping : MonoBehaviour {

    [SerializeField]
    private float m_upperAspectRatio;
    [SerializeField]
    private float m_lowerAspectRatio;
    [SerializeField]
    private float m_upperScale;
    [SerializeField]
    private float m_lowerScale;

	// Use this for initialization
	void Start ()
    {
        float aspectRatio = (float)Screen.width / (float)Screen.height;

        // t is a clamped linear interpolation between m_lowerAspectRatio and m_upperAspectRatio
        float t = Mathf.Clamp01((aspectRatio - m_lowerAspectRatio)/(m_upperAspectRatio - m_lowerAspectRatio));
        // With scales 0.8 and 1.0 and t = 0.5, this gives 0.9.
        float uniformScale = m_lowerScale + (m_upperScale - m_lowerScale) * t;

        Vector3 localScale = transform.localScale;
        // Multiplies the existing scale instead of replacing it, so it is applied once, in Start.
        localScale.x *= uniformScale;
        localScale.y*= uniformScale;
        localScale.z *= uniformScale;

        transform.localScale = localScale;
	}
}
