using UnityEngine;

/// <summary>
/// SpheroBloom is controleld by a LazySingletonBehaviour as it needs to 
/// test fo various graphical quality requirements before it can create
/// itself.
/// </summary>
public class SpheroBloom : LazySingletonBehaviour<SpheroBloom> 
{
    /// <summary>
    /// Rendering order for the camera.
    ///
    /// This number doesn't really matter as the culling mask blocks rendering of 
    /// *any* objects, the BG glow is a post processing effect not staged rendering.
    /// </summary>
    private const int kRenderingOrder = 1000;

	/// <summary>
    /// Start message.
    /// </summary>
	void Start () 
	{
        // On iOS bloom is skipped unless ShouldShowBloom allows it, as it's too expensive for handheld devices.
        if(Application.platform == RuntimePlatform.IPhonePlayer && !ShouldShowBloom())
        {
            // On iOS this returns early, and no other platform does anything further here either.
            // The camera and bloom setup methods are never called from Start.
            return;
        }
	}

    private void InitializeCamera()
    {
        Camera bloomCamera = gameObject.AddComponent<Camera>();
        bloomCamera.depth = kRenderingOrder;
        bloomCamera.orthographic = true;
        bloomCamera.clearFlags = CameraClearFlags.Nothing;
        // A culling mask of 0 means the camera draws no objects. It exists only to host the
        // post-processing effect.
        bloomCamera.cullingMask = 0; //Don't draw any objects!
    }

    /// <summary>
    /// Initializes a fast bloom component.
    /// </summary>
    /// <param name="control">Bloom control object to associate the variables with.</param>
    void InitializeFastBloom(BloomControl control) 
    {
        FastBloomCS fast = gameObject.AddComponent<FastBloomCS>();
        fast.Threshhold = control.m_threshold;
        fast.Intensity = control.m_intensity;
        fast.BlurSize = control.m_blursize;
        fast.FXResolution = control.m_resolution;
        fast.BlurIterations = control.m_blurIterations;
        fast.FXBlurType = control.m_blurType;
        fast.FastBloomShader = control.FastBloomShader;
    }

    /// <summary>
    /// Certain platforms don't support this feature due to the excessive memory it requires in order to achieve the RGBHalf format.
    /// </summary>
    /// <returns>Bool indicating if the bloom effect should be shown.</returns>
    private bool ShouldShowBloom()
    {
        return false;
    }
}
