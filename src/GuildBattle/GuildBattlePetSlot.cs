using UnityEngine;

namespace GuildBattle
{
	/// <summary>
	/// A pet of the guild battle team screens: a slot of the team editor's pet list (given a
	/// GuildBattleTeamEditor.GuildBattlePetData, a touch tells the editor) or of a shown team.
	/// </summary>
	[AddComponentMenu("Script/UI/newLobby/guildbattle_new/GuildBattlePetSlot")]
	public class GuildBattlePetSlot : MonoBehaviour
	{
		public delegate void DelegateOnClickSlotEvent(GuildBattlePetSlot target);

		public UISprite _spriteIcon;

		private PetData _data;
		private DelegateOnClickSlotEvent _onClick;

		public PetData data
		{
			get { return _data; }
		}

		public void SetData(object data)
		{
			GuildBattleTeamEditor.GuildBattlePetData item = data as GuildBattleTeamEditor.GuildBattlePetData;
			if (item != null)
			{
				_data = item._data;
				_onClick = item._delegate;
			}
			else
			{
				_data = data as PetData;
			}
			if (_spriteIcon != null)
			{
				_spriteIcon.gameObject.SetActive(_data != null);
				if (_data != null)
				{
					CommonUtil.SetCharacterIcon(_spriteIcon, _data.character, 0);
				}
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
