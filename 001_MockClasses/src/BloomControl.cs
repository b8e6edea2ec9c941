using UnityEngine;

/// <summary>
/// Holds the tunable settings for the fast bloom effect.
/// </summary>
public class BloomControl : MonoBehaviour
{
    /// <summary>
    /// Resolution used by the bloom effect.
    /// </summary>
    public enum Resolution
    {
        Low = 0,
        High = 1,
    }

    /// <summary>
    /// Blur algorithm used by the bloom effect.
    /// </summary>
    public enum BlurType
    {
        Standard = 0,
        Sgx = 1,
    }

    public Resolution m_resolution;

    public BlurType m_blurType;

    /// <summary>
    /// Cached shader, looked up by name on first use.
    /// </summary>
    private Shader m_fastBloomShader;

    /// <summary>
    /// Name of the shader used for the bloom effect.
    /// </summary>
    [SerializeField]
    private string m_shaderName;

    /// <summary>
    /// These values are copied to FastBloomCS once, when it is initialized.
    /// </summary>
    [Range(0f, 1.5f)]
    public float m_threshold = 0.25f;

    [Range(0f, 2.5f)]
    public float m_intensity = 0.75f;

    [Range(0.25f, 5.5f)]
    public float m_blursize = 1f;

    [Range(1, 4)]
    public int m_blurIterations = 1;

    /// <summary>
    /// The bloom shader, found by name the first time it is requested.
    /// </summary>
    public Shader FastBloomShader
    {
        get
        {
            // Shader.Find runs only until it returns a shader. A null result is retried on every
            // access.
            return m_fastBloomShader ?? (m_fastBloomShader = Shader.Find(m_shaderName));
        }
    }
}
