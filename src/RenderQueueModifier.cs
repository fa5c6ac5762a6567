/*
 * Keeps the material render queue of every Renderer under this object in step with a target. The
 * target can be a UIWidget's draw call, another RenderQueueModifier on the target (followed
 * recursively), or, for CUSTOM, a fixed value. OnEnable schedules one recompute for the next
 * LateUpdate. When draw-call tracking is on, it also hooks the widget's draw-call change, which
 * re-subscribes to the current draw call's render-queue change event; OnDisable removes those
 * hooks. A result of -2 means the target widget has no draw call yet, and then nothing is applied.
 */
using UnityEngine;

[AddComponentMenu("Script/Util/RenderQueueModifier")]
public class RenderQueueModifier : MonoBehaviour {
    /// <summary>
    /// Offsets from the source queue: EQUAL keeps it, FRONT adds 1, BACK subtracts 1; with a draw
    /// call at 3000, FRONT gives 3001. CUSTOM ignores the target and uses m_renderQueue.
    /// </summary>
    public enum RenderType
    {
        EQUAL = -1,
        FRONT = 0,
        BACK = 1,
        CUSTOM = 2,
    }

    public GameObject m_target = null;
    public RenderType m_type = RenderType.EQUAL;
    /// <summary>
    /// The value for CUSTOM and the fallback when no source is found; each successful apply
    /// overwrites it with the value used.
    /// </summary>
    public int m_renderQueue = 3000;

    public bool m_enableDrawCallChange = false;

    public void Set(RenderQueueModifier rqm)
    {
        this.m_target = rqm.m_target;
        this.m_type = rqm.m_type;
        this.m_renderQueue = rqm.m_renderQueue;
        this.m_enableDrawCallChange = rqm.m_enableDrawCallChange;
    }

    UIDrawCall m_targetDrawCall = null;

    public bool m_needUpdate = false;
    void OnEnable()
    {
        m_needUpdate = true;
        if (null != m_target && m_enableDrawCallChange)
        {
            UIWidget widget = m_target.GetComponent<UIWidget>();

            if (null != widget)
            {
                widget.onDrawCallChange += onDrawCallChange;
                // Runs the handler once now so the current draw call is hooked up without waiting
                // for a change event.
                onDrawCallChange(widget);
            }
        }
    }

    void OnDisable()
    {
        if (null != m_target && m_enableDrawCallChange)
        {
            UIWidget widget = m_target.GetComponent<UIWidget>();

            if (null != widget)
            {
                widget.onDrawCallChange -= onDrawCallChange;
            }

            if (null != m_targetDrawCall)
            {
                m_targetDrawCall.onRenderQueueChange -= UpdateRenderQueue;
            }
            // Dropped so a later OnEnable subscribes afresh.
            m_targetDrawCall = null;
        }
    }

    void LateUpdate()
    {
        if (m_needUpdate)
        {
            m_needUpdate = false;
            UpdateRenderQueue();
        }
    }

    public void ManualUpdate()
    {
        UpdateRenderQueue();
    }

    void onDrawCallChange(UIWidget widget)
    {
        if (null != m_target)
        {
            // if param is null, find laster.
            if (null == widget)
            {
                widget = m_target.GetComponent<UIWidget>();
            }

            if (null != widget)
            {
                // Unsubscribing from the previous draw call first stops it from triggering updates
                // after the widget moves to another one.
                if (null != m_targetDrawCall)
                {
                    m_targetDrawCall.onRenderQueueChange -= UpdateRenderQueue;
                }

                m_targetDrawCall = widget.drawCall;
                if (null != m_targetDrawCall)
                {
                    m_targetDrawCall.onRenderQueueChange += UpdateRenderQueue;
                }
            }
        }
    }

    void UpdateRenderQueue()
    {
        int renderQueue = GetModifierRenderQueue();
        // Skips the apply when the widget has no draw call, leaving the renderers' queues as they
        // were.
        if(renderQueue != -2)
        {
            this.m_renderQueue = renderQueue;
            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renderers.Length; ++i)
            {
                if (null != renderers[i])
                {
                    // Reading Renderer.material gives each renderer its own material instance, so
                    // shared materials keep their queue.
                    renderers[i].material.renderQueue = this.m_renderQueue;
                }
            }
        }
    }

    int GetModifierRenderQueue(int renderQueue)
    {
        switch (m_type)
        {
            case RenderType.EQUAL: return renderQueue;
            case RenderType.FRONT: return (renderQueue + 1);
            case RenderType.BACK: return (renderQueue - 1);
            case RenderType.CUSTOM: return renderQueue;
            default: return renderQueue;
        }
    }

    int GetModifierRenderQueue()
    {
        if (m_type != RenderType.CUSTOM)
        {
            if (null != m_target)
            {
                UIWidget widget = m_target.GetComponent<UIWidget>();

                if (null == widget)
                {
                    RenderQueueModifier pm = m_target.GetComponent<RenderQueueModifier>();
                    if (null != pm)
                    {
                        int parentQueue = pm.GetModifierRenderQueue();
                        // Chains through the target's modifier and applies this one's offset to
                        // its result; if the target yields 3000 and this is BACK, the result is
                        // 2999. A -2 from the chain is passed on unchanged.
                        return parentQueue == -2 ? -2 : GetModifierRenderQueue(parentQueue);
                    }
                }
                else if (null != widget.drawCall)
                {
                    return GetModifierRenderQueue(widget.drawCall.renderQueue);
                }
                else if (null == widget.drawCall)
                {
                    return -2;
                }
            }
        }
        // Reached for CUSTOM, for no target, and for a target with neither a widget nor a
        // modifier.
        return m_renderQueue;
    }
}
