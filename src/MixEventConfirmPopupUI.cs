/*
 * Confirmation popup for a paid reroll of mix-event characters, with one slot component per
 * character shown. Show fills the slots from the caller's id list. OK sends those ids and the
 * price to the server, and the reply refills the same list, updates currency, notifies the
 * listener and closes the popup. Errors close the popup and show either a cash-shop prompt or an
 * error dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

[AddComponentMenu( "Script/UI/newLobby/popup/MixEventCharacterSlot" )]
public class MixEventCharacterSlot : MonoBehaviour 
{
	public GameObject  baseSlot_;
	public UITexture   texture_;
	public UILabel     nameLabel_;
	public UIImageGauge   gradeGauge_;
	public UIAtkTypeIcons atkTypeIcons_;
	public UISprite    recommendIcon_;
	
	private int characterid_ = CommonConst.InvalidCharacterId;
	
	
	public void Hide()
	{
		baseSlot_.SetActive(false);
		recommendIcon_.gameObject.SetActive(false);
	}
	
	
	public void SetData(int characterid)
	{
		characterid_ = characterid;
		UpdateUI();
	}
	
	/// <summary>
	/// The slot is activated before the lookup, so an unknown id leaves it visible without updating
	/// its widgets. The recommend badge is checked in order guardian, immortal, then training
	/// class; the first match wins.
	/// </summary>
	private void UpdateUI()
	{
		bool   recommend = false;
		
		baseSlot_.SetActive(true);
		
		sCharacterData characterData = CharacterDataManager.GetCharacterData( characterid_ );
		if ( characterData == null )
		{
			return;
		}
		
		//Tex
		CommonUtil.SetCharacterTexture( texture_, characterid_ , 0 );
		//Type
		atkTypeIcons_.attackType = characterData.attackType;
		//Grade
		gradeGauge_.SetCountForCharacterGrade( characterid_, 1 );
		//Name
		nameLabel_.text = characterData.name;
		//Recommend
		if ( characterData.characterClass == CHARACTER_CLASS.GUARDIAN ) {
			recommendIcon_.spriteName = "ico_recommend3";
			recommend = true;
		} else if ( characterData.characterClass == CHARACTER_CLASS.IMMORTAL ) {
			recommendIcon_.spriteName = "ico_recommend4";
			recommend = true;
		} else if (CharacterDataManager.IsTrainingCharacterWithClass(characterData.characterClass)) {
			recommendIcon_.spriteName = "ico_recommend5";
			recommend = true;
		}
		recommendIcon_.gameObject.SetActive( recommend );
		
	}
	
}


public class MixEventConfirmPopupUI : AbstractPopupUI<MixEventConfirmPopupUI> {
		
	public MixEventCharacterSlot[]	mixList;
	public UILabel				labelCostDesc;		//조합  재료 지불 비용을 설명 합니다.

	public delegate void OkEventListener( int accCount );
	
	private List<int> characterList_;
	private int accCount_;
	private OkEventListener listener_;
	
	/// <summary>
	/// The list is kept by reference, so onSuccess later refills this same list object for the
	/// caller.
	/// </summary>
	public static void Show( ref List<int> characterList, OkEventListener listener ){
		instance.OnShow( ref characterList, listener );
	}
	
	private void OnShow( ref List<int> characterList, OkEventListener listener ){
		
		base.OnShow( null );
		
		labelCostDesc.text = string.Format( Localization.LocalizeStatic("MIX_CHANCE09"), CommonData.CostChangeMixEvent);
		
		for( int i=0;i < mixList.Length;i++ )
		{
			mixList[i].Hide();
		}
		
		characterList_ = characterList;
		listener_      = listener;
		
		// Fills only as many slots as the list has ids; slots past the list stay hidden.
		for (int i = 0; i < mixList.Length; ++i )
		{
			if (i >= characterList_.Count )
			    break;
			
			mixList[i].SetData( characterList_[i] );
		}
	}
	
	protected override void OnClose()
	{
		base.OnClose();
	}
	
	void OnClickOk()
	{
		string strList = string.Empty;
		// Joins the ids with commas and no trailing comma, so [12, 7, 30] becomes "12,7,30".
		for( int i=0;i < characterList_.Count;i++ )
		{
			strList += characterList_[i].ToString();
			
			if( i != characterList_.Count - 1 )
			{
				strList += ",";
			}
		}
		
		string url = "changecomposeratechar?sid=" + FriendManager.instance.myData.sid;
		url += "&price=" + CommonData.CostChangeMixEvent;
		url += "&curchar=" + strList;
		
		// The reply handlers are named as strings, so renaming onSuccess or Fail requires updating
		// this call.
		WWWUtil.instance.Get( url, gameObject, "onSuccess", "Fail", true, false, true );
	}

	void onSuccess(string text)
	{
		JsonReader jr = new JsonReader (text);
		
		int cash = 0 , tempGold = 0;
		
		// The list is emptied before parsing, so it ends up holding only the ids in the reply's
		// "characterid" value.
		characterList_.Clear();
		
		while (jr.Read())
		{
			if (false == JsonUtil.IsPropertyToken(jr))
				continue;

			if( JsonUtil.IsPropertyName( jr, "characterid" ) )
			{
				List<int>  characterList = CommonUtil.ParseStrToIntList( ",", JsonUtil.GetValue( jr ) ); 
				for( int i=0; i<characterList.Count; i++ )
				{
					characterList_.Add( characterList[i] );
				}
			}
			else if( JsonUtil.IsPropertyName( jr, "changecnt" ) )
			{
				accCount_ = JsonUtil.GetValueInt( jr );
			}
			else if( JsonUtil.IsPropertyName( jr, "cash" ) )
			{
				cash = FriendManager.instance.myData.cash;
				FriendManager.instance.myData.cash = JsonUtil.GetValueInt( jr );
				tempGold
					= cash - FriendManager.instance.myData.cash;
			}
			else if (JsonUtil.IsPropertyName(jr, "mileage"))
			{
				FriendManager.instance.myData.mileage_pnt = JsonUtil.GetValueInt(jr);
			}
		}
		jr.Close();
 

		
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent( new CustomEventObj(CustomEventObj.UI_UPDATE ) );

		if( listener_ != null )
		{
			listener_.Invoke( accCount_ );
		}
		OnClose();

		CyraVan.ChargeMixEventCharacter(accCount_);

	}
	
	private void Fail(string error)
	{
		OnClose();
		
		// A "not-enough-cash" error offers the cash shop; any other error shows an error dialog
		// whose callback is LoadTitle.
		if ("not-enough-cash" == error)
		{
			PopupUI.instance.ShowOkCancel( Localization.instance.Get("SHOP3"), gameObject, "MoveToCashShop");
		}
		else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle" );
		}
	}
}
