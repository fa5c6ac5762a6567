using UnityEngine;

/// <summary>
/// The emblem of a guild's level: sprite "grade_LEVELs" for the small emblem (level 0 for a player
/// with no guild).
/// </summary>
[RequireComponent(typeof(UISprite))]
[AddComponentMenu("Script/UI/Guild/UIGuildLevelIcon")]
public class UIGuildLevelIcon : MonoBehaviour
{
	public enum GuildLevelIconType
	{
		Small,
	}

	public void SetGuildLevel(int level, GuildLevelIconType type)
	{
		UISprite sprite = GetComponent<UISprite>();
		sprite.spriteName = string.Format("grade_{0}s", Mathf.Max(0, level));
		sprite.MakePixelPerfect();
	}
}
