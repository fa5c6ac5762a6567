/*
 * One row per exp-up item type that shows owned and pending counts and turns taps and holds into
 * pending uses. Init seeds the owned count from the current stock and clears the pending count.
 * UpdateCount moves units from owned to pending and tells the root by SendMessage, which raises
 * the gauge. Nothing is spent on the server here: the root reads m_useCount when it commits.
 */
using UnityEngine;
using LitJson;
using PlayerInfo;

[AddComponentMenu("Script/UI/newLobby/ExperienceUpItem/ExperienceUpItemCell")]
public class ExperienceUpItemCell : MonoBehaviour
{
	public RewardIcon m_icon;
	public UILabel m_nameLabel;
	public UILabel m_nowLabel;
	public UILabel m_useLabel;
	public HoldChecker m_holdChecker;
	public UIButton m_useButton;
	[HideInInspector]
	public int m_nowCount;
	[HideInInspector]
	public int m_useCount;
	[HideInInspector]
	public bool m_isHold = false;
	
	private MyCharacterInfoExp m_info;
	private ExperienceUpItem m_root;
	private float m_sec;
	private REWARD_TYPE m_type;
	private Camera m_camera;
	protected Transform mTrans;
	
	public void Init(REWARD_TYPE type, ExperienceUpItem root, Camera camera, MyCharacterInfoExp info)
	{
		m_isHold = false;
		m_camera = camera;
		m_type = type;
		m_root = root;
		m_info = info;
		m_holdChecker.Init(camera);
		// Owned stock for this type. It falls as uses are queued.
		m_nowCount = CommonUtil.GetExpUpCountWithRewardType(type);
		m_useCount = 0;
		m_icon.ShowSpriteIcon(type, 0, false);
		m_nameLabel.text = Localization.Localize("REWARDNAME" + (int)type);
		UpdateCount(0);
		SetUnusedButton();
	}

	public int GetExperience()
	{
		return CommonUtil.GetExpValueWithExpUpType(m_type);
	}

	public void SetUnusedButton(bool isEnabled = true)
	{
		if(m_useButton != null)
		{
			// Enabled only when the caller allows it and at least one item remains.
			m_useButton.isEnabled = isEnabled && m_nowCount > 0;
		}
	}

	public Transform cachedTransform
	{
		get 
		{ 
			// The first time the Transform is requested, cache it
			if (mTrans == null)
			{
				mTrans = transform;
			}
			return mTrans;
		}
	}

	private void UpdateCount(int useCnt)
	{
		// Refuses a use that would drive stock below zero.
		if(m_nowCount - useCnt < 0)
		{
			Debug.Log("use cnt value < 0");
			return;
		}

		// Once the pending exp reaches max level, no more uses are taken and the root is asked to
		// refresh every button.
		if(m_info.IsMaxLevel())
		{
			Debug.Log("Aleady character max level.");
			m_root.SendMessage("CheckUseItemButton");
			return;
		}

		m_useCount += useCnt;
		m_nowCount -= useCnt;
		m_useLabel.text = m_useCount.ToString();
		m_nowLabel.text = "X" + m_nowCount.ToString();
		// Only positive uses notify the root. Init's UpdateCount(0) only draws the labels.
		if(m_root && useCnt > 0)
		{
			m_root.SendMessage("OnExpRefreshWithCell", this);
			if(m_useButton != null)
				SetUnusedButton();
		}
	}
	
	private void OnTouchBegin()
	{
		AudioManager.PlaySFX("click_01");
		// Resets the hold timer so repeat timing is measured from this press.
		m_sec = 0f;
		UpdateCount(1);
		m_isHold = true;
	}

	private void OnTouchRelease()
	{
		m_root.SendMessage("SetExpUpEffectActive", false);
		m_isHold = false;
	}

	private void OnTouchHold(float sec)
	{
		if(m_root.m_isPushBack)
		{
			Debug.Log("Pressed back button.");
			return;
		}

		// The first repeat waits more than 0.3 s, then one use per delay. With a delay of 0.1, a
		// use at sec 0.31 sets m_sec to 0.31, so the next use needs sec above 0.41.
		if(sec > 0.3f && sec > m_sec + GetDelay())
		{
			UpdateCount(1);
			m_sec = sec;
		}
	}

	private float GetDelay()
	{
		float delay = CommonConst._EXPUP_HOLD_DELAY_;
		// The repeat interval shortens with the level the gauge last showed: the constant below
		// 32, 0.1 from 32 to 35, 0.05 from 36 to 39, and 0.02 from 40 on.
		if(32 > m_info.PrevLevel) delay = CommonConst._EXPUP_HOLD_DELAY_;
		else if(32 <= m_info.PrevLevel && 36 > m_info.PrevLevel) delay = 0.1f;
		else if(36 <= m_info.PrevLevel && 40 > m_info.PrevLevel) delay = 0.05f;
		else delay = 0.02f;
		return delay;
	}
}
