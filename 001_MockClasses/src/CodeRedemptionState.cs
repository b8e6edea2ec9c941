using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A state of the code redemption screen: entering it shows the objects its configuration lists
/// and hides those the previous state showed.
/// </summary>
public class CodeRedemptionState : State<CodeRedemptionStateMachineBehaviour>
{
    private Configuration m_configuration;

    public CodeRedemptionState( Configuration config )
    {
        m_configuration = config;
    }

    public override void Enter (CodeRedemptionStateMachineBehaviour obj)
    {
        base.Enter(obj);

        obj.SetActiveObjects(m_configuration.ActiveObjects);
    }

    /// <summary>
    /// configuration class that will translate to the inspector.
    /// </summary>
    [Serializable]
    public class Configuration
    {
        public List<GameObject> ActiveObjects = new List<GameObject>();
    }
}
