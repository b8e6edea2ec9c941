/*
 * For m_spawnDuration seconds after Start, instantiates the prefab every m_spawnDelay seconds and
 * gives it a random velocity in the XY plane. Each random value is its base value plus or minus
 * half its variance. After each spawn the spawner itself is turned about Z by a random angle.
 */
using System.Collections;
using UnityEngine;

public class FountainSpawner : MonoBehaviour
{
    [SerializeField]
    private Rigidbody m_prefabToSpawn;

    [SerializeField]
    private float m_spawnDirection;

    [SerializeField]
    private float m_spawnDirectionVariance;

    [SerializeField]
    private float m_spawnSpeed;

    [SerializeField]
    private float m_spawnSpeedVariance;

    [SerializeField]
    private float m_spawnRotation;

    [SerializeField]
    private float m_spawnRotationVariance;

    [SerializeField]
    private float m_spawnDuration;

    [SerializeField]
    private float m_spawnDelay;

    private void Start()
    {
        StartCoroutine(SpawningCoroutine());
    }

    private IEnumerator SpawningCoroutine()
    {
        float startTime = Time.time;
        while (Time.time - startTime < m_spawnDuration)
        {
            Rigidbody spawnedObject = GameUtils.Instantiate(transform, m_prefabToSpawn);
            float spawnAngle = GenerateValueWithVariance(m_spawnDirection, m_spawnDirectionVariance); 
            float spawnSpeed = GenerateValueWithVariance(m_spawnSpeed, m_spawnSpeedVariance);
            // The angle is in degrees, measured from +X toward +Y; at 90 degrees and speed 5, the
            // velocity is (0, 5, 0).
            spawnedObject.velocity = new Vector3(
                                                 Mathf.Cos(spawnAngle * Mathf.Deg2Rad) * spawnSpeed,
                                                 Mathf.Sin(spawnAngle * Mathf.Deg2Rad) * spawnSpeed,
                                                 0
                                                 );

            float spawnRotation = GenerateValueWithVariance(m_spawnRotation, m_spawnRotationVariance);
            // This turns the spawner, not the spawned object, and it happens after the spawn.
            transform.localRotation = Quaternion.AngleAxis(spawnRotation, Vector3.forward);

            yield return new WaitForSeconds(m_spawnDelay);
        }
    }

    private float GenerateValueWithVariance(float baseValue, float variance)
    {
        // Random.value lies in [0, 1], so the result lies in base ± variance/2; base 45 with
        // variance 20 gives 35 to 55.
        return baseValue + (Random.value - 0.5f) * variance;
    }
}
