using UnityEngine;

/// <summary>
/// Allows particle system colors to be adjusted at runtime.
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class ColorizableParticles : Colorizable
{
    private ParticleSystem m_particleSystem;
    /// <summary>
    /// White, so an unset scheme does not tint the particles.
    /// </summary>
    private Color m_color = Color.white;

    /// <summary>
    /// Connects the Color abstract function to Unity.
    /// </summary>
    /// <value>The color.</value>
    protected override Color Color
    {
        get { return m_color; }
        set
        {
            m_color = value;

            // We found UIParticleSystem used in some cases, which doesn't
            // support colorization right now.
            if (m_particleSystem != null)
            {
                // startColor only affects particles emitted after this point. Particles already
                // alive keep their old colour.
                m_particleSystem.startColor = m_color;
            }
        }
    }

    /// <summary>
    /// Unity initializor - grab cached components.
    /// </summary>
    void Awake()
    {
        // fetch the particles
        m_particleSystem = GetComponent<ParticleSystem>();
    }

    void Start()
    {
        // m_particleSystem is not null-checked here, unlike in the setter.
        m_particleSystem.startColor = m_color;  // Avoid a 1-frame flicker
    }
}
