/*
 * Switches between the guild ranking and search sub-panels and shows a create-guild button only to
 * players without a guild. SelectTab and tab clicks just record the tab and raise a flag, and
 * Update redraws once per change. Entering RANK also picks the rank panel's view: the player's own
 * guild if joined, otherwise the top list. OnDisable closes the create popup whenever this panel
 * is hidden.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildSquareTotal")]
public class GuildSquareTotal : MonoBehaviour
{
	public enum TAB_TYPE
	{
		RANK,
		SEARCH
	}

	public UICustomCheckbox[] m_tabs;

	public GuildSquareTotalRank m_rank;

	public GuildSquareTotalSearch m_search;

	public UIButton m_buttonCreate;

	public GuildCreatePopup m_createPopup;

	private bool m_isNeedUpdate;

	private GuildSquareTotal.TAB_TYPE m_currentTab;

	/// <summary>
	/// Called by GuildSquareMain on reset; the change takes effect on the next Update.
	/// </summary>
	public void SelectTab(GuildSquareTotal.TAB_TYPE tab)
	{
		this.m_currentTab = tab;
		this.m_isNeedUpdate = true;
	}

	private void OnDisable()
	{
		if (null != this.m_createPopup)
		{
			this.m_createPopup.Close();
		}
	}

	private void Update()
	{
		if (this.m_isNeedUpdate)
		{
			this.m_isNeedUpdate = false;
			this.UpdateUI();
		}
	}

	private void UpdateUI()
	{
		if (this.m_tabs != null)
		{
			for (int i = 0; i < this.m_tabs.Length; i++)
			{
				if (null != this.m_tabs[i])
				{
					if (this.m_tabs[i].radioButtonID == (int)this.m_currentTab)
					{
						this.m_tabs[i].isChecked = true;
					}
					else if (!this.m_tabs[i].IsStart())
					{
						this.m_tabs[i].isChecked = false;
					}
				}
			}
		}
		if (null != this.m_rank)
		{
			if (this.m_currentTab == GuildSquareTotal.TAB_TYPE.RANK)
			{
				this.m_rank.gameObject.SetActive(true);
				// The rank view is chosen again on every RANK redraw, so coming back to RANK
				// resets it.
				if (GuildMain.instance.guildData.hasJoined())
				{
					this.m_rank.SelectTab(GuildSquareTotalRank.RANK_TYPE.RANK_MY);
				}
				else
				{
					this.m_rank.SelectTab(GuildSquareTotalRank.RANK_TYPE.RANK_TOP);
				}
			}
			else
			{
				this.m_rank.gameObject.SetActive(false);
			}
		}
		if (null != this.m_search)
		{
			if (this.m_currentTab == GuildSquareTotal.TAB_TYPE.SEARCH)
			{
				this.m_search.gameObject.SetActive(true);
			}
			else
			{
				this.m_search.gameObject.SetActive(false);
			}
		}
		if (null != this.m_buttonCreate)
		{
			// Membership is read from FriendManager's guild data here, while the rank choice above
			// reads GuildMain's.
			this.m_buttonCreate.gameObject.SetActive(!FriendManager.instance.myData.guildData.hasJoined());
		}
	}

	private void OnActivate(bool isChecked)
	{
		if (isChecked && null != UICustomCheckbox.current)
		{
			// radioButtonID is cast straight to TAB_TYPE (0 RANK, 1 SEARCH).
			int radioButtonID = UICustomCheckbox.current.radioButtonID;
			if (radioButtonID != (int)this.m_currentTab)
			{
				this.m_currentTab = (GuildSquareTotal.TAB_TYPE)radioButtonID;
				this.m_isNeedUpdate = true;
			}
		}
	}

	[NGUIEventHandler]
	private void OnClickCreate()
	{
		// Membership is checked again on click, not only through the button's visibility.
		if (!FriendManager.instance.myData.guildData.hasJoined() && null != this.m_createPopup)
		{
			this.m_createPopup.Show();
		}
	}
}
