/*
 * A pet details popup with an info tab and a history tab. A bit mask decides which button groups
 * show, enhance buttons hand the pet to the pet enhancement scene, and select and unselect set or
 * clear the pet on the current team deck. Show stores the pet, the mask and a close callback, and
 * OnShow closes at once when no pet has ever been set or otherwise redraws. Select and unselect
 * either call the caller's delegate and close, or send an updatechardeck request whose success
 * handler updates the team and closes.
 */
using UnityEngine;
using System.Text;
using System;

/// <summary>
/// ペット情報画面.
/// </summary>
public class PetInfoManage : AbstractPopupUI<PetInfoManage>, Monster.IEventListener, IEscapeListener
{
	public delegate void	OnClickListener	();
	public delegate void 	OnClickPetListener(PetData data);

	public CheckBoxTab		_tabObj;		// 情報と履歴の切り替えボタン

	public GameObject[]		_tabTypeObjs;	// タブ切り替え時のオブジェクト

	public GameObject		_rightButtonRoot;
	public GameObject		_bottomLeftButtonRoot;
	public GameObject		_bottomRightButtonRoot;

	public GameObject		_selectBtn;
	public GameObject		_unselectBtn;

	public MyPetInfo		_petInfo;		// ペットの情報
	public HistoryPetInfoUI	_historyInfo;	// ペットの履歴
	public GameObject		_petInfoObj;	// PetInfoの器オブジェクト

	public PetOptionChange	_optionChange;	// ペットオプション変更

	// 表示を許可するボタンのマスク
	public enum PETINFO_VIEW_MASK
	{
		NONE					= 0,
		/// <summary>
		/// TAB uses bit 0 and each later value one higher bit, so masks combine with |.
		/// INFO_DYNAMIC_DATA combines all six and equals 63, and END follows as 64.
		/// </summary>
		TAB						= 1,

		INFO_RIGHT_BUTTON		= (1 << 1),
		INFO_LEFT_BOTTOM_BUTTON = (1 << 2),
		INFO_RIGHT_BOTTOM_BUTTON= (1 << 3),

		INFO_SELECT_BUTTON		= (1 << 4),
		INFO_UNSELECT_BUTTON	= (1 << 5),

		// ダイナミック定義
		INFO_DYNAMIC_DATA		= (TAB | INFO_RIGHT_BUTTON | INFO_LEFT_BOTTOM_BUTTON | INFO_RIGHT_BOTTOM_BUTTON | INFO_SELECT_BUTTON | INFO_UNSELECT_BUTTON),

		END,
	};

	private enum PETINFO_TAB_TYPE
	{
		/// <summary>
		/// These values are compared with the checkbox ID from GetCheckedID and match the indices
		/// into _tabTypeObjs in UpdateUI.
		/// </summary>
		INFO	= 0,
		HISTORY,

		END,
	}

	private OnClickListener		closeClickListener_ = null;	// ポップアップ閉じた時のイベント
	public  OnClickPetListener	clickSelectPet_ 	= null;	// 使用ボタンのイベント
	public  OnClickPetListener	clickUnselectPet_	= null;	// 使用解除ボタンのイベント
	/// <summary>
	/// Reads the static pet, so it needs a pet to have been set through Show.
	/// </summary>
	public long csn
	{
		get { return _data.csn; }
	}
	/// <summary>
	/// Static, so the last shown pet is kept across showings, and a Show without data displays it
	/// again.
	/// </summary>
	private static PetData _data = null;
	private PETINFO_VIEW_MASK	_mask;			// 表示制御用のマスク項目

	public void Show(PetData data		= null,
					PETINFO_VIEW_MASK mask = PETINFO_VIEW_MASK.NONE,
					OnClickListener closeListener = null,
					GameObject eventListener = null,
					string methodName = "")
	{
		if( data != null ) _data = data;

		AbstractPopupUI<PetInfoManage>.instance._mask	= mask;

		AbstractPopupUI<PetInfoManage>.instance.closeClickListener_ = closeListener;

		// Every Show returns to the details view with option change hidden.
		_petInfoObj.SetActive(true);
		_optionChange.gameObject.SetActive(false);

		OnShow(eventListener, methodName);
	}

	public override void OnShow(GameObject eventListener = null, string methodName = "")
	{
		base.OnShow(eventListener, methodName);

		// With no pet ever set there is nothing to display, so the popup closes immediately.
		if( _data == null ) {
			OnClose();
			return;
		}

		UpdateUI();
	}

	/// <summary>
	/// ポップアップ閉じるイベント関数
	/// </summary>
	public static void Close()
	{
		// インスタンスがだめなら処理しない( 絶対あるはず!!)
		if( PetInfoManage.instance == null ) return;

		PetInfoManage.instance.OnClose();
	}
	
	//====================================================================================================
	// IEscapeEsitener
	//====================================================================================================

	public bool OnEscapeMessage()
	{
		// While option change is open, escape never closes the popup. With ISCHANGED set it does
		// nothing; otherwise it closes only the option panel. Both cases return false, and true is
		// returned only after the popup itself closes.
		if( _optionChange.gameObject.activeSelf == true ) {
			if( _optionChange.ISCHANGED == true ) {
				return false;
			}

			_optionChange.Close();
			return false;
		}
		else
		{
			OnClose();
		}

		return true;
	}

	/// <summary>
	/// 情報画面が閉じるときの処理
	/// </summary>
	[NGUIEventHandler]
	override protected void OnClose()
	{
		base.OnClose();
		// The caller's close callback runs after the base close.
		if (null != closeClickListener_) {
			closeClickListener_();
		}
		
		// On the Manage scene, when isShowSelectedPet is set (OpenEnchantMode sets it before
		// leaving), ManageMain is asked to show this pet again.
		if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage) &&
			ManageMain.instance.isShowSelectedPet &&
			_data != null) {
			ManageMain.instance.ShowSelectedPet(_data.csn);
		}
	}

	void OnClickClose()
	{
		OnClose();
	}

	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	//==============================
	// private method
	//==============================

	/// <summary>
	/// UIの更新を行う
	/// </summary>
	void UpdateUI()
	{
		// The checked tab ID activates only the matching _tabTypeObjs entry, skipping null
		// entries. ID 0 is the info tab; any other ID shows the history tab.
		int tabType	= this._tabObj.GetCheckedID();

		for (int i = 0; i < this._tabTypeObjs.Length; ++i ) {
			// 表示の切り替え
			if( _tabTypeObjs[i] != null ) _tabTypeObjs[i].SetActive( tabType == i );
		}

		// PetInfo
		if( tabType == (int)PETINFO_TAB_TYPE.INFO )
		{
			UpdateUIButtonStatus();
			this._petInfo.SetData(_data);
		}
		// History
		else
		{
			this._historyInfo.Show(_data.character, HistoryPetInfoUI.OPEN_TYPE.MANAGE);
		}
	}

	void OnTabHistoryInfo()
	{
		this._historyInfo.Show(_data.character, HistoryPetInfoUI.OPEN_TYPE.MANAGE);
	}

	/// <summary>
	/// 表示しきるかしないかのボタンをまとめて制御
	/// </summary>
	void UpdateUIButtonStatus()
	{
		// Each button group shows only when its bit is set in _mask; with NONE every group, the
		// tab included, is hidden.
		this._tabObj.gameObject.SetActive(		!((this._mask & PETINFO_VIEW_MASK.TAB) == 0) );
		this._rightButtonRoot.SetActive(		!((this._mask & PETINFO_VIEW_MASK.INFO_RIGHT_BUTTON) == 0));
		this._bottomLeftButtonRoot.SetActive(	!((this._mask & PETINFO_VIEW_MASK.INFO_LEFT_BOTTOM_BUTTON) == 0));
		this._bottomRightButtonRoot.SetActive(	!((this._mask & PETINFO_VIEW_MASK.INFO_RIGHT_BOTTOM_BUTTON) == 0));

		// When the bottom-right group is allowed, exactly one of select and unselect shows, chosen
		// by whether the pet is in use; otherwise both are hidden.
		bool isSettingPet							= PetDataManager.Instance.IsUsingPetDataWithPetCsn( _data );

		// 動的制御.
		if( (this._mask & PETINFO_VIEW_MASK.INFO_RIGHT_BOTTOM_BUTTON) != 0 )
		{
			// 設定済みだった場合設定解除ボタンを表示する.
			this._selectBtn.SetActive(		(isSettingPet == false) 	);
			this._unselectBtn.SetActive(	(isSettingPet == true) 		);
		}
		else
		{
			this._selectBtn.SetActive(		false	);
			this._unselectBtn.SetActive(	false	);
		}

		// On the ChanceLand scene this choice is replaced, whatever the mask, by whether the pet
		// is registered there.
		if (LobbySceneBase.GetCurrentScene() == LobbyScene.ChanceLand) {
			if (ChanceLandDataManager.instance.IsRegistedPet(_data.csn)) {
				_unselectBtn.gameObject.SetActive(true);
				_selectBtn.gameObject.SetActive(false);
			} else {
				_unselectBtn.gameObject.SetActive(false);
				_selectBtn.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// 各種強化時モードチェックと移行処理
	/// </summary>
	/// <param name="mode"></param>
	void OpenEnchantMode(EnchantPet.EnchantMode mode)
	{
		// Hides the popup and sets mode and target on EnchantPet. On Manage it also caches the
		// popup for that scene. Then it switches to PetEnchant.
		HidePopup();

		EnchantPet.instance.Mode = mode;
		EnchantPet.instance.TargetData = _data;

		if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage)) {
			SharedData.CachingAbstractPopup(LobbyScene.Manage, AbstractPopupUI<PetInfoManage>.instance);
			ManageMain.instance.isShowSelectedPet = true;
		}
		LobbySceneBase.instance.SwitchScene(LobbyScene.PetEnchant, false, -1, null, null);
	}

	/// <summary>
	/// タブの切り替わりイベント
	/// </summary>
	/// <param name="box"></param>
	void OnActivateBox(UICustomCheckbox box)
	{
		UpdateUI();
	}

	[NGUIEventHandler]
	void OnClickAwake()
	{
		// Awakening is refused with a message when the pet is awake-able but its enchant level is
		// below PET_SPRITE_MAX_ENCHANT_LV, or when it is already AWAKE.
		bool isEvolveMax = CharacterDataManager.isPetAwakeAbleStatus(_data.character);
		if (isEvolveMax && _data.enchant_lv < CommonConst.PET_SPRITE_MAX_ENCHANT_LV) {
			PopupUI.instance.ShowOk(Localization.Localize("PET_ENCHANT_ERROR_7"), null, String.Empty);

			return;
		}

		// 既に覚醒状態だった場合強化モードへの移行を阻止
		if (_data.rare_grade == PET_RARE_GRADE.AWAKE) {
			PopupUI.instance.ShowOk(Localization.Localize("PET_ALREADY_AWAKE"), null, String.Empty);
			return;
		}

		OpenEnchantMode(EnchantPet.EnchantMode.Awake);
	}

	[NGUIEventHandler]
	void OnClickEvolve()
	{
		// Evolving needs a grade below PET_MAX_GRADE. When the character's evolve key is above 0,
		// it also needs the enchant level at PET_MAX_ENCHANT_LV, the limit the ERROR213 message
		// shows.
		bool exchangableEvolve	= CharacterDataManager.GetCharacterEvolvekey(_data.character) > 0;
		if( _data.grade >= CommonConst.PET_MAX_GRADE ) {
			PopupUI.instance.ShowOk(Localization.Localize("ERROR217"), null, String.Empty);
			return;
		}
		
		// 交換未可能かつ強化Lvが上限でなかったら.
		if( exchangableEvolve == true &&
			_data.enchant_lv < CommonConst.PET_MAX_ENCHANT_LV ) {
			PopupUI.instance.ShowOk(System.String.Format(Localization.Localize("ERROR213"),CommonConst.PET_MAX_ENCHANT_LV),null,String.Empty);
			return;
		}

		OpenEnchantMode(EnchantPet.EnchantMode.Evolve);
	}

	[NGUIEventHandler]
	void OnClickEnchant()
	{
		// Enchanting is refused once the level reaches PET_MAX_ENCHANT_LV.
		if( _data.enchant_lv >= CommonConst.PET_MAX_ENCHANT_LV ) {
			PopupUI.instance.ShowOk(System.String.Format(Localization.Localize("PET_ENCHANT_ERROR_3")),null,String.Empty);
			return;
		}
		OpenEnchantMode(EnchantPet.EnchantMode.Enchant);
	}

	[NGUIEventHandler]
	void OnClickEvolveRareGrade()
	{
		// Locked pets and pets not at PET_MAX_GRADE return with no message. A UNIQUE pet, or one
		// below PET_MAX_ENCHANT_LV, gets an error.
		if( _data.locked == true ) return;
		if( _data.grade != CommonConst.PET_MAX_GRADE ) return;
		if( _data.rare_grade == PET_RARE_GRADE.UNIQUE ) {
			PopupUI.instance.ShowOk(Localization.Localize("ERROR217"),null,String.Empty);
			return;
		}
		if( _data.enchant_lv < CommonConst.PET_MAX_ENCHANT_LV ) {
			PopupUI.instance.ShowOk(System.String.Format(Localization.Localize("ERROR213"),CommonConst.PET_MAX_ENCHANT_LV),null,String.Empty);
			return;
		}
		OpenEnchantMode(EnchantPet.EnchantMode.Evolve_RareGrade);
	}

	[NGUIEventHandler]
	void OnClickEnchantUnique()
	{
		// Only UNIQUE pets whose enchant level runs from PET_MAX_ENCHANT_LV up to just below
		// PET_SPRITE_MAX_ENCHANT_LV proceed. Below that range it returns silently; at or above the
		// cap it shows an error.
		if( _data.rare_grade != PET_RARE_GRADE.UNIQUE ) return;
		if( _data.enchant_lv < CommonConst.PET_MAX_ENCHANT_LV ) return;
		if( _data.enchant_lv >= CommonConst.PET_SPRITE_MAX_ENCHANT_LV ) {
			PopupUI.instance.ShowOk(System.String.Format(Localization.Localize("PET_ENCHANT_ERROR_3")),null,String.Empty);
			return;
		}
		OpenEnchantMode(EnchantPet.EnchantMode.Enchant_Unique);
	}

	[NGUIEventHandler]
	void OnClickSelectPet()
	{
		// With a caller delegate the pet is handed back and the popup closes here. Without one,
		// the deck is updated on the server, and closing waits for the success handler.
		if( clickSelectPet_ != null ) {
			this.clickSelectPet_(_data);
			OnClose();
		}
		else
		{
			SendChangeCharacter( _data.csn );
		}
	}

	[NGUIEventHandler]
	void OnClickUnselectPet()
	{
		if( clickUnselectPet_ != null ) {
			this.clickUnselectPet_(_data);
			OnClose();
		}
		else
		{
			// A pet number of 0 sends the deck with no pet.
			SendChangeCharacter( 0L );
		}
	}

	[NGUIEventHandler]
	void OnClickOptionChange()
	{
		// The details view is hidden while option change is open, and OnClickOptionClose shows it
		// again.
		_petInfoObj.SetActive(false);
		_optionChange.Show(_data);
	}

	void OnClickOptionClose()
	{
		_petInfoObj.SetActive(true);
	}

	//==============================
	// 選択してるペットの変更通信
	//==============================
	void SendChangeCharacter( long csn ) {
		// Sends the current deck's number, name and three character slots alongside the new
		// pet_no. teamDeckSelect is 1-based, hence the -1 when indexing teamDeck_list: for deck 2,
		// the name comes from element 1.
		StringBuilder sb = new StringBuilder();
		sb.Append("updatechardeck?sid="    ).Append( FriendManager.instance.myData.sid );
		sb.Append("&deck_no="    ).Append( FriendManager.instance.teamDeckSelect );
		sb.Append("&deck_name="    ).Append(CommonUtil.EscapeUriString( FriendManager.instance.myData.teamDeck_list[FriendManager.instance.teamDeckSelect-1].teamNameStr ) );
		sb.Append("&csn_1="    ).Append( FriendManager.instance.myData.csn );
		sb.Append("&csn_2="    ).Append( FriendManager.instance.myData.slot2csn );
		sb.Append("&csn_3="    ).Append( FriendManager.instance.myData.slot3csn );
		sb.Append("&pet_no="    ).Append( csn );
		sb.Append("&last_deck_no="    ).Append( FriendManager.instance.teamDeckSelect );
		WWWUtil.instance.Get(sb.ToString(), gameObject, "onSuccessChangeCharacter", "onFailChangeCharacter"
			, true, false, true);
	}
	void onSuccessChangeCharacter( string param ){
		FriendManager fm = FriendManager.instance;
		AudioManager.PlaySFX( "monster_change" );

		// The response is scanned token by token. pet_no updates the stored pet slot, mission_list
		// updates the stage missions, and other properties are skipped.
		var reader = new LitJson.JsonReader( param );
		while( reader.Read() )
		{
			if(!JsonUtil.IsPropertyToken(reader)) continue;
			if (JsonUtil.IsPropertyName(reader, "pet_no")) {
				FriendManager.instance.myData.slotPetcsn		= JsonUtil.GetValueLong(reader);
			}
			else if(JsonUtil.IsPropertyName(reader,"mission_list"))
			{	// [NOTE]ステージミッションの更新.
				MissionManager.UpdateStageMissionList(reader,true,true);
			}
		}
		reader.Close();
		// Marks entry 5 of isManageClear, then rebuilds and applies the selected team before
		// closing.
		SharedData.isManageClear[5] = true; 
		fm.RewriteMyTeam( fm.teamDeckSelect );
		fm.SetMyTeam( fm.teamDeckSelect, true );

		OnClose();
	}

	void onFailChangeCharacter( string error ){
		// All three duplicate errors show ERROR27 with OnClose as the OK callback. Any other error
		// is formatted into ERROR4 with LoadTitle as the callback.
		if( "duplication-csn" == error ){
			PopupUI.instance.ShowOk( Localization.Localize("ERROR27"), base.gameObject, "OnClose" );
		}
		else if( "duplication-ctype" == error ){
			PopupUI.instance.ShowOk( Localization.Localize("ERROR27"), base.gameObject, "OnClose" );
		}
		else if ("duplicate_character" == error) {
			PopupUI.instance.ShowOk(Localization.Localize("ERROR27"), base.gameObject, "OnClose");
		}
		else{
			PopupUI.instance.ShowOk( System.String.Format( Localization.Localize("ERROR4"), error ), base.gameObject, "LoadTitle" );
		}
	}
};
