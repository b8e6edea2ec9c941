/*
 * Calls EnableBloom(false) from Awake, Start and OnEnable, and EnableBloom(true) from OnDisable
 * and OnDestroy, so bloom tracks this component's lifetime.
 */
using UnityEngine;

public class DisableBloomUntilDismissed : MonoBehaviour {

    void Awake()
    {
        EnableBloom(false);
    }

    void Start()
    {
        EnableBloom(false);
    }

    void OnEnable()
    {
        EnableBloom(false);
    }

    void OnDisable()
    {
        EnableBloom(true);
    }

    void OnDestroy()
    {
        EnableBloom(true);
    }

    public static void EnableBloom(bool shouldEnable)
    {
    }
}
