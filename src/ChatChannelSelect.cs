/*
 * Panel for picking a chat channel. Channels are numbered from 1 and grouped in blocks of 100, so
 * group g holds channels g*100+1 to g*100+100, clipped to the server's minimum and maximum.
 * OpenChannelInfo loads that range, fills the group grid and the grid for the current channel's
 * group, then scrolls both panels to the current entries after a short delay. The panel registers
 * for escape when enabled and empties both grids when disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[AddComponentMenu("Script/UI/chat/ChatChannelSelect")]
public class ChatChannelSelect : MonoBehaviour, IEscapeListener {
	const int CHANNEL_GROUP_UNIT = 100;

	public UILabel labelCurChannel;
	public GameObject groupPrefab;
	public GameObject channelPrefab;
	public UICustomGrid groupGrid;
	public UICustomGrid channelGrid;

    //반드시 UI Scroll 패널 객체여야함
    public GameObject groupPanel;
    public GameObject channelPanel;

	// 선택된 그룹 번호
	public int _nCurSelectGroup = 0;
	int	_curChannel = 0;
	int _minChannel = 0;
	int _maxChannel = 0;

    /// <summary>
    /// Channels 1 to 100 map to group 0 and 101 to 200 to group 1; channel 0 gives -1/100, which is
    /// 0 under integer division.
    /// </summary>
    int _curChannelGroup { get { return (_curChannel - 1) / CHANNEL_GROUP_UNIT; } }

    private void OnEnable()
    {
        LobbySceneBase.AddEscapeUI(this);
    }

    public bool OnEscapeMessage()
    {
        ChatUI.instance.HideChannelInfo();
        return true;
    }

    private void OnDisbale()
    {
        LobbySceneBase.RemoveEscapeUI(this);
    }
	
	public void OpenChannelInfo(int curChannel = 0)
	{
		_maxChannel = ServerInfo.GetMaxChatServerIdx();
		_minChannel = ServerInfo.GetMinChatServerIdx();
		_curChannel = curChannel;
		
		// A channel of 0 means none is current: the label is blanked and no scrolling happens.
		if (curChannel == 0)
		{
			labelCurChannel.text = "";
		}
		else
		{
			labelCurChannel.text = string.Format(Localization.Localize("CHAT7"), curChannel);
		}
		
		_nCurSelectGroup = _curChannelGroup;

		UpdateGroupList();
		UpdateChannelList( _curChannelGroup );

		// Scrolling runs only when a channel is set and the server reported a positive maximum.
		if (curChannel > 0 && _maxChannel > 0)
			StartCoroutine("SetScrollPos");
	}

	IEnumerator SetScrollPos()
    {
        // Waits 0.05 seconds after the grids were filled before positioning the panels.
        yield return new WaitForSeconds( 0.05f );
		
		// For channel 130: (129 % 100) / 24 = 29 / 24 = 1.
		int nLine = ( _curChannel - 1 ) % CHANNEL_GROUP_UNIT / 24;

		const float size = 219;
		float max = 755;
        
		// The panel y is 219 per row plus 40, capped at 755; the clip offset below moves the other
		// way and is floored at -715.
		CommonUtil.SetLocalPositionY(channelPanel, size*nLine + 40.0f > max ? max : size*nLine + 40.0f);

		UIPanel panel = channelPanel.GetComponent<UIPanel>();
		if(panel)
		{
		    Vector2 v = panel.clipOffset;
			max = -715;
			panel.clipOffset = new Vector2( v.x, -size*nLine < max ? max : -size*nLine );
		}
		
		// For channel 730: 729 / 100 = 7, then 7 / 3 = 2.
		nLine = ( _curChannel - 1 ) / CHANNEL_GROUP_UNIT / 3;
		
		const float size2 = 195;
		max = 440.6f;
        
		CommonUtil.SetLocalPositionY(groupPanel, size2*nLine + 40.0f > max ? max : size2*nLine + 40.0f);
		
		panel = groupPanel.GetComponent<UIPanel>();
		if(panel)
		{
		    Vector2 v = panel.clipOffset;
			max = -400;
			panel.clipOffset = new Vector2(v.x, -size2*nLine < max ? max : -size2*nLine);
		}
	}
	
	public void ShowChannelList( int nCurGroup )
	{
		UpdateChannelList( nCurGroup );
	}
	
	public void ShowGroupList()
	{
		UpdateGroupList();
	}

	void UpdateGroupList()
	{
		// Nothing is built until the server reports a positive maximum.
		if( _maxChannel <= 0 )
		{
			return;
		}
		
		groupGrid.Clear();
		
		// begin uses integer division and end rounds up: with a minimum of 1 and a maximum of 250,
		// this lists groups 0, 1 and 2.
		int begin = _minChannel / CHANNEL_GROUP_UNIT;
		int end = _maxChannel / CHANNEL_GROUP_UNIT;
		
		if( (_maxChannel % CHANNEL_GROUP_UNIT) > 0 )
			++end;
		
		var list = new List<object>( end );
		
		for (int i = begin; i < end; i++)
        {
			list.Add( i );
		}

		groupGrid.SetDataList( groupPrefab, list );
	}

	void UpdateChannelList( int nCurGroup )
	{
		if( _maxChannel <= 0 )
		{
			return;
		}
		
		channelGrid.Clear();

        var list = new List<object>( CHANNEL_GROUP_UNIT );

        // The group range is clipped to the server bounds: group 2 with a maximum of 250 gives
        // channels 201 to 250.
        int begin = nCurGroup * CHANNEL_GROUP_UNIT + 1 < _minChannel ? _minChannel : nCurGroup * CHANNEL_GROUP_UNIT + 1;
		int end = nCurGroup * CHANNEL_GROUP_UNIT + CHANNEL_GROUP_UNIT > _maxChannel ? _maxChannel : nCurGroup * CHANNEL_GROUP_UNIT + CHANNEL_GROUP_UNIT;
		
		// end is inclusive here, while the group loop excludes it.
		for (int i = begin; i <= end; i++)
        {
			list.Add( i );
		}

		channelGrid.SetDataList( channelPrefab, list );
	}
	
	//완전 나갈때 처리 
	void OnDisable ()
	{
		// Both grids are emptied whenever the panel is disabled.
		// The back key is let go here: OnDisbale above is not a name the engine calls.
		LobbySceneBase.RemoveEscapeUI(this);
		groupGrid.Clear();
		channelGrid.Clear();
	}
}
