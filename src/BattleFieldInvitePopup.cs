/*
 * Popup that lists guilds for guild battlefield matching in three tabs: recommended, apply and
 * invite. The first checked tab checkbox decides NowState. Tab switches, activation and refresh
 * call SendNowStateList, which sends a GET request whose success handler parses the JSON into a
 * filtered list and rebuilds the grid. Guild search reuses the recommend view but fills
 * m_inviteList. Cancel and reject requests come from the slots; their replies go through the apply
 * or invite list handler to refresh the grid, and then a message names m_requestGuildName.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Text;

public class BattleFieldInvitePopup : AbstractPopupUI<BattleFieldInvitePopup>, IEscapeListener
{
///////////////////////////////////////////////////////////////////////////////////////
    
    //
    // RecommendToolBar class BEGIN
    //
    [System.Serializable]
    public class RecommendToolBar
    {
        public UIInput				input;
        public UICustomCheckbox		recommendCheckBox;

        /// <summary>
        /// Returns the trimmed typed name, or empty while the field is empty or still holds its
        /// placeholder text; e.g. "  Foo " gives "Foo".
        /// </summary>
        public string	inputGuildName
        {
            get
            {
                if ( input.defaultText != input.value && !string.IsNullOrEmpty( input.value ) )
                {
                    return input.value.Trim();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Only a true activation resets the field to its placeholder text and colour; false leaves
        /// it untouched.
        /// </summary>
        public void OnActivateRecommend( bool isActivate )
        {
            if ( isActivate )
            {
                input.value = input.defaultText;
                input.label.color = input.defaultColor;
            }
        }
    }
    //
    // RecommendToolBar class END
    //


	// 表示UIコンポーネント
	public RecommendToolBar						m_recommendToolBar;
	public UICustomGrid							m_recommendGrid;
	public UICustomGrid							m_inviteGrid;

	public List<GameObject>						m_recommendObjs;
	public List<GameObject>						m_inviteObjs;

	public GameObject							m_emptyObj;
	public GameObject						    m_prefab		= null;

	public List<UICustomCheckbox>				m_checkBoxes;

	public UILabel						        m_countLabel;
	public UILabel						        m_emptyLabel;
	public UILabel						        m_inviteLabel;

	/// <summary>
	/// Count shown in the label on the recommend and invite tabs; it comes from invite_cnt in the
	/// recommend reply, from the invite list size, or from SetInviteCount.
	/// </summary>
	private int m_inviteCnt = 0;
	/// <summary>
	/// Number of entries kept from the last apply list reply, shown in the label on the apply tab.
	/// </summary>
	private int m_applyCnt	= 0;

	private List<BattleFieldInviteData> m_recommendList	= new List<BattleFieldInviteData>();
	/// <summary>
	/// Shared by the apply, invite and search replies; each clears it before parsing, so it holds
	/// only the latest of them.
	/// </summary>
	private List<BattleFieldInviteData> m_inviteList	= new List<BattleFieldInviteData>();

	[HideInInspector]
	public	string						m_requestGuildName = string.Empty;

	/// <summary>
	/// Maps the first checked checkbox to the enum by index + 1 (index 0 gives value 1); with none
	/// checked it falls back to TYPE_RECOMMEND.
	/// </summary>
	private BATTLE_FILED_INVITE_SLOT_TYPE NowState
	{
		get
		{
			var state = BATTLE_FILED_INVITE_SLOT_TYPE.TYPE_RECOMMEND;

			for ( int i = 0; i < m_checkBoxes.Count; ++i )
			{
				if ( m_checkBoxes[i].isChecked )
				{
					state = (BATTLE_FILED_INVITE_SLOT_TYPE)(i + 1);
					break;
				}
			}

			return state;
		}
	}

	#region IEscapeListener
	/// <summary>
	/// Escape closes the popup and reports the key as handled.
	/// </summary>
	public bool OnEscapeMessage()
	{
		OnClose(); return true;
	}
	#endregion // IEscapeListener

	#region BattleFieldInviteSlot側からの通知
	public void ClickCancelInvite( int gid )
	{
		SendCancelInvite( gid );
	}

	public void ClickRejectInvite( int gid )
	{
		SendRejectInvite( gid );
	}
	#endregion // BattleFieldInviteSlot側からの通知

	/// <summary>
	/// Requests the list for whichever tab is checked; the reply handler then rebuilds that tab's
	/// view.
	/// </summary>
	public void SendNowStateList()
	{
		if ( NowState == BATTLE_FILED_INVITE_SLOT_TYPE.TYPE_RECOMMEND )
		{
			SendRecommendList();
		}
		else if ( NowState == BATTLE_FILED_INVITE_SLOT_TYPE.TYPE_APPLY )
		{
			SendApplyList();
		}
		else if ( NowState == BATTLE_FILED_INVITE_SLOT_TYPE.TYPE_INVITE )
		{
			SendInviteList();
		}
	}

	/// <summary>
	/// The label is left alone on the apply tab, where it shows the apply count instead.
	/// </summary>
	public void SetInviteCount( int count )
	{
		m_inviteCnt = count;

		if ( NowState != BATTLE_FILED_INVITE_SLOT_TYPE.TYPE_APPLY )
		{
			m_countLabel.text = string.Format( "{0}/{1}", m_inviteCnt, CommonData.GuildBattleFieldMaxInviteCnt );
		}
	}

	/// <summary>
	/// Registers for escape handling, adds itself once to the shared list of open battlefield
	/// popups, and subscribes this object to the invite list update event.
	/// </summary>
	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI( this );

		if ( !SharedData.nowShowBattleFiledMainPopupList.Contains( this ) )
		{
			SharedData.nowShowBattleFiledMainPopupList.Add(this);
		}

		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_GUILDBATTLE_INVITE_UPDATE_LIST, gameObject, "UpdateUI");
	}

	/// <summary>
	/// Undoes OnEnable; listeners are removed only when the event manager exists.
	/// </summary>
	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI( this );

		if ( SharedData.nowShowBattleFiledMainPopupList.Contains( this ) )
		{
			SharedData.nowShowBattleFiledMainPopupList.Remove(this);
		}

		if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeAllEventListeners(gameObject);
		}
	}

	/// <summary>
	/// Clears both grids and hides both object groups so each view starts empty, then shows the
	/// apply count on the apply tab and the invite count otherwise, each out of the maximum invite
	/// count.
	/// </summary>
	void InitUI()
	{
		m_recommendGrid.ClearImmediate();
		SetVisibleList( false, ref m_recommendObjs );
		m_inviteGrid.ClearImmediate();
		SetVisibleList( false, ref m_inviteObjs );

		if ( NowState == BATTLE_FILED_INVITE_SLOT_TYPE.TYPE_APPLY )
		{
			m_countLabel.text = string.Format( "{0}/{1}", m_applyCnt, CommonData.GuildBattleFieldMaxInviteCnt );
		}
		else
		{
			m_countLabel.text = string.Format( "{0}/{1}", m_inviteCnt, CommonData.GuildBattleFieldMaxInviteCnt );
		}
	}

	/// <summary>
	/// Shows the empty notice with the given localized text only when the list has no entries.
	/// </summary>
	void SetEmptyObj( List<BattleFieldInviteData> list, string textKey )
	{
		if ( list.Count == 0 )
		{
			m_emptyObj.SetActive( true );
			m_emptyLabel.text = Localization.Localize( textKey );
		}
		else
		{
			m_emptyObj.SetActive( false );
		}
	}

	/// <summary>
	/// Takes the list as a parameter because search results in m_inviteList are drawn here as well
	/// as m_recommendList.
	/// </summary>
	void UpdateRecommendUI( List<BattleFieldInviteData> list )
	{
		InitUI();

		SetVisibleList( true, ref m_recommendObjs );
		m_recommendGrid.SetDataList(m_prefab, GetObjectList(list));
		SetEmptyObj(list, "LOBBYGUILDBATTLE_258");

		m_recommendToolBar.OnActivateRecommend( true );
		m_inviteLabel.text = Localization.Localize( "LOBBYGUILDBATTLE_249" );
	}

	/// <summary>
	/// Apply and invite views share the invite grid and objects and differ only in the empty text
	/// and the header label.
	/// </summary>
	void UpdateApplyUI()
	{
		InitUI();

		SetVisibleList( true, ref m_inviteObjs );
		m_inviteGrid.SetDataList(m_prefab, GetObjectList(m_inviteList));
		SetEmptyObj( m_inviteList, "LOBBYGUILDBATTLE_259" );

		m_inviteLabel.text = Localization.Localize( "LOBBYGUILDBATTLE_249" );
	}

	void UpdateInviteUI()
	{
		InitUI();
		SetVisibleList( true, ref m_inviteObjs );
		m_inviteGrid.SetDataList(m_prefab, GetObjectList(m_inviteList));
		SetEmptyObj( m_inviteList, "LOBBYGUILDBATTLE_260" );

		m_inviteLabel.text = Localization.Localize( "LOBBYGUILDBATTLE_251" );
	}

	void SetVisibleList( bool value, ref List<GameObject> list )
	{
		for ( int i = 0; i < list.Count; ++i )
		{
			list[i].SetActive( value );
		}
	}

	/// <summary>
	/// Reads objects until the array's end token, starting a new entry at each object start and
	/// filling it from each property. At each object end the entry is kept only when guild_status
	/// is 0 and invite_status is 0 on non-apply tabs, or below 2 on the apply tab; e.g.
	/// invite_status 1 is kept only on the apply tab. Kept entries are tagged with the given slot
	/// type.
	/// </summary>
	void ParseInviteList( JsonReader reader, ref List<BattleFieldInviteData> list, BATTLE_FILED_INVITE_SLOT_TYPE type )
	{
		BattleFieldInviteData data = null;

		while ( reader.Read() )
		{
			if ( reader.IsArrayEndToken() )
				break;

			if ( reader.IsObjectEndToken() )
			{
				//ギルドステイタスを解析。
				if ( data.guild_status == 0 )
				{
					//表示するデータをリストアップ
					if ( (NowState != BATTLE_FILED_INVITE_SLOT_TYPE.TYPE_APPLY && data.invite_status == 0 ) ||
						 (NowState == BATTLE_FILED_INVITE_SLOT_TYPE.TYPE_APPLY && 2 > data.invite_status  ) )
					{
						data.slotType = type;
						list.Add( data );
					}
				}

				data = null;
				continue;
			}

			if ( reader.IsObjectStartToken() )
			{
				data = new BattleFieldInviteData();
				continue;
			}

			if ( reader.IsPropertyToken() )
			{
				data.Parse( data, reader );
			}
		}
	}

	/// <summary>
	/// Copies the entries into a List&lt;object&gt; for the grid's SetDataList.
	/// </summary>
	List<object> GetObjectList( List<BattleFieldInviteData> list )
	{
		List<object> objList = new List<object>();

		for ( int i = 0; i < list.Count; ++i )
		{
			objList.Add( list[i] );
		}

		return objList;
	}

	#region レスポンス
	void SendRecommendList()
	{
		// このsidは、ユーザのsid
		var sb = new StringBuilder();
		sb.Append("getfriendshiprecommendguild?sid=").Append(FriendManager.instance.myData.sid);
		// The success and failure handlers are passed by method name and called on this
		// gameObject.
		WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessRecommendList", "OnFailed", false, false, true);
	}

	/// <summary>
	/// Stores the server time from "now", parses guild_list as recommend entries and takes
	/// invite_cnt as the invite count before drawing the recommend view.
	/// </summary>
	void OnSuccessRecommendList( string text )
	{
		m_recommendList.Clear();

		JsonReader reader = new JsonReader( text );

		while ( reader.Read() )
		{
			if ( reader.IsPropertyToken() )
			{
				if ( reader.IsPropertyName( "now" ) )
				{
					FriendManager.instance.myData.now = reader.GetValueLong();
				}
				else if ( reader.IsPropertyName( "guild_list" ) )
				{
					ParseInviteList( reader, ref m_recommendList, BATTLE_FILED_INVITE_SLOT_TYPE.TYPE_RECOMMEND );
				}
				else if( reader.IsPropertyName( "invite_cnt" ) )
				{
					m_inviteCnt = reader.GetValueInt();
				}
			}
		}
		reader.Close();
		UpdateRecommendUI( m_recommendList );
	}

	void SendApplyList()
	{
		// このsidは、ユーザのsid
		var sb = new StringBuilder();
		sb.Append("getinvitefriendshipapplylist?sid=").Append(FriendManager.instance.myData.sid);
		WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessApplyList", "OnFailed", false, false, true);
	}

	void OnSuccessApplyList( string text )
	{
		m_inviteList.Clear();

		JsonReader reader = new JsonReader( text );

		while ( reader.Read() )
		{
			if ( reader.IsPropertyToken() )
			{
				if ( reader.IsPropertyName( "now" ) )
				{
					FriendManager.instance.myData.now = reader.GetValueLong();
				}
				else if(	reader.IsPropertyName( "apply_list" ) )
				{
					ParseInviteList( reader, ref m_inviteList, BATTLE_FILED_INVITE_SLOT_TYPE.TYPE_APPLY );
				}
			}
		}

		reader.Close();
		// The apply count is the number of entries left after filtering, not a server-sent total.
		m_applyCnt = m_inviteList.Count;
		UpdateApplyUI();
	}

	void SendInviteList()
	{
		// このsidは、ユーザのsid
		var sb = new StringBuilder();
		sb.Append("getinvitefriendshiplist?sid=").Append(FriendManager.instance.myData.sid);
		WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessInviteList", "OnFailed", false, false, true);
	}

	void OnSuccessInviteList( string text )
	{
		m_inviteList.Clear();

		JsonReader reader = new JsonReader( text );

		while ( reader.Read() )
		{
			if ( reader.IsPropertyToken() )
			{
				if ( reader.IsPropertyName( "now" ) )
				{
					FriendManager.instance.myData.now = reader.GetValueLong();
				}
				else if(	reader.IsPropertyName( "invite_list" ) )
				{
					ParseInviteList( reader, ref m_inviteList, BATTLE_FILED_INVITE_SLOT_TYPE.TYPE_INVITE );
				}
			}
		}

		reader.Close();
		// The invite count becomes the number of kept invites, replacing any invite_cnt read
		// earlier.
		m_inviteCnt = m_inviteList.Count;
		UpdateInviteUI();
	}

	/// <summary>
	/// Does nothing while the field is empty or shows its placeholder; the trimmed name is
	/// URI-escaped for the query string.
	/// </summary>
	void SendSearchGuild()
	{
		string name = m_recommendToolBar.inputGuildName;

		if ( !string.IsNullOrEmpty( name ) )
		{
			var sb = new StringBuilder();
			sb.Append("getfriendshipsearchguild?sid=").Append(FriendManager.instance.myData.sid);
			sb.Append("&guild_name=").Append(CommonUtil.EscapeUriString(name.Trim()));
			WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessSearchGuild", "OnFailed", false, false, true);
		}
	}

	void OnSuccessSearchGuild( string text )
	{
		m_inviteList.Clear();

		JsonReader reader = new JsonReader( text );

		while ( reader.Read() )
		{
			if ( reader.IsPropertyToken() )
			{
				if ( reader.IsPropertyName( "now" ) )
				{
					FriendManager.instance.myData.now = reader.GetValueLong();
				}
				else if ( reader.IsPropertyName( "guild_list" ) )
				{
					// レコメンドとして処理
					ParseInviteList( reader, ref m_inviteList, BATTLE_FILED_INVITE_SLOT_TYPE.TYPE_RECOMMEND );
				}
			}
		}
		reader.Close();
		// Unchecking the recommend checkbox means a later refresh re-checks it instead of sending
		// the current tab's request.
		m_recommendToolBar.recommendCheckBox.isChecked = false;
		UpdateRecommendUI( m_inviteList );
	}

	void SendCancelInvite( int gid )
	{
		// このsidは、ユーザのsid
		var sb = new StringBuilder();
		sb.Append("cancelinvitefriendshipapply?sid=").Append( FriendManager.instance.myData.sid );
		sb.Append("&opponent_gid=").Append( gid );
		WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessCancelInvite", "OnFailed", false, false, true);
	}

	/// <summary>
	/// The cancel reply is run through the apply list handler, which rebuilds the apply grid and
	/// count before the message is shown.
	/// </summary>
	void OnSuccessCancelInvite( string text )
	{
		// 申請一覧を再取得する
		OnSuccessApplyList( text );

		// ギルドバトルフィールド用の処理
		PopupUI.instance.ShowOk( string.Format( Localization.Localize( "LOBBYGUILDBATTLE_267" ), m_requestGuildName ) );
		m_requestGuildName = string.Empty;
	}

	void SendRejectInvite( int gid )
	{
		// このsidは、ユーザのsid
		var sb = new StringBuilder();
		sb.Append("rejectinvitefriendshipapply?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&opponent_gid=").Append( gid);
		WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccessRejectInvite", "OnFailed", false, false, true);
	}

	/// <summary>
	/// The reject reply is run through the invite list handler, which rebuilds the invite grid and
	/// count before the message is shown.
	/// </summary>
	void OnSuccessRejectInvite( string text )
	{
		// 招待一覧を再取得する
		OnSuccessInviteList( text );

		// ギルドバトルフィールド用の処理
		PopupUI.instance.ShowOk( string.Format( Localization.Localize( "LOBBYGUILDBATTLE_271" ), m_requestGuildName ) );
		m_requestGuildName = string.Empty;
	}

	/// <summary>
	/// Any failed request clears the pending guild name and hands the error to the battlefield data
	/// manager.
	/// </summary>
	void OnFailed( string error )
	{
		m_requestGuildName = string.Empty;
		GuildBattleFieldDataManager.OnFailInvite( error, gameObject );
	}
	#endregion // レスポンス

	#region UIイベントリスナー
	/// <summary>
	/// Refetches the current tab's list only on activation, not on deactivation.
	/// </summary>
	void OnActivate( bool isActivate )
	{
		if ( isActivate )
		{
			SendNowStateList();
		}
	}

	/// <summary>
	/// The index is ignored; NowState reads the checkboxes instead.
	/// </summary>
	void OnToggleTab( int index )
	{
		SendNowStateList();
	}

	void OnClickInput()
	{
		m_recommendToolBar.input.isSelected = true;
	}

	[NGUIEventHandler]
	void OnClickSearch()
	{
		// The search reads the typed name before OnActivateRecommend(true) puts the placeholder
		// back.
		SendSearchGuild();
		m_recommendToolBar.OnActivateRecommend( true );
	}

	[NGUIEventHandler]
	void OnClickRefresh()
	{
		// With the recommend checkbox off, refresh only checks it; otherwise it refetches the
		// current tab's list.
		if ( m_recommendToolBar.recommendCheckBox.isChecked == false )
		{
			m_recommendToolBar.recommendCheckBox.isChecked = true;
		}
		else
		{
			SendNowStateList();
		}
	}

	[NGUIEventHandler]
	void OnInputChange()
	{
		// Clears the placeholder when it is the value, then trims, so leading and trailing spaces
		// never stay in the field.
		if ( m_recommendToolBar.input.defaultText.Equals( m_recommendToolBar.input.value ) )
		{
			m_recommendToolBar.input.value = string.Empty;
		}

		m_recommendToolBar.input.value = m_recommendToolBar.input.value.Trim();
	}
	#endregion
}
