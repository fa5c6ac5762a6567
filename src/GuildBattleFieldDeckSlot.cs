/*
 * SetData shows the row, fills name and icons, hides icon slots beyond the team's character count
 * and hands the hp to UpdateHp. UpdateHp can also run alone when only the hp changes.
 * PlayBattleEffect restarts the tween from its first frame.
 */
using UnityEngine;

/// <summary>One defending team of a guild war tile in the tile popup: its player, characters and hp.</summary>
[AddComponentMenu("Script/UI/newLobby/GuildBattleField/GuildBattleFieldDeckSlot")]
public class GuildBattleFieldDeckSlot : MonoBehaviour
{
	public UILabel labelNick_;
	public UISprite[] sprCharacter_;
	public UISlider sliderHp_;
	public UILabel labelHp_;
	public UITweener battleEffect_;

	public void SetData(int index, GwFieldTileDeckInfo deck, GUILD_BF_TEAM owner, bool isMyTeam)
	{
		gameObject.SetActive(true);
		if (labelNick_ != null)
		{
			// Only a usn that IsUserUsn accepts shows its nick, URI-unescaped; any other shows the
			// localized GUILD_OCCUPY_10 text.
			labelNick_.text = CommonUtil.IsUserUsn((long)deck.usn) ? CommonUtil.UnEscapeUriString(deck.nick) : Localization.Localize("GUILD_OCCUPY_10");
		}
		if (sprCharacter_ != null)
		{
			for (int i = 0; i < sprCharacter_.Length; i++)
			{
				bool has = i < deck.char_list.Count;
				sprCharacter_[i].gameObject.SetActive(has);
				if (has)
				{
					CommonUtil.SetCharacterIcon(sprCharacter_[i], (int)deck.char_list[i].char_index, 0);
				}
			}
		}
		UpdateHp(deck.hp, deck.max_hp);
	}

	public void UpdateHp(ulong hp, ulong maxHp)
	{
		if (sliderHp_ != null)
		{
			// A maxHp of 0 gives an empty bar instead of a division by zero. For example, 300 of
			// 1200 gives 0.25 and the label "300/1,200".
			sliderHp_.value = maxHp == 0 ? 0f : (float)hp / maxHp;
		}
		if (labelHp_ != null)
		{
			labelHp_.text = string.Format("{0:#,###0}/{1:#,###0}", hp, maxHp);
		}
	}

	public void PlayBattleEffect()
	{
		if (battleEffect_ != null)
		{
			battleEffect_.ResetToBeginning();
			battleEffect_.PlayForward();
		}
	}
}
