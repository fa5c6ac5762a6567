/*
 * Lists every exchange stage of one type in a scrolling grid. Show stores the current id and type
 * and activates the panel. UpdateUI fills the grid, using the character prefab for character and
 * pet types and the equipment prefab for equipment, and writes a progress label. A coroutine then
 * scrolls the view to the current stage one frame later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/Event/Exchange/EventExchangeMissionPanel")]
public class EventExchangeMissionPanel : MonoBehaviour
{
	public GameObject charSlotPrefab_;
	public GameObject equipSlotPrefab_;
	public UICustomGrid grid_;
	public UIScrollView dragPanel_;
	public UILabel labelProgress_;

	private EVENT_EXCHANGE_TYPE type_;
	private int curMissionId_;
	/// <summary>
	/// Counts the entries whose id is below the current id. It drives both the progress label and
	/// the scroll offset.
	/// </summary>
	private int dragTargetIndex_;
	
	public void Show(int currentId, EVENT_EXCHANGE_TYPE type)
	{
		this.curMissionId_ = currentId;
		this.type_ = type;
		this.dragTargetIndex_ = 0;
		this.gameObject.SetActive (true);
		this.UpdateUI ();
	}

	public void Hide()
	{
		this.gameObject.SetActive (false);
	}

	[NGUIEventHandler()]
	private void OnClose()
	{
		this.Hide ();
	}

	private void UpdateUI()
	{
		grid_.Clear ();
		List<EventExchangeData> allData = EventExchangeDataManager.Instance.GetList (type_);
		List<object> dispList = new List<object> ();
		for (int i = 0; i < allData.Count; i++) {
			// For example, ids 1 to 5 with current id 3 give 2.
			if (this.curMissionId_ > allData [i].id) {
				this.dragTargetIndex_++;
			}
			dispList.Add (allData [i]);
		}
		if (this.type_ == EVENT_EXCHANGE_TYPE.CHARACTER || this.type_ == EVENT_EXCHANGE_TYPE.PET) {
			grid_.SetDataList (charSlotPrefab_, dispList);
		} else if (this.type_ == EVENT_EXCHANGE_TYPE.EQUIP_ITEM) {
			grid_.SetDataList (equipSlotPrefab_, dispList);
		}
		grid_.repositionNow = true;
		dragPanel_.ResetPosition ();
		labelProgress_.text = string.Format(Localization.Localize("EVENT_EXCHANGE_09_" + (int)type_), dragTargetIndex_, allData.Count);
		// The coroutine is stopped by name first, so only one scroll runs at a time.
		StopCoroutine ("DragTarget");
		StartCoroutine ("DragTarget");
	}

	private IEnumerator DragTarget()
	{
		// Waiting one frame lets the grid apply repositionNow before the view moves.
		yield return null;
		// The offset is one cell height per earlier stage, for example cellHeight 100 with index 2
		// gives 200, and the result is then restricted to the panel bounds.
		Vector3 basePos = new Vector3 (0, this.grid_.cellHeight * (this.dragTargetIndex_), 0);
		dragPanel_.MoveRelative (basePos);
		dragPanel_.RestrictWithinBounds (true, dragPanel_.canMoveHorizontally, dragPanel_.canMoveVertically);
	}
}
