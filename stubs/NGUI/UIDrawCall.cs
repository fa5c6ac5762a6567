// Replaces NGUI (the Unity UI library, no registry serves it): UIDrawCall. Nothing is rendered,
// so only the clipping kinds and the render-queue hook that callers name are here.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }

	public delegate void OnRenderQueueChanged();

	public OnRenderQueueChanged onRenderQueueChange;

	int mRenderQueue = 3000;

	public int renderQueue
	{
		get { return mRenderQueue; }
		set
		{
			if (mRenderQueue == value) return;
			mRenderQueue = value;
			if (onRenderQueueChange != null) onRenderQueueChange();
		}
	}
}
