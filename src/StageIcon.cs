using UnityEngine;

/// <summary>The picture of the stage that the world dungeon's stage info shows.</summary>
[AddComponentMenu("Script/UI/newLobby/dungeon/StageIcon")]
public class StageIcon : MonoBehaviour
{
	public UISprite _iconSprite;

	private int _stageIndex;

	public int _StageIndex
	{
		get { return _stageIndex; }
		set
		{
			_stageIndex = value;
			if (_iconSprite != null)
				_iconSprite.spriteName = string.Format("img_stage_{0}", value);
		}
	}
}
