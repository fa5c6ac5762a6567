/*
 * Shows one pet or an empty marker. SetData stores the pet, shows its character's icon only when a
 * pet is given and shows the empty object only when none is; Clear is SetData(null).
 */
using UnityEngine;

namespace GuildBattle
{
	/// <summary>The pet place of the team being edited in the guild battle team editor.</summary>
	[AddComponentMenu("Script/UI/newLobby/guildbattle_new/GuildBattlePetTacticSlot")]
	public class GuildBattlePetTacticSlot : MonoBehaviour
	{
		public UISprite _spriteIcon;
		public GameObject _objEmpty;

		private PetData _data;

		public PetData data
		{
			get { return _data; }
		}

		public void SetData(PetData data)
		{
			_data = data;
			if (_spriteIcon != null)
			{
				_spriteIcon.gameObject.SetActive(_data != null);
				if (_data != null)
				{
					CommonUtil.SetCharacterIcon(_spriteIcon, _data.character, 0);
				}
			}
			if (_objEmpty != null)
			{
				_objEmpty.SetActive(_data == null);
			}
		}

		public void Clear()
		{
			SetData(null);
		}
	}
}
