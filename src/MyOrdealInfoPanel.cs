/*
 * Shows the current stage's ordeal in one of two tabs, ordeal details or a rolling monster banner,
 * and lets the player ask the server to change the ordeal. OnEnable always starts on the ordeal
 * tab. Tab clicks go through OnActivate to UpdateTab, and m_isUpdatingTab ignores OnActivate calls
 * that arrive while a tab update is running. A change runs from ClickChangeMyOrdeal through a
 * popup to ClickOKChangeOrdeal, and then to OnSuccessChangeOrdeal or OnFailChangeOrdeal. The
 * success path replaces SharedData.ordealData with the new sorted list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using LitJson;
using MonsterID;
using TORRALOR;

[AddComponentMenu("Script/UI/newLobby/ready/MyOrdealInfoPanel")]
public class MyOrdealInfoPanel : MonoBehaviour {
	public	UISprite[]			m_ordealTitle;
	public	UILabel[]			m_ordealLabel;
	public	UILabel				m_getRewardCount;

	public UICustomCheckbox[] m_infoTab;
	public GameObject[] m_infoTabObject;
	public RollingBanner.UIRollingBannerController m_rollingBannerCtrl = null;
	public UIButton m_preMobButton = null;
	public UIButton m_nextMobButton = null;
	public UILabel	m_mobCountLabel = null;
	public GameObject m_objOrdealEmpty = null;
	public UIButton		m_ordealChangeButton = null;

	int m_maxMonsterCount = -1;
	MonsterData NowStageData
	{
		get { return MonsterTableManager.Instance.GetMonsterData(SharedData.stageIndex); }
	}

	public enum ORDEAL_READY_TAB_TYPE
	{
		ORDEAL_INFO = 0,
		MONSTER_INFO = 1,
	}
	
	/// <summary>
	/// Values match the tab checkboxes' radioButtonID and the indices 0 and 1 of m_infoTab and
	/// m_infoTabObject.
	/// </summary>
	private ORDEAL_READY_TAB_TYPE m_currentTabType;
	private bool m_isUpdatingTab;


	void OnEnable() {
		m_currentTabType = ORDEAL_READY_TAB_TYPE.ORDEAL_INFO;
		m_isUpdatingTab = true;
		UpdateTab();
	}

	/// <summary>
	/// Clears every tab, then checks and shows index 0 or 1 for the chosen type; both arrays need
	/// at least two entries.
	/// </summary>
	void UpdateTab()
	{
		if(m_currentTabType == ORDEAL_READY_TAB_TYPE.ORDEAL_INFO)
		{
			for(int i=0; i<m_infoTabObject.Length; ++i)
			{
				if(m_infoTab[i] == null ||
					m_infoTabObject[i] == null)
					return;
				
				m_infoTabObject[i].SetActive(false);
				m_infoTab[i].isChecked = false;
			}			

			// The ordeal tab is the object and checkbox at index 0.
			m_infoTabObject[0].SetActive(true);
			m_infoTab[0].isChecked = true;
			
			UpdateOrdealUI();
		}
		else if(m_currentTabType == ORDEAL_READY_TAB_TYPE.MONSTER_INFO)
		{
			for(int i=0; i<m_infoTabObject.Length; ++i)
			{
				if(m_infoTab[i] == null ||
					m_infoTabObject[i] == null)
					return;
				
				m_infoTabObject[i].SetActive(false);
				m_infoTab[i].isChecked = false;
			}	
			
			// The monster tab is index 1, and opening it always rebuilds the banner.
			m_infoTabObject[1].SetActive(true);
			m_infoTab[1].isChecked = true;
			UpdateMobBannerUI(true);
		}
		
		m_isUpdatingTab = false;
	}
	
	void OnActivate(bool isChecked)
	{
		// Only a newly checked tab reacts, and only when no tab update is already in progress.
		if(!m_isUpdatingTab && isChecked)
		{
			if(UICustomCheckbox.current != null)
			{
				m_currentTabType = (ORDEAL_READY_TAB_TYPE)UICustomCheckbox.current.radioButtonID;
				m_isUpdatingTab = true;
				UpdateTab();
			}
		}
		
	}
	
	void UpdateMobBannerUI(bool resetBanner = false)
	{
		StopCoroutine("UpdateBannerItem");
		StartCoroutine("UpdateBannerItem", resetBanner);
	}

	/// <summary>
	/// A reset copies the stage's mob ids into the banner after the frame ends. The counter and
	/// arrows then follow the center index; for example, with 4 mobs and center 3 the label gets 4
	/// and 4, and Next is disabled.
	/// </summary>
	IEnumerator UpdateBannerItem(bool resetBanner = false)
	{
		if(resetBanner)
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

		m_preMobButton.isEnabled = (m_rollingBannerCtrl.nowCenterIndex - 1) >= 0;
		m_nextMobButton.isEnabled = (m_maxMonsterCount > 0) ? (m_rollingBannerCtrl.nowCenterIndex + 1) < m_maxMonsterCount : false;
	}


	/// <summary>
	/// Hides every title and label pair before SetOrdealText fills them; its false result shows the
	/// empty marker. The reward count is 1 when the first ordeal value is 0, otherwise the list
	/// count plus 1, so 3 entries give 4.
	/// </summary>
	void UpdateOrdealUI()
	{
		// 테라스 보훈 영역 내용
		for(int i=0; i<m_ordealTitle.Length; ++i)
		{
			// m_ordealLabel is indexed by m_ordealTitle's length, so it must be at least as long.
			m_ordealTitle[i].gameObject.SetActive(false);
			m_ordealLabel[i].gameObject.SetActive(false);
		}
		if(null != m_objOrdealEmpty) {
			m_objOrdealEmpty.SetActive(!OrdealTableManager.Instance.SetOrdealText(m_ordealTitle, m_ordealLabel));
		}
		m_getRewardCount.text = string.Format(Localization.Localize("ORDEAL_GET_REWARD_COUNT", SharedData.ordealData[0].get() == 0 ? 1 : SharedData.ordealData.Count + 1));

		if(null != OrdealMain.Instance) {
			var kind = OrdealMain.Instance.GetKindOfStage(SharedData.stageIndex);
			// The change button is disabled on HONEYBONUS stages.
			m_ordealChangeButton.isEnabled = kind != STAGE_KIND.HONEYBONUS;
		}
		
		return;
	}

	[NGUIEventHandler]
	void ClickChangeMyOrdeal() {
		// Passes whether freeChange is 0 and the current price; on confirmation the popup calls
		// ClickOKChangeOrdeal by name.
		OrdealChangePopup.Show(gameObject, "ClickOKChangeOrdeal",
				string.Empty, OrdealMain.Instance.freeChange == 0,
				OrdealMain.Instance.changePrice);
	}

	void ClickOKChangeOrdeal() {
		var param = new System.Text.StringBuilder(256);

		param.Append("ordealchange?sid=").Append(FriendManager.instance.myData.sid);

		WWWUtil.instance.Get(param.ToString(), gameObject, "OnSuccessChangeOrdeal", "OnFailChangeOrdeal", true, false, true);
	}

	/// <summary>
	/// The old ordeal values are copied before SharedData.ordealData is cleared, so the report gets
	/// both lists. The new comma-separated list is sorted ascending and wrapped in TorraLorInt.
	/// Cash, free changes and the next price are updated before the UI is redrawn.
	/// </summary>
	void OnSuccessChangeOrdeal(string text) {
		var oldOrdealList = new System.Collections.Generic.List<int>();
		var newOrdealList = new System.Collections.Generic.List<int>();
		var buyCount = 0;

		JsonReader jr = new JsonReader(text);
		while(jr.Read()) {
			if(jr.IsPropertyToken()) {
				if(jr.IsPropertyName("ordeal")) {
					for(int i = 0; i < SharedData.ordealData.Count; ++ i) {
						oldOrdealList.Add(SharedData.ordealData[i].get());
					}

					newOrdealList = CommonUtil.ParseStrToIntList(",", jr.GetValue());
					newOrdealList.Sort();

					SharedData.ordealData.Clear();
					for(int i = 0; i < newOrdealList.Count; ++ i) {
						SharedData.ordealData.Add(new TorraLorInt(newOrdealList[i]));
					}
				}
				else if(jr.IsPropertyName("remainCash")) {
					FriendManager.instance.myData.cash = jr.GetValueInt();
				}
				else if(jr.IsPropertyName("freeChange")) {
					OrdealMain.Instance.freeChange = jr.GetValueInt();
				}
				else if(jr.IsPropertyName("nextChangePrice")) {
					OrdealMain.Instance.changePrice = jr.GetValueInt();
				}
				else if(jr.IsPropertyName("buyCount")) {
					buyCount = jr.GetValueInt();
				}
			}
		}

		jr.Close();

		CyraVan.ChangeOrdeal(buyCount, oldOrdealList, newOrdealList);

		UpdateOrdealUI();

		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEvent("UI_UPDATE"));
	}

	/// <summary>
	/// Cash shortage offers the cash shop, a reset or a timeout sends the player back to a lobby,
	/// and any other reason is shown raw before LoadTitle.
	/// </summary>
	void OnFailChangeOrdeal(string reason) {
		if(reason.Equals("not-enough-cash")) {
			PopupUI.instance.ShowOkCancel(Localization.instance.Get("SHOP3"), gameObject, "MoveToCashShop", string.Empty);
		}
		else if(reason.Equals("reset-ordeal-content")) {
			PopupUI.instance.ShowOk(Localization.instance.Get("ORDEAL_MAP_9"), gameObject, "MoveToLobby");
		}
		else if(reason.Equals("ordeal-time-out")) {
			PopupUI.instance.ShowOk(Localization.Localize("ORDEAL_TIME_OUT"), gameObject, "MoveToChallengeLobby");
		}
		else {
			PopupUI.instance.ShowOk(reason, gameObject, "LoadTitle");
		}
	}

	/// <summary>
	/// Both arrows only refresh the counter and arrows from the banner's current index.
	/// </summary>
	[NGUIEventHandler]
	void OnClickPreMonsterInfo()
	{
		UpdateMobBannerUI(false);
	}

	[NGUIEventHandler]
	void OnClickNextMonsterInfo()
	{
		UpdateMobBannerUI(false);
	}
}
