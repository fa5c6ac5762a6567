using UnityEngine;
using System.Text;

/// <summary>
/// Base of the action buttons of the character screen (enchant, evolve, mix, beyond, break limit,
/// sell ...). Each one turns itself on, off or hidden for the character shown by the
/// MyCharacterBaseInfo above it, in UpdateState. A button that is off because something blocks it
/// (the character is locked, the content is not open yet) shows its linked object, a lock mark
/// whose tooltip (_toolTipUI) tells why.
/// </summary>
[RequireComponent(typeof(UIButton))]
public class ToggleButton : MonoBehaviour
{
	/// <summary>Shown while the button is blocked.</summary>
	public GameObject _linkedObject;
	public ToggleButtonToolTip _toolTipUI;

	protected UIButton _button;
	protected MyCharacterBaseInfo _characterInfo;

	protected virtual void Awake()
	{
		_button = GetComponent<UIButton>();
		_characterInfo = NGUITools.FindInParents<MyCharacterBaseInfo>(gameObject);
	}

	/// <summary>
	/// Starts from an enabled button with no lock mark; subclasses then apply the character's
	/// state.
	/// </summary>
	public virtual void UpdateState()
	{
		if (null == _button)
			_button = GetComponent<UIButton>();
		if (null == _characterInfo)
			_characterInfo = NGUITools.FindInParents<MyCharacterBaseInfo>(gameObject);

		if (null != _button)
			_button.isEnabled = true;
		UpdateStateLinkedObject(false);
	}

	public void UpdateStateLinkedObject(bool show)
	{
		if (null != _linkedObject)
			_linkedObject.SetActive(show);
	}

	/// <summary>
	/// A content that opens with a tutorial: until the tutorial is cleared, the button works only
	/// while the main quest mission tied to it is the one the player is on. Otherwise it is locked
	/// (hidden with hideLocked, else off with the mission named in its tooltip).
	/// </summary>
	protected void UpdateLock(TUTORIAL_STEP step, int mainMissionId, bool hideLocked = false)
	{
		if (FriendManager.instance.CheckTutorialCleared(step) || mainMissionId == FriendManager.instance.myData.last_main_quest_mission)
			return;

		string tip = string.Empty;
		MainQuestChapterData chapterData = MainQuestDataManager.instance.GetChapterDataByMissionId(mainMissionId);
		MissionData missionData = MissionManager.GetMissionData(mainMissionId);
		if (null != chapterData && null != missionData)
		{
			StringBuilder sb = new StringBuilder(64);
			sb.AppendFormat(Localization.Localize("QUEST_LOCK_TIP_2"), chapterData.id, missionData.title);
			tip = sb.ToString();
		}
		Lock(hideLocked, tip);
	}

	/// <summary>
	/// A content that opens once a stage is cleared: locked (hidden with hideLocked, else off) until
	/// stageIndex is cleared.
	/// </summary>
	protected void IsLock(int stageIndex, bool hideLocked = false)
	{
		if (CommonUtil.IsClearedStage(stageIndex))
			return;
		Lock(hideLocked, string.Empty);
	}

	private void Lock(bool hide, string tip)
	{
		if (hide)
		{
			gameObject.SetActive(false);
			return;
		}

		_button.isEnabled = false;
		UpdateStateLinkedObject(true);
		if (null != _toolTipUI && !string.IsNullOrEmpty(tip))
			_toolTipUI.SetDesc(tip);
	}
}
