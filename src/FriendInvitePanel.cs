/*
 * Shows how many invites the player has sent and turns on a reward marker at each of 5, 10, 20, 30
 * and 40 invites. The count is cached in myData.invite_cnt, where -1 means it has not been loaded
 * yet. In that case Start asks the server for it; otherwise Start draws at once. An invite-update
 * event redraws the panel later.
 */
using UnityEngine;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/friend/FriendInvitePanel")]
public class FriendInvitePanel : MonoBehaviour
{
	public UILabel inviteCountLabel;
	public UILabel inviteStaticLabel;
	public GameObject noKakaoFriendsLabel;
	public GameObject[] rewardObjects;

	void Start()
	{
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_KAKAOFRIEND_INVITE_UPDATE, this.gameObject, "UpdateInviteCountUI");
		if(noKakaoFriendsLabel)
		{
			noKakaoFriendsLabel.SetActive(!Monster.TManager<GameConfig>.Instance.isKakaoLogined);
		}
		// -1 is the "not loaded yet" marker; a failed request is routed to LoadTitle on this
		// object.
		if(FriendManager.instance.myData.invite_cnt == -1)
		{
			string url = "getkakaoinvitecnt?sid=" + FriendManager.instance.myData.sid;
			WWWUtil.instance.Get(url, this.gameObject, "onSuccessInviteCount", "LoadTitle", true);
		}
		else
		{
			UpdateInviteCountUI();
		}
	}
	
	void OnDestroy()
	{
		if( GlobalReferencingMonoBehaviour<EventManager>.IsCreated() )
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_KAKAOFRIEND_INVITE_UPDATE, gameObject);
		}
	}
	void UpdateInviteCountUI()
	{
		int inviteCnt = FriendManager.instance.myData.invite_cnt;
		inviteCountLabel.text = inviteCnt.ToString();
		Vector3 inviteStaticLabelTextPosition = inviteStaticLabel.transform.localPosition;
		Vector2 inviteCountTextPrintSize = inviteCountLabel.printedSize;
		// Places the static label 5 units left of the count's printed width. Example: count at
		// x=200 with a printed width of 30 puts the static label at x=165.
		inviteStaticLabelTextPosition.x = inviteCountLabel.transform.localPosition.x - inviteCountTextPrintSize.x - 5f;
		inviteStaticLabel.transform.localPosition = inviteStaticLabelTextPosition;
		
		// rewardObjects needs at least five entries. For example, 12 invites shows the first two
		// markers.
		rewardObjects[0].SetActive(inviteCnt >= 5);
		rewardObjects[1].SetActive(inviteCnt >= 10);
		rewardObjects[2].SetActive(inviteCnt >= 20);
		rewardObjects[3].SetActive(inviteCnt >= 30);
		rewardObjects[4].SetActive(inviteCnt >= 40);
	}
	
	void onSuccessInviteCount(string text)
	{
		JsonReader reader = new JsonReader(text);
		while(reader.Read())
		{
			// Only "cnt" is read; if it is missing, invite_cnt stays at its previous value.
			if(JsonUtil.IsPropertyName(reader, "cnt"))
			{
				FriendManager.instance.myData.invite_cnt = JsonUtil.GetValueInt(reader);
			}
		}
		reader.Close();
		UpdateInviteCountUI();
	}
}
