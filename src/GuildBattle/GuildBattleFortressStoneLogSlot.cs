/*
 * Draws one row of the stone log from a GuildBattleStoneLogInfo: the name, one deck-0 character
 * icon per deck sprite, the pet icon when the deck has one, and up to two score entries.
 */
using UnityEngine;

namespace GuildBattle
{
	[AddComponentMenu("Script/UI/newLobby/guildbattle_new/GuildBattleFortressStoneLogSlot")]
	public class GuildBattleFortressStoneLogSlot : MonoBehaviour
	{ 
		public UILabel nameLabel;
		public UISprite[] deckSprite;
		public UISprite deckPetSprite;
		public GameObject scoreFristObj;
		public GameObject scoreSecondObj;
		public UILabel scoreFristLabel;
		public UILabel scoreSecondLabel;
		GuildBattleStoneLogInfo _data = null;

		public void SetData(GuildBattleStoneLogInfo data)
		{
			_data = data;
			UpdateUI();
		}

		void UpdateUI()
		{
			if (_data == null)
				return;

			nameLabel.text = _data.name;

			for (int i = 0; i < deckSprite.Length; ++i)
			{
				CommonUtil.SetCharacterIconWithSkin(deckSprite[i], _data.deckInfo.GetCharacterData(0, i));
			}

			// deckPetSprite may be left unassigned; when it is set, it is hidden for a deck
			// without a pet.
			if (null != deckPetSprite)
			{
				PetData pet = _data.deckInfo.GetPetDataByDeckIdx(0);
				if (pet != null)
				{
					deckPetSprite.gameObject.SetActive(true);
					CommonUtil.SetCharacterIcon(deckPetSprite, pet.character, 0);
				}
				else
				{
					deckPetSprite.gameObject.SetActive(false);
				}
			}

			// A score entry is shown once attackCount reaches its position and its score is not
			// negative; the label text is written even while hidden.
			scoreFristObj.SetActive((_data.attackCount >= 1 && !(_data.scoreFrist < 0)));
			scoreFristLabel.text = string.Format("{0:#,###0}", _data.scoreFrist);

			scoreSecondObj.SetActive((_data.attackCount >= 2 && !(_data.scoreSecond < 0)));
			scoreSecondLabel.text = string.Format("{0:#,###0}", _data.scoreSecond);
		}
	}
}
