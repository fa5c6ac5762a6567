/*
 * Lists the members in GuildMain.instance.guildData.member_list in a UICustomGrid, sorted by login
 * time or by contribution depending on which sortCheckbox toggle is on. OnEnable only sets a flag,
 * and Update does the rebuild once GuildManageMain reports _successGuildSettingPacket. The sort
 * direction lives in the z rotation of the tranLogin and tranContribute arrows, which OnLoginSort
 * and OnContributeSort flip. The list is also rebuilt on UI_GUILDMEMBER_UPDATE.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu( "Script/UI/newLobby/guild/GuildMemberList" )]
public class GuildMemberList : MonoBehaviour 
{
	public enum MEMBER
	{
		MASTER = 0,
		NORMAL,
		PART,
	}

	public GameObject _gridItemMemberList;
	public UICustomGrid _gridMemberList;
	public UILabel _guildName;
	public UIButton _buttonSecessionGuild;
	public UIToggle[] sortCheckbox;
	public Transform tranLogin;
	public Transform tranContribute;
	
	/// <summary>
	/// A one-shot flag: OnEnable sets it, and Update clears it after one rebuild.
	/// </summary>
	private bool _doUpdate = false;

	void Awake()
	{	
		ClearMemberList();
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener( CustomEventObj.UI_GUILDMEMBER_UPDATE, this.gameObject, "UpdateMemberList" );

	}
	
	void OnDestroy()
	{
		if( GlobalReferencingMonoBehaviour<EventManager>.IsCreated() )
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener( CustomEventObj.UI_GUILDMEMBER_UPDATE, this.gameObject );
		}
	}


	void OnEnable()
	{
		_doUpdate = true;
	}

	void Update()
	{
		// Until the settings packet succeeds, the flag stays set, so the rebuild happens on the
		// first frame after that.
		if( false == GuildManageMain.instance._successGuildSettingPacket)
		{
			return;
		}

		if (_doUpdate == false)
		{
			return;
		}

		SendMyGuildInfo();
		_doUpdate = false;
	}


	void UpdateUI()
	{
		_guildName.text = GuildMain.instance.guildData.name.ToString();

		if (GuildMain.instance.guildData.isMyGuild())
		{
			_buttonSecessionGuild.gameObject.SetActive(true);
		}
		else
		{
			_buttonSecessionGuild.gameObject.SetActive(false);
		}
	
		UpdateMemberList();
	}

	void UpdateMemberList()
	{
		_gridMemberList.Clear();

		// Toggle 0 selects login order and toggle 1 contribution; if neither is on, the grid stays
		// empty after Clear.
		if (sortCheckbox[0].value == true)//접속순
		{
			// Login sorting works on a copy, so member_list keeps its order.
			List<object> itemPopoup = new List<object>(50);
			for (int i = 0; i < GuildMain.instance.guildData.member_list.Count; ++i)
			{
				itemPopoup.Add(GuildMain.instance.guildData.member_list[i]);
			}
			// A z of 0 sorts by ascending remainTime; any other value sorts descending.
			if (tranLogin.localRotation.z == 0)//1,3
			{
				itemPopoup.Sort(SortFuncLoginUp);
			}
			else//2,4
			{
				itemPopoup.Sort(SortFuncLoginDown);
			}
			_gridMemberList.SetDataList(_gridItemMemberList, itemPopoup);
			_gridMemberList.repositionNow = true;
		}
		else if (sortCheckbox[1].value == true)
		{
			if (tranContribute.localRotation.z == 0)//1,3
			{
				// Contribution sorting reorders member_list itself, and the loop below rewrites
				// each rank as position + 1, so the top entry gets rank 1.
				GuildMain.instance.guildData.member_list.Sort(SortFuncPointUp);
			}
			else//2,4
			{
				GuildMain.instance.guildData.member_list.Sort(SortFuncPointDown);
			}

			List<object> itemPopoup = new List<object>(50);
			int nCount = GuildMain.instance.guildData.member_list.Count;
			for (int i = 0; i < nCount; ++i)
			{
				GuildMain.instance.guildData.member_list[i].rank = i + 1;
			}

			for (int i = 0; i < GuildMain.instance.guildData.member_list.Count; ++i)
			{
				itemPopoup.Add(GuildMain.instance.guildData.member_list[i]);
			}
			_gridMemberList.SetDataList(_gridItemMemberList, itemPopoup);
			_gridMemberList.repositionNow = true;
		}
	}

	void OnLoginSort()
	{
		if (tranLogin != null)
		{
			Quaternion search = Quaternion.identity;
			// Only zero versus nonzero matters: UpdateMemberList tests z == 0, so each call flips
			// the direction.
			search.z = tranLogin.localRotation.z == 0 ? -180 : 0;

			tranLogin.localRotation = search;
		}
		UpdateMemberList();
	}
	void OnContributeSort()
	{
		if (tranContribute != null)
		{
			Quaternion search = Quaternion.identity;
			search.z = tranContribute.localRotation.z == 0 ? -180 : 0;

			tranContribute.localRotation = search;
		}
		UpdateMemberList();
	}
	/// <summary>
	/// Higher member_point comes first. The same usn compares equal, and on a tie the guild master
	/// (gmu) goes first.
	/// </summary>
	private static int SortFuncPointUp(object left, object right) 
	{
		GuildMemberData member1 = (GuildMemberData)left;
		GuildMemberData member2 = (GuildMemberData)right;
		if (member1.usn == member2.usn)
		{
			return 0;
		}
		if (member1.member_point < member2.member_point) 
		{
			return 1;
		}
		else if (member1.member_point > member2.member_point) 
		{
			return -1;
		}

		//포인트가 같을 경우
		if (member1.usn == GuildMain.instance.guildData.gmu)
		{
			return -1;
		}
		if (member2.usn == GuildMain.instance.guildData.gmu)
		{
			return 1;
		}

		return 0;
	}

	/// <summary>
	/// This mirrors SortFuncPointUp with lower points first, but on a point tie the guild master
	/// (gmu) still sorts first.
	/// </summary>
	private static int SortFuncPointDown(object left, object right)
	{
		GuildMemberData member1 = (GuildMemberData)left;
		GuildMemberData member2 = (GuildMemberData)right;
		if( member1.usn == member2.usn )
		{
			return 0;
		}

		if( member1.member_point > member2.member_point )
		{
			return 1;
		}
		else if( member1.member_point < member2.member_point )
		{
			return -1;
		}
        //포인트가 같을 경우
        if (member1.usn == GuildMain.instance.guildData.gmu)
        {
            return -1;
        }
        if (member2.usn == GuildMain.instance.guildData.gmu)
        {
            return 1;
        }

		return 0;
	}

	/// <summary>
	/// Smaller remainTime comes first; equal times fall back to string.Compare on nick.
	/// </summary>
	private static int SortFuncLoginUp(object left, object right)
	{
		GuildMemberData member1 = (GuildMemberData)left;
		GuildMemberData member2 = (GuildMemberData)right;
		if (member1.login_timer.remainTime < member2.login_timer.remainTime)
			return -1;
		else if (member1.login_timer.remainTime > member2.login_timer.remainTime)
			return 1;
		return string.Compare(member1.nick, member2.nick);
	}

	/// <summary>
	/// Larger remainTime comes first, with the same nick tie-break.
	/// </summary>
	private static int SortFuncLoginDown(object left, object right)
	{
		GuildMemberData member1 = (GuildMemberData)left;
		GuildMemberData member2 = (GuildMemberData)right;
		if (member1.login_timer.remainTime > member2.login_timer.remainTime)
			return -1;
		else if (member1.login_timer.remainTime < member2.login_timer.remainTime)
			return 1;
		return string.Compare(member1.nick, member2.nick);
	}

	void ClearMemberList()
	{
		_gridMemberList.Clear();
	}

	/// <summary>
	/// No request is sent; it only redraws from the data already held.
	/// </summary>
	void SendMyGuildInfo()
	{
		UpdateUI();
	}


	void onSuccessMyGuildInfo()
	{
		UpdateUI();
	}
}
