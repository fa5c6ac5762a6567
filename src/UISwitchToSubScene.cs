using UnityEngine;

/// <summary>
/// 다른 서브 씬을 바꿔준다.
/// </summary>
public class UISwitchToSubScene : ButtonEvent {
	public UIScene scene;
	public int substageIndex;

	/// <summary>
	/// Does nothing without a scene. An out-of-range index only re-sends the TopUI events.
	/// </summary>
	protected override void Send() {
		if(scene != null) {
			scene.Change(substageIndex);
		}
	}
}
