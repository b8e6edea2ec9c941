using System;

using UnityEngine;

using Random = UnityEngine.Random;

/// <summary>
/// This component sets the render queue of its underlying renderer's material to be just below that of another given <see cref="UIPanel"/>.
/// Note that this can be very error prone, and panelRenderQueue - 1 cannot collide with another panel (though it is safe to collide with its
/// child DrawCalls
/// </summary>
[RequireComponent(typeof(Renderer))]
public class RenderBeneathUIPanel : MonoBehaviour
{
    /// <summary>
    /// The renderer to set the shader's render queue of, this renderer's shader must not have had its .material property accessed so far.
    /// </summary>
    private Renderer m_renderer = null;

    /// <summary>
    /// When a new UIDrawCall becomes available, this component checks if its m_lastRenderQueue has changed, if it has, it updates the shader's render queue
    /// </summary>
    private int m_lastRenderQueue = 0;

    /// <summary>
    /// Left null, the component computes render queue 0 every frame and keeps whatever queue the
    /// material already had.
    /// </summary>
    [SerializeField] private UIPanel m_panelToRenderUnderneath = null;

    /// <summary>
    /// Applies an instance of this component to a given <see cref="GameObject"/> so that it renders beneath a given <see cref="UIPanel"/>
    /// </summary>
    /// <param name="go">The game object to apply the component to</param>
    /// <param name="panel">The panel to render underneath</param>
    /// <returns>The component instance, or null if go or panel are null</returns>
    public static RenderBeneathUIPanel Apply(GameObject go, UIPanel panel)
    {
        if (go == null || panel == null)
        {
            return null;
        }

        // Reuses an existing instance so calling Apply twice on the same object never stacks two
        // components.
        RenderBeneathUIPanel component = go.GetComponent<RenderBeneathUIPanel>();
        if (component == null) component = go.AddComponent<RenderBeneathUIPanel>();

        component.m_panelToRenderUnderneath = panel;

        // The panel's draw call may not exist yet; then this yields 0 and Update writes the real
        // queue once the draw call appears.
        int renderQueue = component.ComputeRenderQueue();

        if (component.SetRenderQueue(renderQueue))
        {
            // If Apply runs before Awake has cached the renderer, the write fails and the cache
            // stays stale, so Update retries.
            component.m_lastRenderQueue = renderQueue;
        }

        return component;
    }

    private void Awake()
    {
        m_renderer = GetComponent<Renderer>();
    }

    private void Update()
    {
        int renderQueue = ComputeRenderQueue();

        // Writing only on change avoids touching the material every frame; each write goes to the
        // per-object instanced material.
        if (renderQueue != m_lastRenderQueue)
        {
            if (SetRenderQueue(renderQueue))
            {
                m_lastRenderQueue = renderQueue;
            }
        }
    }

    private bool SetRenderQueue(int renderQueue)
    {
        if (!m_renderer)
        {
            return false;
        }

        // Accessing material creates a per-renderer copy, so this object stops sharing the render
        // queue of the shared material.
        m_renderer.material.renderQueue = renderQueue;
        return true;
    }

    private int ComputeRenderQueue()
    {
        if (m_panelToRenderUnderneath != null)
        {
            // Only the first draw call of the panel counts; for example finalRenderQueue 3000
            // gives 2999 here.
            for (int i = 0; i < UIDrawCall.activeList.size; ++i)
            {
                if (UIDrawCall.activeList[i].panel == m_panelToRenderUnderneath)
                {
                    UIDrawCall drawCall = UIDrawCall.activeList[i];
                    return drawCall.finalRenderQueue - 1;
                }
            }
        }

        return 0;
    }
}
