/*
 * Each frame, this component works out which of the 22 lobby buff icons to show by querying global
 * timers and the friend, guild and shared-data managers, and turns the icon objects on or off to
 * match. The count of visible icons then sets the size of the icon table: the folder buttons,
 * background and count labels appear only when more than four icons are active. Clicking toggles a
 * fold flag that decides whether the table height covers one row or every row. A UI_UPDATE event
 * reruns the same frame logic at once. A separate call can open the tooltip of a monthly icon that
 * has less than a day left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/common/LobbyBuff")]
public class LobbyBuff : MonoBehaviour
{
	/// <summary>
	/// Entries are in the same order as the literal indices that CheckActiveState writes into
	/// _objectActivationFlags, so index 9 is ExpBoost and index 20 is GUILD_RAID_BUFF_1000; Max
	/// equals 22, the array length.
	/// </summary>
	private enum LobbyBuffType
	{
		AtkDefBuff,
		MonthlyPremium_700,
		MonthlyCristal1,
		MonthlyMagical165,
		MonthlyMaterial28,
		MonthlyItem,
		FreePass,
		CrackBless,
		AutoEnchant,
		ExpBoost,
		AtkBuff,
		DefBuff,
		MinaBuff,
		AdventureBooster,
		MonthlyAdvBooster,
		GuildMonsterSkill,
		GuildLabSkill,
		GuildCommon,
		GuildPrivate,
		TimeLimitCostume,
		GUILD_RAID_BUFF_1000,
		GUILD_RAID_BUFF_1001,
		Max
	}

	public MonthlyItemBuffIcon[] _monthlyItemFinishRemind;

	public UITable _iconTable;

	public UIWidget _folderButton;

	public UIWidget _folderButton2;

	public UILabel _buffCount;

	public UILabel _buffCount2;

	public GameObject[] _bgUI;

	/// <summary>
	/// UpdateObjectActivation indexes this array with the flag array's length, so it needs at least
	/// 22 entries.
	/// </summary>
	public GameObject[] _buffIconObjects = new GameObject[22];

	private UIWidget _buffIconTableWidget;

	private bool[] _objectActivationFlags = new bool[22];

	private bool _isFolded;

	private float _iconHeight = 38f;

	private int MAX_COUNT_PER_LINE = 4;

	/// <summary>
	/// Starts at -1, which no count can equal, so the first Update always rebuilds the table.
	/// </summary>
	private int _prevActivatedCount = -1;

	/// <summary>
	/// Total active icons before any cap; -1 forces UpdateBuffCount to refresh the labels on its
	/// first call.
	/// </summary>
	private int _prevTotalCount = -1;

	public void MonthlyItemFinishRemidCheck()
	{
		for (int i = 0; i < _monthlyItemFinishRemind.Length; i++)
		{
			// Rounding up makes a fractional remainder such as 0.3 seconds count as 1, so it still
			// passes the greater-than-zero test.
			float remainTime = Mathf.CeilToInt(_monthlyItemFinishRemind[i].GetRemainTime);
			// Only remainders strictly between zero and one day qualify, and only while the shared
			// reminder flag is set.
			if (0f < remainTime && TimeConst.SecPerDay > remainTime && SharedData.isMonthlyFinishRemindTooltip)
			{
				// Stopping by name first means at most one pending tooltip; the break opens only
				// the first qualifying icon.
				StopCoroutine("ToolTipRoutine");
				StartCoroutine("ToolTipRoutine", i);
				break;
			}
		}
	}

	private System.Collections.IEnumerator ToolTipRoutine(int index)
	{
		// Waits one frame before simulating the icon click.
		yield return null;
		_monthlyItemFinishRemind[index].OnClick();
	}

	public void UpdateAnchors()
	{
		// Uses the stored total rather than recounting, with the same cap as
		// UpdateObjectActivation: while not folded, more than four icons are sized as a single row
		// of four.
		int activatedCount = ((!_isFolded && _prevTotalCount > MAX_COUNT_PER_LINE) ? MAX_COUNT_PER_LINE : _prevTotalCount);
		UpdateBuffTable(activatedCount);
	}

	private void Awake()
	{
		// The listener is registered by method name, so renaming OnEvent_UpdateUI breaks the event
		// hookup.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_UPDATE, base.gameObject, "OnEvent_UpdateUI");
		_buffIconTableWidget = GetComponent<UIWidget>();
	}

	private void OnDestroy()
	{
		// Unregisters only when the event manager already exists.
		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_UPDATE, base.gameObject);
		}
	}

	private void Update()
	{
		// Flags must be filled before UpdateObjectActivation applies them; the table is rebuilt
		// here only when the capped count changes, since total-count changes are handled inside
		// UpdateBuffCount.
		CheckActiveState();
		int activatedCount = UpdateObjectActivation();
		if (_prevActivatedCount != activatedCount)
		{
			_prevActivatedCount = activatedCount;
			UpdateBuffTable(activatedCount);
		}
	}

	private void OnEvent_UpdateUI()
	{
		Update();
	}

	[NGUIEventHandler]
	private void OnClick()
	{
		// Folding only means something when more than one row exists; with four or fewer icons,
		// clicks do nothing.
		if (_prevTotalCount > MAX_COUNT_PER_LINE)
		{
			_isFolded = !_isFolded;
			// The two folder buttons are kept mutually exclusive, one for each fold state.
			_folderButton.gameObject.SetActive(!_isFolded);
			_folderButton2.gameObject.SetActive(_isFolded);
			UpdateAnchors();
		}
	}

	private void UpdateBackgroundUI(int activatedCount)
	{
		for (int i = 0; i < _bgUI.Length; i++)
		{
			// Backgrounds appear only when the icons need more than one row.
			_bgUI[i].SetActive(activatedCount > MAX_COUNT_PER_LINE);
		}
		if (activatedCount > MAX_COUNT_PER_LINE)
		{
			_folderButton.gameObject.SetActive(!_isFolded);
			_folderButton2.gameObject.SetActive(_isFolded);
		}
	}

	private void UpdateWidgetHeight(int count)
	{
		// Rounds up to whole rows: 6 icons give 6/4 = 1 plus 1 for the remainder, so 2 rows.
		int rowCount = count / MAX_COUNT_PER_LINE + ((count % MAX_COUNT_PER_LINE > 0) ? 1 : 0);
		// Adds 26 only for multiple rows: 2 rows give 38*2+26 = 102, 1 row gives 38, and 0 icons
		// give 0.
		int height = (int)_iconHeight * rowCount + ((rowCount > 1) ? 26 : 0);
		int width = _buffIconTableWidget.width;
		_buffIconTableWidget.SetDimensions(width, height);
	}

	private int UpdateObjectActivation()
	{
		int activatedCount = 0;
		for (int i = 0; i < _objectActivationFlags.Length; i++)
		{
			// Every flagged icon is activated whatever the fold state; the cap applies only to the
			// returned count used for sizing.
			_buffIconObjects[i].gameObject.SetActive(_objectActivationFlags[i]);
			if (_objectActivationFlags[i])
			{
				activatedCount++;
			}
		}
		UpdateBuffCount(activatedCount);
		// While not folded, a total over four is reported as four, so the height covers one row.
		if (!_isFolded && activatedCount > MAX_COUNT_PER_LINE)
		{
			return MAX_COUNT_PER_LINE;
		}
		return activatedCount;
	}

	private void UpdateBuffCount(int activatedCount)
	{
		if (_prevTotalCount != activatedCount)
		{
			_prevTotalCount = activatedCount;
			if (activatedCount > MAX_COUNT_PER_LINE)
			{
				_buffCount.gameObject.SetActive(true);
				// Both labels show the full active total, not the capped count.
				_buffCount.text = string.Format(Localization.Localize("LOBBY95"), activatedCount);
				_buffCount2.gameObject.SetActive(true);
				_buffCount2.text = string.Format(Localization.Localize("LOBBY95"), activatedCount);
			}
			else
			{
				_buffCount.gameObject.SetActive(false);
				_buffCount2.gameObject.SetActive(false);
			}
			UpdateBackgroundUI(activatedCount);
			// Same cap rule as UpdateObjectActivation, so a change in total immediately resizes
			// the table.
			int activatedCount2 = ((!_isFolded && activatedCount > MAX_COUNT_PER_LINE) ? MAX_COUNT_PER_LINE : activatedCount);
			UpdateBuffTable(activatedCount2);
		}
	}

	private void UpdateBuffTable(int activatedCount)
	{
		// Repositions the icons before the height changes, then re-anchors the buttons and label
		// to the new size.
		_iconTable.Reposition();
		UpdateWidgetHeight(activatedCount);
		_folderButton.UpdateAnchors();
		_folderButton2.UpdateAnchors();
		_buffCount.UpdateAnchors();
	}

	private void CheckActiveState()
	{
		// Clearing first means any buff not re-confirmed in this pass gets hidden.
		Array.Clear(_objectActivationFlags, 0, _objectActivationFlags.Length);
		if (!TimerManager.instance.atkdefBuffData.IsTimeEnd())
		{
			_objectActivationFlags[0] = true;
		}
		if (!TimerManager.instance.MonthlyMagical165Timer.IsTimeEnd())
		{
			_objectActivationFlags[3] = true;
		}
		if (!TimerManager.instance.MonthlyPremium700Timer.IsTimeEnd())
		{
			_objectActivationFlags[1] = true;
		}
		if (!TimerManager.instance.expBoosterData.IsTimeEnd() || !TimerManager.instance.exp50_BoosterData.IsTimeEnd())
		{
			_objectActivationFlags[9] = true;
		}
		if (!TimerManager.instance.freepass.IsTimeEnd() || SharedData.GetLifeFreePassEventStageDatasCnt() > 0)
		{
			_objectActivationFlags[6] = true;
		}
		if (!TimerManager.instance.atkBuffData.IsTimeEnd())
		{
			_objectActivationFlags[10] = true;
		}
		if (!TimerManager.instance.defBuffData.IsTimeEnd())
		{
			_objectActivationFlags[11] = true;
		}
		if (!TimerManager.instance.minaBuff.IsTimeEnd())
		{
			_objectActivationFlags[12] = true;
		}
		// Monthly timers count as active only when a target time is set and some distance time
		// remains.
		if (TimerManager.instance.monthlyShopItemTimerData.targetTime != 0L && TimerManager.instance.monthlyShopItemTimerData.distanceTime > 0f)
		{
			_objectActivationFlags[5] = true;
		}
		if (TimerManager.instance.monthlyMaterial28TimerData.targetTime != 0L && TimerManager.instance.monthlyMaterial28TimerData.distanceTime > 0f)
		{
			_objectActivationFlags[4] = true;
		}
		if (TimerManager.instance.monthlyCristalTimerData1.targetTime != 0L && TimerManager.instance.monthlyCristalTimerData1.distanceTime > 0f)
		{
			_objectActivationFlags[2] = true;
		}
		if (TimerManager.instance.monthlyAdvBoostTimerData.targetTime != 0L && TimerManager.instance.monthlyAdvBoostTimerData.distanceTime > 0f)
		{
			_objectActivationFlags[14] = true;
		}
		if (SharedData.isRemaindAdvBoost())
		{
			_objectActivationFlags[13] = true;
		}
		if (FriendManager.instance.myData.cacheCrackBlessCount > 0)
		{
			_objectActivationFlags[7] = true;
		}
		if (CommonUtil.IsApplyAutoEnchant())
		{
			_objectActivationFlags[8] = true;
		}
		if (GuildBuffManager.Instance.IsCommonCheckRemain())
		{
			_objectActivationFlags[17] = true;
		}
		if (GuildBuffManager.Instance.IsPrivateCheckRemain())
		{
			_objectActivationFlags[18] = true;
		}
		if (GuildBuffManager.Instance.IsCheckRemain(GUILD_BUFF_SUB_GROUP.ATK_AND_SPEED))
		{
			GuildBuff data = GuildBuffManager.Instance.GetData(GUILD_BUFF_SUB_GROUP.ATK_AND_SPEED);
			if (data != null)
			{
				// Only raid buff ids 1000 and 1001 map to icons; any other id sets neither slot.
				if (data.id == 1000)
				{
					_objectActivationFlags[20] = true;
				}
				else if (data.id == 1001)
				{
					_objectActivationFlags[21] = true;
				}
			}
		}
		if (FriendManager.instance.myData.guildData.hasJoined())
		{
			_objectActivationFlags[15] = true;
		}
		if (TimerManager.instance.timeLimitCostume != null && TimerManager.instance.timeLimitCostume.Count > 0)
		{
			_objectActivationFlags[19] = true;
		}
		// This early return comes after every other flag is set, so it only skips the laboratory
		// check.
		if (!FriendManager.instance.myData.guildData.hasJoined() || FriendManager.instance.myData.guildData.laboratory_skills.Count <= 0)
		{
			return;
		}
		foreach (KeyValuePair<int, int> laboratory_skill in FriendManager.instance.myData.guildData.laboratory_skills)
		{
			int key = laboratory_skill.Key;
			int value = laboratory_skill.Value;
			GuildLabData.LevelData labLevelDataActive = GuildDataManager.Instance.GetLabLevelDataActive(key, value, FriendManager.instance.myData.guildData.cacheLaboratoryLevel);
			if (labLevelDataActive != null && 0 < labLevelDataActive.level)
			{
				// One lab skill with an active level above zero is enough to show the icon, so the
				// loop stops there.
				_objectActivationFlags[16] = true;
				break;
			}
		}
	}
}
