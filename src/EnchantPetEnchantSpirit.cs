/*
 * Runs the spirit-enchant page for the target pet. It listens for slot-click and slot-remove
 * events and keeps the list of chosen material pets. After every change it rebuilds a
 * PetEnchantCalculateData from that list. updateUI then pushes the result to the target view, the
 * price label, the enchant button and the row of selected slots. Pressing enchant checks coins and
 * hands the same calculation object to EnchantPetEnchantSpiritPopupUI. The popup's close callback
 * may leave the scene once the target reaches the spirit enchant cap. SetData must run before any
 * click handler, because calculateEnchant without a target and OnClickPetSlot both read m_calData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class EnchantPetEnchantSpirit : EnchantPetUI
{
	public PetSlot m_petSlot;
	public EnchantPetEnchantTarget m_targetUI;
	public PetEnchantSpiritSelectedSlot[] m_selectedMaterialSlots;				// 선택된 펫을 보여주기 위한 개체
	public UILabel m_labelSelectedCount;
	public UIButton m_buttonEnchant;
	public UILabel m_labelEnchantPrice;
	public EnchantPetEnchantSpiritPopupUI m_popupUI;
	
	private PetEnchantCalculateData m_calData;
	private PetData m_tempData;
	/// <summary>
	/// Chosen materials in selection order; each csn appears at most once because selectMaterial
	/// skips duplicates.
	/// </summary>
	private List<PetSlotSourceData> m_selectedSlotData = new List<PetSlotSourceData>();

	void OnEnable()
	{
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_CLICK_ENCHANT_PET, gameObject, "OnClickPetSlot");
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_CLICK_ENCHANT_REMOVE_PET, gameObject, "OnClickPetSlotRemove");

		updateUI();
	}

	void OnDisable()
	{
		// Removal is skipped when no EventManager exists, so disabling during teardown does not
		// reach Instance.
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated() )
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_CLICK_ENCHANT_PET, gameObject);
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_CLICK_ENCHANT_REMOVE_PET, gameObject);
		}

		if (null != m_popupUI)
		{
			m_popupUI.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Drops the calculation, the pet waiting for confirmation and the selection; updateUI is not
	/// called, so labels keep their old text until the next refresh.
	/// </summary>
	public override void Clear()
	{
		m_calData = null;
		m_tempData = null;
		m_selectedSlotData.Clear();

	}

	public override void SetData(PetData target)
	{
		// 활성화 될때
		gameObject.SetActive(true);
		// Passing the target builds a fresh calculation, which also starts MaxExps over with a
		// single bar.
		calculateEnchant(target);
		updateUI();
	}

	/// <summary>
	/// Filters candidate materials: only a unique pet of grade 4 that is not the target, not locked
	/// and not in use passes, and nothing passes before SetData has set a target.
	/// </summary>
	public override bool MaterialCondition(PetData data)
	{
		if (m_calData == null || m_calData.Target == null)
		{
			return false;
		}

		// 자기자신은 제외
		if (data.csn == m_calData.Target.csn)
		{
			return false;
		}

		// 잠겨진 펫 제외
		if (data.locked)
		{
			return false;
		}

		// 장착중인 펫 제외
		if (CommonUtil.CheckUsingPet(data))
		{
			return false;
		}

		if (data.rare_grade != PET_RARE_GRADE.UNIQUE)
		{
			return false;
		}

		if (data.grade != 4)
		{
			return false;
		}

		return true;
	}

	public override bool isSelectedMaterial(long csn)
	{
		if ( -1 != m_selectedSlotData.FindIndex(delegate(PetSlotSourceData x) { return (x.csn == csn); }))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Recomputes the numbers from the current selection; with a null target it reuses the existing
	/// m_calData, which must already exist.
	/// </summary>
	private void calculateEnchant(PetData target = null)
	{
		if (null != target)
		{
			m_calData = new PetEnchantCalculateData();
			m_calData.IsShowExp = false;
			// One bar sized for a full set of materials at 100 exp each.
			m_calData.MaxExps.Add(CommonConst.PET_SPIRIT_MATERIAL_COUNT * 100);
			m_calData.Target = target;
		}

		m_calData.Level = m_calData.Target.enchant_lv;
		m_calData.Exp = 0;

		m_calData.MaterialData.Clear();
		m_calData.MaterialData.AddRange(m_selectedSlotData.ToArray());

		// Each material counts 100, so with PET_SPIRIT_MATERIAL_COUNT at 5, for example, three
		// picks give AddExp 300 against a 500 bar.
		m_calData.AddExp = 100 * m_selectedSlotData.Count;
		// The level rises by exactly one only when the selection reaches the full count; in the
		// example above, three picks keep LevelAfter equal to Level.
		m_calData.LevelAfter = (CommonConst.PET_SPIRIT_MATERIAL_COUNT > m_selectedSlotData.Count)? m_calData.Level : m_calData.Level + 1;
		m_calData.ExpAfter = m_calData.AddExp;

		// The price is a flat value from the player data and does not depend on how many materials
		// are chosen.
		m_calData.Price = FriendManager.instance.myData.enchant_pet_sprite_price;
	}

	private void updateUI()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder(64);
		if (null != m_calData)
		{
			if (null != m_petSlot)
			{
				m_petSlot.SetData(m_calData.Target);
			}

			if (null != m_targetUI)
			{
				m_targetUI.UpdateUI(m_calData);
			}

			if (null != m_labelEnchantPrice)
			{
				sb.Remove(0, sb.Length);

				// The price is wrapped in red NGUI colour markup when the player cannot pay; the
				// format groups thousands, e.g. 12345 becomes 12,345 and 0 stays 0.
				if (m_calData.Price <= FriendManager.instance.myData.coin)
				{
					sb.AppendFormat("{0:#,###0}", m_calData.Price);
				}
				else
				{
					sb.AppendFormat("[FF0000]{0:#,###0}[-]", m_calData.Price);
				}

				m_labelEnchantPrice.text = sb.ToString();
			}

			if (null != m_buttonEnchant)
			{
				// Enabled only while AddExp is positive, that is, while at least one material is
				// chosen.
				m_buttonEnchant.isEnabled = (0 < m_calData.AddExp) ? true : false;
				m_buttonEnchant.SetState((m_buttonEnchant.isEnabled) ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
			}
		}

		if (null != m_labelSelectedCount)
		{
			sb.Remove(0, sb.Length);
			sb.AppendFormat("{0}/{1}", m_selectedSlotData.Count, CommonConst.PET_SPIRIT_MATERIAL_COUNT);
			m_labelSelectedCount.text = sb.ToString();
		}

		// Slots past the selection count receive null data; slots past PET_SPIRIT_MATERIAL_COUNT
		// are also flagged, e.g. the sixth slot when the count is 5.
		for (int i = 0; i < m_selectedMaterialSlots.Length; i++)
		{
			PetSlotSourceData data = null;
			if ( i < m_selectedSlotData.Count )
			{
				data = m_selectedSlotData[i];
			}

			if (null != m_selectedMaterialSlots[i])
			{
				m_selectedMaterialSlots[i].SetData(data, (((i+1) > CommonConst.PET_SPIRIT_MATERIAL_COUNT)));
			}
		}
	}

	/// <summary>
	/// Given to each selected slot as its click callback, so clicking a shown material unselects
	/// it.
	/// </summary>
	private void OnClickSelectedSlotDelegate(PetSlotSource slot)
	{
		unSelectMaterial(slot.data);
	}

	// 정령펫 강화를 위해 특정 펫을 제물로 삭제 준비(UI에서만 삭제됨 - 리스트 관리는 따로 된다.)
	private void selectMaterial(PetData data)
	{
		if (-1 != m_selectedSlotData.FindIndex(delegate(PetSlotSourceData x) { return (x.csn == data.csn); }))
		{
			return;
		}

		// 해당 펫 데이터를 선택됭 상태라고 알려준다
		PetSlotSourceData slotData = new PetSlotSourceData(data, false, OnClickSelectedSlotDelegate);
		m_selectedSlotData.Add(slotData);

		// Broadcasts the csn so listeners can refresh that pet's entry.
		CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_UPDATE_REFRESH_PET);
		evt.arguments.Add("csn", data.csn);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt);

		calculateEnchant();
		updateUI();
	}

	private void unSelectMaterial(PetData data)
	{
		// An unknown csn returns early, so a remove event for a pet that is not selected changes
		// nothing.
		PetSlotSourceData slotData = m_selectedSlotData.Find(delegate(PetSlotSourceData x) { return (x.csn == data.csn); });
		if (null == slotData)
		{
			return;
		}

		m_selectedSlotData.Remove(slotData);

		CustomEventObj evt = new CustomEventObj(CustomEventObj.UI_UPDATE_REFRESH_PET);
		evt.arguments.Add("csn", data.csn);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evt);

		calculateEnchant();
		updateUI();
	}

	private void OnClickPetSlot(CustomEventObj evt)
	{
		// A full selection rejects any further click before the pet is even read.
		if (m_selectedSlotData.Count >= CommonConst.PET_SPIRIT_MATERIAL_COUNT)
		{
			PopupUI.instance.ShowOk(Localization.Localize("PET_ENCHANT_ERROR_6"));
			return;
		}

		PetData data = (PetData)evt.arguments["data"];
		if (null == data)
		{
			return;
		}

		// Pets of grade 3 or higher and unique or better need confirmation: the pet is parked in
		// m_tempData, and onAddMaterialByTempData adds it if the player accepts.
		if (data.grade >= 3 && data.rare_grade >= PET_RARE_GRADE.UNIQUE)
		{
			// 유니크 등급
			m_tempData = data;

			StringBuilder sb = new StringBuilder(64);
			sb.AppendFormat(Localization.Localize("PET_ENCHANT"), CommonUtil.GetCharacterGradeName(data.grade), data.name, data.enchant_lv);
			PopupUI.instance.ShowOkCancel(sb.ToString(), gameObject, "onAddMaterialByTempData");
			return;
		}

		// Refuses once the computed LevelAfter is already at or above the spirit cap.
		if (m_calData.LevelAfter >= CommonConst.PET_SPRITE_MAX_ENCHANT_LV)
		{
			PopupUI.instance.ShowOk(Localization.Localize("PET_ENCHANT_ERROR_2"));
			return;
		}

		selectMaterial(data);
		calculateEnchant();
		updateUI();
	}

	/// <summary>
	/// Runs the cap check that the confirmation branch of OnClickPetSlot returned before, then adds
	/// the parked pet.
	/// </summary>
	private void onAddMaterialByTempData()
	{
		if (m_calData.LevelAfter >= CommonConst.PET_SPRITE_MAX_ENCHANT_LV)
		{
			PopupUI.instance.ShowOk(Localization.Localize("PET_ENCHANT_ERROR_2"));
			return;
		}

		selectMaterial(m_tempData);
		calculateEnchant();
		updateUI();
	}

	private void OnClickPetSlotRemove(CustomEventObj evt)
	{
		PetData data = (PetData)evt.arguments["data"];
		if (null == data)
		{
			return;
		}

		unSelectMaterial(data);
	}

	/// <summary>
	/// With too few coins, offers the coin shop instead; otherwise opens the popup with the current
	/// calculation and onClosePopupUIResult as its close callback.
	/// </summary>
	[NGUIEventHandler]
	private void OnClickEnchant()
	{
		if (null != m_calData)
		{
			// check my coin
			if (m_calData.Price > FriendManager.instance.myData.coin)
			{
				PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP1"), gameObject, "MoveToCoinShop");
				return;
			}

			if (null != m_popupUI)
			{
				m_popupUI.Show(m_calData, onClosePopupUIResult);
			}
		}
	}

	/// <summary>
	/// Prefers TargetAfter, which the popup fills only after a successful enchant; at the spirit
	/// cap, Show would refuse to open again, so the page returns to the previous scene.
	/// </summary>
	private void onClosePopupUIResult()
	{
		// 해당 펫이 최고 강화면 메인으로 나가기
		PetData target = (null != m_calData.TargetAfter) ? m_calData.TargetAfter : m_calData.Target;
		if (target.enchant_lv >= CommonConst.PET_SPRITE_MAX_ENCHANT_LV)
		{
			LobbySceneBase.instance.SwitchToPrevScene();
		}
	}
}
