/*
 * One indicator dot whose on sprite is shown over its off sprite. The parent places it on one
 * axis, sets its depth, and then switches it with On and Off.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/common/UINavigationToggle")]
public class UINavigationToggle : MonoBehaviour {

	//Inspector設定.
	public UISprite toggleOff_;
	public UISprite toggleOn_;

	//x軸で位置指定し、depthも指定
	public void InitWithX(float x, int depth)
	{
		gameObject.transform.SetLocalPositionX (x);
		SetDepth (depth);
	}

	public void InitWithY(float y, int depth)
	{
		gameObject.transform.SetLocalPositionY (y);
		SetDepth (depth);
	}

	//toggleOffより上に描画
	private void SetDepth(int depth)
	{
		toggleOff_.depth = depth;
		toggleOn_.depth = depth + 1;
	}

	public void On()
	{
		toggleOn_.gameObject.SetActive (true);
	}

	public void Off()
	{
		// Only the on sprite is switched. The off sprite stays visible underneath it.
		toggleOn_.gameObject.SetActive (false);
	}
}
