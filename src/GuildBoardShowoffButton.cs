using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The "show off" button of result screens: inside a guild, a rare character or item just won may
/// be posted on the guild's board (writeguildboard). The Set... methods say whether what was won
/// is worth showing (the button shows only then); a touch posts it, telling the screen before
/// (onClick) and after (onClose).
/// </summary>
[AddComponentMenu("Script/UI/newLobby/Guild/GuildBoardShowoffButton")]
public class GuildBoardShowoffButton : MonoBehaviour
{
	/// <summary>The lowest character grade worth showing off.</summary>
	public const int ShowoffCharacterGrade = 5;

	readonly List<string> names_ = new List<string>();
	GameObject target_;
	string onClick_ = string.Empty;
	string onClose_ = string.Empty;

	static bool InGuild
	{
		get { return FriendManager.instance.myData.guildData.hasJoined(); }
	}

	bool AddCharacter(int character)
	{
		if (character > 0 && CharacterDataManager.GetCharacterGrade(character) >= ShowoffCharacterGrade)
		{
			names_.Add(CharacterDataManager.GetCharacterName(character));
			return true;
		}
		return false;
	}

	bool Done()
	{
		return InGuild && names_.Count > 0;
	}

	public bool SetBoardShowoffFromCharacter(int character)
	{
		names_.Clear();
		AddCharacter(character);
		return Done();
	}

	public bool SetBoardShowoffFromCharacters(int[] characters)
	{
		names_.Clear();
		if (characters != null)
		{
			foreach (int character in characters)
			{
				AddCharacter(character);
			}
		}
		return Done();
	}

	public bool SetBoardShowoffFromEquipment(EquipData data)
	{
		names_.Clear();
		if (data != null && data.grade >= EquipGrade.E_EG_LEGENDARY)
		{
			names_.Add(data.name);
		}
		return Done();
	}

	/// <summary>The characters among a crack's rewards.</summary>
	public bool SetBoardShowoffFromCrackResult(ref List<DropItemInfo> rewards)
	{
		names_.Clear();
		foreach (DropItemInfo reward in rewards)
		{
			if ((REWARD_TYPE)reward.msg_type == REWARD_TYPE.CHARACTER)
			{
				AddCharacter(reward.msg_value);
			}
		}
		return Done();
	}

	public void SetEventMethod(GameObject target, string onClick, string onClose)
	{
		target_ = target;
		onClick_ = onClick;
		onClose_ = onClose;
	}

	void Tell(string method)
	{
		if (target_ != null && !string.IsNullOrEmpty(method))
		{
			target_.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		}
	}

	[NGUIEventHandler]
	void OnClick()
	{
		Tell(onClick_);
		StringBuilder sb = new StringBuilder(150);
		sb.Append("writeguildboard?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&text=").Append(CommonUtil.EscapeUriString(string.Format(Localization.Localize("GUILD_BOARD_SHOWOFF"), string.Join(", ", names_))));
		WWWUtil.instance.Get(sb.ToString(), gameObject, "onSuccessShowoff", "onFailedShowoff", true, false);
	}

	void onSuccessShowoff(string text)
	{
		gameObject.SetActive(false);
		Tell(onClose_);
	}

	void onFailedShowoff(string reason)
	{
		PopupUI.instance.ShowOk(reason, null, string.Empty);
		Tell(onClose_);
	}
}
