using UnityEngine;

namespace GuildBattle
{
	/// <summary>
	/// A character of the guild battle team screens: a slot of the team editor's character list
	/// (given a GuildBattleTeamEditor.GuildBattleCharacterData, a touch tells the editor) or of a
	/// shown team (given the CharacterData alone).
	/// </summary>
	[AddComponentMenu("Script/UI/newLobby/guildbattle_new/GuildBattleCharacterSlot")]
	public class GuildBattleCharacterSlot : MonoBehaviour
	{
		public delegate void DelegateOnClickCharacterSlotEvent(GuildBattleCharacterSlot target);

		public UISprite _spriteIcon;
		public UILabel _labelLevel;

		private CharacterData _data;
		private DelegateOnClickCharacterSlotEvent _onClick;

		public CharacterData data
		{
			get { return _data; }
		}

		public long csn
		{
			get { return _data == null ? 0L : _data.csn; }
		}

		public void SetData(object data)
		{
			GuildBattleTeamEditor.GuildBattleCharacterData item = data as GuildBattleTeamEditor.GuildBattleCharacterData;
			if (item != null)
			{
				_data = item._data;
				_onClick = item._delegate;
			}
			else
			{
				_data = data as CharacterData;
			}
			UpdateUI();
		}

		private void UpdateUI()
		{
			if (_spriteIcon != null)
			{
				_spriteIcon.gameObject.SetActive(_data != null);
				if (_data != null)
				{
					CommonUtil.SetCharacterIconWithSkin(_spriteIcon, _data);
				}
			}
			if (_labelLevel != null)
			{
				_labelLevel.text = _data == null ? string.Empty : _data.level.ToString();
			}
		}

		[NGUIEventHandler]
		private void OnClick()
		{
			if (_data != null && _onClick != null)
			{
				_onClick(this);
			}
		}
	}
}
