/*
 * Inspector-configurable front end for a CoreReactor assigned from elsewhere: StartReactor copies
 * the serialized distance goal and reward list into the reactor before starting it, so the current
 * inspector values are pushed on every call. Both methods do nothing while CoreReactor is null.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoreReactorControl : MonoBehaviour
{
    #region Properties

    public CoreReactor CoreReactor
    {
        get;
        set;
    }

    [SerializeField]
    float m_distanceGoal = 10;

    [SerializeField]
    List<float> m_rewardAmounts = new List<float>(new[] { 10.0f, 20.0f, 30.0f, 50.0f, 70.0f, 100.0f });

    #endregion

    #region MonoBehaviour Methods

    void Start()
    {
    }

    #endregion

    #region Methods

    public void StartReactor()
    {
        if(CoreReactor != null)
        {
            CoreReactor.DistanceGoal = m_distanceGoal;
            CoreReactor.RewardAmounts = m_rewardAmounts.ToArray();
            CoreReactor.Start();
        }
    }

    public void StopReactor()
    {
        if(CoreReactor != null)
        {
            CoreReactor.Stop();
        }
    }

    #endregion
}
