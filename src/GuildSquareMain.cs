/*
 * Hosts the guild square with TOTAL and JOIN tabs. On Awake it becomes the static instance, hides
 * itself and registers with the lobby. Tab clicks and each enable only set m_isNeedUpdate, and the
 * next Update applies it. If GuildMain's bClickSqare flag is set, that Update forces the TOTAL tab
 * and resets its sub-tab. Panels are shown by activating their GameObjects, so their own OnEnable
 * handlers load their data.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildSquareMain")]
public class GuildSquareMain : MonoBehaviour
{
	public enum TAB_TYPE
	{
		TOTAL,
		JOIN
	}

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so instance is null while no square exists.
	/// </summary>
	private static GuildSquareMain m_instance = null;

	public UICustomCheckbox[] m_tabs;

	public GuildSquareTotal m_total;

	public GuildSquareJoin m_join;

	private GuildSquareMain.TAB_TYPE m_currentTab;

	private bool m_isNeedUpdate;

	public static GuildSquareMain instance
	{
		get
		{
			return GuildSquareMain.m_instance;
		}
	}

	public GuildSquareTotal total
	{
		get
		{
			return this.m_total;
		}
	}

	public GuildSquareJoin join
	{
		get
		{
			return this.m_join;
		}
	}

	private void Awake()
	{
		GuildSquareMain.m_instance = this;
		base.gameObject.SetActive(false);
		if (LobbySceneBase.instance != null)
		{
			LobbySceneBase.instance.AddUI(LobbyScene.GuildSquare, base.gameObject);
		}
	}

	private void OnDestroy()
	{
		GuildSquareMain.m_instance = null;
	}

	private void Update()
	{
		if (this.m_isNeedUpdate)
		{
			this.m_isNeedUpdate = false;
            // bClickSqare is consumed once: it forces TOTAL with reset, so the total panel opens
            // on RANK for a player in a guild and on SEARCH otherwise.
            if (GuildMain.instance.bClickSqare)
            {
                GuildMain.instance.bClickSqare = false;
                m_currentTab = TAB_TYPE.TOTAL;
                UpdateUI(true);
            }
            else
            {
                this.UpdateUI(false);
            } 
		}
	}

	private void OnEnable()
	{
		this.m_isNeedUpdate = true;
	}

	private void UpdateUI(bool reset = false)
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
		if (null != this.m_total)
		{
			if (this.m_currentTab == GuildSquareMain.TAB_TYPE.TOTAL)
			{
				this.m_total.gameObject.SetActive(true);
				// Without reset, the total panel keeps whichever sub-tab it last showed.
				if (reset)
				{
					if (GuildMain.instance.guildData.hasJoined())
					{
						this.m_total.SelectTab(GuildSquareTotal.TAB_TYPE.RANK);
					}
					else
					{
						this.m_total.SelectTab(GuildSquareTotal.TAB_TYPE.SEARCH);
					}
				}
			}
			else
			{
				this.m_total.gameObject.SetActive(false);
			}
		}
		if (null != this.m_join)
		{
			if (this.m_currentTab == GuildSquareMain.TAB_TYPE.JOIN)
			{
				this.m_join.gameObject.SetActive(true);
			}
			else
			{
				this.m_join.gameObject.SetActive(false);
			}
		}
	}

	private void OnActivate(bool isChecked)
	{
		if (isChecked && null != UICustomCheckbox.current)
		{
			// radioButtonID is cast straight to TAB_TYPE (0 TOTAL, 1 JOIN), and the redraw waits
			// for the next Update.
			int radioButtonID = UICustomCheckbox.current.radioButtonID;
			if (radioButtonID != (int)this.m_currentTab)
			{
				this.m_currentTab = (GuildSquareMain.TAB_TYPE)radioButtonID;
				this.m_isNeedUpdate = true;
			}
		}
	}
}
