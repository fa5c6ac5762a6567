/*
 * Drives the guild battle fortress screen. Enabling it requests the guild battle posts; the reply
 * is parsed into GuildBattleData, drawn by UpdateUI and UpdateFortressUI, and followed by a
 * restart of the UpdateTimer coroutine, which sends the player back once the time state no longer
 * fits the screen's mode. Ally and enemy sides share one drawing loop indexed by
 * FORTRESSOBJECT_TYPE. Fortress clicks open that side's info popup and highlight the chosen button
 * through an encoded selection index. The static _isPacketSend flag lets only one request, posts
 * or stone attack, be pending at a time, and each reply handler clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace GuildBattle
{
	[AddComponentMenu("Script/UI/newLobby/guildbattle_new/GuildBattleFortressPanel")]
	public class GuildBattleFortressPanel : MonoBehaviour
	{
		public GameObject popupObj;
		public GameObject readyTextObj;
		public GameObject VSObj;
		public GameObject battleLogObj;
		public GameObject helpObj;

		public UILabel matchInfoLabel;
		public GuildBattleFortressInfoItem[] fortressInfoItems;

		public GameObject[] infoPopupObjs;
		public GuildBattleFortressList[] infoPopupList;

		public UILabel lifeLabel;
		public UILabel unjoinLabel;
		public UISprite characterSprite;
		public GameObject[] attackSprite;

		/// <summary>
		/// Cash balance taken from FriendManager just before a stone attack request is sent.
		/// </summary>
		private int _prevCash = 0;
		/// <summary>
		/// Selected fortress encoded as side * 10 + slot number, with slots counted from 1: enemy
		/// slot 3 is 13 and ally slot 3 is 3. -1 means nothing is selected; it decodes to slot -2
		/// and is skipped.
		/// </summary>
		private int _selectFortressIndex = -1;

		/// <summary>
		/// ALLY and ENEMY double as indexes into fortressInfoItems, infoPopupObjs and
		/// infoPopupList, and END is the side count, 2, that bounds the drawing loop.
		/// </summary>
		private enum FORTRESSOBJECT_TYPE
		{
			FORTRESSOBJECT_ALLY = 0,
			FORTRESSOBJECT_ENEMY,

			FORTRESSOBJECT_END
		}

		/// <summary>
		/// Static, so the flag is shared by every instance of the panel. It is set before each
		/// server request and cleared in both callbacks of that request, and while it is set
		/// SendGuildBattlePosts and SendGuildBattleStone return without sending.
		/// </summary>
		private static bool _isPacketSend = false;

		void Awake()
		{
			// Registered once here and paired with the removal in OnDestroy, which is skipped when
			// no EventManager instance exists.
			GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_GUILDBATTLE_SEND_UPDATE_DATA, gameObject, "OnUpdateData");
		}

		void OnDestroy()
		{
			if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
			{
				GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_GUILDBATTLE_SEND_UPDATE_DATA, gameObject);
			}
		}

		void OnEnable()
		{
			// The selection is forgotten on each showing without touching the button sprites; both
			// posts callbacks redraw every fortress sprite through UpdateUI once the reply
			// arrives.
			_selectFortressIndex = -1;

			SendGuildBattlePosts();

			SharedData.itemInfo = 0;
		}

		void OnDisable()
		{
			// The timer is started with the string overload of StartCoroutine, which is what lets
			// this string-based StopCoroutine stop it.
			StopCoroutine("UpdateTimer");

			// Closes both fortress lists, which also close the team view and clear the selection,
			// then help and battle log, and hides the chat UI.
			OnClosePopups();

			OnClickHelpClose();
			OnClickBattleLogClose();

			if (ChatUI.instance)
			{
				ChatUI.instance.ShowUI(false);
			}
		}

		/// <summary>
		/// Every 0.1 seconds, checks that the server time state still fits the screen's mode. In
		/// the off-season it counts NextSeasonStartTime down until it reaches 0. When ReadyEnable
		/// or IsMatchingBattle is set it requires the Ready state. Otherwise it requires Open. On
		/// the first mismatch it shows an OK popup whose callback is MoveToPreScene and ends the
		/// loop; the posts callbacks restart it after each refresh.
		/// </summary>
		IEnumerator UpdateTimer()
		{
			while (true)
			{
				if (GuildBattleData.instance.IsOffSeason == true)
				{
					GuildBattleData.instance.NextSeasonStartTime.Elapse();
					if (GuildBattleData.instance.NextSeasonStartTime.remainTime <= 0)
					{
						PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLECASTLE_61"), null, "MoveToPreScene");
						break;
					}
				}
				else if (GuildBattleData.instance.ReadyEnable == true || GuildBattleData.instance.IsMatchingBattle == true)
				{
					if (GuildBattleData.instance.GetCurrentGuildBattleTimeState() != GuildBattleTimeState.Ready)
					{
						PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLECASTLE_20"), null, "MoveToPreScene");
						break;
					}
				}
				else
				{
					if (GuildBattleData.instance.GetCurrentGuildBattleTimeState() != GuildBattleTimeState.Open)
					{
						PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLECASTLE_24"), null, "MoveToPreScene");
						break;
					}
				}

				yield return new WaitForSeconds(0.1f);
			}
		}

		/// <summary>
		/// Fills the header and the player's own status from GuildBattleData, then draws both
		/// fortress sides. The match label changes only in the Ready state or when no match exists;
		/// in a matched, non-Ready state it keeps whatever text it had.
		/// </summary>
		void UpdateUI()
		{
			GuildBattleMemberInfo myGuildInfo = GuildBattleData.instance.FindMyInfo();
			GuildBattleTimeState guildBattleTimeState = GuildBattleData.instance.GetCurrentGuildBattleTimeState();

			readyTextObj.SetActive(guildBattleTimeState == GuildBattleTimeState.Ready);
			VSObj.SetActive(guildBattleTimeState == GuildBattleTimeState.Open);

			if (guildBattleTimeState == GuildBattleTimeState.Ready)
			{
				matchInfoLabel.text = Localization.Localize("LOBBYGUILDBATTLECASTLE_02");
			}
			else if (GuildBattleData.instance.IsMatchedBattle == false)
			{
				matchInfoLabel.text = Localization.Localize("LOBBYGUILDBATTLECASTLE_03");
			}

			// Three cases for the player's panel. No match during Open shows only the unjoinLabel
			// text. A member record with isBattlePossible shows life text, the first character of
			// deck 0 and one icon per remaining attack. Anything else hides the character and
			// picks the unjoinLabel text by whether the state is Ready.
			if (GuildBattleData.instance.IsMatchedBattle == false && guildBattleTimeState == GuildBattleTimeState.Open)
			{
				lifeLabel.text = string.Empty;
				characterSprite.gameObject.SetActive(false);
				UpdateMyAttackIconUI(0);
				unjoinLabel.text = Localization.Localize("LOBBYGUILDBATTLECASTLE_50");
			}
			else if (myGuildInfo != null && myGuildInfo.isBattlePossible == true)
			{
				if (myGuildInfo.state == GuildBattleMemberState.Defeated)
				{
					lifeLabel.text = Localization.Localize("LOBBYGUILDBATTLECASTLE_05");
				}
				else
				{
					lifeLabel.text = Localization.Localize("LOBBYGUILDBATTLECASTLE_04");
				}

				unjoinLabel.text = string.Empty;
				characterSprite.gameObject.SetActive(true);
				CommonUtil.SetCharacterIconWithSkin(characterSprite, myGuildInfo.deckInfo.GetCharacterData(0,0));
				UpdateMyAttackIconUI(myGuildInfo.remainAttackCount);
			}
			else
			{
				lifeLabel.text = string.Empty;
				characterSprite.gameObject.SetActive(false);
				UpdateMyAttackIconUI(0);

				if (guildBattleTimeState == GuildBattleTimeState.Ready)
				{
					unjoinLabel.text = Localization.Localize("LOBBYGUILDBATTLECASTLE_06");
				}
				else
				{
					unjoinLabel.text = Localization.Localize("LOBBYGUILDBATTLECASTLE_07");
				}
			}

			UpdateFortressUI();
		}

		/// <summary>
		/// Draws the ally side, then the enemy side, with the same steps. For each side it picks
		/// the fortress data, the simple-list icon and the two button sprite bases for fortresses
		/// with and without life. It then shows or hides the simple lists and clears the selection,
		/// because every button sprite has just been rewritten without its selection suffix.
		/// </summary>
		void UpdateFortressUI()
		{
			GuildBattleFortressInfo fortressInfo = null;
			GuildBattleMemberInfo memberInfo = GuildBattleData.instance.FindMyInfo();

			string fortressObjName = string.Empty;
			string battleNormalSprite = string.Empty;
			string nonBattleNormalSprite = string.Empty;

			for (int i = 0; i < (int)FORTRESSOBJECT_TYPE.FORTRESSOBJECT_END; ++i)
			{
				switch (i)
				{
					case (int)FORTRESSOBJECT_TYPE.FORTRESSOBJECT_ALLY:
						fortressInfo = GuildBattleData.instance.allyGuildFortressInfo;
						fortressObjName = "ga_icon_05";
						battleNormalSprite = "GuildwarMap_03";
						nonBattleNormalSprite = "GuildwarMap_04";
						break;
					case (int)FORTRESSOBJECT_TYPE.FORTRESSOBJECT_ENEMY:
						fortressInfo = GuildBattleData.instance.enemyGuildFortressInfo;
						fortressObjName = "ga_icon_06";
						battleNormalSprite = "GuildwarMap_06";
						nonBattleNormalSprite = "GuildwarMap_07";
						break;
				}

				// Grade icon name is "grade_{level}s" at scale 2.0, e.g. level 3 gives "grade_3s".
				CommonUtil.SetSprite(fortressInfoItems[i].iconSprite, string.Format("grade_{0}s", fortressInfo.level), 2.0f);
				fortressInfoItems[i].nameLabel.text = string.IsNullOrEmpty(fortressInfo.name) ? "?" : fortressInfo.name;

				// Before a match the enemy totals are replaced by a placeholder text; the ally
				// side always shows attack counts against their maximum.
				if (i == (int)FORTRESSOBJECT_TYPE.FORTRESSOBJECT_ENEMY && GuildBattleData.instance.IsMatchedBattle == false)
				{
					fortressInfoItems[i].totalAttackLabel.text = Localization.Localize("LOBBYGUILDBATTLECASTLE_36");
				}
				else
				{
					fortressInfoItems[i].totalAttackLabel.text = string.Format(Localization.Localize("LOBBY16"), fortressInfo.totalAtkCnt, fortressInfo.totalAtkMaxCnt);
				}

				// "#,###0" groups thousands and still prints a lone zero: 1234567 becomes
				// "1,234,567" and 0 becomes "0".
				fortressInfoItems[i].stoneLabel.text = string.Format("{0:#,###0}", fortressInfo.guildStone);


				// The first aliveCount icons of the simple list take the side's icon and the rest
				// take "ga_icon_04"; with five icons and three alive, icons 0 to 2 are side icons
				// and 3 to 4 are "ga_icon_04".
				int fortressIndex = 0;
				int aliveCount = fortressInfo.GetFortressAliveCount();

				for (; fortressIndex < fortressInfoItems[i].fortressSimpleList.Length; ++fortressIndex)
				{
					fortressInfoItems[i].fortressSimpleList[fortressIndex].spriteName = (fortressIndex < aliveCount) ? fortressObjName : "ga_icon_04";
				}


				// Walks the data's fortress array, so fortressObjs needs at least as many entries;
				// null entries are skipped. The button name is the base plus the 1-based slot,
				// e.g. an ally fortress at j = 0 with life left becomes "GuildwarMap_03_1", and
				// with none "GuildwarMap_04_1".
				for (int j = 0; j < fortressInfo.fortress.Length; ++j)
				{
					GuildBattleFortressObject targetFortressObj = fortressInfoItems[i].fortressObjs[j];

					if (targetFortressObj == null)
					{
						continue;
					}

					string nextSprite = (fortressInfo.fortress[j].life > 0) ? battleNormalSprite : nonBattleNormalSprite;

					targetFortressObj.button.normalSprite = string.Format("{0}_{1}", (fortressInfo.fortress[j].life > 0) ? battleNormalSprite : nonBattleNormalSprite, j + 1);

					// The per-fortress effect plays for a fortress with no life only while its
					// side as a whole still has life.
					if (fortressInfo.life > 0 && fortressInfo.fortress[j].life <= 0)
					{
						targetFortressObj.effect.Play();
					}
					else
					{
						targetFortressObj.effect.Stop();
					}

					// A zero totalLife leaves the slider at its previous value instead of dividing
					// by zero.
					if (fortressInfo.fortress[j].totalLife > 0)
					{
						targetFortressObj.slider.value = (float)fortressInfo.fortress[j].life / (float)fortressInfo.fortress[j].totalLife;
					}
				}

				// The percentage uses integer division: life 750 of 1000 gives 75. With totalLife
				// 0 both the label and the slider keep their old values.
				if (fortressInfo.totalLife > 0)
				{
					fortressInfoItems[i].totalSliderLabel.text = string.Format(Localization.Localize("LOBBYGUILDBATTLECASTLE_19"), fortressInfo.life, fortressInfo.totalLife, ((fortressInfo.life * 100) / fortressInfo.totalLife));
					fortressInfoItems[i].totalSlider.value = (float)fortressInfo.life / fortressInfo.totalLife;
				}

				// Stone and attack buttons are enabled only when the player has attacks left, is
				// ready, and this side's total life is at or below zero; without a member record
				// they stay disabled.
				bool enableAttack_new = false;

				if (memberInfo != null)
				{
					enableAttack_new = memberInfo.remainAttackCount > 0 && memberInfo.isReady && !(fortressInfo.life > 0);
				}

				fortressInfoItems[i].hpbarObj.SetActive(GuildBattleData.instance.IsMatchedBattle);

				// attackEffect plays on a side whose total life is gone.
				if (fortressInfo.life <= 0)
				{
					fortressInfoItems[i].attackEffect.Play();
				}
				else
				{
					fortressInfoItems[i].attackEffect.Stop();
				}

				if (fortressInfoItems[i].hideObject)
				{
					fortressInfoItems[i].hideObject.SetActive(!GuildBattleData.instance.IsMatchedBattle);
				}

				if (fortressInfoItems[i].stoneBtn)
				{
					fortressInfoItems[i].stoneBtn.isEnabled = enableAttack_new;
				}

				if (fortressInfoItems[i].attackBtn)
				{
					// The attack button appears only in a matched battle once the side's total
					// life is gone.
					fortressInfoItems[i].attackBtn.gameObject.SetActive(GuildBattleData.instance.IsMatchedBattle && !(fortressInfo.life > 0));
					fortressInfoItems[i].attackBtn.isEnabled = enableAttack_new;
				}
			}

			// In a matched battle where either side has no fortress alive, both simple lists are
			// hidden and the stone labels keep the counts written above. Otherwise the lists are
			// shown and those stone labels are cleared.
			if (GuildBattleData.instance.IsMatchedBattle == true && 
				 (GuildBattleData.instance.allyGuildFortressInfo.GetFortressAliveCount() <= 0 || GuildBattleData.instance.enemyGuildFortressInfo.GetFortressAliveCount() <= 0))
			{
				fortressInfoItems[0].fortressSimpleObj.SetActive(false);
				fortressInfoItems[1].fortressSimpleObj.SetActive(false);
			}
			else
			{
				fortressInfoItems[0].stoneLabel.text = string.Empty;
				fortressInfoItems[1].stoneLabel.text = string.Empty;
				fortressInfoItems[0].fortressSimpleObj.SetActive(true);
				fortressInfoItems[1].fortressSimpleObj.SetActive(true);
			}

			// Clears the selection index; the button it pointed at was already rewritten without
			// its suffix above, so only the bookkeeping changes.
			ResetFortressSprite();
		}

		/// <summary>
		/// Moves the highlight. The old button gets its base sprite back, recomputed from current
		/// life rather than from its stored name, and the new one gets "c" appended to its current
		/// name. The early return keeps a repeated click from appending a second "c". Example:
		/// newIndex 12 decodes to side 1 and slot 1, so the enemy item's fortressObjs[1] becomes
		/// e.g. "GuildwarMap_06_2c".
		/// </summary>
		public void UpdateSelectFortressSprite(int newIndex)
		{
			if (_selectFortressIndex == newIndex)
				return;

			int selectType = _selectFortressIndex / 10;
			int selectIndex = (_selectFortressIndex % 10) - 1;

			UIButton targetUIButton = null;

			if (selectIndex >= 0)
			{
				targetUIButton = fortressInfoItems[selectType].fortressObjs[selectIndex].button;
				string currentNormalSprite = string.Empty;

				if (selectType == 0)
				{
					currentNormalSprite = (GuildBattleData.instance.allyGuildFortressInfo.fortress[selectIndex].life > 0) ? "GuildwarMap_03" : "GuildwarMap_04";
				}
				else
				{
					currentNormalSprite = (GuildBattleData.instance.enemyGuildFortressInfo.fortress[selectIndex].life > 0) ? "GuildwarMap_06" : "GuildwarMap_07";
				}

				// 선택한게 아니면 기본스프라이트로 교체한다.
				targetUIButton.normalSprite = string.Format("{0}_{1}", currentNormalSprite, selectIndex + 1);
			}

			selectType = newIndex / 10;
			selectIndex = (newIndex % 10) - 1;
			_selectFortressIndex = newIndex; 

			if (selectIndex >= 0)
			{
				targetUIButton = fortressInfoItems[selectType].fortressObjs[selectIndex].button;
				targetUIButton.normalSprite = targetUIButton.normalSprite + "c"; // 선택한 요새
			}
		}

		void ResetFortressSprite()
		{
			UpdateSelectFortressSprite(-1);
		}

		/// <summary>
		/// Shows the first remainCount icons: with three icons and a count of 2, icons 0 and 1 are
		/// shown. 0 hides them all, and counts above the array length show them all.
		/// </summary>
		void UpdateMyAttackIconUI(int remainCount)
		{
			for (int i = 0; i < attackSprite.Length; ++i)
			{
				attackSprite[i].SetActive(i < remainCount);
			}
		}

		/// <summary>
		/// Each list close also closes the team view and clears the fortress selection.
		/// </summary>
		void OnClosePopups()
		{
			OnClickAllyListClose();
			OnClickEnemyListClose();
		}

		/// <summary>
		/// Called by the update-data event and by the OK popup for "not-in-battle". It closes the
		/// fortress popups and asks the server again, which does nothing while another request is
		/// pending.
		/// </summary>
		void OnUpdateData()
		{
			OnClosePopups();
			SendGuildBattlePosts();
		}

		/// <summary>
		/// popupObj is the shared container for the battle log, help and fortress info popups. Each
		/// open handler activates it, and each close handler deactivates it whatever else is still
		/// open.
		/// </summary>
		void OnClickBattleLog()
		{
			if (popupObj.activeSelf == false)
			{
				popupObj.SetActive(true);
			}

			battleLogObj.SetActive(true);
		}

		void OnClickBattleLogClose()
		{
			if (popupObj.activeSelf == true)
			{
				popupObj.SetActive(false);
			}

			battleLogObj.SetActive(false);
		}

		void OnClickHelp()
		{
			if (popupObj.activeSelf == false)
			{
				popupObj.SetActive(true);
			}

			helpObj.SetActive(true);
		}

		void OnClickHelpClose()
		{
			if (popupObj.activeSelf == true)
			{
				popupObj.SetActive(false);
			}

			helpObj.SetActive(false);
		}

		/// <summary>
		/// index is the 1-based slot number that UpdateSelectFortressSprite decodes. Ally
		/// selections use it unchanged, while OnClickEnemyFortress adds 10 to mark the enemy side.
		/// The same raw index goes to the list's OnClickFortress.
		/// </summary>
		void OnClickAllyFortress(int index)
		{
			if (popupObj.activeSelf == false)
			{
				popupObj.SetActive(true);
			}

			UpdateSelectFortressSprite(index);

			infoPopupObjs[(int)FORTRESSOBJECT_TYPE.FORTRESSOBJECT_ALLY].SetActive(true);
			infoPopupList[(int)FORTRESSOBJECT_TYPE.FORTRESSOBJECT_ALLY].OnClickFortress(index);
		}

		/// <summary>
		/// The team view is closed and the highlight removed before the popup objects are hidden.
		/// </summary>
		void OnClickAllyListClose()
		{
			OnClickAllyDetailClose();
			ResetFortressSprite();

			if (popupObj.activeSelf == true)
			{
				popupObj.SetActive(false);
			}

			infoPopupObjs[(int)FORTRESSOBJECT_TYPE.FORTRESSOBJECT_ALLY].SetActive(false);
		}

		/// <summary>
		/// Closes the team view only if one has been created; the enemy variant below does the
		/// same.
		/// </summary>
		void OnClickAllyDetailClose()
		{
			if (GuildBattleTeamView.IsCreated())
			{
				GuildBattleTeamView.instance.Close();
			}
		}

		void OnClickEnemyFortress(int index)
		{
			if (popupObj.activeSelf == false)
			{
				popupObj.SetActive(true);
			}

			UpdateSelectFortressSprite(index + 10);

			infoPopupObjs[(int)FORTRESSOBJECT_TYPE.FORTRESSOBJECT_ENEMY].SetActive(true);
			infoPopupList[(int)FORTRESSOBJECT_TYPE.FORTRESSOBJECT_ENEMY].OnClickFortress(index);
		}

		void OnClickEnemyListClose()
		{
			OnClickEnemyDetailClose();
			ResetFortressSprite();

			if (popupObj.activeSelf == true)
			{
				popupObj.SetActive(false);
			}

			infoPopupObjs[(int)FORTRESSOBJECT_TYPE.FORTRESSOBJECT_ENEMY].SetActive(false);
		}

		void OnClickEnemyDetailClose()
		{
			if (GuildBattleTeamView.IsCreated())
			{
				GuildBattleTeamView.instance.Close();
			}
		}

		void OnClickStoneAttack()
		{
			SendGuildBattleStone();
		}

		/// <summary>
		/// Sends a battle start request against the enemy guild with fort and user numbers both 0,
		/// e.g. "guildbattlebattlestart?sid=S&amp;fguildno=G&amp;ffortno=0&amp;fusn=0" for session
		/// S and enemy guild G. The reply arrives through the callbacks named in the call.
		/// </summary>
		void SendGuildBattleStone()
		{
			if (_isPacketSend)
				return;

			_isPacketSend = true;

			_prevCash = FriendManager.instance.myData.cash;

			StringBuilder sb = new StringBuilder(100);
			sb.Append("guildbattlebattlestart?sid=").Append(FriendManager.instance.myData.sid);
			sb.Append("&fguildno=").Append(GuildBattleData.instance.enemyGuildInfo.GID);
			sb.Append("&ffortno=").Append(0);
			sb.Append("&fusn=").Append(0);

			WWWUtil.instance.Get(sb.ToString(), gameObject, "onSuccessGuildBattleGameStart", "onFailedGuildBattleGameStart", true, false, true);

		}

		/// <summary>
		/// Clears the send guard, then parses both decks from the reply. Only a non-null own deck
		/// is stored in GuildBattleData and starts the 3-vs-1 battle; otherwise nothing visible
		/// happens.
		/// </summary>
		void onSuccessGuildBattleGameStart(string data)
		{
			_isPacketSend = false;

			GuildBattleMemberInfo myPvpDeckInfo = null;
			GuildBattleMemberInfo enemyPvpDeckInfo = null;

			GuildBattleData.ParseGuildBattleBattleStart(data, out myPvpDeckInfo, out enemyPvpDeckInfo);

			if (myPvpDeckInfo != null)
			{
				GuildBattleData.instance.AllyPvPDeckInfo = myPvpDeckInfo;
				GuildBattleStarter.Start3vs1(myPvpDeckInfo);
				CyraVan.GameStart();
			}
		}

		/// <summary>
		/// Maps each server error code to a popup, and "already-in-battle" and
		/// "already-been-defeated" share one message. "not-a-open-time", "not-on-service" and
		/// "guild-no-not-exists" navigate away, and "not-in-battle" refreshes this panel through
		/// OnUpdateData. Any unknown code is shown inside a generic message whose callback is
		/// LoadTitle.
		/// </summary>
		void onFailedGuildBattleGameStart(string error)
		{
			_isPacketSend = false;

			if (error == "incomplete-deck")
			{
				PopupUI.instance.ShowOk(Localization.instance.Get("ERROR114"), null, string.Empty);
			}
			else if (error == "too-many-game-start-request")
			{
				PopupUI.instance.ShowOk(Localization.Localize("ERROR21"), null, string.Empty);
			}
			else if (error == "battle-time-to-close")
			{
				PopupUI.instance.ShowOk(Localization.Localize("ERROR63"), null, string.Empty);
			}
			else if (error == "wrong-opponent")
			{
				PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLECASTLE_51"), null, string.Empty);
			}
			else if (error == "already-in-battle")
			{
				PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLECASTLE_25"), null, string.Empty);
			}
			else if (error == "already-been-defeated")
			{
				PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLECASTLE_25"), null, string.Empty);
			}
			else if (error == "attack-count-depleted")
			{
				PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLECASTLE_22"), null, string.Empty);
			}
			else if (error == "not-destroyed-all-forts")
			{
				PopupUI.instance.ShowOk(Localization.Localize("LOBBYGUILDBATTLECASTLE_52"), null, string.Empty);
			}
			else if (error == "not-a-open-time")
			{
				PopupUI.instance.ShowOk(Localization.Localize("GUILDBATTLE37"), null, "MoveToPreScene");
			}
			else if (error == "not-on-service")
			{
				PopupUI.instance.ShowOk(Localization.instance.Get("LOBBYGUILD_ERROR_01"), null, "MoveToLobby");
			}
			else if (error == "not-in-battle")
			{
				PopupUI.instance.ShowOk(Localization.instance.Get("LOBBYGUILDBATTLECASTLE_54"), gameObject, "OnUpdateData");
			}
			else if (error == "guild-no-not-exists")
			{
				PopupUI.instance.ShowOk(Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram"); // 추방, 해체
			}
			else
			{
				PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
			}
		}

		/// <summary>
		/// Asks the server for the posts of both guilds together with the battle schedule; skipped
		/// while any request is pending.
		/// </summary>
		void SendGuildBattlePosts()
		{
			if (_isPacketSend)
			{
				return;
			}

			_isPacketSend = true;

			StringBuilder sb = new StringBuilder(100);
			sb.Append("getguildbattleposts?sid=").Append(FriendManager.instance.myData.sid);
			WWWUtil.instance.Get(sb.ToString(), gameObject, "onSuccessGuildBattlePosts", "onFailedGuildBattlePosts", true, false, true);
		}

		/// <summary>
		/// Shows the error, then still redraws from whatever GuildBattleData already holds and
		/// restarts the timer. Unknown reasons are shown as the raw reason string with LoadTitle as
		/// the callback.
		/// </summary>
		void onFailedGuildBattlePosts(string reason)
		{
			_isPacketSend = false;

			switch (reason)
			{
				case "not-on-service": PopupUI.instance.ShowOk(Localization.instance.Get("LOBBYGUILD_ERROR_01"), null, "MoveToLobby"); break;
				case "guild-no-not-exists": PopupUI.instance.ShowOk(Localization.instance.Get("ERROR56"), null, "MoveToLobbyStateAlram"); break; // 추방, 해체
				default: PopupUI.instance.ShowOk(reason, null, "LoadTitle"); break;
			}

			UpdateUI();

			StopCoroutine("UpdateTimer");
			StartCoroutine("UpdateTimer");
		}

		/// <summary>
		/// nowTime is read from the reply before the walk, so every start and end time is set up
		/// against the same server time. The posts parsers and ParseDetailFortress receive the same
		/// reader, and unmatched tokens are passed over. Both fortress infos are built only after
		/// the whole reply is read. Then the UI is drawn and the timer restarted; stopping it first
		/// keeps a single timer running.
		/// </summary>
		void onSuccessGuildBattlePosts(string data)
		{
			_isPacketSend = false;

			long nowTime = CommonUtil.ParseNowTime(data);
			LitJson.JsonReader reader = new LitJson.JsonReader(data);

			while (reader.Read())
			{
				if (JsonUtil.IsPropertyName(reader, "posts")) // ally
				{
					GuildBattleData.ParseAllyPosts(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "posts_enemy")) // enemy
				{
					GuildBattleData.ParseEnemyPosts(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "fortress"))
				{
					ParseDetailFortress(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "guildbattle_open_start_time"))
				{
					long startTime = JsonUtil.GetValueLong(reader);
					GuildBattleData.instance.OpenStartTime.Setup(nowTime, startTime);
				}
				else if (JsonUtil.IsPropertyName(reader, "guildbattle_open_end_time"))
				{
					long endTime = JsonUtil.GetValueLong(reader);
					GuildBattleData.instance.OpenEndTime.Setup(nowTime, endTime);
				}
				else if (JsonUtil.IsPropertyName(reader, "guildbattle_open_enable"))
				{
					GuildBattleData.instance.OpenEnable = JsonUtil.GetValueBoolean(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "guildbattle_ready_start_time"))
				{
					long startTime = JsonUtil.GetValueLong(reader);
					GuildBattleData.instance.ReadyStartTime.Setup(nowTime, startTime);
				}
				else if (JsonUtil.IsPropertyName(reader, "guildbattle_ready_end_time"))
				{
					long endTime = JsonUtil.GetValueLong(reader);
					GuildBattleData.instance.ReadyEndTime.Setup(nowTime, endTime);
				}
				else if (JsonUtil.IsPropertyName(reader, "guildbattle_ready_enable"))
				{
					GuildBattleData.instance.ReadyEnable = JsonUtil.GetValueBoolean(reader);
				}
			}

			reader.Close();

			GuildBattleData.instance.FortressInfoSettingAlly();
			GuildBattleData.instance.FortressInfoSettingEnemy();

			UpdateUI();

			StopCoroutine("UpdateTimer");
			StartCoroutine("UpdateTimer");
		}

		/// <summary>
		/// Reads the "fortress" object until its first ObjectEnd, so it expects a flat object. Only
		/// "guild_stone" (ally) and "enemy_guild_stone" (enemy) are stored; other properties and
		/// their values fall through the switch.
		/// </summary>
		void ParseDetailFortress(LitJson.JsonReader reader)
		{
			while (reader.Read())
			{
				switch (reader.Token)
				{
					case LitJson.JsonToken.ObjectStart:
						break;

					case LitJson.JsonToken.ObjectEnd:
						return;

					case LitJson.JsonToken.PropertyName:
						if (JsonUtil.IsPropertyName(reader, "guild_stone"))
						{
							GuildBattleData.instance.allyGuildFortressInfo.guildStone = JsonUtil.GetValueLong(reader);
						}
						else if (JsonUtil.IsPropertyName(reader, "enemy_guild_stone"))
						{
							GuildBattleData.instance.enemyGuildFortressInfo.guildStone = JsonUtil.GetValueLong(reader);
						}
						break;
				}
			}
		}
	}
}
