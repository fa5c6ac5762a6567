/*
 * Shows a short-lived preview of the newest chat line. SetMessage and SetSystemMessage first check
 * IsVisible, then move the parent transform for the current scene, fill chatListItem, activate the
 * object and start a 7-second timer. Update counts that timer down and deactivates the object when
 * it runs out. SetHide stops new previews and hides the current one at once, and Start keeps the
 * preview hidden until the first message arrives.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/chat/ChatPreview")]
public class ChatPreview : MonoBehaviour
{

	/// <summary>
	/// These positions are written to the parent's localPosition, not to this object. The dungeon
	/// position is used whenever no lobby scene instance exists.
	/// </summary>
	private static readonly Vector3 m_lobbyPos = new Vector3(-432f, -45f, 0);
	private static readonly Vector3 m_lobbyGuildBattleFortressPos = new Vector3(-432f, -59f, 0);
	private static readonly Vector3 m_dungeonPos = new Vector3(-469f, -87f, 0);

	#region mono
	/// <summary>
	/// Passing false only clears the flag and does not show anything. The preview reappears with
	/// the next SetMessage or SetSystemMessage call.
	/// </summary>
	public void SetHide(bool hide)
	{
		isHide_ = hide;

		if (isHide_)
		{
			// 빠르게 숨기기
			gameObject.SetActive(false);
		}
	}

	void Start()
	{
		gameObject.SetActive(false);
	}
	#endregion

	#region function
	private bool IsVisible()
	{
		// 로비에서 대전 상태 숨기기 : 다른 곳에서는 그냥 보여준다
		GameMode gameMode = SharedData.GetGameMode(-1);
		// The PvP lobby check runs before the hide flag, so a PvP lobby suppresses previews even
		// when isHide_ is false.
		if (LobbySceneBase.GetCurrentScene() == LobbyScene.Lobby && gameMode == GameMode.PvP)
		{
			return false;
		}

		if (isHide_)
		{
			return false;
		}

		return true;
	}

	public void SetMessage(long usn, string msg, bool isGuildChat = false)
	{
		if (!IsVisible())
			return;

		SetPosition();
		
		chatListItem.SetMessage(usn, msg);
		gameObject.SetActive(true);

		hideTimeout_ = 7f;
	}

	public void SetSystemMessage(long usn, string msg, string a_imgURL, int a_thumbnail)
	{
		if (!IsVisible())
			return;

		SetPosition();
		
		chatListItem.SetSystemMessage(usn, msg, a_imgURL, a_thumbnail);
		gameObject.SetActive(true);

		hideTimeout_ = 7f;
	}

	void Update()
	{
		// Update does not run while the object is inactive, so a hidden preview's timer pauses.
		// Every new message resets it to 7 seconds, so the last message always gets the full 7
		// seconds.
		if (hideTimeout_ > 0f)
		{
			hideTimeout_ -= Time.deltaTime;
			if (hideTimeout_ <= 0f)
				gameObject.SetActive(false);
		}
	}

	private void SetPosition()
	{
		// 채팅 prefab 이 항시 로드되어 있을 경우 LobbySceneBase.instance 가 null 일 수 있음

		if (null == LobbySceneBase.instance)
		{
			transform.parent.transform.localPosition = m_dungeonPos;
		}
		else if (LobbySceneBase.IsCurrentScene(LobbyScene.GuildBattleFortress))
		{
			transform.parent.transform.localPosition = m_lobbyGuildBattleFortressPos;
		}
		else
		{
			transform.parent.transform.localPosition = m_lobbyPos;
		}
	}
	#endregion

	#region field

	public ChatListItem chatListItem;
	
	float hideTimeout_ = 0f;

	bool isHide_ = false;

	#endregion

}
