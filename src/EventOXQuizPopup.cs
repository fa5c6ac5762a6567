/*
 * Keeps the quiz status in fields and uses mWaiting to gate input: it is set while a status or
 * answer request is out and cleared by every reply or failure. UpdateUI derives the labels and
 * both buttons' enabled state from these fields. Escape registration follows the component's
 * enable and disable.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// The O/X quiz event: the day's quiz (eventoxquizstatus: quiz_id, total_point, today_count,
/// today_limit), its question from the text table (OXQUIZ_Q + id), and an O or X answer sent to the
/// server (eventoxquizanswer), whose reply gives the result, the points and the reward.
/// </summary>
public class EventOXQuizPopup : AbstractPopupUI<EventOXQuizPopup>, IEscapeListener
{
	public UILabel questionLabel;
	public UILabel pointLabel;
	public UILabel countLabel;
	public UILabel resultLabel;
	public UIButton buttonO;
	public UIButton buttonX;

	private int mQuizId;
	private int mTotalPoint;
	private int mTodayCount;
	private int mTodayLimit;
	/// <summary>
	/// True from OnShow or Answer until a reply or failure arrives; while it is set, Answer returns
	/// at once and UpdateUI disables both buttons.
	/// </summary>
	private bool mWaiting;

	public override void OnShow(GameObject eventListener = null, string methodName = "")
	{
		base.OnShow(eventListener, methodName);
		mWaiting = true;
		if (resultLabel != null)
			resultLabel.text = string.Empty;
		StringBuilder sb = new StringBuilder(64);
		sb.Append("eventoxquizstatus?sid=").Append(FriendManager.instance.myData.sid);
		WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessStatus", "OnFail", true, false, true);
	}

	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	/// <summary>
	/// Only keys present in the reply are copied, so a missing key keeps its earlier value.
	/// </summary>
	private void ReadStatus(LitJson.JsonData detail)
	{
		if (detail.ContainsKey("quiz_id"))
			mQuizId = Int(detail, "quiz_id");
		if (detail.ContainsKey("total_point"))
			mTotalPoint = Int(detail, "total_point");
		if (detail.ContainsKey("today_count"))
			mTodayCount = Int(detail, "today_count");
		if (detail.ContainsKey("today_limit"))
			mTodayLimit = Int(detail, "today_limit");
	}

	private void UpdateUI()
	{
		// Answering needs a quiz id above 0 and a count below the limit, so 3 of 3 disables both
		// buttons. The question key is OXQUIZ_Q plus the id, as in OXQUIZ_Q12, and 12345 points
		// show as 12,345.
		bool canAnswer = !mWaiting && 0 < mQuizId && mTodayCount < mTodayLimit;
		if (questionLabel != null)
			questionLabel.text = 0 < mQuizId ? Localization.Localize("OXQUIZ_Q" + mQuizId) : string.Empty;
		if (pointLabel != null)
			pointLabel.text = string.Format("{0:#,###0}", mTotalPoint);
		if (countLabel != null)
			countLabel.text = string.Format("{0}/{1}", mTodayCount, mTodayLimit);
		if (buttonO != null)
			buttonO.isEnabled = canAnswer;
		if (buttonX != null)
			buttonX.isEnabled = canAnswer;
	}

	private void OnSuccessStatus(string text)
	{
		mWaiting = false;
		LitJson.JsonData detail = Detail(text);
		if (detail != null)
			ReadStatus(detail);
		UpdateUI();
	}

	/// <summary>
	/// O sends answer 1 and X sends 0.
	/// </summary>
	[NGUIEventHandler]
	private void OnClickO() { Answer(1); }

	[NGUIEventHandler]
	private void OnClickX() { Answer(0); }

	private void Answer(int answer)
	{
		if (mWaiting || mQuizId <= 0)
			return;
		if (mTodayCount >= mTodayLimit)
		{
			PopupUI.instance.ShowOk(Localization.Localize("OXQUIZ_LIMIT"), null, string.Empty);
			return;
		}
		// Disables the buttons before the request goes out, so a second tap cannot send another
		// answer.
		mWaiting = true;
		UpdateUI();
		StringBuilder sb = new StringBuilder(64);
		sb.Append("eventoxquizanswer?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&quiz_id=").Append(mQuizId);
		sb.Append("&answer=").Append(answer);
		WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessAnswer", "OnFail", true, false, true);
	}

	/// <summary>detail: result (1 right, 0 wrong), get_point, the new status and the reward
	/// (msg_type, msg_value, qty).</summary>
	private void OnSuccessAnswer(string text)
	{
		mWaiting = false;
		LitJson.JsonData detail = Detail(text);
		if (detail == null)
		{
			UpdateUI();
			return;
		}
		// quizID is taken before ReadStatus, which may store a new quiz id from the reply, so the
		// log names the quiz that was answered. Points and count are read after ReadStatus.
		EventOXQuizData log = new EventOXQuizData();
		log.quizID = mQuizId;
		log.quizResult = Int(detail, "result");
		ReadStatus(detail);
		log.totalPoint = mTotalPoint;
		log.todayCount = mTodayCount;
		if (detail.ContainsKey("reward") && detail["reward"].IsObject)
		{
			LitJson.JsonData reward = detail["reward"];
			log.rewardType = (REWARD_TYPE)Int(reward, "msg_type");
			log.rewardValue = Int(reward, "msg_value");
			log.rewardQTY = Int(reward, "qty");
		}
		CyraVan.EventOXquiz(log, Int(detail, "get_point"));

		// Only result 1 counts as right; 0, a missing result or any other value shows the wrong
		// text.
		if (resultLabel != null)
			resultLabel.text = Localization.Localize(log.quizResult == 1 ? "OXQUIZ_RIGHT" : "OXQUIZ_WRONG");
		UpdateUI();
		if (log.rewardType != REWARD_TYPE.NONE)
		{
			CommonUtil.UpdateNewIconByReward(log.rewardType);
			FullPopupUI.instance.ShowRewardPopup(log.rewardType, log.rewardQTY, log.rewardValue, null, string.Empty);
		}
	}

	private void OnFail(string text)
	{
		mWaiting = false;
		UpdateUI();
		// A closed event refreshes the event menu data, shows ERROR181 and closes the popup; any
		// other reason is put into the ERROR0 text.
		if (text == "not-open-event")
		{
			EventMenu.EventMenuDataList.instance.RefreshData(null, true);
			PopupUI.instance.ShowOk(Localization.Localize("ERROR181"), null, string.Empty);
			OnClose();
		}
		else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR0"), text), null, string.Empty);
		}
	}

	private static LitJson.JsonData Detail(string text)
	{
		LitJson.JsonData root = LitJson.JsonMapper.ToObject(text);
		// Null unless the root is an object whose detail is also an object.
		return root.IsObject && root.ContainsKey("detail") && root["detail"].IsObject ? root["detail"] : null;
	}

	private static int Int(LitJson.JsonData data, string key)
	{
		// Gives 0 for a missing key or for a value that is not a JSON int, such as a string.
		return data.ContainsKey(key) && data[key].IsInt ? (int)data[key] : 0;
	}
}
