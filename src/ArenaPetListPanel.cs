/*
 * Fills a grid with the player's pets sorted by grade, marking pets already placed in the arena
 * team's pet slots, and sends a grand arena set-pet event when one is tapped.
 */
using Monster;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 아레나 설정에서 팀메이킹 페이지에서 펫을 선택하는 리스트를 관리하는 스크립트
/// </summary>
[AddComponentMenu("Script/UI/newLobby/grandarena/ArenaPetListPanel")]
public class ArenaPetListPanel : MonoBehaviour
{
	public ArenaSettingManager settingManager;

	public UICustomGrid _grid;
	public GameObject _itemPrefab;

	void Awake()
	{

	}

	void OnDisable()
	{
		_grid.Clear();
		// On disable the grid is emptied and isManageClear[5] is set.
		SharedData.isManageClear[5] = true;
	}

	private void UpdateUI()
	{
		InitGrid();
	}

	public void InitGrid()
	{
		_grid.Clear();

		// 내 펫 정보를 가져온다.
		List<PetData> pets = FriendManager.instance.myData.pet_list;
		// 펫 정보를 정렬한다.
		pets.Sort(CommonUtil.PetDataSortByGrade);

		// 리스트에 데이터를 넣어준다.
		List<object> list = new List<object>();
		for (int i = 0; i < pets.Count; i++)
		{
			// The sort above orders FriendManager's pet_list itself; each slot is flagged when its
			// csn is already in a team pet slot.
			list.Add(new PetSlotData(pets[i], isUsing(pets[i].csn), OnClickPetSlot));
		}

		_grid.SetDataList(_itemPrefab, list);
		_grid.repositionNow = true;

		UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(_grid.gameObject);
		scrollView.ResetPosition();
	}

	private bool isUsing(long csn)
	{
		// Empty team pet slots are skipped; a csn match in any slot means the pet is in use.
		for (int i = 0; i < settingManager._teamInfo.petSlot.Length; i++)
		{
			if (settingManager._teamInfo.petSlot[i].data == null)
				continue;
			if (settingManager._teamInfo.petSlot[i].data.csn == csn)
				return true;
		}
		return false;
	}

	public void OnClose()
	{
		settingManager.SendMessage("UnSelectSlot");
		_grid.Clear();
		this.gameObject.SetActive(false);
	}

	private void OnClickPetSlot(PetData data)
	{
		Monster.EventManager.SendEvent(GlobalEvents.Event_GrandArena_SetPetSlot, true, data);
	}
}
