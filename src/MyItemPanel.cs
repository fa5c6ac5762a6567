/*
 * Drives the pre-battle item panel. It shows or hides the one-shot item checkboxes for the current
 * game mode, displays the random item held for that mode, and buys a new one through a server
 * request. In Chaos mode it also switches between an item tab and a monster banner tab. OnEnable
 * registers two event listeners, which OnDisable removes, and then refreshes the slots and the
 * random item. Popups and requests name their callbacks by string on this gameObject:
 * BuyRandomItem leads to SendBuyRandomItem, which leads to onSuccessBuyRandomItem or
 * onFailBuyRandomItem. The random item id is stored in FriendManager's player data, with a
 * separate field per PvP mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/ready/MyItemPanel")]
public class MyItemPanel : MonoBehaviour {
	
	/// <summary>
	/// Tab values match the checkbox radioButtonID that OnActivate casts, so ITEM_INFO must stay 0
	/// and MONSTER_INFO 1.
	/// </summary>
	public enum CHAOS_READY_TAB_TYPE
	{
		ITEM_INFO = 0,
		MONSTER_INFO,
	}

	private const int ONESHOTITEM_X_OFFSET = 87;

	public OneShotItemDesc	itemDesc;
	
	public UITexture	randomItemTexture;
	public UILabel	randomItemPriceLabel;
	public GameObject	randomItemCheck;
	
	/// <summary>
	/// Indexed by E_ITEMTYPE, and paired by position with the activeTable entries built in
	/// UpdateOneshotItems.
	/// </summary>
	public UICustomCheckbox[] _checkBoxes;
	
	public GameObject randomItemObj_;
	public GameObject premiumItemsObj_;

	//몬스터 정보 배너.
	public RollingBanner.UIRollingBannerController m_rollingBannerCtrl = null;
	public UIButton m_preMobButton = null;
	public UIButton m_nextMobButton = null;
	public UILabel m_mobCountLabel = null;

	public UICustomCheckbox[] m_tab;

	public ActivateByGameMode startButtonActiveByGameMode = null;

	/// <summary>
	/// Each value is used as an index into _checkBoxes, so this order must match the checkbox array
	/// order in the scene.
	/// </summary>
	public enum E_ITEMTYPE
	{
		eIT_VIT = 0, // 체력 증강제
		eIT_AUTOREPLAY, //자동 재도전
		eIT_PVPCASHAUTOREPLAY //캐쉬 파티원 자동 변경
	}


	/// <summary>
	/// Stays -1 until the first banner reset, then holds the stage's mob count, or 0 when the stage
	/// has no mob list.
	/// </summary>
	int m_maxMonsterCount = -1;
	/// <summary>
	/// Looked up again on every access from the current SharedData.stageIndex, and may be null.
	/// </summary>
	MonsterData NowStageData
	{
		get { return MonsterTableManager.Instance.GetMonsterData(SharedData.stageIndex); }
	}


	private CHAOS_READY_TAB_TYPE currentTabType
	{
		get;
		set;
	}

	public UICustomCheckbox[] checkBoxes
	{
		get { return _checkBoxes; }
	}

	void Start() {
		randomItemPriceLabel.text = CommonConst.RandomItemPrice.ToString();
		
	}
	
	void OnEnable() {
		// Listener methods are found by name, so renaming ChangeItemState or OnSelectedItem
		// silently breaks these events.
		EventManager.Instance.addEventListener(CustomEventObj.MYITEMPANEL_ITEM_STATE_CHANGE, gameObject, "ChangeItemState");
		EventManager.Instance.addEventListener(CustomEventObj.MYITEMPANEL_SELECTED_ITEM, gameObject, "OnSelectedItem");
		UpdateOneshotItems();
		UpdateRandomItem(true);
		// This runs after UpdateRandomItem(true), so any random-item description that call
		// selected is replaced by no selection.
		itemDesc.SelectItem(ONESHOT_ITEM_TYPE.NONE);

		bool bAutoEnchantEvent = SharedData.IsAutoEnchantStage();
		bool unlockEnchant = FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.ENCHANT);
		// Premium items appear only when the stage is an auto-enchant stage and the enchant
		// tutorial has been cleared.
		premiumItemsObj_.SetActive(bAutoEnchantEvent && unlockEnchant);
		
		if(SharedData.GetGameMode(SharedData.stageIndex) == GameMode.Chaos)
		{
			currentTabType = CHAOS_READY_TAB_TYPE.ITEM_INFO;
			// Every enable in Chaos mode resets the tab to the item tab.
			m_tab[(int)currentTabType].isChecked = true;
		}


        if (null != startButtonActiveByGameMode)
        {
            startButtonActiveByGameMode.UpdateUI();
        }
	}
	
	void OnDisable() {
		// Listeners are removed only if the EventManager exists, so disabling during teardown does
		// not go through Instance.
		if(EventManager.IsCreated()) {
			EventManager.Instance.removeEventListener(CustomEventObj.MYITEMPANEL_ITEM_STATE_CHANGE, gameObject);
			EventManager.Instance.removeEventListener(CustomEventObj.MYITEMPANEL_SELECTED_ITEM, gameObject);
		}
	}
	
	/// <summary>
	/// Events flagged "back" are ignored. Checking cash auto-replay forces the auto-replay box on,
	/// then either offers the cash shop when cash is exactly 0 or opens the cash auto-replay setup.
	/// Unchecking auto-replay is undone while cash auto-replay is still held.
	/// </summary>
	void OnSelectedItem(CustomEventObj a_evt)
	{
		var itemId = (ONESHOT_ITEM_TYPE)a_evt.arguments["type"];
		var check = (bool)a_evt.arguments["check"];
		var isBack = (bool)a_evt.arguments["back"];
		
		if(isBack)
			return;
		
		if(itemId == ONESHOT_ITEM_TYPE.AUTO_REPLAY_PVP_USE_CASH && check) {
			if(!_checkBoxes[(int)E_ITEMTYPE.eIT_AUTOREPLAY].isChecked) {
				_checkBoxes[(int)E_ITEMTYPE.eIT_AUTOREPLAY].isChecked = true;
			}
			
			if(FriendManager.instance.myData.cash == 0) {
				// The Ok button calls MoveToCashShop on this gameObject by name.
				PopupUI.instance.ShowOkCancel(Localization.Localize("TEAM_PVP_CASH_ERROR5"), gameObject, "MoveToCashShop", string.Empty);
			}
			else {
				PvPCashAutoReplay.instance.OnShow();
			}
		}
		
		if(itemId == ONESHOT_ITEM_TYPE.AUTO_REPLAY) {
			if(!check) {
				// Cash auto-replay depends on plain auto-replay, so the box is re-checked instead
				// of being cleared.
				if(SharedData.CheckItemInfo(ONESHOT_ITEM_TYPE.AUTO_REPLAY_PVP_USE_CASH)) {
					_checkBoxes[(int)E_ITEMTYPE.eIT_AUTOREPLAY].isChecked = true;
				}
			}
			else {
				if(!AutoReplayPopup.IsShow()) {
					AutoReplayPopup.Show();
				}
			}
		}
	}

	/// <summary>
	/// Forwards to the description panel; x is the horizontal position that the other callers take
	/// from the chosen slot.
	/// </summary>
	public void SelectItem(ONESHOT_ITEM_TYPE itemType, bool isRandomItem, bool isRoundItem = false, float x = 0f) {
		itemDesc.SelectItem(itemType, isRandomItem, isRoundItem, x);
	}

	void UpdateMobBannerUI(bool resetBanner = false)
	{

		// Stopping by name first ensures that only one banner update runs at a time, since a reset
		// waits a frame before applying data.
		StopCoroutine("UpdateBannerItem");
		StartCoroutine("UpdateBannerItem", resetBanner);
	}

	/// <summary>
	/// A reset copies the stage's mob ids into the banner, after waiting for the end of the frame.
	/// Every call then updates the counter and arrows from the banner's center index. For example,
	/// with 3 mobs and center 0 the label gets 1 and 3, Prev is disabled and Next is enabled; at
	/// center 2, Next is disabled.
	/// </summary>
	IEnumerator UpdateBannerItem(bool resetBanner = false)
	{
		// Calls without a reset keep the previous mob count, which is still -1 if no reset has
		// happened yet.
		if(NowStageData != null && resetBanner)
		{
			m_maxMonsterCount = 0;
			List<int> mob_list = NowStageData.mob_list;
			List<object> resultList = new List<object>();
			if(mob_list != null)
			{
				m_maxMonsterCount = mob_list.Count;
				for(int i=0; i<mob_list.Count; ++i)
				{
					resultList.Add(mob_list[i]);
				}
			}
			yield return new WaitForEndOfFrame();
			m_rollingBannerCtrl.SetDataList(resultList);
		}
		
		
		if(m_mobCountLabel != null)
		{
			m_mobCountLabel.text = string.Format(Localization.Localize("LOBBY100"), m_rollingBannerCtrl.nowCenterIndex + 1, m_maxMonsterCount);
		}

		if(m_preMobButton != null)
		{
			m_preMobButton.isEnabled = (m_rollingBannerCtrl.nowCenterIndex - 1) >= 0;
		}

		if(m_nextMobButton != null)
		{
			// A count of 0 or -1 always disables Next.
			m_nextMobButton.isEnabled = (m_maxMonsterCount > 0) ? (m_rollingBannerCtrl.nowCenterIndex + 1) < m_maxMonsterCount : false;
		}
	}


	/// <summary>
	/// Only Chaos mode reacts, and only to the newly checked tab; the unchecking call of the other
	/// tab is ignored.
	/// </summary>
	void OnActivate(bool isChecked)
	{
		if(SharedData.GetGameMode(SharedData.stageIndex) == GameMode.Chaos)
		{
			if(isChecked)
			{
				if(UICustomCheckbox.current != null)
				{
					currentTabType = (CHAOS_READY_TAB_TYPE)UICustomCheckbox.current.radioButtonID;
					ChaosPanelUpdateTab();
				}
			}
		}
	}

	/// <summary>
	/// Only the monster tab needs work here; it rebuilds the banner each time it is opened.
	/// </summary>
	void ChaosPanelUpdateTab()
	{
		if(currentTabType == CHAOS_READY_TAB_TYPE.MONSTER_INFO)
		{
			UpdateMobBannerUI(true);
		}
	}

	/// <summary>
	/// Both auto-replay variants share one checkbox, so either item's state is mirrored onto the
	/// eIT_AUTOREPLAY box.
	/// </summary>
	void ChangeItemState(CustomEventObj evt) {
		var itemId = (ONESHOT_ITEM_TYPE)evt.arguments["type"];
		var check = (bool)evt.arguments["check"];
		if( itemId == ONESHOT_ITEM_TYPE.AUTO_REPLAY_PVP_USE_CASH ){
			_checkBoxes[(int)E_ITEMTYPE.eIT_AUTOREPLAY].isChecked = check;
		}
		else if( itemId == ONESHOT_ITEM_TYPE.AUTO_REPLAY ){
			_checkBoxes[(int)E_ITEMTYPE.eIT_AUTOREPLAY].isChecked = check;
		}
	}

	/// <summary>
	/// Slot 1 is always shown. Slot 2 is shown on world dungeon stages, except Crack when crack
	/// auto-replay is disabled, and also in PvP Normal with a league grade above 0, event defence,
	/// GoldCrack and PvP SilverStar. Slot 3 appears only in PvP Normal with a league grade above 0
	/// or in PvP SilverStar.
	/// </summary>
	protected virtual void UpdateOneshotItems() {
		GameMode gameMode = SharedData.GetGameMode();
		bool[] activeTable = new bool[]{
			true,								// Slot #1 뭉치고기 일괄구입
			!((!CommonData.isCrackAutoReplayEnable &&
			gameMode == GameMode.Crack ||		//Slot #2 자동 재도전
			!SharedData.IsWorldDungeonStage(gameMode)) &&
			!(gameMode == GameMode.PvP &&		// PvP의 경우는 자동재도전 기능을 사용할수 있다.
			SharedData.pvpMode == PVP_Mode.Normal &&
			FriendManager.instance.myData.pvp_league_grade > 0) &&
			!(SharedData.IsEventDefence()) &&
			!(gameMode == GameMode.GoldCrack)) ||
			gameMode == GameMode.PvP &&
			SharedData.pvpMode == PVP_Mode.SliverStar,
			gameMode == GameMode.PvP &&			// Slot #3 파티원 자동 변경
			SharedData.pvpMode == PVP_Mode.Normal &&
			FriendManager.instance.myData.pvp_league_grade > 0 ||
			gameMode == GameMode.PvP &&
			SharedData.pvpMode == PVP_Mode.SliverStar,
		};
		var slotX = -1f;
		// Null checkboxes are skipped.
		for(int i = 0; i < checkBoxes.Length; ++ i) {
			if(null == checkBoxes[i]) continue;
			if(activeTable[i]) {
				checkBoxes[i].gameObject.SetActive(true);
				slotX = checkBoxes[i].transform.localPosition.x + ONESHOTITEM_X_OFFSET;
			} else {
				// A hidden slot is unchecked first so its item does not stay selected while
				// invisible.
				if(checkBoxes[i].isChecked) checkBoxes[i].isChecked = false;
				checkBoxes[i].gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Reads the random item id from the field that matches the mode; Friend and Guild_Friend share
	/// one field, and any other PvP mode leaves it 0. The texture is resized to the loaded image,
	/// and an id of 0 hides the check marker.
	/// </summary>
	protected virtual void UpdateRandomItem(bool bSelect) {
		int itemId = 0;
		if(SharedData.GetGameMode(-1) == GameMode.PvP) {
			if(SharedData.pvpMode == PVP_Mode.Normal) {
				itemId = FriendManager.instance.myData.pvprandomitemid;
			}
			else if(SharedData.pvpMode == PVP_Mode.SliverStar) {
				itemId = FriendManager.instance.myData.pvpsilverstarrandomitemid;
			}
			else if(SharedData.pvpMode == PVP_Mode.Friend || SharedData.pvpMode == PVP_Mode.Guild_Friend) {
				itemId = FriendManager.instance.myData.pvpfriendrandomitemid;
			}
		}
		else if( SharedData.IsEventStage( -1 ) )
		{
			itemId = FriendManager.instance.myData.randomitemid;
		}
		else {
			itemId = FriendManager.instance.myData.randomitemid;
		}
		
		// The texture path is built from the item id, so each item id needs its own item_{id}.png
		// in the asset bundle.
		var textureName = string.Format("ui/localization/oneshotItem/item_{0}.png", itemId);
		Texture tex = AssetBundleLoader.Load<Texture>(textureName);
		
		randomItemTexture.mainTexture = tex;

		if (null != tex)
		{
			randomItemTexture.alpha = 1;
			randomItemTexture.width = tex.width;
			randomItemTexture.height = tex.height;
		}

		if(itemId == 0) {
			randomItemCheck.SetActive(false);
		}
		else {
			randomItemCheck.SetActive(true);

			// With bSelect, the description jumps to the held random item.
			if(true == bSelect)
				onSelectRandomItem();
		}
	}
	
	void onSelectItem(OneShotItemSlot itemSlot) {
		itemDesc.SelectItem(itemSlot.itemType, false, false, itemSlot.transform.localPosition.x);
	}
	
	/// <summary>
	/// Hero items are shown as round items with x fixed at 0 instead of the slot position.
	/// </summary>
	void onSelectHeroItem(OneShotItemSlot itemSlot) {
		itemDesc.SelectItem(itemSlot.itemType, false, true, 0);
	}
	
	/// <summary>
	/// Uses SharedData's selected random item id, not the id read in UpdateRandomItem; 0 means
	/// nothing is selected.
	/// </summary>
	protected void onSelectRandomItem() {
		int itemId = SharedData.GetSelectedRandomItemId();

		if(itemId != 0) {
			itemDesc.SelectItem((ONESHOT_ITEM_TYPE)itemId, false, false, randomItemObj_.transform.localPosition.x);
		}
	}

	/// <summary>
	/// When coins fall below the price, the player is offered the coin shop; otherwise a
	/// confirmation leads to SendBuyRandomItem.
	/// </summary>
	void BuyRandomItem() {
		if(FriendManager.instance.myData.coin < CommonConst.RandomItemPrice) {
			PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP1"), gameObject, "MoveToCoinShop", string.Empty);
		}
		else {
			PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP2"), gameObject, "SendBuyRandomItem", string.Empty);
		}
	}
	
	/// <summary>
	/// In PvP each mode adds one flag, and other PvP modes add none; outside PvP four flags are
	/// sent as 0.
	/// </summary>
	void SendBuyRandomItem() {
		var param = new System.Text.StringBuilder(1000);

		param.Append("getrandomitem?sid=").Append(FriendManager.instance.myData.sid);

		if(SharedData.GetGameMode(-1) == GameMode.PvP) {
			if(SharedData.pvpMode == PVP_Mode.Normal) {
				param.Append("&pvp=1");
			}
			else if(SharedData.pvpMode == PVP_Mode.Friend || SharedData.pvpMode == PVP_Mode.Guild_Friend) {
				param.Append("&friendbattle=1");
			}
			else if(SharedData.pvpMode == PVP_Mode.SliverStar) {
				param.Append("&silverPVP=1");
			}
		}
		else {
			param.Append("&pvp=0");
			param.Append("&boss=0");
			param.Append("&guildbattle=0");
			param.Append("&pvpnewbie=0");
		}

		WWWUtil.instance.Get(param.ToString(), gameObject, "onSuccessBuyRandomItem", "onFailBuyRandomItem", true, false, true);
	}

	/// <summary>
	/// Stores item_id in the same per-mode field that UpdateRandomItem reads, and updates coins. It
	/// then redraws the random item with selection on and broadcasts UI_UPDATE so other panels
	/// refresh.
	/// </summary>
	void onSuccessBuyRandomItem(string param) {
		int itemId = 0;

		var jr = new JsonReader(param);

		while(jr.Read()) {
			if(jr.IsPropertyName("item_id")) {
				itemId = jr.GetValueInt();

				if(SharedData.GetGameMode(-1) == GameMode.PvP) {
					if(SharedData.pvpMode == PVP_Mode.Normal) {
						FriendManager.instance.myData.pvprandomitemid = itemId;
					}
					else if(SharedData.pvpMode == PVP_Mode.Friend || SharedData.pvpMode == PVP_Mode.Guild_Friend) {
						FriendManager.instance.myData.pvpfriendrandomitemid = itemId;
					}
					else if(SharedData.pvpMode == PVP_Mode.SliverStar) {
						FriendManager.instance.myData.pvpsilverstarrandomitemid = itemId;
					}
				}
				else {
					FriendManager.instance.myData.randomitemid = itemId;
				}
			}
			else if(jr.IsPropertyName("coin")) {
				FriendManager.instance.myData.coin = jr.GetValueInt();
			}
		}

		jr.Close();

		UpdateRandomItem(true);

		EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		AudioManager.PlaySFX("item_buy");

		CyraVan.UseRandomItem(itemId);
	}

	/// <summary>
	/// "not-enough-coin" offers the coin shop; any other error is shown inside the ERROR4 text, and
	/// Ok leads to LoadTitle.
	/// </summary>
	void onFailBuyRandomItem(string error) {
		if("not-enough-coin" == error) {
			PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP1"), gameObject, "MoveToCoinShop", string.Empty);
		}
		else {
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
		}
	}

	/// <summary>
	/// Banner arrows only refresh the counter and the arrow states from the banner's new center
	/// index.
	/// </summary>
	[NGUIEventHandler]
	void OnClickMoveBannerMonsterInfo()
	{
		UpdateMobBannerUI(false);
	}
}
