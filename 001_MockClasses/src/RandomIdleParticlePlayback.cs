using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// While turned on, plays one of its particle systems, picked at random, after a random idle
/// delay, again and again.
/// </summary>
public class RandomIdleParticlePlayback : MonoBehaviour
{
    [SerializeField] private List<ParticleSystem> m_particles = new List<ParticleSystem>();
    [SerializeField] private float m_minIdleTime = 1f;
    [SerializeField] private float m_maxIdleTime = 3f;

    public void TurnOn(bool on) {
        StopAllCoroutines();
        if (on && m_particles.Count > 0) {
            StartCoroutine(PlayWhileIdle());
        }
    }

    IEnumerator PlayWhileIdle() {
        while (true) {
            yield return new WaitForSeconds(m_minIdleTime + Random.value * (m_maxIdleTime - m_minIdleTime));
            m_particles[Random.Range(0, m_particles.Count)].Play(true);
        }
    }
}
