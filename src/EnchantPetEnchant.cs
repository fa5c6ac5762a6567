/*
 * Lets the player pick material pets to feed into one target pet, shows the expected result, and
 * hands that calculation to a popup that runs the enchant. SetData stores the target and
 * calculates. Click events from the pet list add or remove materials, and each change sends a
 * refresh event carrying that pet's csn so the list can redraw it. m_selectedSlotData is the
 * shared state: calculateEnchant combines it with m_data into m_calData, which updateUI, the
 * max-level checks and the enchant popup all read. Auto-select sends each candidate through
 * OnClickPetSlot with an isAuto flag that suppresses the prompts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 펫 강화 - 강화
/// </summary>
public class EnchantPetEnchant : EnchantPetUI {

	public PetSlot m_petSlot;								/// 펫 슬롯
	public EnchantPetEnchantTarget m_targetUI;				/// 경험치 정보
	public UICustomGrid m_gridSelectedList;					/// 강화 재료 리스트
	public GameObject m_prefabSelectedSlot;					/// 강화 재료 프리팹
	public UILabel m_labelSelectedCount;					/// <결과> 예상 강화도 
	public UIButton m_buttonEnchant;						/// 강화 버튼
	public UILabel m_labelEnchantPrice;						/// 강화 비용
	public EnchantPetEnchantPopupUI m_popupUI;				/// 강화 팝업 강화 버튼.

	private PetData m_data;									/// 펫 데이터  
	private List<PetSlotSourceData> m_selectedSlotData = new List<PetSlotSourceData>();		/// 강화 재료 리스트
	private PetEnchantCalculateData m_calData;				/// 강화 계산
	/// <summary>
	/// Holds a high-grade pet while the confirmation popup is open, so onAddMaterialByTempData can
	/// add it if the player accepts.
	/// </summary>
	private PetData m_tempData;

	#region MonoBehaviour
	void OnEnable()
	{
		// The handlers are bound by method name, so renaming OnClickPetSlot or
		// OnClickPetSlotRemove silently breaks these events; OnDisable removes both.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_CLICK_ENCHANT_PET, gameObject, "OnClickPetSlot");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_CLICK_ENCHANT_REMOVE_PET, gameObject, "OnClickPetSlotRemove");

		updateUI();
	}

	void OnDisable()
	{
		// Checks IsCreated first so the disable path does not reach Instance when no manager
		// exists.
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_CLICK_ENCHANT_PET, gameObject);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_CLICK_ENCHANT_REMOVE_PET, gameObject);
		}
		if (null != m_popupUI)
			m_popupUI.gameObject.SetActive(false);
	}
	#endregion MonoBehaviour

	#region Initialize Data & UI
	/// <summary>
	/// 강화 페이지 클리어
	/// </summary>
	public override void Clear()
	{
		// Resets state without redrawing; callers must call SetData before the UI is used again.
		m_data = null;
		m_calData = null;
		m_tempData = null;

		m_selectedSlotData.Clear();
		if (null != m_gridSelectedList)
			m_gridSelectedList.Clear();
	}

	/// <summary>
	/// 선택한 펫 슬롯
	/// </summary>
	/// <param name="data"></param>
	public override void SetData(PetData data)
	{
		gameObject.SetActive(true);

		m_data = data;

		calculateEnchant();
		updateUI();
	}

	/// <summary>
	/// 강화 재료 비교
	/// </summary>
	/// <param name="data"></param>
	/// <returns></returns>
	public override bool MaterialCondition(PetData data)
	{
		// Reads m_data.csn, so SetData must have run first. Rejects the target itself, locked pets
		// and pets that CheckUsingPet reports as in use.
		if (data.csn == m_data.csn)
			return false;

		if (data.locked)
			return false;

		if (CommonUtil.CheckUsingPet(data))
			return false;

		return true;
	}

	public override bool isSelectedMaterial(long csn)
	{
		if (m_selectedSlotData.FindIndex(x => x.csn == csn) != -1)
			return true;

		return false;
	}

	/// <summary>
	/// 강화 계산
	/// </summary>
	private void calculateEnchant()
	{
		// The max enchant level is passed as a cap, and LevelAfter from this result is what blocks
		// adding further materials.
		m_calData = PetEnchantExpDataManager.instance.Calculate(m_data, m_selectedSlotData, CommonConst.PET_MAX_ENCHANT_LV);
	}

	/// <summary>
	/// UI 업데이트.
	/// </summary>
	private void updateUI()
	{
		StringBuilder builder = new StringBuilder(64);

		// 강화 펫 슬롯 및 정보
		if (m_calData != null)
		{
			if (null != m_petSlot)
				m_petSlot.SetData(m_calData.Target);
			if (null != m_targetUI)
				m_targetUI.UpdateUI(m_calData);

			// 강화 비용.
			if (null != m_labelEnchantPrice)
			{
				builder.Remove(0, builder.Length);
				// A price above the player's coin total is wrapped in an NGUI red color tag. For
				// example, a price of 1500 with 1000 coins shows "[FF0000]1,500[-]".
				if (m_calData.Price <= FriendManager.instance.myData.coin)
					builder.AppendFormat("{0:#,###0}", m_calData.Price);
				else
					builder.AppendFormat("[FF0000]{0:#,###0}[-]", m_calData.Price);
				m_labelEnchantPrice.text = builder.ToString();
			}

			// 강화 버튼.
			if (null != m_buttonEnchant)
			{
				// The button is enabled only when the selected materials add positive experience.
				m_buttonEnchant.isEnabled = (0<m_calData.AddExp) ? true : false;
				m_buttonEnchant.SetState (m_buttonEnchant.isEnabled ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
			}
		}

		// 강화 재료 리스트 및 숫자.
		if (null != m_labelSelectedCount)
		{
			builder.Remove(0, builder.Length);
			// Shows the selected count against the cap, for example "3/" followed by
			// PET_MAX_SOURCECOUNT.
			builder.AppendFormat("{0}/{1}", m_selectedSlotData.Count, CommonConst.PET_MAX_SOURCECOUNT);
			m_labelSelectedCount.text = builder.ToString();
		}
	}
		
	/// <summary>
	/// Given to each selected slot, so clicking a chosen material removes it again.
	/// </summary>
	private void OnClickSelectedSlotDelegate(PetSlotSource slot)
	{
		unSelectMaterial(slot.data);
	}
	#endregion Initialize Data & UI

	#region Event Listener
	/// <summary>
	/// 선택 리스트에 추가.
	/// </summary>
	/// <param name="data"></param>
	private void selectMaterial(PetData data, bool isAutoSelect = false)
	{
		// 중복체크.
		if (m_selectedSlotData.FindIndex(x => x.csn == data.csn) != -1)
			return;

		// 선택 리스트에 추가.
		PetSlotSourceData petSlotSourceData = new PetSlotSourceData(data, false, OnClickSelectedSlotDelegate);
		// This same object is later the key for DeleteItem in unSelectMaterial, so the grid and
		// the list must share it.
		m_selectedSlotData.Add(petSlotSourceData);
		if (null != m_gridSelectedList && null != m_prefabSelectedSlot)
			m_gridSelectedList.Add(m_prefabSelectedSlot, petSlotSourceData);

		// 펫 리스트 업데이트.
		CustomEventObj petSlotEvent = new CustomEventObj(CustomEventObj.UI_UPDATE_REFRESH_PET);
		// The csn tells the pet list which entry to redraw as selected or unselected.
		petSlotEvent.arguments.Add ("csn", data.csn);		
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(petSlotEvent);

		// 수동 선택.
		if (!isAutoSelect)
		{
			calculateEnchant();
			updateUI();
		}
	}

	/// <summary>
	/// 선택 리스트에서 펫 제거.
	/// </summary>
	/// <param name="data"></param>
	private void unSelectMaterial(PetData data)
	{
		// 선택된 펫을 선택 리스트에서 제거한다.
		PetSlotSourceData petSlotSourceData = m_selectedSlotData.Find(x => x.csn == data.csn);
		// An unknown pet is ignored, so a repeated removal has no effect.
		if (petSlotSourceData == null)
			return;

		m_selectedSlotData.Remove(petSlotSourceData);

		if (null != m_gridSelectedList)
			m_gridSelectedList.DeleteItem(petSlotSourceData);

		// 펫 리스트 업데이트.
		CustomEventObj petSlotEvent = new CustomEventObj(CustomEventObj.UI_UPDATE_REFRESH_PET);
		petSlotEvent.arguments.Add("csn", data.csn);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(petSlotEvent);

		calculateEnchant();
		updateUI();
	}
		
	/// <summary>
	/// 펫 슬롯 클릭.
	/// </summary>
	/// <param name="evt">Evt.</param>
	private void OnClickPetSlot(CustomEventObj evt)
	{
		// The cap is checked before the event data is read, so a full list always shows the error.
		if (m_selectedSlotData.Count >= CommonConst.PET_MAX_SOURCECOUNT)
		{
			PopupUI.instance.ShowOk(Localization.Localize("PET_ENCHANT_ERROR_1"));
			return;
		}

		PetData data = (PetData)evt.arguments["data"];
		if (data == null)
			return;

		bool isAutoSelect = false;
		if (evt.arguments.ContainsKey("isAuto"))
			isAutoSelect = (bool)evt.arguments["isAuto"];

		// 희귀도가 고급 보통 이상.
		if (isAutoSelect == false && data.grade >= 3 && ENUM_PET_RARE_GRADE.COMMON <= data.rare_grade)
		{
			// High-grade pets are added only after confirmation, and that return also skips the
			// max-level check below, so onAddMaterialByTempData repeats it.
			m_tempData = data;

			StringBuilder builder = new StringBuilder(64);
			builder.AppendFormat(Localization.Localize("PET_ENCHANT"), CommonUtil.GetCharacterGradeName(data.grade), data.name, data.enchant_lv);
			PopupUI.instance.ShowOkCancel(builder.ToString(), gameObject, "onAddMaterialByTempData");

			return;
		}
	
		// 최대 강화 레벨까지만 가능하다.
		if (m_calData.LevelAfter >= CommonConst.PET_MAX_ENCHANT_LV)
		{
			// Auto mode stays silent here; once the level cap is reached, every remaining
			// candidate returns at this point.
			if (!isAutoSelect)
				PopupUI.instance.ShowOk(Localization.Localize("PET_ENCHANT_ERROR_2"));
			return;
		}

		// 추가
		selectMaterial(data);
		// 강화 계산 
		calculateEnchant();

		// selectMaterial has already redrawn; this second calculation keeps m_calData current for
		// the next candidate's level check.
		if (!isAutoSelect)
		{
			// UI 업데이트 
			updateUI();
		}
	}

	private void onAddMaterialByTempData()
	{
		// Repeats the level check skipped by the confirmation path, because materials may have
		// pushed LevelAfter to the cap.
		if (m_calData.LevelAfter >= CommonConst.PET_MAX_ENCHANT_LV)
		{
			PopupUI.instance.ShowOk(Localization.Localize("PET_ENCHANT_ERROR_2"));
			return;
		}

		selectMaterial(m_tempData);
	}

	/// <summary>
	/// 펫 슬롯 제거 클릭.
	/// </summary>
	private void OnClickPetSlotRemove(CustomEventObj evt)
	{
		PetData data = (PetData)evt.arguments["data"];
		if (data == null)
			return;

		unSelectMaterial(data);
	}
		
	/// <summary>
	/// 강화 버튼 클릭.
	/// </summary>
	[NGUIEventHandler]
	private void OnClickEnchant()
	{
		if (m_calData != null)
		{
			// When coins are short, the popup offers MoveToCoinShop instead of opening the enchant
			// popup.
			if (m_calData.Price > FriendManager.instance.myData.coin)
			{
				PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP1"), gameObject, "MoveToCoinShop");
				return;
			}

			if (null != m_popupUI)
				m_popupUI.Show(m_calData, onClosePopupUIResult);
		}
	}

	/// <summary>
	/// Leaves for the previous scene only when the target has reached the max enchant level;
	/// otherwise the page stays open.
	/// </summary>
	private void onClosePopupUIResult()
	{
		// 강화 끝.
		if (m_data.enchant_lv >= CommonConst.PET_MAX_ENCHANT_LV)
		{
			// 기존 로비 씬으로 이동.
			LobbySceneBase.instance.SwitchToPrevScene();
		}
	}

	/// <summary>
	/// 자동 선택 버튼 클릭.
	/// </summary>
	[NGUIEventHandler]
	private void OnClickAutoSelect()
	{
		// 최대치.
		if (m_selectedSlotData.Count >= CommonConst.PET_MAX_SOURCECOUNT)
		{
			PopupUI.instance.ShowOk(Localization.Localize("PET_ENCHANT_ERROR_1"));
			return;
		}

		// 최대 강화 레벨까지만 가능하다.
		if (m_calData.LevelAfter >= CommonConst.PET_MAX_ENCHANT_LV)
		{
			PopupUI.instance.ShowOk(Localization.Localize("PET_ENCHANT_ERROR_2"));
			return;
		}

		if (null != EnchantPetMaterialList.instance)
		{
			List<PetData> dataList = EnchantPetMaterialList.instance.DataList;

			// Walks the material list in its current order when sorted by grade descending, and in
			// reverse otherwise.
			if (EnchantPetMaterialList.instance.isSortByGradeDown)
			{
				// 정렬 순서로.
				for (int i = 0; i < dataList.Count; i++)
				{
					// 최대치.
					if (m_selectedSlotData.Count >= CommonConst.PET_MAX_SOURCECOUNT)
						break;

					// Candidates that need confirmation, are already enchanted or are already
					// selected are skipped before any event is built.
					if (autoSelectCondition(dataList[i]) == false)
						continue;

					// Only the arguments are read by OnClickPetSlot, so the event name is left
					// empty.
					CustomEventObj evt = new CustomEventObj(string.Empty);
					evt.arguments.Add("data", dataList[i]);
					evt.arguments.Add("isAuto", true);
					OnClickPetSlot(evt);
				}
			}
			else
			{
				// 낮은 등급 부터 선택.
				for (int i = dataList.Count - 1; i >= 0; i--)
				{
					// 최대치.
					if (m_selectedSlotData.Count >= CommonConst.PET_MAX_SOURCECOUNT)
						break;

					if (autoSelectCondition(dataList[i]) == false)
						continue;

					CustomEventObj evt = new CustomEventObj(string.Empty);
					evt.arguments.Add("data", dataList[i]);
					evt.arguments.Add("isAuto", true);
					OnClickPetSlot(evt);
				}
			}
		}

		// 강화 계산.
		calculateEnchant();

		updateUI();
	}

	/// <summary>
	/// Excludes grade 3 or higher pets of COMMON rarity or above, which manual selection asks to
	/// confirm, and any pet with a nonzero enchant level.
	/// </summary>
	private bool autoSelectCondition(PetData data)
	{
		// 희귀도가 고급 보통 이상
		if (data.grade >= 3 && ENUM_PET_RARE_GRADE.COMMON <= data.rare_grade)
			return false;

		// 강화가 되어있으면 제외
		if (data.enchant_lv > 0)
			return false;

		// 이미 추가된 것은 제외.
		if (m_selectedSlotData.FindIndex(x => x.csn == data.csn) != -1)
			return false;

		return true;
	}
}
#endregion
