/*
 * MonoBehaviour panel that shows the top three entries of one hall-of-fame mode. Init picks the
 * toggle group and selected toggle, then UpdateUI clears the three slots and fills them from
 * HallOfFrameManager. That fill uses chance-land ranks or HofInfo decks, so the manager must be
 * loaded first. Toggle changes arrive through OnSelectGameMode. Slot clicks arrive through
 * OnShowDack, which opens user info for chance-land modes and otherwise forwards to the delegate
 * set by SetDelegate.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/HallOfFrame/HallOfFrameModeRankingView")]
public class HallOfFrameModeRankingView : MonoBehaviour
{
	/// <summary>
	/// m_NickLable and m_InfoButton are indexed 0 to 2 for ranks 1 to 3; Reset assumes each array
	/// holds at least three entries.
	/// </summary>
	public UILabel[] m_NickLable;
	public LobbyCharacterView m_LobbyCharacterView;

	public GameObject defaultToggleRoot;
	public GameObject chancelandToggleRoot;
	public UIToggle[] defaultToggle;
	public UIToggle[] chancelandToggle;
	
	public UIButton[] m_InfoButton;

	public GameObject rankTitleLabelRoot;
	public GameObject[] rankTitleLabel;

	HOF_GAMEMODE m_NowViewMode;
	System.Collections.Generic.Dictionary<int, HofInfo> m_LoadDeckList = null;

	private HallOfFrameMain.OnShowUserDeck ShowUserDeck = null;
	private System.Collections.Generic.Dictionary<int, WWWPacket.ChanceLandRank> chanceLandDeck = null;

	/// <summary>
	/// Turns on only the toggle at index and turns off the rest; an index outside the array leaves
	/// all of them off.
	/// </summary>
	void SetToggle(UIToggle[] toggle, int index)
	{
		if(toggle == null || toggle.Length <= 0) 
			return;
		int toggleCount = toggle.Length;

		for(int i = 0; i < toggleCount; i++)
		{
			toggle[i].Set(index == i ? true : false, true);
		}
	}

	void SetActive(UIToggle[] toggle, bool active)
	{
		if(toggle == null || toggle.Length <= 0)
			return;

		int toggleCount = toggle.Length;
		for(int i = 0; i < toggleCount; i++)
		{
			toggle[i].gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// The toggle arrays must be ordered to match: chance-land dice is index 0 and char is 1, arena
	/// is index 0 and any other default mode is 1.
	/// </summary>
	public void Init(HOF_GAMEMODE mode)
	{
		switch(mode)
		{
		case HOF_GAMEMODE.CHANCELAND_DICE_MIN:
		case HOF_GAMEMODE.CHANCELAND_CHAR_MIN:
			{
				rankTitleLabelRoot.SetActive(true); 
				defaultToggleRoot.SetActive(false);
				chancelandToggleRoot.SetActive(true); 
				SetToggle(chancelandToggle, mode == HOF_GAMEMODE.CHANCELAND_DICE_MIN ? 0 : 1);

			} break;
		default:
			{
				rankTitleLabelRoot.SetActive(false); 
				defaultToggleRoot.SetActive(true);
				chancelandToggleRoot.SetActive(false); 
				SetToggle(defaultToggle, mode == HOF_GAMEMODE.MODE_ARENA ? 0 : 1);
			} break;
		}

		UpdateUI(mode);
	}

	/// <summary>
	/// Returns early when the mode is unchanged, so Init with the same mode does not redraw;
	/// Dispose sets MODE_NONE to force the next redraw.
	/// </summary>
	public void UpdateUI(HOF_GAMEMODE mode)
	{
		if (m_NowViewMode == mode) return;

		m_NowViewMode = mode;
		Reset();
		SetTitle(m_NowViewMode);

		if(m_NowViewMode == HOF_GAMEMODE.CHANCELAND_DICE_MIN || m_NowViewMode == HOF_GAMEMODE.CHANCELAND_CHAR_MIN)
		{
			// Shows only the dice title label (0) or the char title label (1).
			int type = mode == HOF_GAMEMODE.CHANCELAND_DICE_MIN ? 0 : 1;
			for (int i = 0; i < rankTitleLabel.Length; i++)
			{
				rankTitleLabel[i].SetActive(type == i ? true : false);
			}

			chanceLandDeck = HallOfFrameManager.instance.GetChanceLandDeck(m_NowViewMode);
			// Rank numbers 1 to 3 map to view slots 1 to 3 and array indices 0 to 2; a missing
			// rank disables its info button. Only ctype, costume and enchant are known, so a
			// minimal CharacterData is built from them.
			if (chanceLandDeck != null && chanceLandDeck.Count > 0)
			{
				for (int i = 0; i < 3; i++)
				{
					int k = i + 1;
					WWWPacket.ChanceLandRank rank;
                    if(chanceLandDeck.TryGetValue(k, out rank))
                    {
                        CharacterData charData = new CharacterData();
                        charData.character = rank.ctype;
						charData.skinIdx = rank.costume_id;
						charData.enchant_lv = rank.enchant_lv;

                        m_LobbyCharacterView.LoadCharacter(k, charData, true);
                        m_NickLable[i].text = rank.nick;
					}
					else
					{
						m_InfoButton[i].isEnabled = false;
					}
				}
			}
			else
			{
                // A null result (manager not loaded) or an empty one disables all three info
                // buttons.
                Debug.LogWarning("m_loadDeckList has null or 0 size.");
                for (int i = 0; i < 3; i++)
				{
					m_InfoButton[i].isEnabled = false;
				}
			}
		}
		else
		{
			DefaultLoadCharcter();
		}

	}

	/// <summary>
	/// Uses the indexer, so a missing rank throws KeyNotFoundException, which is caught to disable
	/// that slot's button; a null entry or leader disables it too.
	/// </summary>
	private void DefaultLoadCharcter()
	{
		m_LoadDeckList = HallOfFrameManager.instance.GetDeckListWithMode(m_NowViewMode);
		if (m_LoadDeckList != null && m_LoadDeckList.Count > 0)
		{
			for (int i = 0; i < 3; i++)
			{
				try
				{
					int k = i + 1;
					HofInfo hofInfo = m_LoadDeckList[k];
					if (hofInfo != null)
					{
						if (hofInfo.GetLeader() != null)
						{
							m_LobbyCharacterView.LoadCharacter(k, hofInfo.GetLeader(), true);
							m_NickLable[i].text = hofInfo.nick;
						}
						else
						{
							Debug.LogWarning("leader has null.");
							m_InfoButton[i].isEnabled = false;
						}
					}
					else
					{
						Debug.LogWarning("m_loadDeckList[" + k + "] has null.");
						m_InfoButton[i].isEnabled = false;
					}
				}
				catch (System.Collections.Generic.KeyNotFoundException)
				{
					m_InfoButton[i].isEnabled = false;
				}
			}
		}
		else
		{
			Debug.LogWarning("m_loadDeckList has null or 0 size.");
			for (int i = 0; i < 3; i++)
			{
				m_InfoButton[i].isEnabled = false;
			}
		}
	}

    public void SetDelegate(HallOfFrameMain.OnShowUserDeck func)
    {
        ShowUserDeck = func;
    }

	public void Dispose()
	{
		Reset();

		rankTitleLabelRoot.SetActive(false);
		defaultToggleRoot.SetActive(false);
		chancelandToggleRoot.SetActive(false);
		gameObject.SetActive(false);
		m_NowViewMode = HOF_GAMEMODE.MODE_NONE;
	}

	/// <summary>
	/// Blanks the nicknames and re-enables every info button, so a later fill only has to disable
	/// the slots that lack data.
	/// </summary>
	void Reset()
	{
		for (int i = 0; i < 3; i++)
		{
			m_LobbyCharacterView.LoadCharacter(i + 1, 0, false, false);

			m_NickLable[i].text = string.Empty;
			m_InfoButton[i].isEnabled = true;
		}
	}

	/// <summary>
	/// index is the rank key looked up in the current mode's map. For chance-land modes a UserData
	/// is built from the rank when the user is not found, and the scene then switches to user info.
	/// </summary>
	void OnShowDack(int index)
    {
		if(m_NowViewMode == HOF_GAMEMODE.CHANCELAND_DICE_MIN || m_NowViewMode == HOF_GAMEMODE.CHANCELAND_CHAR_MIN)
		{
			WWWPacket.ChanceLandRank rank;
			if(chanceLandDeck.TryGetValue(index, out rank))
			{
				UserData userData = FriendManager.instance.FindUserData(rank.usn);
				if(userData == null)
				{
					userData = new UserData();
					userData.kakaoUserData = new KakaoUserData();
					userData.kakaoUserData.userid = string.Empty;
					userData.nick = rank.nick;
					userData.usn = rank.usn;
					userData.character = rank.ctype;
					userData.skinIdx = rank.costume_id;
					userData.enchant_lv = rank.enchant_lv;
				}

				// Overwritten even for a found user, so the view shows the ranked character and
				// costume.
				userData.character = rank.ctype;
				userData.skinIdx = rank.costume_id;

				UserInfoMain.instance.userData = userData;
				LobbySceneBase.instance.SwitchScene(LobbyScene.UserInfo, false);
			}
			else
			{
                Debug.LogError("call_func has null.");
			}
		}
		else
		{
			if (ShowUserDeck != null)
			{
				try
				{
					ShowUserDeck(index, m_NowViewMode, m_LoadDeckList[index]);
				}
				catch (System.Collections.Generic.KeyNotFoundException)
				{
					// 덱 정보가 없을 경우 예외처리
					m_InfoButton[index].isEnabled = false;
				}
			}
			else
			{
				Debug.LogError("call_func has null.");
			}
		}
	}

	/// <summary>
	/// Ignores the event from a toggle turning off; the toggle's GameObject name must exactly match
	/// a HOF_GAMEMODE member, or Enum.Parse throws.
	/// </summary>
	public void OnSelectGameMode(UIToggle go)
	{
		if (go == null || go.value == false) return;

		HOF_GAMEMODE mode = (HOF_GAMEMODE)System.Enum.Parse(typeof(HOF_GAMEMODE), go.name);
		UpdateUI(mode);
	}

	/// <summary>
	/// Sends the localized title in a UI_TITLE event; any mode not listed sends an empty title.
	/// </summary>
	private void SetTitle(HOF_GAMEMODE mode)
	{
		string title = string.Empty;

		switch (mode)
		{
		case HOF_GAMEMODE.MODE_ARENA:
			title = Localization.Localize("TOPUI_TITLE36");
			break;
		case HOF_GAMEMODE.MODE_PVP:
			title = Localization.Localize("TOPUI_TITLE4_2");
			break;
		case HOF_GAMEMODE.CHANCELAND_DICE_MIN:
		case HOF_GAMEMODE.CHANCELAND_CHAR_MIN:
			title = Localization.Localize("CHANCELAND_HALL");
			break;
		}

		CustomEventObj param = new CustomEventObj("UI_TITLE");
		param.arguments.Add("title", title);
		EventManager.Instance.dispatchEvent(param);
	}
}
