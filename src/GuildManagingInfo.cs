/*
 * Shows a summary of the player's own guild from FriendManager.instance.myData.guildData. Awake
 * blanks the view and then subscribes to UI_GUILD_UPDATE to refill it. SendCancelBreakGuild sends
 * a cancelbreakguild request; on success it sets the guild state to 0 and redraws.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/GuildManagingInfo")]
public class GuildManagingInfo : MonoBehaviour 
{

	public UILabel _labelGuildName;
	public UISprite _spriteGuildLevel;
	public UILabel _labelGuildRank;
	public UILabel _labelGuildPoint;
	public UILabel _labelNumOfMember;
	public UILabel _labelNotice;
	public UIButton _buttonBreak;
	
	void Awake()
	{
		ClearInfo();
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener( CustomEventObj.UI_GUILD_UPDATE, this.gameObject, "UpdateUI" );
	}

	void OnDestroy()
	{
		if( GlobalReferencingMonoBehaviour<EventManager>.IsCreated() )
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener( CustomEventObj.UI_GUILD_UPDATE, this.gameObject );
		}
	}


	void UpdateUI()
	{
		GuildData guildData = FriendManager.instance.myData.guildData;
		_labelGuildName.text = guildData.name.ToString();
		_spriteGuildLevel.spriteName = string.Format("grade_{0}s", guildData.level);
		_labelGuildRank.text = guildData.rank.ToString();
		_labelGuildPoint.text = string.Format("{0:#,###0}", guildData.point);
		_labelNumOfMember.text = string.Format("{0}/{1}", guildData.numOfMember, CommonData.GetMaxGuildMemberByGuildLevel(guildData.level));
		string noticeTemp = FriendManager.instance.myData.guildData.notice.ToString();
		// Notices over 40 characters keep their first 37 plus "...", so a 50-character notice
		// shows as 40.
		if (noticeTemp.Length > 40)
			_labelNotice.text = noticeTemp.Substring(0, 37) + "...";
		else
			_labelNotice.text = guildData.notice.ToString();
		
		// Only ever shown here; ClearInfo is the one place that hides it again.
		if( FriendManager.instance.myData.guildData.isMasterGrade )
		{
			_buttonBreak.gameObject.SetActive(true);
		}
	}

	void ClearInfo()
	{
		_labelGuildName.text = string.Empty;
		_spriteGuildLevel.spriteName = "transparent";
		_labelGuildRank.text = "0";
		_labelGuildPoint.text = "0";
		_labelNumOfMember.text = "0";
		_labelNotice.text = string.Empty;
		_buttonBreak.gameObject.SetActive(false);
	}

	void OnClickManageSkill()
	{

	}


	void OnClickCancelBreakGuild()
	{
	}

	/// <summary>
	/// Builds "cancelbreakguild?sid=&lt;sid&gt;&amp;gid=&lt;gid&gt;", with onSuccessCancel and
	/// onFailedCancel as named callbacks.
	/// </summary>
	void SendCancelBreakGuild()
	{

		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.Append("cancelbreakguild?sid=").Append( FriendManager.instance.myData.sid );
		sb.Append("&gid=").Append( FriendManager.instance.myData.guildData.gid );

		WWWUtil.instance.Get(sb.ToString(), this.gameObject, "onSuccessCancel", "onFailedCancel");
	}


	void onSuccessCancel(string data)
	{
		FriendManager.instance.myData.guildData.state = 0;

		UpdateUI();

	}


	void onFailedCancel(string reason)
	{
		// Common errors are handled by GuildBattleFieldDataManager and only logged here; any other
		// reason is shown as raw text.
		if (GuildBattleFieldDataManager.OnFailCommonError(reason) == true)
		{
			Debug.Log(string.Format("OnFailCommonError : {0}", reason));
		}
		else
		{
			PopupUI.instance.ShowOk(reason);
		}
	}

}
