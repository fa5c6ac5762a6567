using UnityEngine;

/// <summary>A character the guild raid bans today, on the guild raid panel (0 shows none).</summary>
[AddComponentMenu("Script/UI/newLobby/GuildRaid/GuildRaidBanSprite")]
public class GuildRaidBanSprite : MonoBehaviour
{
	public UISprite sprite;

	public void SetBanCharater(int character)
	{
		if (sprite == null)
		{
			return;
		}
		sprite.gameObject.SetActive(character > 0);
		if (character > 0)
		{
			CommonUtil.SetCharacterIcon(sprite, character, 0);
		}
	}
}
