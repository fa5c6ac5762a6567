/*
 * Displays one character in a slot: portrait, attack type, grade stars, name, level, enchant label
 * and lock state, plus a selection marker. SetData stores the data, sets the selection and then
 * redraws everything. The redraw reads the stored data without a null check, so SetData must come
 * before it. Selection and lock can later be changed on their own without a redraw.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/common/UICharSlot")]
public class UICharSlot : MonoBehaviour
{
	//===========================================================================
	//
	//  EditTimeで紐付け.
	//
	//===========================================================================

	public UITexture texCharacter_;
	public UIAtkTypeIcons iconAtkType_;
	public UIImageGauge imgGrade_;
	public UILabel labelName_;
	public UILabel labelLv_;
	public UILabel labelEnchant_;
	public GameObject level30Ribbon_;
	public GameObject objSelected_;
	public GameObject objLock;

	//===========================================================================
	//
	//  メンバ変数.
	//
	//===========================================================================

	CharacterData data_;

	//===========================================================================
	//
	//  データ設定.
	//
	//===========================================================================

	public void SetData(CharacterData data, bool isSelected)
	{
		data_ = data;
		SetSelected( isSelected );
		// texCharacter_, iconAtkType_, imgGrade_ and labelName_ are used without null checks in
		// the redraw, so they must be assigned in the editor. The ribbon, level label, lock object
		// and selection marker are optional.
		UpdateUI();
	}

	//===========================================================================
	//
	//  UI操作.
	//
	//===========================================================================

	void UpdateUI()
	{
		// レベルMAXリボン表示
		if ( null != level30Ribbon_ )
		{
			level30Ribbon_.SetActive( CharacterDataManager.IsHistoryMaxLv(data_.character) );
		}
		// キャラクター画像
		CommonUtil.SetCharacterTexture(texCharacter_, data_.character, data_.enchant_lv, false);
		// アタックタイプ.
		iconAtkType_.attackType = data_.characterAttackType;
		// レアリティ（G7・背景MAX以下対応）
		imgGrade_.SetCountForCharacterGrade( data_.character, 1.0f );

		// 名前.
		labelName_.text = data_.name;
		//レベル.
		if( null != labelLv_)
		{
			// For level 30, the label shows "LV30".
			labelLv_.text = "LV"+data_.level;
		}

		// エンチャントLv
		CommonUtil.SetCharacterEnchantLabel(labelEnchant_, data_);

		// ロック表示
		if(null != objLock)
		{
			// Follows the data's lock flag. SetLock can override it until the next SetData.
			objLock.SetActive( data_.locked );
		}
	}

	public void SetSelected(bool active)
	{
		if(null != objSelected_)
		{
			objSelected_.SetActive(active);
		}
	}
	public bool IsSelected()
	{
		if(null != objSelected_)
		{
			// The selection state is read back from the marker's own active flag. A slot with no
			// marker never reports itself as selected.
			return objSelected_.activeSelf;
		}
		return false;
	}
	
	public void SetLock(bool flag)
	{
		if(null != objLock)
		{
			objLock.SetActive(flag);
		}
	}
}
