/*
 * Holds one arena team view: a name and rank, a profile icon, nine character slots and three pet
 * slots drawn from a DeckInfo. Slot i maps to deck i / 3, position i % 3, and _hidden[t] hides
 * both team t's characters and its pet.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/grandarena/ArenaTeam")]
public class ArenaTeam : MonoBehaviour
{
	public UILabel _nameLabel;
	public UILabel _rankLabel;
	public UILabel _rankStaticLabel;
	public UITexture _iconTexture;
	public ArenaCharacterSlot[] characterSlot = new ArenaCharacterSlot[9];
	public ArenaPetSlot[] petSlot = new ArenaPetSlot[3];

	public ArenaUserRankData _arenaUserData;
	[HideInInspector]
	public DeckInfo _deck = new DeckInfo();
	[HideInInspector]
	public bool[] _hidden = new bool[3];
	public long _setTeam_dt;

	public void SetArenaTeam(ArenaTeam data)
	{
		_arenaUserData = data._arenaUserData;
		
		_nameLabel.text = data._nameLabel.text;
		_rankLabel.text = data._rankLabel.text;
		if (_rankStaticLabel != null)
		{
			Vector2 _rankLabelWidth = _rankLabel.printedSize;
			// Places the static rank label 4 units to the right of the printed rank text.
			CommonUtil.SetLocalPositionX(_rankStaticLabel.gameObject, _rankLabel.transform.localPosition.x + _rankLabelWidth.x + 4);
		}

		GlobalReferencingMonoBehaviour<ImageCacheLoader>.Instance.LoadImage( _arenaUserData.img_url , _iconTexture, data._arenaUserData.nick );
		
		// The deck and hidden flags are assigned from the source team and not copied.
		_deck = data._deck;
		_hidden = data._hidden;
		_setTeam_dt = data._setTeam_dt;
		
		SetDefenceDeck(false);
	}

	public void InitUI(bool initLabel = true)
	{
		if (_arenaUserData == null)
			_arenaUserData = new ArenaUserRankData();
		
		if (initLabel == true)
		{
			_nameLabel.text = string.Empty;
			_rankLabel.text = string.Empty;
			if (_rankStaticLabel != null)
			{
				Vector2 _rankLabelWidth = _rankLabel.printedSize;
				CommonUtil.SetLocalPositionX(_rankStaticLabel.gameObject, _rankLabel.transform.localPosition.x + _rankLabelWidth.x + 4);
			}
			_iconTexture.alpha = 0;
		}
		
		for (int i = 0; i < 3; ++i)
			_hidden[i] = false;
		
		// Resets to an empty 3 x 3 deck with all teams visible.
		_deck.Init(3, 3);
		
		SetDefenceDeck(false);
	}
	
	public void SetText(string nick, string rank)
	{
		_nameLabel.text = nick;
		_rankLabel.text = rank;
		if (_rankStaticLabel != null)
		{
			Vector2 _rankLabelWidth = _rankLabel.printedSize;
			CommonUtil.SetLocalPositionX(_rankStaticLabel.gameObject, _rankLabel.transform.localPosition.x + _rankLabelWidth.x + 4);
		}
	}

	public void InitData()
	{
		_arenaUserData = new ArenaUserRankData();
		
		_deck.Init(3, 3);
		
		SetDefenceDeck(false);
	}
	
	public void SetDefenceDeck(bool viewInfo = false)
	{
		for (int i = 0; i < characterSlot.Length; i++)
		{
			if (null != characterSlot[i])
			{
				int d = i / 3;
				int j = i % 3;
				
				if (_hidden[d])
				{
					characterSlot[i].HideData();
				}
				else
				{
					CharacterData data = _deck.GetCharacterData( d, j );
					characterSlot[i].SetData( data, viewInfo );
				}
			}
		}
		
		for (int i = 0; i < petSlot.Length; i++)
		{
			if (null != petSlot[i])
			{
				if (_hidden[i])
				{
					petSlot[i].HideData();
				}
				else
				{
					// A pet is looked up by the csn stored for team i.
					PetData data = _deck.GetPetData( _deck.GetPetCSN(i) );

					petSlot[i].SetData( data, viewInfo );
				}
			}
		}
	}

	/// <summary>
	/// 캐릭터가 모두 셋팅이 되어있는지 확인
	/// </summary>
	public bool CheckCharacterSlot()
	{
		// True only when all nine character slots hold data.
		for (int i = 0, j = this.characterSlot.Length; i < j; ++i)
			if (this.characterSlot[i].data == null)
				return false;
		
		return true;
	}
}
