/*
 * Each time the object is enabled, a coroutine spawns a dot sprite at the start of a Bézier curve
 * every m_spriteSpawnDelay seconds until m_animationDuration has passed. Each dot follows the
 * curve for m_curveTravelTime and then removes itself.
 */
using System.Collections;
using UnityEngine;

public class AnimateAlongPath : MonoBehaviour
{
    [SerializeField]
    private QuadraticBezierCurve m_curveToFollow;

    [SerializeField]
    private UIAtlas m_spriteAtlas;

    [SerializeField]
    private string m_sprite;

    [SerializeField]
    private float m_curveTravelTime;

    [SerializeField]
    private float m_spriteSpawnDelay;

    [SerializeField]
    private float m_animationDuration;

    [SerializeField]
    private int m_depth;

    private float m_startTime;

    private void OnEnable()
    {
        StartCoroutine(HandleAnimations());
    }

    private IEnumerator HandleAnimations()
    {
        m_startTime = Time.time;

        // The time is checked before each spawn: with a duration of 2 and a delay of 0.5, dots
        // spawn at 0, 0.5, 1 and 1.5.
        while (Time.time - m_startTime < m_animationDuration)
        {
            QuadraticAnimatedSprite.Generate(
                transform,
                "AnimatedDot",
                m_sprite,
                m_spriteAtlas,
                m_curveToFollow,
                m_curveTravelTime,
                m_depth
                );
            yield return new WaitForSeconds(m_spriteSpawnDelay);
        }
    }
}
