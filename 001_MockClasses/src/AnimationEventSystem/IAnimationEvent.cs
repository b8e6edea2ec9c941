/*
 * Animation event holding string, int, float and target values, executed as a coroutine by
 * Execute.
 */
using System.Collections;
using UnityEngine;

namespace AnimationEventSystem
{
    public interface IAnimationEvent
    {
        string S { get; set; }
        int I { get; set; }
        float F { get; set; }
        GameObject Target { get; set; }
        IEnumerator Execute();
    }
}
