/*
 * Shows icons for the currently valid party buffs in three groups: grade-based, attack-type-based
 * and the rest. Clicking a group shows a tooltip with that buff's name and effects. UpdateUI hides
 * every icon and clears the stored buffs, then walks the buff list; each valid buff fills its
 * group's icons and becomes that group's stored data, so a later buff in the same group replaces
 * an earlier one. It runs from Update after OnEnable sets update_, and directly on the
 * party-changed event.
 */
using UnityEngine;

/// <summary>
/// パーティバフ一覧.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/manage/PartyBuffPanel")]
public class PartyBuffPanel : MonoBehaviour , Monster.IEventListener {
	/// <summary>
	/// グレード条件のバフの各タイプのアイコン.
	/// </summary>
	public UITexture[]		buff1Tex;
	/// <summary>
	/// 攻撃タイプ条件のバフの各タイプのアイコン.
	/// </summary>
	public UITexture[]		buff2Tex;
	/// <summary>
	/// それ以外のバフの各タイプのアイコン.
	/// </summary>
	public UITexture[]		buff3Tex;

	/// <summary>
	/// 更新用フラグ.
	/// </summary>
	private bool			update_ = false;
	/// <summary>
	/// 1つ目のボタンを押されたときのデータ.
	/// </summary>
	private sPartyBuffData	data1_;
	/// <summary>
	/// 2つ目のボタンを押されたときのデータ.
	/// </summary>
	private sPartyBuffData	data2_;
	/// <summary>
	/// 3つ目のボタンを押されたときのデータ.
	/// </summary>
	private sPartyBuffData	data3_;

	void OnEnable()
	{
		update_	= true;
	}

	void Start()
	{
		Monster.EventManager.AddEventListener(GlobalEvents.UI_PARTY_CHANGED,this,"UpdateUI",true);
	}

	void OnDestroy()
	{
		Monster.EventManager.RemoveEventListener(this);
	}

	void Update()
	{
		if( update_ == true )
		{
			UpdateUI();
			update_ = false;
		}
	}

	/// <summary>
	/// UIを更新する
	/// </summary>
	void UpdateUI()
	{
		Reset();

		var buffList	= CharacterDataManager.GetPartyBuffDataList();
		foreach( var data in buffList )
		{
			// Invalid buffs are skipped, so their group stays hidden and its stored data stays
			// null.
			if( data.IsValidPartyBuff() == false ) continue;
			UpdateSlot(data);
		}
	}

	void UpdateSlot( sPartyBuffData data )
	{
		UITexture[]	texs	= null;
		if( data.IsGradeType() == true )
		{
			texs		= this.buff1Tex;
			this.data1_	= data;
		}
		else if( data.IsAttackType() == true )
		{
			texs		= this.buff2Tex;
			this.data2_	= data;
		}
		else
		{
			texs		= this.buff3Tex;
			this.data3_	= data;
		}

		// Each group has three icons, one per effect type. An icon is hidden when its type is 0 or
		// less, and otherwise shows the texture named after the type number.
		LoadIcon(texs[0],data.type1);
		LoadIcon(texs[1],data.type2);
		LoadIcon(texs[2],data.type3);
	}

	void LoadIcon( UITexture tex, int type )
	{
		if( type > 0 )
		{
			tex.mainTexture	= AssetBundleLoader.Load<Texture>("ui/partyBuffIcons/" + type + ".png");
			tex.gameObject.SetActive(true);
		}
		else
		{
			tex.gameObject.SetActive(false);
		}
	}

	void Reset()
	{
		// Clearing the stored data makes the click handlers return without a tooltip for any group
		// that gets no valid buff in this update.
		this.data1_	= null;
		this.data2_	= null;
		this.data3_	= null;

		foreach( var tex in this.buff1Tex )
		{
			tex.gameObject.SetActive(false);
		}
		foreach( var tex in this.buff2Tex )
		{
			tex.gameObject.SetActive(false);
		}
		foreach( var tex in this.buff3Tex )
		{
			tex.gameObject.SetActive(false);
		}
	}

	void OnClick1()
	{
		if( this.data1_ == null ) return;
		// The tooltip is placed at the position of the parent of the group's first icon.
		var pos	= (Vector2)this.buff1Tex[0].transform.parent.position;
		TooltipUI.Show(this.data1_.name,GetDesc(this.data1_),pos.x,pos.y);
	}
	void OnClick2()
	{
		if( this.data2_ == null ) return;
		var pos	= (Vector2)this.buff2Tex[0].transform.parent.position;
		TooltipUI.Show(this.data2_.name,GetDesc(this.data2_),pos.x,pos.y);
	}
	void OnClick3()
	{
		if( this.data3_ == null ) return;
		var pos	= (Vector2)this.buff3Tex[0].transform.parent.position;
		TooltipUI.Show(this.data3_.name,GetDesc(this.data3_),pos.x,pos.y);
	}

	string GetDesc( sPartyBuffData data )
	{
		string desc;
		// The first effect is always included. The second and third are appended on new lines only
		// when their type is above 0.
		desc	= System.String.Format(Localization.Localize("EQUIPABIL" + data.type1), data.value1);
		if( data.type2 > 0 )
		{
			desc	= desc + "\n" + System.String.Format(Localization.Localize("EQUIPABIL" + data.type2), data.value2);
		}
		if( data.type3 > 0 )
		{
			desc	= desc + "\n" + System.String.Format(Localization.Localize("EQUIPABIL" + data.type3), data.value3);
		}
		return desc;
	}
};
