/*
 * Runs a popup where the player picks characters before spending exclusive-item summon tickets.
 * Show stores the category and ticket counts, loads the category's equipment list, requests the
 * candidate characters from the server and refills the selection from the choices sent last time.
 * Selection changes, the server response and Show all set a dirty flag, and Update then refreshes
 * the labels, the slots and the candidate grid once. The OK button stays disabled until every slot
 * holds a selection; the summon request then saves those choices to the shared cache, and on
 * success the reward is applied and the popup closes.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class SummonExclusiveItemPopupUI : AbstractPopupUI<SummonExclusiveItemPopupUI>, IEscapeListener
{
	/// <summary>
	/// The 3 is only an initial capacity; the number of slots set on this list caps how many
	/// characters can be selected.
	/// </summary>
	public List<SummonExclusiveItemSlot> m_slots = new List<SummonExclusiveItemSlot>(3);
	public UILabel m_labelTitle;
	public UICustomGrid m_grid;
	public GameObject m_prefab;
	public UILabel m_labelCount;
	public RewardIcon m_rewardIcon;
	public UILabel m_labelNeedCount;
	public UILabel m_labelMessage;
	public UIButton m_buttonOk;
	private List<ExclusiveEquipGroupItem> m_dataList = new List<ExclusiveEquipGroupItem>();
	/// <summary>
	/// The order matters: UpdateUI hands the selection at index i to slot i.
	/// </summary>
	private List<ExclusiveEquipGroupItem> m_selecteds = new List<ExclusiveEquipGroupItem>();
	private int m_exclusiveId;
	private int m_needCount;
	private int m_hasCount;
	private List<EquipData> m_equipList;
	/// <summary>
	/// Consumed in Update, so several changes within one frame cost a single refresh.
	/// </summary>
	private bool m_isNeedUpdateUI;

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	/// <summary>
	/// The equipment list is only replaced when a category node is found; otherwise the list from
	/// the previous Show stays in use.
	/// </summary>
	public void Show(int exclusiveId, int needCount, int hasCount)
	{
		OnShow();
		m_exclusiveId = exclusiveId;
		m_needCount = needCount;
		m_hasCount = hasCount;
		m_dataList.Clear();
		m_selecteds.Clear();

		EquipDataNode node = EquipDataManager.instance.GetMainCateItem(EquipDataManager.GetMainCate((E_SUB_CATE)exclusiveId));
		if (node != null)
		{
			m_equipList = node.GetEquipData((E_SUB_CATE)exclusiveId);
		}

		// The request is asynchronous, so the auto-fill below runs against the cache before any
		// candidate list arrives.
		RequestSummonExclusiveItemMaster();
		AddAutoRightGrid(SharedData.summonExclusiveCache);
		m_isNeedUpdateUI = true;
	}

	public bool IsSelectedCharacter(ExclusiveEquipGroupItem item)
	{
		// Matches on groupID and charID rather than on the reference, so cached items still match
		// freshly built ones.
		int index = m_selecteds.FindIndex((ExclusiveEquipGroupItem arg) => arg.groupID == item.groupID && arg.charID == item.charID);
		return (0 <= index);
	}

	/// <summary>
	/// Duplicates are ignored. At most one item that is not multi-selectable may be selected at a
	/// time. When every slot is full, the item is dropped without a message.
	/// </summary>
	public void SelectedCharacter(ExclusiveEquipGroupItem item)
	{
		if (IsSelectedCharacter(item))
		{
			return;
		}

		if (item.isMultiSlectable == false)
		{
			// 하나라도 아이템 선택된 캐릭이 선택됬다면 막음-_-
			for (int i = 0; i < m_selecteds.Count; ++i)
			{
				if (m_selecteds[i].isMultiSlectable == false)
				{
					PopupUI.instance.ShowOk(Localization.Localize("SUMMONS_EXCLUSIVE_POPUP_ERROR1"));
					return;
				}
			}
		}

		if (m_slots.Count > m_selecteds.Count)
		{
			m_selecteds.Add(item);
			m_isNeedUpdateUI = true;
		}
	}

	public void UnSelectedCharacter(ExclusiveEquipGroupItem item)
	{
		// A null item, such as the one an empty slot passes, gives -1 and removes nothing.
		int index = item != null ? m_selecteds.FindIndex((ExclusiveEquipGroupItem arg) => arg.groupID == item.groupID && arg.charID == item.charID) : -1;
		if (index >= 0)
		{
			m_selecteds.RemoveAt(index);
			m_isNeedUpdateUI = true;
		}
	}

	/// <summary>
	/// Skips cached entries that are already selected or not multi-selectable. It adds only while
	/// slots are free; with 3 slots and 4 eligible entries, the first 3 are kept.
	/// </summary>
	private void AddAutoRightGrid(List<ExclusiveEquipGroupItem> items)
	{
		if (items != null)
		{
			// m_selecteds 목록을 이전에 선택했던 캐릭으로 자동 채우기
			for (int i = 0; i < items.Count; ++i)
			{
				if (IsSelectedCharacter(items[i]))
				{
					continue;
				}

				if (items[i].isMultiSlectable == false)
				{
					continue;
				}

				if (m_slots.Count > m_selecteds.Count)
				{
					m_selecteds.Add(items[i]);
				}
			}

			// Set whenever a cache list exists, even if nothing was added.
			m_isNeedUpdateUI = true;
		}
	}

	private void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}

	private void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	private void Update()
	{
		if (m_isNeedUpdateUI)
		{
			m_isNeedUpdateUI = false;
			UpdateUI();
			UpdateList();
		}
	}

	private void UpdateUI()
	{
		if (null != m_labelTitle)
		{
			m_labelTitle.text = CommonUtil.GetRewardText(REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM, m_exclusiveId);
		}

		StringBuilder sb = new StringBuilder(128);

		if (null != m_labelCount)
		{
			sb.Remove(0, sb.Length);
			// "#,###0" groups thousands and still prints a single 0 for zero; with comma grouping,
			// 12345 becomes "12,345".
			sb.AppendFormat("{0:#,###0}", m_hasCount);
			m_labelCount.text = sb.ToString();
		}

		if (null != m_rewardIcon)
		{
			m_rewardIcon.ShowSpriteIcon(REWARD_TYPE.SUMMON_EXCLUSIVE_ITEM_GACHA_DUMMY, m_exclusiveId);
		}

		if (null != m_labelNeedCount)
		{
			sb.Remove(0, sb.Length);
			sb.AppendFormat("x{0}", m_needCount);
			m_labelNeedCount.text = sb.ToString();
		}

		// Slots past the selection count get null and show empty. A selection with a positive
		// groupID also gives its slot null.
		for (int i = 0; i < m_slots.Count; ++i)
		{
			if (null != m_slots[i])
			{
				List<ExclusiveEquipGroupItem> selected = null;
				if (m_selecteds.Count > i)
				{
					// 캐릭터는 하나만 표시
					if (m_selecteds[i].groupID <= 0)
					{
						selected = new List<ExclusiveEquipGroupItem>();
						selected.Add(m_selecteds[i]);
					}
				}

				m_slots[i].SetData(selected, m_equipList);
			}
		}

		if (null != m_labelMessage)
		{
			sb.Remove(0, sb.Length);
			sb.AppendFormat(Localization.Localize("SUMMONS_EXCLUSIVE_POPUP_DESC"), m_needCount);
			m_labelMessage.text = sb.ToString();
		}

		if (null != m_buttonOk)
		{
			// The button is enabled only when the selection count equals the slot count.
			m_buttonOk.isEnabled = IsAbleSummonExclusiveItem();
		}
	}

	/// <summary>
	/// Only candidates with groupID &lt;= 0 are listed. The grid is built from the prefab the first
	/// time and has its data swapped on later refreshes.
	/// </summary>
	private void UpdateList()
	{
		if (null != m_grid && null != m_prefab)
		{
			List<object> dataList = new List<object>();
			for (int i = 0; i < m_dataList.Count; ++i)
			{
				if (m_dataList[i].groupID <= 0)
				{
					dataList.Add(m_dataList[i]);
				}
			}

			// A grid that already has items keeps them and only has its data replaced, without a
			// reposition.
			if (0 < m_grid.GetItemCount())
			{
				m_grid.ChangeDataList(dataList);
			}
			else
			{
				m_grid.Clear();
				m_grid.SetDataList(m_prefab, dataList);
				m_grid.repositionNow = true;
			}
		}
	}

	private bool IsAbleSummonExclusiveItem()
	{
		// SelectedCharacter never adds past the slot count, so equality means every slot is
		// filled.
		return (m_slots.Count == m_selecteds.Count);
	}

	private void RequestSummonExclusiveItemMaster()
	{
		StringBuilder sb = new StringBuilder(128);
		sb.Append("getsummonexclusivechoicemaster?sid=").Append(FriendManager.instance.myData.sid);
		WWWUtil.instance.Get(sb.ToString(), this, typeof(WWWPacket.SummonExclusiveItemMaster), "OnReponseSummonExclusiveItemMaster");
	}

	private void OnReponseSummonExclusiveItemMaster(IJsonPacket packet, string text, bool failed)
	{
		if (failed)
		{
			PopupUI.instance.ShowOk(text);
		}
		else
		{
			WWWPacket.SummonExclusiveItemMaster packetObj = (packet as WWWPacket.SummonExclusiveItemMaster);
			if (packetObj != null)
			{
				// Only charID is set on each new item; the other fields keep their defaults.
				m_dataList.Clear();

				for (int i = 0; i < packetObj.detail.char_id_list.Count; ++i)
				{
					int charId = packetObj.detail.char_id_list[i];
					ExclusiveEquipGroupItem item = new ExclusiveEquipGroupItem();
					item.charID = charId;
					m_dataList.Add(item);
				}

				// Orders by groupID descending, then characters the player owns (found in
				// character_list) before unowned ones, then charID ascending. For example, with
				// equal groupIDs an owned 300 comes before an unowned 100.
				m_dataList.Sort((a, b) =>
				{
					if (a != b)
					{
						bool bAcheck = FriendManager.instance.myData.character_list.FindIndex((CharacterData arg) => arg.character == a.charID) > -1;
						bool bBcheck = FriendManager.instance.myData.character_list.FindIndex((CharacterData arg) => arg.character == b.charID) > -1;

						if (a.groupID > b.groupID)
						{
							return -1;
						}
						else if (a.groupID < b.groupID)
						{
							return 1;
						}
						else if (bAcheck != bBcheck)
						{
							if (bAcheck)
							{
								return -1;
							}
							else if (bBcheck)
							{
								return 1;
							}
						}
						else if (a.charID < b.charID)
						{
							return -1;
						}
						else if (a.charID > b.charID)
						{
							return 1;
						}
					}

					return 0;
				});

				m_isNeedUpdateUI = true;
			}
			else
			{
				Debug.Log("getsummonexclusivechoicemaster Packet Data is NULL");
			}
		}
	}

	[NGUIEventHandler]
	private void OnClickClose()
	{
		OnClose();
	}

	[NGUIEventHandler]
	private void OnClickOk()
	{
		// The ticket check comes first. With enough tickets but unfilled slots, the click does
		// nothing.
		if (m_hasCount < m_needCount)
		{
			PopupUI.instance.ShowOk(Localization.Localize("SUMMONS_POPUP_NOT_ENOUGH"));
		}
		else if (IsAbleSummonExclusiveItem())
		{
			RequestSummonExclusiveItem();
		}
	}

	private void RequestSummonExclusiveItem()
	{
		StringBuilder sb = new StringBuilder(64);
		sb.Append("summonexclusiveitem?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&category=").Append(m_exclusiveId);

		// 캐릭터 아이디만 보냄
		List<ExclusiveEquipGroupItem> selecteds = m_selecteds.FindAll(x => x.isGroupType == false);
		// The cache is overwritten before the reply arrives, so the next Show pre-selects these
		// characters whether or not the summon succeeds.
		SharedData.summonExclusiveCache.Clear();
		if (selecteds != null)
		{
			sb.Append("&select_char_id=");
			for (int i = 0; i < selecteds.Count; ++i)
			{
				sb.Append(selecteds[i].charID);
				if (i != selecteds.Count - 1)
				{
					sb.Append(",");
				}

				if (SharedData.summonExclusiveCache != null)
				{
					SharedData.summonExclusiveCache.Add(selecteds[i]);
				}
			}
		}

		WWWUtil.instance.Get(sb.ToString(), this, typeof(WWWPacket.SummonExclusiveItem), "OnResponseSummonExclusiveItem");
	}

	private void OnResponseSummonExclusiveItem(IJsonPacket packet, string text, bool failed)
	{
		if (failed)
		{
			// An inventory-full reply opens the sell shop, and a ticket shortage shows the
			// not-enough popup. Any other error text is shown inside the ERROR4 format, with
			// LoadTitle as the popup's callback.
			if ("not-enough-inventory-slot" == text)
			{
				EquipmentSell.instance.ShowShop(Localization.Localize("ERROR37"), gameObject, "onMoveToManage");
			}
			else if ("not-enough-summon-item" == text)
			{
				PopupUI.instance.ShowOk(Localization.Localize("SUMMONS_POPUP_NOT_ENOUGH"));
			}
			else
			{
				StringBuilder sb = new StringBuilder(64);
				sb.AppendFormat(Localization.Localize("ERROR4"), text);
				PopupUI.instance.ShowOk(sb.ToString(), this.gameObject, "LoadTitle");
			}
		}
		else
		{
			WWWPacket.SummonExclusiveItem packetObj = (packet as WWWPacket.SummonExclusiveItem);
			if (packetObj != null)
			{
				int prevCount = 0;
				// The held count is read before AddExclusiveItemSummons runs, so curCount is based
				// on the count before this summon.
				SummonsData exclusiveSummons = FriendManager.instance.GetExclusiveItemSummonsData(packetObj.detail.category);
				if (exclusiveSummons != null)
				{
					prevCount = exclusiveSummons.haveCount;
				}

				// An isn of -1 means no inventory entry is added.
				if (packetObj.detail.isn != -1L)
				{
					FriendManager.instance.AddInventory(packetObj.detail.isn, packetObj.detail.item_id, packetObj.detail.is_new_item, packetObj.detail.lock_yn);
				}

				// Group selections are expanded to every candidate sharing that groupID, so the
				// log call receives individual character IDs.
				List<int> charIDs = new List<int>();
				for (int i = 0; i < m_selecteds.Count; ++i)
				{
					if (m_selecteds[i].isGroupType == false)
					{
						charIDs.Add(m_selecteds[i].charID);
					}
					else
					{
						List<ExclusiveEquipGroupItem> items = m_dataList.FindAll(x => x.groupID == m_selecteds[i].groupID);
						for (int j = 0; j < items.Count; ++j)
						{
							charIDs.Add(items[j].charID);
						}
					}
				}

				// For example, 10 held and cnt 5 gives curCount 5.
				int curCount = prevCount - packetObj.detail.cnt;
				FriendManager.instance.AddExclusiveItemSummons(packetObj.detail.category, packetObj.detail.cnt, false);

				CyraVan.SummonsExclusiveItem(packetObj.detail.item_id, packetObj.detail.isn, packetObj.detail.category, curCount, packetObj.detail.cnt, charIDs);
				GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_SUMMONS_EQUIPMENT_UPDATE));

				EquipData equipData = EquipDataManager.GetEquipData(packetObj.detail.item_id);
				if (equipData != null)
				{
					ChatUI.SendChat("SUMMONITEM", packetObj.detail.item_id.ToString());
				}

				SummonsUI.ShowExclusiveItemResult(packetObj.detail.item_id);

				MissionManager.UpdateMissionList(packetObj.detail.mission_list, true, true);
				GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_SPECIALMISSION_NEW_UPDATE));

				// The popup closes only after a successful reply; failures leave it open.
				OnClose();
			}
			else
			{
				Debug.Log("summonexclusiveitem Packet Data is NULL");
			}
		}
	}
}
