/*
 * Shows one owned pet in lobby screens and acts on clicks according to the current scene. SetData
 * stores the pet, an in-use flag and a click callback, then the base class draws the common
 * widgets; UpdateUI adds the empty state, new and participant markers and the label sprite.
 * EventManager events refresh the slot or clear its outline, and every click path ends by passing
 * the pet to the stored callback.
 */
using UnityEngine;
using Monster;

[AddComponentMenu("Script/UI/newLobby/manage/Pet/PetSlot")]
public class PetSlot : PetSlotBase, Monster.IEventListener
{		
	public GameObject _baseObj;
	public GameObject _emptyObj;
	public UISprite _labelSprite;
	public GameObject _blackSelectObj;
	public GameObject _outlineSelectObj;
	public GameObject _newObj;
	public GameObject participantobject;
	
	public long csn
	{
		get
		{
			if( mData == null )		return -1;
			return mData.csn;
		}
	}

	protected bool m_isUsing = false;

	protected PetSlotBase.OnClickListener m_onClickListener;
	
	public virtual void SetData(PetSlotData data)
	{
		mData = data.data;
		// The flag and listener are stored before base.SetData, because that call runs UpdateUI,
		// which reads m_isUsing.
		m_isUsing = data.isUsing;
		m_onClickListener = data.onClickListener;

		base.SetData (data.data);
	}

	public void ResetSelectionObject()
	{
		_outlineSelectObj.SetActive(false);
	}

	protected virtual void Start()
	{
		EventManager.Instance.addEventListener(CustomEventObj.UI_UPDATE_REFRESH_PET, this.gameObject, "Refresh_EventMgr");
		EventManager.Instance.addEventListener(CustomEventObj.UI_RESET_SELECTIONOBJECT, this.gameObject, "ResetSelectionObject");
	}
	
	void OnDestroy()
	{
		if( EventManager.IsCreated() )
		{
			EventManager.Instance.removeAllEventListeners(this.gameObject);
		}
	}
	
	void OnEnable()
	{
		UpdateUI();
	}

	protected override void UpdateUI()
	{
		// With no pet only the empty object shows, and the base drawing is skipped.
		if(_baseObj != null)	_baseObj.SetActive(mData != null);
		if(_emptyObj != null)	_emptyObj.SetActive(mData == null);
		
		if(mData == null)	return ;

		base.UpdateUI();

		UpdateSelectSettingInScene();
		if(_newObj != null)
			_newObj.SetActive(mData.isNew);

		if(participantobject != null)
		{
			participantobject.SetActive(false);

			// In Manage the participant flag is recomputed and stored on the pet unless the global
			// flag is set; in ChanceLand, or Ready in ChanceLand mode, the stored flag is only
			// shown; in other scenes the marker stays hidden.
			if(LobbySceneBase.IsCurrentScene(LobbyScene.Manage) )
			{
				if(!CommonConst.IsParticipant_Pet)
				{
					mData.participant = CommonUtil.CheckUsingPet(mData);
					participantobject.SetActive(mData.participant);
				}
			}

			else if( LobbySceneBase.IsCurrentScene(LobbyScene.ChanceLand) || (LobbySceneBase.IsCurrentScene(LobbyScene.Ready) && SharedData.GetGameMode() == GameMode.CHANCELAND ))
				participantobject.SetActive(mData.participant);
		}
	}

	protected virtual void Refresh(long csn)
	{
		// A csn of 0 refreshes every slot, otherwise only the slot holding that pet. The reload
		// goes through SetData(PetData), which keeps the current in-use flag and listener.
		if( mData != null && (csn == 0 || csn == mData.csn) )
		{
			PetData data = FriendManager.instance.GetMyPetData(mData.csn);
			if( data != null )
				SetData(data);
		}
	}
	
	protected virtual void Refresh_EventMgr( CustomEventObj evt )
	{
		// The csn argument must be boxed as a long for this cast to succeed.
		long csn = (long)evt.arguments["csn"];
		Refresh(csn);
	}

	protected virtual void UpdateSelectSettingInScene()
	{		
		string spriteName = string.Empty;
		bool isUsingCharacter = false;
		// The manager supplies the label sprite and whether a character uses the pet; the in-use
		// flag replaces only the sprite, not the dimming.
		PetDataManager.Instance.GetPetLabelSpriteName(mData, ref spriteName, ref isUsingCharacter );

		if( m_isUsing )
		{
			spriteName = SpriteDefine._SPRITE_ID_ICO_ENTER;
		}

		SetLabelSprite(spriteName, !string.IsNullOrEmpty(spriteName));

		if(_blackSelectObj != null)
			_blackSelectObj.SetActive(isUsingCharacter);
	}

	void SetLabelSprite(string spriteName, bool activate)
	{
		if(_labelSprite != null)
		{
			_labelSprite.spriteName = spriteName;
			_labelSprite.MakePixelPerfect();
			_labelSprite.gameObject.SetActive(activate);
		}
	}
	
	[NGUIEventHandler]
	protected virtual void OnClick()
	{

		// While a lobby message is open, a click only reaches the listener, with no scene action
		// and no clearing of the new flag.
		if(LobbyMainNew.instance != null && LobbyMainNew.instance.IsOpenMessage() ){
			ExcuteClickListener();
			return;
		}

		if( mData == null ){
			ExcuteClickListener();
			return;
		}

		mData.isNew = false;
		if( _newObj != null )
			_newObj.SetActive(mData.isNew);

		// In PvP type 1 on the Ready screen, a reset is broadcast so every slot hides its outline,
		// and then only this slot is outlined.
		if( LobbySceneBase.IsCurrentScene(LobbyScene.Ready) && SharedData.GetGameMode() == GameMode.PvP && SharedData.pvpMode == PVP_MODE.TYPE_1)
		{
			CustomEventObj evt= new CustomEventObj(CustomEventObj.UI_RESET_SELECTIONOBJECT);
			EventManager.Instance.dispatchEvent(evt);
			
			_outlineSelectObj.SetActive(true);
		}
		else if( LobbySceneBase.IsCurrentScene(LobbyScene.Manage) )
		{
			if(ManageMain.instance != null)
			{
				ManageMain.instance.isShowSelectedPet = false;
				ManageMain.instance.SetInfoPetCSN(mData.csn);
			}
			AbstractPopupUI<PetInfoManage>.instance.Show(mData, PetInfoManage.PETINFO_VIEW_MASK.INFO_DYNAMIC_DATA);
		}
		else if( LobbySceneBase.IsCurrentScene(LobbyScene.UserInfo) )
		{
			if( UserInfoMain.instance != null )
				AbstractPopupUI<PetInfoManage>.instance.Show(mData, PetInfoManage.PETINFO_VIEW_MASK.NONE);
		}
		else if( LobbySceneBase.IsCurrentScene(LobbyScene.PetEnchant) )
		{
			// A slot dimmed by UpdateSelectSettingInScene sends the remove event; an undimmed slot
			// sends the add event.
			if(!_blackSelectObj.activeInHierarchy)
			{
				CustomEventObj evt= new CustomEventObj(CustomEventObj.UI_CLICK_ENCHANT_PET);
				evt.arguments.Add("data", mData);
				EventManager.Instance.dispatchEvent(evt);
			}
			else
			{
				CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_CLICK_ENCHANT_REMOVE_PET);
				evt.arguments.Add("data", mData);
				EventManager.Instance.dispatchEvent(evt);
			}
		}

		ExcuteClickListener();
	}

	public void SetPriticipant()
	{
		if(null != participantobject)
		{
			participantobject.SetActive(mData.participant);
		}
	}

	private void ExcuteClickListener()
	{
		if( m_onClickListener != null )
			m_onClickListener(mData);
	}
}
