/*
 * Draws one guild member's readiness: a name and underline coloured by rank, a rank mark, a
 * profile picture or character thumbnail, the deck slots and a pet slot. SetData stores the member
 * and redraws everything, so the same slot can be filled again with another member. Tapping
 * another member's name opens a user popup whose visit action hides and caches the ready-info
 * popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/GuildBattleLobby/BattleFieldReadyInfoSlot")]
public class BattleFieldReadyInfoSlot : MonoBehaviour
{
	public List<BattleFieldTeamSettingSlot> m_slotList = null;
	public BattleFieldTeamSettingSlot m_petSlot = null;

	public UILabel m_name = null;
	public UITexture m_iconTexture = null;
	public UISprite m_gradeMarkSprite = null;
	public UISprite m_underlineSprite = null;

	public GameObject m_activeObj = null;
	public GameObject m_inactiveObj = null;

	private MemberCaptureInfo m_data = null;

	private bool IsMe
	{
		get { return FriendManager.instance.myData.usn == m_data.usn; }
	}

	private bool IsGuildMaster
	{
		get { return (int)GuildMemberGrade.Master == m_data.member_grade; }
	}

	private bool IsSubMaster
	{
		get { return (int)GuildMemberGrade.SubMaster == m_data.member_grade; }
	}

	public void SetData(MemberCaptureInfo data)
	{
		m_data = data;

		UpdateUI();
	}

	private void UpdateUI()
	{
		if (null != m_data)
		{
			// Guild masters get the cyan markup prefix and the same colour on the underline;
			// everyone else gets white.
			string prefix = IsGuildMaster ? "[12EAFF]" : "[FFFFFF]";
			m_name.text = string.Format("{0}{1}", prefix, m_data.nick);

			Color color = IsGuildMaster ? new Color(18f/255f, 234f/255f, 1f) : Color.white;

			m_underlineSprite.color = color;

			// The icon is cleared and hidden first, so a previous member's picture does not linger
			// while a new one loads or when there is none.
			m_iconTexture.mainTexture = null;
			m_iconTexture.alpha = 0;

			m_underlineSprite.cachedGameObject.SetActive(!IsMe);

			if (IsGuildMaster)
			{
				m_gradeMarkSprite.cachedGameObject.SetActive(true);
				m_gradeMarkSprite.spriteName = "guild_manager";
			}
			else if (IsSubMaster)
			{
				m_gradeMarkSprite.cachedGameObject.SetActive(true);
				m_gradeMarkSprite.spriteName = "part_manager";
			}
			else
			{
				m_gradeMarkSprite.cachedGameObject.SetActive(false);
			}

			// For the player's own entry, the player's own profile URL replaces the stored picture
			// URL.
			if (FriendManager.instance.myData.usn == m_data.usn)
			{
				m_data.img_url = FriendManager.instance.myData.kakaoUserData.profile_image_url;
			}

			if (!string.IsNullOrEmpty(m_data.img_url))
			{
				// Started by name so that StopCoroutine with the same name can stop a load that is
				// still running.
				StartCoroutine("LoadProfileImage");
			}
			else
			{
				StopCoroutine("LoadProfileImage");
				// Without a URL, the character thumbnail is used only when its id is positive;
				// otherwise the icon stays hidden.
				int id = m_data.ThumbnailID;
				if (id > 0)
				{
					CommonUtil.SetCharacterTexture(m_iconTexture, id, m_data.enchant_lv, false);
					m_iconTexture.alpha = 1;
				}
			}

			bool isDeckExist = m_data.deckList.Count > 0;

			m_activeObj.SetActive(isDeckExist);
			m_inactiveObj.SetActive(!isDeckExist);
			if (isDeckExist && m_data.deckList.Count > 0)
			{
				for (int i = 0; i < m_slotList.Count; ++i)
				{
					BattleFieldTeamSettingSlot slot = m_slotList[i];
					// Deck keys start at 1, so slot i shows key i + 1; with keys 1 and 3, slots 0
					// and 2 show and slot 1 is hidden.
					int dataIndex = i + 1;

					bool isExist = m_data.deckList.ContainsKey(dataIndex);

					slot.gameObject.SetActive(isExist);
					if(isExist)
					{ 
						slot.SetData(m_data.deckList[dataIndex], false);
					}
				}
			}

			// A pet counts only when its data exists and its csn is nonzero.
			bool isPetExist = null != m_data.petData && !(0 == m_data.petData.csn);
			m_petSlot.gameObject.SetActive(isPetExist);

			if(isPetExist)
			{
				m_petSlot.SetData(m_data.petData);
			}
		}
		else
		{
			Debug.LogError("m_data has null.");
		}
	}

	IEnumerator LoadProfileImage()
	{
		WWW www = new WWW(m_data.img_url);
		yield return www;
		// If the download fails, the icon keeps alpha 0 and stays hidden.
		if (www.error == null)
		{
			m_iconTexture.mainTexture = www.texture;
			m_iconTexture.alpha = 1;
		}
	}

	void OnClickNickname()
	{
		if (IsMe) { return; }

		if (null == m_data)
		{
			Debug.LogError("m_data is Null");
			return;
		}

		ChatUserPopUp.instance.Show(m_data.nick, m_data.img_url, m_data.ThumbnailID, OnClickVisit);
	}

	private void OnClickVisit()
	{
		BattleFieldReadyInfoPopup.instance.SetVisible(false);

		SharedData.CachingAbstractPopup(LobbyScene.GuildBattleFieldLobby, BattleFieldReadyInfoPopup.instance);
	}
}
