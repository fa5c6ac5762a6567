/*
 * Sets this object's MeshRenderer material render queue once in Awake to the chosen base queue
 * plus an offset; TRANSPARENT with m_addQueueValue 5 gives 3005. Objects without a MeshRenderer
 * are left alone.
 */
using UnityEngine;

[AddComponentMenu("Script/Util/RenderQueueSetter")]
public class RenderQueueSetter : MonoBehaviour
{
	public enum RENDER_QUEUE_TYPE
	{
		BACKGROUND = 1000,
		GEOMETRY = 2000,
		TRANSPARENT = 3000,
		OVERLAY = 4000,
	}

	public int m_addQueueValue = 0;
	public RENDER_QUEUE_TYPE m_renderQueueType = RENDER_QUEUE_TYPE.GEOMETRY;

	public void SetRenderQueue(int value)
	{
		MeshRenderer myRenderer = gameObject.GetComponent<MeshRenderer>();
		if (myRenderer != null)
		{
			myRenderer.material.renderQueue = value;
		}
	}

	// Use this for initialization
	void Awake()
	{
		SetRenderQueue((int)m_renderQueueType + m_addQueueValue);
	}

}
