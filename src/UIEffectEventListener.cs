/// <summary>
/// AnimationEvent를 받기위해 Animator가 있는 오브젝트에 추가
/// </summary>
[UnityEngine.AddComponentMenu("Script/Common/UIEffectEventListener")]
public class UIEffectEventListener : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Assigned through SetEventTarget, and it must be set before any animation event fires.
	/// </summary>
	UnityEngine.GameObject eventSource_;

	public void SetEventTarget(UnityEngine.GameObject go)
	{
		eventSource_ = go;
	}

	void OnAnimationEvent(UnityEngine.AnimationEvent evt)
	{
		// Forwards the event under the same message name, and the target need not handle it.
		eventSource_.SendMessage("OnAnimationEvent", evt, UnityEngine.SendMessageOptions.DontRequireReceiver);
	}
}
