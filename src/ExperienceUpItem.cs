/*
 * Lets the player spend experience-up items on a character and then commit the spend to the
 * server. On enable it builds one cell per reward type from EXPUP_LOW to EXPUP_HIGH under the
 * grid, records the starting exp and spawns an absorption effect under the character view. On
 * disable it destroys the cells and the effect. Cells report each use through SendMessage to
 * OnExpRefreshWithCell, which adds that item's exp to the gauge on m_info. The back action comes
 * through m_info's OnBack; if the exp has risen it sends the cells' use counts to the server, and
 * otherwise it returns to the info view. The server reply refreshes the owned counts, character
 * exp and missions, raises UI events and then navigates back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using PlayerInfo;

[AddComponentMenu("Script/UI/newLobby/ExperienceUpItem/ExperienceUpItem")]
public class ExperienceUpItem : MonoBehaviour
{
	public UIGrid m_grid;
	public MyCharacterInfoExp m_info;
	public Camera m_camera;
	public GameObject m_root;
	public GameObject m_characterView;
	/// <summary>
	/// Set on a back press so cells stop turning a still-held touch into more uses while the
	/// request is pending.
	/// </summary>
	[HideInInspector]
	public bool m_isPushBack = false;
	
	/// <summary>
	/// Indexed by reward type minus EXPUP_LOW. Null while disabled or when the cell prefab failed
	/// to load.
	/// </summary>
	private List<ExperienceUpItemCell> m_cellList = null;
	/// <summary>
	/// Character exp when the screen opened, replaced by the server's value after a commit.
	/// CheckUsedExpItem compares the current exp against it to decide whether any item was used.
	/// </summary>
	private int m_baseExp;

	/// <summary>
	/// Instantiated per enable and destroyed on disable.
	/// </summary>
	private GameObject m_ExpUpEffect;

	private void OnEnable()
	{
		// Tears down cells left from an earlier enable so they are not duplicated.
		if(m_cellList != null)
			OnDisable();

		m_isPushBack = false;
		// Must come before CheckUseItemButton and SetExpUpEffect, because both index into
		// m_cellList.
		initCellList();
		m_baseExp = m_info.data.exp;
		m_info.UpdateUI();
		CheckUseItemButton();
		SetExpUpEffect();
	}
	
	private void OnDisable()
	{
		if(m_cellList != null) 
		{
			for(int i = 0;i < m_cellList.Count; ++i)
			{
				// Detaches from the grid first, because Destroy only takes effect at the end of
				// the frame and the grid would otherwise still count the cell.
				m_cellList[i].cachedTransform.parent = null;
				Destroy(m_cellList[i].gameObject);
			}

			m_cellList.Clear();
			m_cellList = null;
		}

		Destroy(m_ExpUpEffect);
		m_ExpUpEffect = null;
	}
	
	private void initCellList()
	{
		GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/ExperienceUpItemCell.prefab");
		if(prefab == null)
		{
			Debug.LogError("prefab has null.");
			return;
		}

		m_cellList = new List<ExperienceUpItemCell>();
		// One instantiation per reward type in the inclusive range. A failed instance is logged
		// and skipped.
		for(int i = (int)REWARD_TYPE.EXPUP_LOW; i <= (int)REWARD_TYPE.EXPUP_HIGH; ++i)
		{
			GameObject cellObject = Instantiate(prefab) as GameObject;
			if(cellObject != null)
			{
				ExperienceUpItemCell script = cellObject.GetComponent<ExperienceUpItemCell>();
				if(script != null)
				{
					// Matches this object's layer so the UI camera that draws this screen also
					// draws the cell.
					script.cachedTransform.LayerChildren(base.gameObject.layer);
					script.cachedTransform.parent = this.m_grid.transform;
					script.cachedTransform.localScale = Vector3.one;
					m_cellList.Add(script);
				}
				else
				{
					Debug.LogError("cell has null.");
				}
			}
			else
			{
				Debug.LogError("obj has null.");
			}
		}

		// Orders cells by their current local Y before the grid lays them out. The second loop
		// then pairs list index i - EXPUP_LOW with reward type i.
		m_cellList.Sort(new Comparison<ExperienceUpItemCell>(SortByPosY));
		m_grid.Reposition();

		for(int i = (int)REWARD_TYPE.EXPUP_LOW; i <= (int)REWARD_TYPE.EXPUP_HIGH; ++i)
		{
			int index = i - (int)REWARD_TYPE.EXPUP_LOW;
			ExperienceUpItemCell script = m_cellList[index];
			REWARD_TYPE type = (REWARD_TYPE)i;
			
			if(script == null)
			{
				Debug.LogError("cell has null.");
				continue;
			}

			// Init loads the owned count for the type and draws the labels and button.
			script.Init(type, this, m_camera, m_info);
		}
	}

	/// <summary>
	/// Ascending by local Y. Equal heights never return 0, so tied cells get no defined order.
	/// </summary>
	int SortByPosY(ExperienceUpItemCell d1, ExperienceUpItemCell d2)
	{
		if(d1.cachedTransform.localPosition.y < d2.cachedTransform.localPosition.y)
			return -1;
		else
			return 1;
	}

	/// <summary>
	/// Pushes a per-item exp value to the gauge. After the loop, nowExp holds the value of the last
	/// non-null cell.
	/// </summary>
	private void UpdateExpInfo()
	{
		if(m_cellList == null)
		{
			Debug.LogError("m_cellList has null.");
			return;
		}

		int nowExp = 0;
		for(int i = (int)REWARD_TYPE.EXPUP_LOW; i <= (int)REWARD_TYPE.EXPUP_HIGH; ++i)
		{
			int index = i - (int)REWARD_TYPE.EXPUP_LOW;
			ExperienceUpItemCell script = m_cellList[index];

			if(script != null)
			{
				nowExp = script.GetExperience();
			}
		}

		if(m_info != null)
		{
			m_info.UpdateExpGuage(nowExp);
		}
	}
	
	private int GetUseCountWithType(REWARD_TYPE type)
	{
		// Maps a type to its cell by its offset from EXPUP_LOW. An index past the end is logged
		// and counted as zero uses.
		int index = (int)type - (int)REWARD_TYPE.EXPUP_LOW;
		if(m_cellList.Count > index)
		{
			return m_cellList[index].m_useCount;
		}
		else
		{
			Debug.LogError("m_cellList.Count < index");
			return 0;
		}
	}

	private void CheckUsedExpItem()
	{
		// Only a real exp increase triggers a request. With no increase the screen just closes.
		if(m_info.data.exp > m_baseExp)
		{
			int useLowCnt = GetUseCountWithType(REWARD_TYPE.EXPUP_LOW);
			int useMidCnt= GetUseCountWithType(REWARD_TYPE.EXPUP_MIDDLE);
			int useHigCnt = GetUseCountWithType(REWARD_TYPE.EXPUP_HIGH);
			
			// Refuses to send more uses than FriendManager says are owned. In that case it logs
			// and stays on this screen without a request.
			if(useLowCnt > FriendManager.instance.myData.expUpLow || useMidCnt > FriendManager.instance.myData.expUpMiddle ||  useHigCnt > FriendManager.instance.myData.expUpHigh)
			{
				Debug.LogError("use expup item has big than base data.");
				return;
			}
			
			ReqUseExpPortion();
		}
		else
		{
			GoInfoView();
		}
	}

	private void GoInfoView()
	{
		if(m_root != null)
		{
			// The handler is looked up by name on m_root's components.
			m_root.SendMessage("GotoInfoView");
		}
	}
	
	/// <summary>
	/// Enables each cell's button only while the pending exp is below max level. Each cell also
	/// keeps its button off when its stock is zero. Cells call this by name when they hit max
	/// level.
	/// </summary>
	private void CheckUseItemButton()
	{
		if(m_cellList == null)
		{
			Debug.LogError("m_cellList has null.");
			return;
		}
		
		for(int i = (int)REWARD_TYPE.EXPUP_LOW; i <= (int)REWARD_TYPE.EXPUP_HIGH; ++i)
		{
			int index = i - (int)REWARD_TYPE.EXPUP_LOW;
			ExperienceUpItemCell script = m_cellList[index];
			if(script != null)
			{
				script.SetUnusedButton(!m_info.IsMaxLevel());
			}
		}
	}
	
	private void SetExpUpEffect()
	{
		GameObject prefab = AssetBundleLoader.Load<GameObject>("effect_new/1 Project/Prefab07/ui_effect_potions_absorption.prefab");
		if(prefab != null)
		{
			m_ExpUpEffect = Instantiate(prefab) as GameObject;
			if(m_ExpUpEffect != null)
			{
				// Parented to the character view and given its layer so it renders with the
				// character, 150 units below its origin.
				m_ExpUpEffect.transform.parent = m_characterView.transform;
				m_ExpUpEffect.transform.LayerChildren(m_characterView.layer);

				Vector3 pos = Vector3.zero;
				pos.y -= 150f;

				m_ExpUpEffect.transform.localPosition = pos;
				// This call walks m_cellList, so SetExpUpEffect must run after initCellList.
				SetExpUpEffectActive(false);
			}
			else
			{
				Debug.LogError("m_ExpUpEffect has null.");
			}
		}
		else
		{
			Debug.LogError("prefab has null.");
		}
	}
	
	/// <summary>
	/// Besides toggling the effect, refreshes every cell's button. Cell uses, cell releases and the
	/// end of the gauge animation all pass through here.
	/// </summary>
	private void SetExpUpEffectActive(bool isActive)
	{
		if(m_ExpUpEffect != null)
		{
			m_ExpUpEffect.SetActive(isActive);

			for(int i = (int)REWARD_TYPE.EXPUP_LOW; i <= (int)REWARD_TYPE.EXPUP_HIGH; ++i)
			{
				int index = i - (int)REWARD_TYPE.EXPUP_LOW;
				ExperienceUpItemCell script = m_cellList[index];
				if(script != null)
				{
					script.SetUnusedButton(!m_info.IsMaxLevel());
				}
			}
		}
	}
	
	private IEnumerator ShowExpUpEffect()
	{
		SetExpUpEffectActive(true);
		// WaitForSeconds uses scaled time, so the effect lasts one second of game time.
		yield return new WaitForSeconds(1f);
		SetExpUpEffectActive(false);
	}

	private void ReqUseExpPortion()
	{
		// Sends the session id, the character serial and each tier's use count, in LOW, MIDDLE,
		// HIGH order, as portionlevel1 to 3.
		string url = "useexpportion?sid=" + FriendManager.instance.myData.sid;
		url += "&csn=" + m_info.data.csn;
		url += "&portionlevel1=" + GetUseCountWithType(REWARD_TYPE.EXPUP_LOW);
		url += "&portionlevel2=" + GetUseCountWithType(REWARD_TYPE.EXPUP_MIDDLE);
		url += "&portionlevel3=" + GetUseCountWithType(REWARD_TYPE.EXPUP_HIGH);
		// Success and failure are delivered by method name to onSuccess and OnError on this
		// object.
		WWWUtil.instance.Get(url, gameObject, "onSuccess", "OnError", true, true, true);
	}

	private void onSuccess(string text)
	{
		JsonReader reader = new JsonReader(text);
		bool isMaxLevelPopupShown = false;
		while (reader.Read())
		{
			// The server's remaining stock replaces the local counts outright.
			if (JsonUtil.IsPropertyName(reader, "exp1_portion_cnt"))
			{
				FriendManager.instance.myData.expUpLow = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "exp2_portion_cnt"))
			{
				FriendManager.instance.myData.expUpMiddle = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "exp3_portion_cnt"))
			{
				FriendManager.instance.myData.expUpHigh = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "mission_list"))
			{
				MissionManager.UpdateStageMissionList(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "maxlv_list"))
			{
				CharacterDataManager.UpdateMaxLvList(reader);
				// If the max-level popup is open, it is shown in level-up mode and remembered for
				// the navigation choice below.
				if (MaxLevelPopupUI.IsOpen())
				{
					isMaxLevelPopupShown = true;
					MaxLevelPopupUI.instance.Show(MaxLevelPopupType.LevelUpCharacter);
				}
			}
			else if (JsonUtil.IsPropertyName(reader, "updatecharacter"))
			{
				// Reads csn and exp inside the updatecharacter object and applies them at its
				// ObjectEnd. Either value stays 0 if absent.
				long csn = 0L;
				int exp = 0;
				while (reader.Read())
				{
					if ("ObjectEnd" == reader.Token.ToString())
					{
						FriendManager.instance.SetCharacterExp(csn, exp);
						break;
					}
					if ("PropertyName" == reader.Token.ToString())
					{
						if (JsonUtil.IsPropertyName(reader, "csn"))
						{
							csn = JsonUtil.GetValueLong(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "exp"))
						{
							exp = JsonUtil.GetValueInt(reader);
							// Rebasing here means a later back press compares against the exp the
							// server just committed.
							m_baseExp = exp;
						}
					}
				}
			}
		}
		reader.Close();
		
		if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage) && null != ManageMain.instance)
		{
			ManageMain.instance.isShowSelectedCharacter = true;
		}
		SharedData.isManageClear[0] = true;
		
		CustomEventObj eventObj = new CustomEventObj(CustomEventObj.UI_RANDOM_LEVELUP);
		eventObj.arguments.Add("csn", m_info.data.csn);
		EventManager.Instance.dispatchEvent(eventObj);
		EventManager.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
		
		// Cells are not reset after the request, so these counts still match what was sent.
		CyraVan.UseExperienceUpItem(m_info.data.csn,GetUseCountWithType(REWARD_TYPE.EXPUP_LOW),GetUseCountWithType(REWARD_TYPE.EXPUP_MIDDLE),GetUseCountWithType(REWARD_TYPE.EXPUP_HIGH));

		// During an exchange, the view stays open if the max-level popup was just shown; outside
		// an exchange it always returns to the info view. For example, exchange in progress and
		// popup shown means no navigation.
		if (CommonData.ExchangeisinProgress && isMaxLevelPopupShown == false)
		{
			GoInfoView();
		}
		else if(CommonData.ExchangeisinProgress == false)
		{
			GoInfoView();
		}
	}

	private void OnError(string error)
	{
		Debug.LogError("response fail : " + error);
		// A stored character gets its own message. Both popups name LoadTitle on this object as
		// the OK callback.
		if ("stored-character" == error)
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("STORAGE_CHAR_IN_STORAGE")), base.gameObject, "LoadTitle");
		}
		else
		{
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), base.gameObject, "LoadTitle");
		}
	}

	/// <summary>
	/// Back is refused while the gauge is animating or any cell is being held, so the committed
	/// counts cannot change mid-request.
	/// </summary>
	private bool CheckUseBackButton()
	{
		if(m_info.m_isAni)
			return false;

		for(int i = 0; i < m_cellList.Count; ++i)
		{
			if(m_cellList[i].m_isHold)
				return false;
		}

		return true;
	}

    //call back func
	private void OnExpRefreshWithCell(ExperienceUpItemCell cell)
	{
		// UpdateExpGuage adds this item's exp to the pending total and caps it at the character's
		// max exp.
		if(m_info != null)
		{
			m_info.UpdateExpGuage(cell.GetExperience());
			SetExpUpEffectActive(true);
		}
	}

	private void OnBack()
	{
		if(CheckUseBackButton())
		{
			// Set before committing so the hold repeats in the cells stop at once.
			m_isPushBack = true;
			CheckUsedExpItem();
		}
	}
}
