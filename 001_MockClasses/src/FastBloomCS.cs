using UnityEngine;

/// <summary>
/// The fast bloom image effect on the bloom camera, with the settings BloomControl copies to it. Nothing is drawn
/// here, so it holds them.
/// </summary>
public class FastBloomCS : MonoBehaviour
{
    public float Threshhold { get; set; }
    public float Intensity { get; set; }
    public float BlurSize { get; set; }
    public BloomControl.Resolution FXResolution { get; set; }
    public int BlurIterations { get; set; }
    public BloomControl.BlurType FXBlurType { get; set; }
    public Shader FastBloomShader { get; set; }
}
