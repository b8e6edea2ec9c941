/*
 * On Awake, hands the inspector-set configuration array to the shared AnimationController, which
 * copies it and works out its level-load delay from it.
 */
using UnityEngine;

public class AnimationControllerConfigurator : MonoBehaviour
{
    [SerializeField]
    public AnimationController.Configuration[] ConfigurationArray;

    private void Awake()
    {
        AnimationController animationController = LazySingletonBehaviour<AnimationController>.Instance;
        animationController.ApplyConfiguration(ConfigurationArray);
    }
}
