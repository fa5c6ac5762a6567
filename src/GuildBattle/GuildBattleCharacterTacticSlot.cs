using UnityEngine;

namespace GuildBattle
{
	/// <summary>A place of the team being edited in the guild battle team editor: its character, or empty.</summary>
	[AddComponentMenu("Script/UI/newLobby/guildbattle_new/GuildBattleCharacterTacticSlot")]
	public class GuildBattleCharacterTacticSlot : MonoBehaviour
	{
		public UISprite _spriteIcon;
		public GameObject _objEmpty;

		private CharacterData _data;

		public CharacterData data
		{
			get { return _data; }
		}

		public void SetData(ref CharacterData data)
		{
			_data = data;
			if (_spriteIcon != null)
			{
				_spriteIcon.gameObject.SetActive(_data != null);
				if (_data != null)
				{
					CommonUtil.SetCharacterIconWithSkin(_spriteIcon, _data);
				}
			}
			if (_objEmpty != null)
			{
				_objEmpty.SetActive(_data == null);
			}
		}

		public void Clear()
		{
			CharacterData none = null;
			SetData(ref none);
		}
	}
}
