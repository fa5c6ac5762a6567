/*
 * Draws one reward entry by turning on the sub-panel that matches its reward type (plus the
 * summons overlay for summon types) and filling in the icon, grade and text. Init is the entry
 * point: it hides every sub-panel, stores the drop, refreshes a reused RewardData with one sub
 * data entry picked by index, and dispatches to a Set method. SetPosition and OpenAction then fade
 * and slide the entry in. A selected entry of a detail-bearing type is replaced by characterInfo
 * after half a second, and equipment may trigger a chat broadcast. When
 * SharedData.CheckActiveAdvBoostBefore is true, child entries for the same drop appear once the
 * slide finishes.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Script/UI/newLobby/game/StageResultRewardItem")]
public class StageResultRewardItem : MonoBehaviour
{
	public GameObject itemObj;
	public GameObject characterObj;
	public GameObject coinObj;
	public GameObject enchantMaterialObj;
	public GameObject soulStoneObj;
	public GameObject summonsObj;

	public UITexture itemTexture;
	public UIEquipGrade itemGrade;
	public UILabel itemLabel;
	public UILabel itemQty;

	public UISprite characterSprite;
	public UIImageGauge characterGrade;
	public UILabel characterLabel;
	public UILabel characterQty;

	public UILabel coinLabel;
	public UILabel coinDescLabel;

	public UITexture enchantTexture;
	public UIEquipGrade enchantGrade;
	public UILabel enchantName;
	public UILabel _enchantQty;

	public UITexture soulStoneTexture;
	public UIEquipGrade soulStoneGrade;
	public UILabel soulStoneName;

	public StageResultCharacterInfo characterInfo;
	/// <summary>
	/// Extra entries shown for the same drop. Child i is initialized with sub data index i+1.
	/// </summary>
	public StageResultRewardItem[] _childRewardItem;

	/// <summary>
	/// The last drop passed to Init. Broadcast checks, ShowRoutine and the child entries all read
	/// it.
	/// </summary>
	private DropItemInfo data_;
	/// <summary>
	/// Created on the first Init and overwritten in place by later calls.
	/// </summary>
	private RewardData rewardData_;

	readonly string TEXTURE_EQUIP_ALPHA_PATH = "ui/equipIcons/equip_alpha.png";

	public DropItemInfo Data
	{
		get { return this.data_; }
	}

	public RewardData RewardData
	{
		get { return this.rewardData_; }
	}

	/// <summary>
	/// Loads through AssetBundleLoader on every access; this class keeps no cached copy.
	/// </summary>
	private Texture EquipAlphaTexture
	{
		get { return AssetBundleLoader.Load<Texture>(TEXTURE_EQUIP_ALPHA_PATH) ; }
	}

	/// <summary>
	/// Starts with every sub-panel off, so nothing shows before Init.
	/// </summary>
	void Awake()
	{
		this.Hide();
	}

	/// <summary>
	/// Hides the children when this entry is disabled, so they come back only through
	/// ShowChildResultRewardItem.
	/// </summary>
	void OnDisable()
	{
		if(_childRewardItem != null)
		{
			for(int i = 0; i < _childRewardItem.Length; ++i)
			{
				StageResultRewardItem item = _childRewardItem[i];
				if(null != item)
					item.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// index picks the sub data entry. For example, with three entries, index 2 takes the last one
	/// and index 3 gets null.
	/// </summary>
	public void Init(DropItemInfo data, int index = 0)
	{
		Hide();

		this.data_ = data;

		// msg_type is cast to REWARD_TYPE here; the dispatch below uses this cast value, not
		// data.rewardType.
		if (rewardData_ == null)
			this.rewardData_ = new RewardData(data.msg_type, data.msg_value, data.qty);
		else
		{
			rewardData_.type = (REWARD_TYPE)data.msg_type;
			rewardData_.id = data.msg_value;
			rewardData_.qty = data.qty;
		}
		
		if(data.sub_data_array != null && data.sub_data_array.Count > index)
			rewardData_.sub_data = data.sub_data_array[index];
		else
			rewardData_.sub_data = null;

		// 타입별로 필요한 데이터가 다른뎅..
		if(this.rewardData_.type == REWARD_TYPE.SUMMON_CHARACTER)
		{
			this.SetSummonsCharacter(this.rewardData_.id, this.rewardData_.qty);
		}
		else if(this.rewardData_.type == REWARD_TYPE.SUMMON_EQUIPMENT)
		{
			this.SetSummonsEquipment(this.rewardData_.id, this.rewardData_.qty);
		}
		else if(this.rewardData_.type == REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM)
		{
			this.SetSummonsExclusiveItem(this.rewardData_.id, this.rewardData_.qty);
		}
		else if(this.rewardData_.type == REWARD_TYPE.EQUIPMENT)
		{
			this.SetItem(this.rewardData_.id);
		}
		else if(this.rewardData_.type == REWARD_TYPE.CHARACTER)
		{
			this.SetCharacter(this.rewardData_.id, this.rewardData_.qty);
		}
		else if(this.rewardData_.type == REWARD_TYPE.PET)
		{
			// Pets share the character panel.
			this.SetCharacter(this.rewardData_.id, this.rewardData_.qty);
		}
		else if(this.rewardData_.type == REWARD_TYPE.SOUL_STONE)
		{
			this.SetSoulStone(this.rewardData_.id);
		}
		else if(this.rewardData_.type == REWARD_TYPE.COIN)
		{
			this.SetCoin(this.rewardData_.qty);
		}
		else if(this.rewardData_.type == REWARD_TYPE.ENCHANT_MATERIAL)
		{
			this.SetEnchantMaterial(this.rewardData_.id, this.rewardData_.qty);
		}
		else
		{
			// 그외 재화는 클라가 알고있는 정파를 서버에서의 데이터로 그때마다 셋팅.
			SetReward(rewardData_.type, rewardData_.id, rewardData_.qty);
		}
	}
	
	/// <summary>
	/// The DropItemInfo built here has no sub data, so rewardData_.sub_data always ends up null.
	/// </summary>
	public void Init(int msg_type, int msg_value, int qty)
	{
		DropItemInfo arg = new DropItemInfo();
		arg.msg_type = msg_type;
		arg.msg_value = msg_value;
		arg.qty = qty;

		Init(arg);
	}

	public void SetPosition(Vector2 pos, float increase_y, bool selected)
	{
		gameObject.SetActive(true);
		// Takes world x and y from pos but keeps the current z.
		transform.position = new Vector3(pos.x, pos.y, transform.position.z);

		// start 값은 알파 1f로 주면 애니메이션 끝난 뒤 깜빡임.. 왜지? >_<;; (2015-11-09)
		CommonUtil.ClearTweens(gameObject);
		// Fades the whole entry from alpha 0 to 1 on every call.
		CommonUtil.AddTweenAlpha(gameObject, 0f, 1f, 1f, 0f);

		Vector3 end = transform.localPosition;
		// The slide target is increase_y above the current local position.
		end.y += increase_y;

		// The last timing argument is 0 for the selected entry and 0.3 for the others.
		TweenPosition tp = CommonUtil.AddTweenPosition(gameObject, transform.localPosition, end, 0.2f, selected ? 0f : 0.3f);
		if (SharedData.CheckActiveAdvBoostBefore())
		{
			// NGUI calls ShowChildResultRewardItem on this object when the slide tween finishes.
			tp.eventReceiver = gameObject;
			tp.callWhenFinished = "ShowChildResultRewardItem";
		}

		if(selected)
		{
			// COIN, PET and the generic types are left out, so they keep their icon and never open
			// characterInfo.
			if(rewardData_.type == REWARD_TYPE.CHARACTER
				|| rewardData_.type == REWARD_TYPE.EQUIPMENT
				|| rewardData_.type == REWARD_TYPE.SOUL_STONE
				|| rewardData_.type == REWARD_TYPE.ENCHANT_MATERIAL
				|| rewardData_.type == REWARD_TYPE.SUMMON_CHARACTER
				|| rewardData_.type == REWARD_TYPE.SUMMON_EQUIPMENT
				|| rewardData_.type == REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM
				)
			{
				StartCoroutine("ShowRoutine");
			}
			if (rewardData_.type == REWARD_TYPE.EQUIPMENT)
			{
				// Only equipment is broadcast here, even though CheckBroadcastItem also accepts
				// characters.
				CheckBroadcastItem("EQURWD");
			}
		}
	}

	public void OpenAction(Vector2 pos, float increase_y)
	{
		// Passes selected as false, so no ShowRoutine or broadcast happens.
		SetPosition(pos, increase_y, false);

		if(data_ != null)
			Init(this.data_);
	}

	/// <summary>
	/// Returns true only for equipment with a grade accepted by _IsSendMsg_Equip, or for a
	/// character whose class passes _IsSendMsg_Char. Missing equipment data or any other type gives
	/// false.
	/// </summary>
	public bool CheckBroadcastItem()
	{
		if(this.data_ == null)
		{
			Debug.LogError("data_ has null.");
			return false;
		}

		if (rewardData_.type == REWARD_TYPE.EQUIPMENT)
		{
			EquipData equipData = EquipDataManager.GetEquipData(this.rewardData_.id);
			if (equipData != null && _IsSendMsg_Equip( equipData.grade) )
				return true ;
		}
		else if (rewardData_.type == REWARD_TYPE.CHARACTER)
		{
			CHARACTER_CLASS charClass = CharacterDataManager.GetCharacterClass(this.rewardData_.id);
			if (_IsSendMsg_Char(charClass) )
				return true ;
		}

		return false ;
	}

	public void CheckBroadcastItem(string msg_type)
	{
		if (CheckBroadcastItem() )
		{
			// The chat payload is the reward id as a string, sent under the given message type;
			// the device then vibrates.
			ChatUI.SendChat(msg_type, this.rewardData_.id.ToString());
			VibrationManager.Vibrate();
		}
	}

	/// <summary>
	/// Exactly four grades qualify; any other grade returns false.
	/// </summary>
	bool _IsSendMsg_Equip(EquipGrade a_grade)
	{
		// 전설+ 이상의 장비를 획득 했을 때
		return (a_grade == EquipGrade.E_EG_LEGENDARY
			|| a_grade == EquipGrade.E_EG_LEGENDARY_BEYOND 			// 전설+
			|| a_grade == EquipGrade.E_EG_CHARACTER_EQUIPMENT 		// 캐릭 전용장비
			|| a_grade == EquipGrade.E_EG_RAID_EQUIPMENT			// 레이드장비
			);
	}

	bool _IsSendMsg_Char(CHARACTER_CLASS charClass)
	{
		// 수련 가능 캐릭을 획득했을 때 (일반/특수 구분X)
		return CharacterDataManager.IsTrainingCharacterWithClass(charClass);
	}


	IEnumerator ShowRoutine()
	{
		yield return new WaitForSeconds(0.5f);
		// Hide turns off only the sub-panels, so the entry's own object stays active.
		Hide();
		// The popup is placed at this entry's world x.
		characterInfo.Show(data_, transform.position.x);
	}

	public void SetCoin(int coin)
	{
		gameObject.SetActive(true);
		coinObj.SetActive(true);

		// The pattern adds thousands separators and always keeps one digit: 1234567 becomes
		// "1,234,567" and 0 becomes "0".
		coinLabel.text = string.Format("{0:#,###0}", coin);
	}

	public void SetItem(int item)
	{
		gameObject.SetActive(true);
		itemObj.SetActive(true);

		EquipData ed = EquipDataManager.GetEquipData(item);
		itemTexture.mainTexture = ed.iconTexture;
		itemTexture.alphaTexture = EquipAlphaTexture;
		// Equipment icons use a fixed 60x60 size, while SetReward uses 130x130.
		itemTexture.width = 60;
		itemTexture.height = 60;
		itemGrade.gameObject.SetActive(true);
		itemGrade.Init((int)ed.grade);
		itemLabel.text = ed.name;
	}

	public void SetEnchantMaterial(int id, int qty)
	{
		gameObject.SetActive(true);
		enchantMaterialObj.SetActive(true);

		MaterialData ed = EnchantMaterialDataManager.instance.GetEnchantMaterialData(id);
		enchantTexture.mainTexture = ed.iconTexture;
		enchantTexture.alphaTexture = EquipAlphaTexture;
		enchantGrade.Init(ed.GetGradeToNum());
		// When a separate quantity label exists, name and quantity are split. Otherwise a single
		// label combines both, using the LEGENDTOWER1 format.
		if (this._enchantQty != null)
		{
			this.enchantName.text = string.Format(Localization.Localize ("COMMON_01"), ed.ItemName );
			this._enchantQty.text = string.Format(Localization.Localize ("LEGENDTOWER7"), qty);
		}
		else
		{
			this.enchantName.text = string.Format(Localization.Localize ("LEGENDTOWER1"), ed.ItemName, qty);
		}
	}

	public void SetCharacter(int character, int qty)
	{
		gameObject.SetActive(true);
		characterObj.SetActive(true);

		CommonUtil.SetCharacterIcon(characterSprite, character, 0);
		characterGrade.SetCountForCharacterGrade(character, 1f);

		string str = CharacterDataManager.GetCharacterName(character, 0);

		// In-game UnderTemple and EventDescent runs append the quantity to the name, for example
		// "Name x3". In all other cases the quantity label is hidden first.
		if(CommonUtil.IsInGame()
			&& (SharedData.GetGameMode() == GameMode.UnderTemple || SharedData.GetGameMode() == GameMode.EventDescent))
		{
			str = string.Format ("{0} x{1}", str, qty );
		}
		else
		{
			if(null != this.characterQty)
			{
				this.characterQty.cachedGameObject.SetActive(false);

				// The quantity label is shown only when qty is above 1 and the AdvBoost check is
				// false. A qty of 1 keeps it hidden.
				if(1 < qty && !SharedData.CheckActiveAdvBoostBefore())
				{
					this.characterQty.cachedGameObject.SetActive(true);
					this.characterQty.text = string.Format (Localization.Localize ("LEGENDTOWER7"), qty );
				}
			}
		}

		characterLabel.text = str;
	}

	void SetSoulStone( int itemId )
	{
		gameObject.SetActive(true);
		soulStoneObj.SetActive(true);

		SoulStoneData ed = SoulStoneDataManager.GetData(itemId);
		
		// The icon texture comes from the stone's own iconpath, while the alpha mask is the shared
		// equipment one.
		Texture texIcon = AssetBundleLoader.Load<Texture>(ed.iconpath);
		soulStoneTexture.mainTexture = texIcon;
		soulStoneTexture.alphaTexture = EquipAlphaTexture;
		soulStoneName.text = ed.name;
		
		soulStoneGrade.Init(ed.grade);
	}

	public void SetEventItem(int eventItem)
	{

	}

	/// <summary>
	/// Generic path for any reward type without a dedicated panel. It reuses the item panel with
	/// the grade badge hidden.
	/// </summary>
	public void SetReward(REWARD_TYPE type, int value, int qty)
	{
		gameObject.SetActive(true);
		itemObj.SetActive(true);
		itemGrade.gameObject.SetActive(false);
		if(null != this.itemQty)
		{
			this.itemQty.cachedGameObject.SetActive(false);
		}

		string tex = CommonUtil.GetRewardImgName(type);
		// A missing extension is added, so "name" becomes "name.png".
		if (!tex.Contains(".png")) tex += ".png";
		Texture texture = AssetBundleLoader.Load<Texture>(tex);

		// If the texture fails to load, the previous icon and size are kept.
		if(null != texture)
		{
			string texturePath = CommonUtil.GetAlphaTexturePath(tex);
			Texture alphaTexture = AssetBundleLoader.Load<Texture>(texturePath);

			CommonUtil.SetExtendTexture(this.itemTexture, texture, alphaTexture);
			this.itemTexture.width = 130;
			this.itemTexture.height = 130;
		}

		string rewardName = CommonUtil.GetRewardName(type, value);

		// COIN and CASH put the formatted amount before the name, for example "1,500 name".
		if (type == REWARD_TYPE.COIN || type == REWARD_TYPE.CASH)
		{
			string numberName = string.Format("{0:#,###0}", qty);
			itemLabel.text = string.Format ("{0} {1}", numberName, rewardName );
		}
		else if(null != this.itemQty)
		{					
			// When a quantity label exists, the name and the count go to separate labels.
			// Otherwise they are joined as "name x3".
			this.itemQty.cachedGameObject.SetActive(true);
			this.itemLabel.text = rewardName;
			this.itemQty.text = string.Format (Localization.Localize ("LEGENDTOWER7"), qty );
		}
		else
		{
			itemLabel.text = string.Format ("{0} x{1}", rewardName, qty );
		}
	}

	public void SetSummonsCharacter(int charId, int cnt)
	{
		this.summonsObj.SetActive(true);

		gameObject.SetActive(true);
		characterObj.SetActive(true);

		CommonUtil.SetCharacterIcon(characterSprite, charId, 0);
		characterGrade.SetCountForCharacterGrade(charId, 1f);

		// A count above 1 switches to the localization format that takes the count as a second
		// argument.
		if(cnt > 1)
		{
			characterLabel.text = string.Format (Localization.Localize ("SUMMONS_REWARD_DESC_CNT"), CharacterDataManager.GetCharacterName(charId, 0), cnt );
		}
		else
		{
			characterLabel.text = string.Format (Localization.Localize ("SUMMONS_REWARD_DESC"), CharacterDataManager.GetCharacterName(charId, 0) );
		}
	}

	public void SetSummonsEquipment(int itemId, int cnt)
	{
		this.summonsObj.SetActive(true);

		gameObject.SetActive(true);
		itemObj.SetActive(true);
		EquipData ed = EquipDataManager.GetEquipData(itemId);
		itemTexture.mainTexture = ed.iconTexture;
		itemTexture.width = 60;
		itemTexture.height = 60;
		// Unlike SetItem, this branch does not reactivate itemGrade, which SetReward may have
		// hidden earlier.
		itemGrade.Init((int)ed.grade);

		if(cnt > 1)
		{
			itemLabel.text = string.Format (Localization.Localize ("SUMMONS_REWARD_DESC_CNT"), ed.name, cnt);
		}
		else
		{
			itemLabel.text = string.Format (Localization.Localize ("SUMMONS_REWARD_DESC"), ed.name );
		}
	}

	public void SetSummonsExclusiveItem(int category, int cnt)
	{
		gameObject.SetActive(true);
		this.summonsObj.SetActive(true);
		itemObj.SetActive(true);

		// category selects the sprite name under ui/equipIcons.
		string spriteName = "ui/equipIcons/" + CommonUtil.GetExclusiveItemSpriteName(category) + ".png";
		CommonUtil.SetExtendEquipTexture(itemTexture, spriteName);
		itemTexture.width = 60;
		itemTexture.height = 60;

		itemGrade.Init(101);
		// Reads data_.rewardType, which Init assigns before it dispatches here.
		itemLabel.text = CommonUtil.GetRewardText(data_.rewardType, category, cnt);
	}

	/// <summary>
	/// Returns false when no drop has been set.
	/// </summary>
	public bool IsLegendEquipment()
	{
		if(this.data_ != null)
		{
			return this.data_.IsLegendEquipment;
		}

		return false;
	}

	public bool IsBeyondEquipment()
	{
		if(this.data_ != null)
		{
			return this.data_.IsBeyondEquipment;
		}

		return false;
	}

	/// <summary>
	/// Only the sub-panels are hidden; the entry's own GameObject stays active.
	/// </summary>
	void Hide()
	{
		itemObj.SetActive(false);
		characterObj.SetActive(false);
		coinObj.SetActive(false);
		enchantMaterialObj.SetActive(false);
		soulStoneObj.SetActive(false);
		this.summonsObj.SetActive(false);
	}

	/// <summary>
	/// Checks the panels in a fixed order (coin, item, character, enchant, soul stone) and hides
	/// the text and grade of the first active one only. The summons overlay is never touched.
	/// </summary>
	public void HideDesc()
	{
		if (SharedData.CheckActiveAdvBoostBefore())
		{
			if (coinObj.activeSelf)
			{
				// With the AdvBoost check true, the coin amount stays visible and only its
				// description is hidden.
				this.coinDescLabel.gameObject.SetActive(false);
			}
			else if (itemObj.activeSelf)
			{
				this.itemGrade.gameObject.SetActive(false);
				this.itemLabel.gameObject.SetActive(false);
			}
			else if (characterObj.activeSelf)
			{
				this.characterLabel.gameObject.SetActive(false);
				this.characterGrade.gameObject.SetActive(false);
			}
			else if (enchantMaterialObj.activeSelf)
			{
				this.enchantName.gameObject.SetActive(false);
				this.enchantGrade.gameObject.SetActive(false);
			}
			else if(soulStoneObj.activeSelf)
			{
				this.soulStoneName.gameObject.SetActive(false);
				this.soulStoneGrade.gameObject.SetActive(false);
			}
		}
		else	// 던전 등 other mode
		{
			// In other modes, the coin amount is hidden along with its description.
			if (coinObj.activeSelf)
			{
				this.coinLabel.gameObject.SetActive(false);
				this.coinDescLabel.gameObject.SetActive(false);
			}
			else if (itemObj.activeSelf)
			{
				this.itemGrade.gameObject.SetActive(false);
				this.itemLabel.gameObject.SetActive(false);
			}
			else if (characterObj.activeSelf)
			{
				this.characterLabel.gameObject.SetActive(false);
				this.characterGrade.gameObject.SetActive(false);
			}
			else if (enchantMaterialObj.activeSelf)
			{
				this.enchantName.gameObject.SetActive(false);
				this.enchantGrade.gameObject.SetActive(false);
			}
			else if(soulStoneObj.activeSelf)
			{
				this.soulStoneName.gameObject.SetActive(false);
				this.soulStoneGrade.gameObject.SetActive(false);
			}
		}
	}

	void ShowChildResultRewardItem()
	{
		// Each child is moved to its parent's local origin. Every TweenPosition on it is reset and
		// replayed with a 0.2 s duration, so it slides out from that origin.
		for(int i = 0; i < this._childRewardItem.Length; ++i)
		{
			StageResultRewardItem item = this._childRewardItem[i];
			item.gameObject.SetActive(true);
			item.transform.localPosition = Vector3.zero;

			TweenPosition[] tps = item.gameObject.GetComponents<TweenPosition>();
			for (int t = 0; t < tps.Length; t++)
			{
				tps[t].ResetToBeginning();
				tps[t].enabled = true;
				tps[t].duration = 0.2f;
			}

			// Child 0 takes sub data entry 1, because entry 0 belongs to this entry. The child's
			// labels are then hidden, leaving only its icon.
			item.Init(this.data_, i + 1);
			item.HideDesc();
		}
	}

	void OnClickViewTooltip()
	{
		Vector3 pos = transform.position;
		// The tooltip is anchored at this entry's world position with its upper-right corner.
		TooltipUI.ShowRewardToolTip(rewardData_, pos.x, pos.y, UnityEngine.TextAnchor.UpperRight, false);
	}
}
