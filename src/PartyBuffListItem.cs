/*
 * Shows one party buff entry. The highlight object follows whether the buff is valid. The three
 * character slots show either the required characters, a grade requirement or an attack-type
 * requirement, and up to four labels show the buff's effects. SetData stores the data and redraws
 * at once.
 */
using UnityEngine;

/// <summary>
/// パーティバフ項目.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/manage/PartyBuffListItem")]
public class PartyBuffListItem : MonoBehaviour {
	/// <summary>
	/// 所有状態.
	/// </summary>
	public GameObject		selectObj;
	/// <summary>
	/// パーティリスト.
	/// </summary>
	public CharacterSlotBase[]	slots;
	/// <summary>
	/// パーティバフ名.
	/// </summary>
	public UILabel			nameLabel;
	/// <summary>
	/// バフ説明.
	/// </summary>
	public UILabel[]		buffLabels;
	/// <summary>
	/// パーティバフデータ.
	/// </summary>
	private sPartyBuffData data_;

	/// <summary>
	/// UIを更新する.
	/// </summary>
	void UpdateUI()
	{
		selectObj.SetActive( data_.IsValidPartyBuff() );
		nameLabel.text	= data_.name;
		if( data_.IsCharacterType() == true )
		{
			slots[0].SetCharacter(data_.char1); 
			// A char2 or char3 of 0 or less means there is no such character, so that slot is
			// hidden and left unfilled.
			if( data_.char2 > 0 )
			{
				slots[1].SetCharacter(data_.char2);
			}
			slots[1].gameObject.SetActive( data_.char2 > 0 );
			if( data_.char3 > 0 )
			{
				slots[2].SetCharacter(data_.char3);
			}
			slots[2].gameObject.SetActive( data_.char3 > 0 );
		}
		else if( data_.IsGradeType() == true )
		{
			// count is the required number of members minus one, and slot i is shown when i <=
			// count. For count 2, count becomes 1, so slots 0 and 1 show and slot 2 is hidden.
			int		count		= data_.count - 1;
			int		grade		= data_.grade;
			for( int i = 0; i < 3; i++ )
			{
				slots[i].SetData( 
						0
						,string.Format(Localization.LocalizeStatic("PARTYBUFF2"),grade) + " " + Localization.LocalizeStatic("PARTYBUFF1")
						,grade
						,CharacterAttackType.None
						,0
						);
				slots[i].gameObject.SetActive(count >= i);
			}
		}
		else
		{
			// Same slot rule as the grade case, but each slot shows the attack type instead of a
			// grade.
			int		count		= data_.count - 1;
			CharacterAttackType	type	= data_.atkType;
			for( int i = 0; i < 3; i++ )
			{
				slots[i].SetData( 
						0
						,Localization.Localize("ATKTYPE" + (int)type) + " " + Localization.LocalizeStatic("PARTYBUFF1")
						,0
						,type
						,0
						);
				slots[i].gameObject.SetActive(count >= i);
			}
		}

		SetText( 0, data_.type1, data_.value1 );
		SetText( 1, data_.type2, data_.value2 );
		SetText( 2, data_.type3, data_.value3 );
		SetText( 3, data_.type4, data_.value4 );
	}

	void SetText( int slot, int type, float value )
	{
		// A type of 0 or less means that effect row is empty, so the label is cleared. Otherwise
		// the EQUIPABIL text for that type is formatted with the value.
		if( type > 0 )
		{
			this.buffLabels[slot].text	= System.String.Format( Localization.Localize("EQUIPABIL" + type ),value );
		}
		else
		{
			this.buffLabels[slot].text	= string.Empty;
		}
	}

	/// <summary>
	/// パーティバフデータ設定的なメソッド.
	/// </summary>
	void SetData(sPartyBuffData data)
	{
		data_	= data;
		UpdateUI();
	}

};
