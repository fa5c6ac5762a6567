/*
 * Shows the result of a guild battle field match. The popup requests the result from the server,
 * parses it into RankMatchResultData, and then plays a sequence of display modes: Logo, MVP, Card
 * and Main. ShowPopup closes any conflicting popups and calls Show, which picks the first mode and
 * sends the request. OnSuccess parses the reply, sets m_result, swaps in the logo animation for
 * that result, and starts SetAnimationMode. After that, the end-of-animation callbacks and the
 * Next button advance m_mode. UpdateUI fills the widgets from the shared m_resultData. The popup
 * can only be closed once the Main animation has ended and cleared m_isPlayAnim.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using VoiceTalk.GuildOccupy;
using VoiceTalk.GuildOccupy.UI;


public class BattleFieldResultPopup : AbstractPopupUI<BattleFieldResultPopup>, IEscapeListener
{
	// 모드별 애니메이션 오브젝트.
	public ResultAnimObj[] m_modeAnimObjs;

	// 로비 텍스쳐
	public BundleTexture m_lobbyBgTexture;

	// 길드 정보 오브젝트
	public GameObject m_topGuildInfoObj;

	// 로고
	public GameObject m_logoObj;
	/// <summary>
	/// Indexed by the numeric ResultPvP value; OnSuccess copies the matching entry into slot 0 of
	/// m_modeAnimObjs.
	/// </summary>
	public ResultAnimObj[] m_logoAnims;
	public UILabel m_logoLabel;

	// MVP 영역 위젯
	public LobbyCharacterView m_charView;
	public UILabel m_mvpGuildNameLabel;
	public UILabel m_mvpNickLabel;
	public UILabel m_mvpContributeLabel;
	public UILabel m_mvpTotalDamageLabel;
	public UILabel m_mvpCaptureCntLabel;
	public UILabel m_mvpAttackCntLabel;
	public UILabel m_mvpDefenseCntLabel;

	// 카드 영역 위젯
	public ResultCardObj[] m_cardObjs;

	// 메인 영역 위젯
	public GameObject m_prefab;
	public GameObject m_winObj;
	public GameObject m_drawObj;
	public GameObject m_loseObj;
	public UILabel m_rewardDescLabel;
	/// <summary>
	/// Played only on a win, and only the first time the top guild info appears.
	/// </summary>
	public CustomEffectComponent m_effect;

	public ResultRankingObj m_myObj;
	public ResultRankingObj m_enemyObj;


	// Mode
	public enum BATTLEFIELD_RESULT_MODE
	{
		/// <summary>
		/// None is the value before Show runs. Logo through Main double as indexes into
		/// m_modeAnimObjs, so Logo is 0 and Main is 3.
		/// </summary>
		None = -1,
		Logo,
		MVP,
		Card,
		Main,
		/// <summary>
		/// End is used only by CompareBestUser, as the "no further tie-break" marker.
		/// </summary>
		End
	}

	// Kind
	public enum BATTLEFIELD_RESULT_KIND
	{
		/// <summary>
		/// The numeric values also index RankMatchResultData.bestUser and m_cardObjs: 0 Damage, 1
		/// CaptureCnt, 2 AttackCnt, 3 DefenceCnt and 4 MVP. Reordering them changes which card
		/// shows which stat.
		/// </summary>
		Damage,
		CaptureCnt,
		AttackCnt,
		DefenceCnt,
		MVP,
		End
	}

	// Data
	public class RankMatchInfo : JsonParser<RankMatchInfo>
	{
		public long match_no;
		public string victory_tag = string.Empty;
		public int point;
		public int battle_point;
		public int play_user_count;
		public string guild_name = string.Empty;
		public int enemy_guild_no;
		public int enemy_point;
		public int enemy_battle_point;
		public int enemy_play_user_count;
		public string enemy_guild_name = string.Empty;
		public int add_battle_point;
		public int guild_level;
		public int guild_member_count;
		public int enemy_guild_level;
		public int enemy_guild_member_count;
		public int reward_cash;
		public int reward_coin;
		public int enemy_reward_cash;
		public int enemy_reward_coin;

		/// <summary>
		/// Copies either the own or the enemy half of the match info into a ranking widget. The
		/// sprite name is built from the guild level, for example level 3 gives "grade_3s". The
		/// reward amounts are stored in addCash and addGold, which GetPointRoutine later counts up
		/// to, so SetUI must run before that coroutine starts.
		/// </summary>
		public void SetUI(ResultRankingObj obj, bool isEnemy)
		{
			if(obj != null)
			{
				if(isEnemy == true)
				{
					obj.levelSprite.spriteName = string.Format("grade_{0}s", enemy_guild_level);
					obj.levelSprite.MakePixelPerfect();
					obj.nameLabel.text = enemy_guild_name;
					obj.pointLabel.text = enemy_point.ToString();
					obj.countLabel.text = string.Format("{0}", enemy_play_user_count);
					obj.addCash = enemy_reward_cash;
					obj.addGold = enemy_reward_coin;
				}
				else
				{
					obj.levelSprite.spriteName = string.Format("grade_{0}s", guild_level);
					obj.levelSprite.MakePixelPerfect();
					obj.nameLabel.text = guild_name;
					obj.pointLabel.text = point.ToString();
					obj.countLabel.text = string.Format("{0}", play_user_count);
					obj.addCash = reward_cash;
					obj.addGold = reward_coin;
				}
			}
			else
			{
				Debug.LogError("obj has null.");
			}
		}
	}
	public class UserBalanceInfo : JsonParser<UserBalanceInfo>
	{
		public long total_damage;
		public int capture_cnt;
		public int attack_cnt;
		public int defense_cnt;
	}

	public class RankMatchUser : JsonParser<RankMatchUser>
	{
		public long usn;
		public string nick = string.Empty;
		public int contribute;
		public string img_url = string.Empty;
		public bool block_info = false;
		public int ctype;
		public int costume_id;
		public int enchant_lv;
		public string guildName = string.Empty;
		
		// 밸런스 정보.
		private UserBalanceInfo balance_info = null;
		/// <summary>
		/// With no balance_info in the JSON, all four stat properties read as 0, so such a user can
		/// still take a best-card slot only through the usn tie-break.
		/// </summary>
		public long total_damage
		{
			get { return balance_info == null ? 0 : balance_info.total_damage; }
		}
		public int capture_cnt
		{
			get { return balance_info == null ? 0 : balance_info.capture_cnt; }
		}
		public int attack_cnt
		{
			get { return balance_info == null ? 0 : balance_info.attack_cnt; }
		}
		public int defense_cnt
		{
			get { return balance_info == null ? 0 : balance_info.defense_cnt; }
		}
		public int rank;

		public bool isEnemy;
		public bool isMvp;

		/// <summary>
		/// Handles one property per call, at the reader's current token. The balance_info object is
		/// read to its closing brace here, so the caller's loop resumes after it.
		/// </summary>
		public override void Parse(RankMatchUser obj, LitJson.JsonReader reader)
		{
			if(JsonUtil.IsPropertyToken(reader))
			{
				if(JsonUtil.IsPropertyName(reader, "balance_info"))
				{
					balance_info = new UserBalanceInfo();
					while(reader.Read())
					{
						if(JsonUtil.IsObjectEndToken(reader))
							break;
						if(JsonUtil.IsPropertyToken(reader))
							balance_info.Parse(balance_info, reader);
					}
				}
				else if(JsonUtil.IsPropertyName(reader, "img_url"))
				{
					// 이미지 Url의 경우 Url이 포함되어 있어 CrypUrl이 필요.
					img_url = CryptUtil.AESDecryptURL(JsonUtil.GetValue(reader));
				}
				else
				{
					base.Parse(obj, reader);
				}
			}
		}

		/// <summary>
		/// Clears the fields used by the best-user comparison and the card UI, so a reused slot
		/// counts as empty (usn 0, no stats). img_url, ctype, costume_id, enchant_lv,
		/// contribute-related display and block_info are not touched.
		/// </summary>
		public void Reset()
		{
			usn = 0;
			contribute = 0;
			guildName = string.Empty;
			nick = string.Empty;
			rank = 0;
			isEnemy = false;
			isMvp = false;
			balance_info = null;
		}
	}

	public class MVPUserInfo : JsonParser<MVPUserInfo>
	{
		public long usn;
		public class MVPDeck : JsonParser<MVPDeck>
		{
			public int ctype;
			public int costume_id;
			public int enchant_lv;
		}
		public List<MVPDeck> mvp_deck = new List<MVPDeck>();

		/// <summary>
		/// Unlike RankMatchUser.Parse, this consumes the whole object itself and stops at its
		/// closing brace.
		/// </summary>
		public override void Parse(MVPUserInfo obj, LitJson.JsonReader reader)
		{
			while(reader.Read())
			{
				if(JsonUtil.IsObjectEndToken(reader))
					break;

				if(JsonUtil.IsPropertyToken(reader))
				{
					// MVP Info
					if(JsonUtil.IsPropertyName(reader, "mvp_deck"))
					{
						// Each deck entry is created on its object-start token, filled property by
						// property, and added on its object-end token. A property that arrives
						// before any object start would hit a null mvpDeck.
						mvp_deck.Clear();
						MVPDeck mvpDeck = null;
						while(reader.Read())
						{
							if(JsonUtil.IsArrayEndToken(reader))
								break;

							if(JsonUtil.IsObjectEndToken(reader))
							{
								if(mvpDeck != null)
								{
									mvp_deck.Add(mvpDeck);
								}
							}
							else if(JsonUtil.IsObjectStartToken(reader))
							{
								mvpDeck = new MVPDeck();
							}
							else if(JsonUtil.IsPropertyToken(reader))
							{
								mvpDeck.Parse(mvpDeck, reader);
							}
						}
					}
					else
					{
						base.Parse(obj, reader);
					}
				}
			}
		}
	}

	public class RankMatchResultData : JsonParser<RankMatchResultData>
	{
		/// <summary>
		/// Filled by Parse and read by the UI. bestUser stays null in every slot if Parse is never
		/// called, as with the empty result OnSuccess creates when the reply has no result.
		/// </summary>
		public RankMatchInfo info = new RankMatchInfo();
		public List<RankMatchUser> members = new List<RankMatchUser>();
		public List<RankMatchUser> opponent_members = new List<RankMatchUser>();
		public MVPUserInfo mvpInfo = new MVPUserInfo();

		/// <summary>
		/// Slots 0–3 hold the best user per BATTLEFIELD_RESULT_KIND, and slot 4 holds the MVP.
		/// Parse fills every slot with at least an empty RankMatchUser (usn 0), so a slot with usn
		/// 0 means no winner.
		/// </summary>
		public RankMatchUser[] bestUser = new RankMatchUser[5];
		/// <summary>
		/// My own contribute value, taken from whichever list contains my usn.
		/// </summary>
		public int myContributePoint = 0;

		/// <summary>
		/// Reads the result object up to its closing brace, then derives the display data. It marks
		/// MVP and enemy flags, sets the localized guild name on each member, and picks the best
		/// user for each stat across both teams.
		/// </summary>
		public override void Parse(RankMatchResultData obj, LitJson.JsonReader reader)
		{
			while(reader.Read())
			{
				if(JsonUtil.IsObjectEndToken(reader))
					break;

				if(JsonUtil.IsPropertyName(reader, "info"))
				{
					while(reader.Read())
					{
						if(JsonUtil.IsObjectEndToken(reader))
							break;

						if(JsonUtil.IsPropertyToken(reader))
						{
							info.Parse(info, reader);
						}
					}
				}
				// rank_match_result 의 항목
				else if(JsonUtil.IsPropertyName(reader, "members"))
				{
					ParseRankList(reader, ref members);
				}
				else if(JsonUtil.IsPropertyName(reader, "opponent_members"))
				{
					ParseRankList(reader, ref opponent_members);
				}
				else if(JsonUtil.IsPropertyName(reader, "mvp"))
				{
					// MVP Info
					mvpInfo.Parse(mvpInfo, reader);
				}
			}

			// UI에서 출력을 위해 생성.
			for(int i = 0; i < bestUser.Length; ++i)
			{
				if(bestUser[i] == null)
				{
					bestUser[i] = new RankMatchUser();
				}
				else
				{
					bestUser[i].Reset();
				}
			}

			// The COMMON2 localized format gets the guild name; the formatted text is what cards
			// and the MVP label show.
			string guildName = string.Format(Localization.Localize("COMMON2"), info.guild_name);
			for(int i = 0; i < members.Count; ++i)
			{
				members[i].guildName = guildName;
				// If no member in either list matches the MVP usn, bestUser[4] keeps its empty
				// placeholder and OnClickNext skips the MVP mode.
				if(mvpInfo.usn == members[i].usn)
				{
					members[i].isMvp = true;
					bestUser[4] = members[i];
				}

				// 베스트 계산
				bestUser[0] = CompareBestUser_AllList(bestUser[0], members[i], BATTLEFIELD_RESULT_KIND.Damage);
				bestUser[1] = CompareBestUser_AllList(bestUser[1], members[i], BATTLEFIELD_RESULT_KIND.CaptureCnt);
				bestUser[2] = CompareBestUser_AllList(bestUser[2], members[i], BATTLEFIELD_RESULT_KIND.AttackCnt);
				bestUser[3] = CompareBestUser_AllList(bestUser[3], members[i], BATTLEFIELD_RESULT_KIND.DefenceCnt);
			}

			// enemy 길드있으면 적군 상태 변경
			guildName = string.Format(Localization.Localize("COMMON2"), info.enemy_guild_name);
			for(int i = 0; i < opponent_members.Count; ++i)
			{
				opponent_members[i].isEnemy = true;
				opponent_members[i].guildName = guildName;
				if(mvpInfo.usn == opponent_members[i].usn)
				{
					opponent_members[i].isMvp = true;
					bestUser[4] = opponent_members[i];
				}

				// 베스트 계산
				bestUser[0] = CompareBestUser_AllList(bestUser[0], opponent_members[i], BATTLEFIELD_RESULT_KIND.Damage);
				bestUser[1] = CompareBestUser_AllList(bestUser[1], opponent_members[i], BATTLEFIELD_RESULT_KIND.CaptureCnt);
				bestUser[2] = CompareBestUser_AllList(bestUser[2], opponent_members[i], BATTLEFIELD_RESULT_KIND.AttackCnt);
				bestUser[3] = CompareBestUser_AllList(bestUser[3], opponent_members[i], BATTLEFIELD_RESULT_KIND.DefenceCnt);
			}
		}

		/// <summary>
		/// Reads an array of user objects: one RankMatchUser per object, filled by its property
		/// tokens and appended when the object closes. Afterwards the list is sorted by contribute,
		/// highest first, and each user gets a dense shared rank.
		/// </summary>
		private void ParseRankList(LitJson.JsonReader reader, ref List<RankMatchUser> list)
		{
			RankMatchUser temp = null;

			// 목록 파싱한다
			while(reader.Read())
			{
				if(JsonUtil.IsArrayEndToken(reader))
					break;

				if(JsonUtil.IsObjectStartToken(reader))
				{
					temp = new RankMatchUser();
				}
				else if(JsonUtil.IsObjectEndToken(reader))
				{
					list.Add(temp);

					// Checked for both own and opponent lists, so a later match overwrites an
					// earlier one.
					if(FriendManager.instance.myData.usn == temp.usn)
					{
						myContributePoint = temp.contribute;
					}

					temp = null;
				}
				else if(JsonUtil.IsPropertyToken(reader))
				{
					temp.Parse(temp, reader);
				}
			}

			if(0 < list.Count)
			{
				// 기여 포인트로 정렬 (DESC)
				list.Sort((d1, d2) =>
				{
					return d2.contribute.CompareTo(d1.contribute);
				});

				// 포인트 별로 랭킹 적용 ( 공유 랭킹 부여 )
				int rank = 1;
				int temp_point = 0;

				list[0].rank = rank;
				temp_point = list[0].contribute;
				for(int i = 1; i < list.Count; ++i)
				{
					if(temp_point != list[i].contribute)
						rank += 1;

					temp_point = list[i].contribute;
					list[i].rank = rank;
				}
			}
		}

		/// <summary>
		/// The tie-break order starts from this list (Damage, AttackCnt, CaptureCnt, DefenceCnt)
		/// minus the compared type. A fresh list is built per call because CompareBestUser removes
		/// entries from it.
		/// </summary>
		private RankMatchUser CompareBestUser_AllList(RankMatchUser source, RankMatchUser dest, BATTLEFIELD_RESULT_KIND type)
		{
			List<BATTLEFIELD_RESULT_KIND> checkList = new List<BATTLEFIELD_RESULT_KIND> {
				BATTLEFIELD_RESULT_KIND.Damage,
				BATTLEFIELD_RESULT_KIND.AttackCnt,
				BATTLEFIELD_RESULT_KIND.CaptureCnt,
				BATTLEFIELD_RESULT_KIND.DefenceCnt,
			};

			return CompareBestUser(source, dest, type, checkList);
		}

		/// <summary>
		/// Returns whichever of source (current holder) and dest (candidate) wins on type. On a tie
		/// it recurses with the first remaining type in checkList. For example, starting at
		/// CaptureCnt, the order becomes CaptureCnt, Damage, AttackCnt, DefenceCnt. When all are
		/// tied, the lower positive usn wins.
		/// </summary>
		private RankMatchUser CompareBestUser(RankMatchUser source, RankMatchUser dest, BATTLEFIELD_RESULT_KIND type, List<BATTLEFIELD_RESULT_KIND> checkList)
		{
			// 다음 단계 타입
			BATTLEFIELD_RESULT_KIND nextType = BATTLEFIELD_RESULT_KIND.End;
			if(checkList != null)
			{
				// Mutates the shared list, so each recursion step removes one type and the chain
				// ends after at most four comparisons.
				checkList.Remove(type);
				nextType = checkList.Count > 0 ? checkList[0] : BATTLEFIELD_RESULT_KIND.End;
			}

			// 타입별 비교
			if(type == BATTLEFIELD_RESULT_KIND.Damage)
			{
				// null 이거나 값이 없으면 제어 종료.
				if(source.usn <= 0 && source.total_damage == 0 && dest.total_damage == 0)
				{
					return source;
				}

				// 1 > 2 인 상황
				if(source.total_damage > dest.total_damage)
					return source;
				// 1 < 2
				else if(source.total_damage < dest.total_damage)
					return dest;

				// 다르지 않고 기준값이 값이 경우.
				if(source.total_damage == dest.total_damage && nextType != BATTLEFIELD_RESULT_KIND.End)
				{
					return CompareBestUser(source, dest, nextType, checkList);
				}
			}
			else if(type == BATTLEFIELD_RESULT_KIND.CaptureCnt)
			{
				// null 이거나 값이 없으면 제어 종료.
				if(source.usn <= 0 && source.capture_cnt == 0 && dest.capture_cnt == 0)
				{
					return source;
				}

				// 1 > 2 인 상황
				if(source.capture_cnt > dest.capture_cnt)
					return source;
				// 1 < 2
				else if(source.capture_cnt < dest.capture_cnt)
					return dest;

				// 다르지 않고 기준값이 값이 경우.
				if(source.capture_cnt == dest.capture_cnt && nextType != BATTLEFIELD_RESULT_KIND.End)
				{
					return CompareBestUser(source, dest, nextType, checkList);
				}
			}
			else if(type == BATTLEFIELD_RESULT_KIND.AttackCnt)
			{
				// null 이거나 값이 없으면 제어 종료.
				if(source.usn <= 0 && source.attack_cnt == 0 && dest.attack_cnt == 0)
				{
					return source;
				}

				// 1 > 2 인 상황
				if(source.attack_cnt > dest.attack_cnt)
					return source;
				// 1 < 2
				else if(source.attack_cnt < dest.attack_cnt)
					return dest;

				// 다르지 않고 기준값이 값이 경우.
				if(source.attack_cnt == dest.attack_cnt && nextType != BATTLEFIELD_RESULT_KIND.End)
				{
					return CompareBestUser(source, dest, nextType, checkList);
				}
			}
			else if(type == BATTLEFIELD_RESULT_KIND.DefenceCnt)
			{
				// null 이거나 값이 없으면 제어 종료.
				if(source.usn <= 0 && source.defense_cnt == 0 && dest.defense_cnt == 0)
				{
					return source;
				}

				// 1 > 2 인 상황
				if(source.defense_cnt > dest.defense_cnt)
					return source;
				// 1 < 2
				else if(source.defense_cnt < dest.defense_cnt)
					return dest;

				// 다르지 않고 기준값이 값이 경우.
				if(source.defense_cnt == dest.defense_cnt && nextType != BATTLEFIELD_RESULT_KIND.End)
				{
					return CompareBestUser(source, dest, nextType, checkList);
				}
			}

			// Final tie-break, also reached when a non-placeholder source ties on every stat. An
			// empty source (usn 0) always yields dest; otherwise the smaller usn wins, for example
			// usn 12 over usn 40.
			return source.usn > 0 && source.usn <= dest.usn ? source : dest;
		}
	}

	// Anim Object
	[Serializable]
	public class ResultAnimObj
	{
		public Animation anim;
		public delegate void OnAnimationEnd(BATTLEFIELD_RESULT_MODE type);
		OnAnimationEnd call_func = null;
		BATTLEFIELD_RESULT_MODE type;
		
		/// <summary>
		/// The callback is only stored and invoked if anim is set. With a null anim nothing plays
		/// and call_func is never called, so any mode that waits for OnAnimationEnd would stall.
		/// </summary>
		public void Play(BATTLEFIELD_RESULT_MODE type, MonoBehaviour behaviour, OnAnimationEnd call_func)
		{
			this.type = type;
			this.call_func = call_func;

			if(anim != null)
			{
				anim.gameObject.SetActive(true);
				behaviour.StartCoroutine(PlayAnimRoutine());
			}
		}
		public void Hide()
		{
			if(anim == null)
				return;

			anim.Stop();
			anim.gameObject.SetActive(false);
		}

		/// <summary>
		/// Waits one end of frame and then the clip length before notifying. With no clip, the
		/// callback fires right after that frame.
		/// </summary>
		IEnumerator PlayAnimRoutine()
		{
			if(anim == null)
				yield break;

			// 플레이 하고
			anim.Play();

			// 렌더링큐 재갱신 타임
			yield return new WaitForEndOfFrame();

			// 플레이 시간만큼 대기하며
			if(null != anim.clip)
			{
				WaitForSeconds delay = new WaitForSeconds(anim.clip.length);
				yield return delay;
			}

			// 딜리게이트 있으면 델리게이트 호출
			if(call_func != null)
				call_func(type);
		}
	}

	// Ranking Obj
	[Serializable]
	public class ResultRankingObj
	{
		public UISprite levelSprite;
		public UILabel nameLabel;
		public UILabel pointLabel;
		public UILabel countLabel;
		public UILabel cashLabel;
		public UILabel goldLabel;
		public GameObject emptyRewardObj;
		public GameObject hasRewardObj;
		public UICustomGrid grid;
		public MonoBehaviour root;
		public int addCash;
		public int addGold;

		/// <summary>
		/// Fills one team's side of the Main view: header labels via SetUI, then the member grid
		/// from the matching list. The animated reward count is shown only in ranking mode;
		/// otherwise the empty-reward object is shown.
		/// </summary>
		public void SetData(RankMatchResultData data, GameObject prefab, bool isEnemy)
		{
			data.info.SetUI(this, isEnemy);
			List<object> objList = null;
			if(isEnemy == true)
			{
				objList = CommonUtil.GetObjectList(data.opponent_members);
			}
			else
			{
				objList = CommonUtil.GetObjectList(data.members);
			}

			grid.Clear();
			grid.SetDataList(prefab, objList);
			grid.Reposition();

			// 보상을 갱신 유무
			bool hasRewardInfo = BATTLEFIELD_MODE.MODE_RANKING == GuildBattleFieldDataManager.SelectMode;
			hasRewardObj.SetActive(hasRewardInfo);
			emptyRewardObj.SetActive(hasRewardInfo == false);
			if(hasRewardInfo == true)
			{
				// 코루틴 표시.
				root.StartCoroutine(GetPointRoutine());
			}
		}

		/** 지불된 수량을 표현. */
		public IEnumerator GetPointRoutine()
		{
			// 표현 시작.
			int prevGold = 0;
			int destGold = addGold;
			int prevCash = 0;
			int destCash = addCash;

			// 초기화.
			goldLabel.text = "0";
			cashLabel.text = "0";

			// 보상 유무.
			if(destGold > 0 || destCash > 0)
			{
				// 카운트 시간.
				float t = 0;
				AudioManager.PlaySFX("record_count", 0.1f, false);

				// UI 값 변경
				while(true)
				{
					t += Time.deltaTime * 0.5f;
					// The "{0:#,###0}" format adds group separators and still prints "0" for zero,
					// for example 12345 becomes "12,345".
					goldLabel.text = string.Format("{0:#,###0}", (int)Mathf.Lerp(prevGold, destGold, t));
					cashLabel.text = string.Format("{0:#,###0}", (int)Mathf.Lerp(prevCash, destCash, t));
					if(t >= 1.0f)
						break;

					yield return 0;
				}
			}
		}
	}

	// Card Obj
	[Serializable]
	public class ResultCardObj
	{
		public TweenAlpha m_onTween;
		public TweenAlpha m_offTween;
		public UISprite m_bgSprite;
		public ThumbnailImage m_charTex;
		public UILabel m_guildNameLabel;
		public UILabel m_nickLabel;
		public UILabel m_valueLabel;
		public GameObject m_blingEffObj;

		/// <summary>
		/// A null user or a user with usn 0 or below (an empty bestUser slot) shows the off state
		/// with cleared labels. Otherwise the card shows the user and the value for type, and MVP
		/// or any other kind leaves the value empty.
		/// </summary>
		public void SetData(RankMatchUser user, BATTLEFIELD_RESULT_KIND type)
		{
			bool isEmpty = user == null || (user != null && user.usn <= 0);
			if(isEmpty)
			{
				ResetUI();
				return;
			}

			SetOnOffTween(isEmpty);

			if(m_charTex != null)
			{
				string imageUrl = user.block_info ? string.Empty : user.img_url;
				// A positive costume_id takes the place of ctype for the thumbnail. A blocked user
				// gets an empty image URL.
				int cType = user.costume_id > 0 ? user.costume_id : user.ctype;
				m_charTex.SetData_AfterUpdate(imageUrl, cType, user.enchant_lv);
			}

			if(m_guildNameLabel != null)
			{
				m_guildNameLabel.text = string.Format(BattleFieldResultPopup.GetStringColor(user.isEnemy), user.guildName);
			}

			if(m_nickLabel != null)
			{
				m_nickLabel.text = string.Format(BattleFieldResultPopup.GetStringColor(user.isEnemy), user.nick);
			}

			if(m_valueLabel != null)
			{
				if(type == BATTLEFIELD_RESULT_KIND.Damage)
				{
					m_valueLabel.text = string.Format("{0:#,###0}", user.total_damage);
				}
				else if(type == BATTLEFIELD_RESULT_KIND.CaptureCnt)
				{
					m_valueLabel.text = string.Format("{0:#,###0}", user.capture_cnt);
				}
				else if(type == BATTLEFIELD_RESULT_KIND.AttackCnt)
				{
					m_valueLabel.text = string.Format("{0:#,###0}", user.attack_cnt);
				}
				else if(type == BATTLEFIELD_RESULT_KIND.DefenceCnt)
				{
					m_valueLabel.text = string.Format("{0:#,###0}", user.defense_cnt);
				}
				else
				{
					m_valueLabel.text = string.Empty;
				}
			}

			if(m_bgSprite != null)
			{
				m_bgSprite.spriteName = user.isEnemy == true ? "box_Goccupy_card2" : "box_Goccupy_card1"; 
			}
		}

		private void ResetUI()
		{
			SetOnOffTween(true);

			if(m_charTex != null)
			{
				m_charTex.SetData(string.Empty, 0, 0);
			}

			if(m_guildNameLabel != null)
			{
				m_guildNameLabel.text = string.Empty;
			}

			if(m_nickLabel != null)
			{
				m_nickLabel.text = string.Empty;
			}

			if(m_valueLabel != null)
			{
				m_valueLabel.text = string.Empty;
			}

			if(m_bgSprite != null)
			{
				m_bgSprite.spriteName = string.Empty;
			}
		}

		/// <summary>
		/// Shows exactly one of the two tween objects and restarts its tween from the beginning.
		/// The sparkle object is visible only in the on state.
		/// </summary>
		private void SetOnOffTween(bool isOff)
		{
			// 넘어가는 연출 연결
			if(m_offTween != null)
			{
				m_offTween.gameObject.SetActive(isOff);
				if(isOff == true)
				{
					m_offTween.ResetToBeginning();
					m_offTween.Play(true);
				}
			}

			// 넘어가는 연출 연결
			if(m_onTween != null)
			{
				m_onTween.gameObject.SetActive(!isOff);
				if(isOff == false)
				{
					m_onTween.ResetToBeginning();
					m_onTween.Play(true);
				}
			}

			// 블링블링 연출 연결
			if(m_blingEffObj != null)
			{
				m_blingEffObj.SetActive(!isOff);
			}
		}
	}


	// 모드.
	private bool m_isShowLogo = false;
	private BATTLEFIELD_RESULT_MODE m_mode = BATTLEFIELD_RESULT_MODE.None;
	/// <summary>
	/// True from OnSuccess until the Main animation ends; while true, OnClickEnter ignores the
	/// close button.
	/// </summary>
	private bool m_isPlayAnim = false;
	/// <summary>
	/// Null until OnSuccess runs. UpdateUI, OnClickNext and the animation callbacks all read it, so
	/// they must not run before the reply arrives.
	/// </summary>
	private RankMatchResultData m_resultData = null;
	private ResultPvP m_result;
	private GameObject m_eventListener;
	private string m_methodName;

	
	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	/// <summary>
	/// Closes the voice-talk UI, an existing instance of this popup and other battle field or
	/// character popups before opening. So only this popup remains, and a second call restarts the
	/// whole request and animation sequence.
	/// </summary>
	public static void ShowPopup(bool isShowLogo, GameObject eventListener = null, string methodName = "")
	{
		// 길드건설소 보이스톡 관련 팝업 닫기
		if(GuildOccupyVoiceTalkController.instance.IsOpenedUI()) GuildOccupyVoiceTalkController.instance.CloseUI();
		if(GuildOccupyVoiceTalkRoleSettingPopup.IsShow()) GuildOccupyVoiceTalkRoleSettingPopup.Close();

		// 혹시나 이미 팝업창 오픈 되었으면 닫음
		if(IsCreated() == true)
		{
			instance.eventListener_ = null;
			instance.methodName_ = string.Empty;

			// 팝업 닫기
			instance.DestroyPopup();
		}
		
		// 팝업 열려있음 종료.
		if(UserCharacterInfoPopup.IsShow() == true)
			UserCharacterInfoPopup.instance.DestroyPopup();

		// 팝업 열려있음 종료
		if(CharacterInfoManage.isShow() == true)
			CharacterInfoManage.instance.OnEscapeMessage();

		// 팝업들 종료
		if(BattleFieldTeamSettingPopup.IsCreated() == true)
			BattleFieldTeamSettingPopup.instance.DestroyPopup();
		if(BattleFieldRewardPopup.IsCreated() == true)
			BattleFieldRewardPopup.instance.DestroyPopup();
		
		// 팝업 오픈
		instance.Show(isShowLogo, eventListener, methodName);
	}

	/// <summary>
	/// Returns a localized format string with a {0} slot, one for the enemy side and one for own
	/// side. Callers pass it to string.Format with the guild name or nick.
	/// </summary>
	public static string GetStringColor(bool isEnemy)
	{
		return isEnemy == true ? Localization.Localize("LOBBYGUILDBATTLE_333") : Localization.Localize("LOBBYGUILDBATTLE_332");
	}

	protected override void OnClose()
	{
		base.OnClose();

		// 종료됐다고 게임레디 상태 풀리고 리셋되면서 팝업 창이 열림(종료 상대 다시 소환) 경험상 종료 시점에 커넥션을 끊어줘야함.
		if(LobbySceneBase.IsCurrentScene(LobbyScene.GuildBattleField) == true) Monster.EventManager.SendEvent(GlobalEvents.UI_GUILD_BATTLE_FIELD_DISCONNECT_SERVER, true);
	}

	/// <summary>
	/// The while loop ends only if DestroyPopup removes the entry from
	/// nowShowBattleFiledMainPopupList; the Clear after it is a final reset.
	/// </summary>
	void OnEnable()
	{
		LobbySceneBase.AddEscapeUI(this);

		// 열려있던 긴급공지 팝업 모두 닫기
		while(SharedData.nowShowBattleFiledMainPopupList.Count > 0)
		{
			SharedData.nowShowBattleFiledMainPopupList[0].DestroyPopup();
		}

		SharedData.nowShowBattleFiledMainPopupList.Clear();

		Monster.EventManager.SendEvent(GlobalEvents.UI_MAGICBOOK_SELECTED_MODE_CANCEL, true);

		// 배틀필드 오픈 전 트리니티 팝업 나왔으면 날려버림
		PopupUI.instance.Hide();
		if(TooltipUI.IsCreated())
		{
			TooltipUI.Hide();
		}
		if(MissionControlShortcutPopupUI.IsShow())
		{
			MissionControlShortcutPopupUI.instance.OnEscapeMessage();
		}
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
	}

	/// <summary>
	/// Only stores the arguments and the first mode. The popup is not shown until OnSuccess calls
	/// base.OnShow after the reply.
	/// </summary>
	private void Show(bool isShowLogo, GameObject eventListener = null, string methodName = "")
	{
		m_isShowLogo = isShowLogo;
		m_eventListener = eventListener;
		m_methodName = methodName;

		// 첫 모드
		m_mode = isShowLogo == true ? BATTLEFIELD_RESULT_MODE.Logo : BATTLEFIELD_RESULT_MODE.Main;

		// 데이터 받아옴
		SendResultData();
	}

	// UI 갱신
	private void UpdateUI()
	{
		// isChangeGuildTop is computed before m_topGuildInfoObj is activated. So it is true only
		// on the first switch into Card or Main, and the result badge, win effect and header
		// labels are set once.
		bool isGuildTop = m_mode == BATTLEFIELD_RESULT_MODE.Card || m_mode == BATTLEFIELD_RESULT_MODE.Main;
		bool isChangeGuildTop = m_topGuildInfoObj.activeInHierarchy == false && isGuildTop == true;

		m_lobbyBgTexture.gameObject.SetActive(m_mode != BATTLEFIELD_RESULT_MODE.Logo);
		m_logoObj.SetActive(m_mode == BATTLEFIELD_RESULT_MODE.Logo);
		m_topGuildInfoObj.SetActive(isGuildTop);
		
		if(isChangeGuildTop == true)
		{
			// 상단 결과표.
			m_winObj.SetActive(ResultPvP.Win == m_result);
			m_drawObj.SetActive(ResultPvP.Draw == m_result);
			m_loseObj.SetActive(ResultPvP.Lose == m_result);

			// 승리 연출표.
			if(ResultPvP.Win == m_result)
				m_effect.Play();

			m_resultData.info.SetUI(m_myObj, false);
			m_resultData.info.SetUI(m_enemyObj, true);
		}
		
		if(m_mode == BATTLEFIELD_RESULT_MODE.Main)
		{
			// 모드 별로 보상 정책 변경
			if(GuildBattleFieldDataManager.SelectMode == BATTLEFIELD_MODE.MODE_RANKING)
			{
				// The ranking reward shown is the bonus rate times the number of own members, for
				// example 10 × 20 members gives 200.
				int rewardCash = GuildBattleFieldDataManager.instance.RankingBonusRate * m_resultData.members.Count;
				m_rewardDescLabel.text = string.Format(Localization.Localize("LOBBYGUILDBATTLE_312"), rewardCash);
				m_logoLabel.text = Localization.Localize("LOBBYGUILDBATTLE_315");
			}
			else if(GuildBattleFieldDataManager.SelectMode == BATTLEFIELD_MODE.MODE_FRIENDLY)
			{
				m_rewardDescLabel.text = Localization.Localize("LOBBYGUILDBATTLE_313");
				m_logoLabel.text = Localization.Localize("LOBBYGUILDBATTLE_316");
			}
			
			m_myObj.SetData(m_resultData, m_prefab, false);
			m_enemyObj.SetData(m_resultData, m_prefab, true);
		}
		else if(m_mode == BATTLEFIELD_RESULT_MODE.MVP)
		{
			// MVP  UI
			RankMatchUser mvpUserData = m_resultData.bestUser.Length > 4 ? m_resultData.bestUser[4] : null;
			if(mvpUserData != null)
			{
				// 캐릭터 연출
				for(int i=0; i<m_charView.DataList.Length; i++)
				{
					if(m_resultData.mvpInfo.mvp_deck.Count > i)
					{
						var mvp_deck = m_resultData.mvpInfo.mvp_deck[i];
						m_charView.LoadCharacter(i + 1 , mvp_deck.ctype, false, false, mvp_deck.costume_id, false, mvp_deck.enchant_lv);
						m_charView.PlayAnimation(i+1, "succ", "wait");
					}
				}

				// 유저 정보
				m_mvpGuildNameLabel.text = string.Format(GetStringColor(mvpUserData.isEnemy), mvpUserData.guildName);
				m_mvpNickLabel.text = mvpUserData.nick;
				m_mvpContributeLabel.text = string.Format("{0:#,###0}", mvpUserData.contribute);
				m_mvpTotalDamageLabel.text = string.Format("{0:#,###0}", mvpUserData.total_damage);
				m_mvpCaptureCntLabel.text = string.Format("{0:#,###0}", mvpUserData.capture_cnt);
				m_mvpAttackCntLabel.text = string.Format("{0:#,###0}", mvpUserData.attack_cnt);
				m_mvpDefenseCntLabel.text = string.Format("{0:#,###0}", mvpUserData.defense_cnt);
			}

		}
		else if(m_mode == BATTLEFIELD_RESULT_MODE.Card)
		{
			// 베스트 캐쳐
			for(int i=0; i<m_cardObjs.Length; i++)
			{
				// Card i gets bestUser[i] and the kind with the same number, so card 0 shows
				// damage and card 4, if present, gets the MVP kind with an empty value.
				if(m_cardObjs[i] != null && m_resultData.bestUser.Length > i)
				{
					// 해당값을 넣어줌.
					m_cardObjs[i].SetData(m_resultData.bestUser[i], (BATTLEFIELD_RESULT_KIND)i);
				}
			}
		}
	}

	/// <summary>
	/// Maps the server tag "W", "D" or "L" to m_result. Any other tag, including an empty one,
	/// leaves m_result unchanged.
	/// </summary>
	private void SetResult(string result)
	{
		if(result.Equals("W"))
			m_result = ResultPvP.Win;
		else if(result.Equals("D"))
			m_result = ResultPvP.Draw;
		else if(result.Equals("L"))
			m_result = ResultPvP.Lose;
	}

	/// <summary>
	/// Plays only the animation object whose index equals the mode number and hides the rest. It
	/// then plays the mode's sound and refreshes the UI. The Main sound depends on m_result, so
	/// SetResult must run first.
	/// </summary>
	private void SetAnimationMode(BATTLEFIELD_RESULT_MODE type)
	{
		// 사용 안되는 오브젝트 숨기고.
		for(int i=0; i<m_modeAnimObjs.Length; i++)
		{
			if(m_modeAnimObjs[i] != null)
			{
				if((int)type == i)
				{
					m_modeAnimObjs[i].Play(type, this, OnAnimationEnd);
				}
				else
				{
					m_modeAnimObjs[i].Hide();
				}
			}
		}

		// 사운드 처리.
		if(type == BATTLEFIELD_RESULT_MODE.Logo)
		{
			AudioManager.PlaySFX("ui_goccupy_result_01", 0f, false);
		}
		else if(type == BATTLEFIELD_RESULT_MODE.MVP)
		{
			AudioManager.PlaySFX("ui_goccupy_result_02", 1.1f, false);
		}
		else if(type == BATTLEFIELD_RESULT_MODE.Card)
		{
			AudioManager.PlaySFX("ui_goccupy_result_03", 0.8f, false);
		}
		else if(type == BATTLEFIELD_RESULT_MODE.Main)
		{
			if(m_result == ResultPvP.Win)
				AudioManager.PlaySFX("guild_win", 0.5f, false);
			else if(m_result == ResultPvP.Draw)
				AudioManager.PlaySFX("guild_draw", 0.5f, false);
			else if(m_result == ResultPvP.Lose)
				AudioManager.PlaySFX("guild_lose", 0.5f, false);
		}

		// 모드 변경 됐으니 ui 갱신 필요.
		UpdateUI();
	}

	/// <summary>
	/// When the current mode is Logo, the end of the logo animation advances automatically. The
	/// ends of the MVP and Card animations change nothing, so those modes wait for the Next button.
	/// The end of the Main animation unlocks closing.
	/// </summary>
	private void OnAnimationEnd(BATTLEFIELD_RESULT_MODE mode)
	{
		// 로고 last 의경우.
		if(m_mode == BATTLEFIELD_RESULT_MODE.Logo)
		{
			OnClickNext();
		}
		else if(mode == BATTLEFIELD_RESULT_MODE.Main)
		{
			// 메인 연출이 종료되면 모드 상태 재변경이 가능하게끔함.
			m_isPlayAnim = false;
		}
	}

	/// <summary>
	/// Bound by name from the UI; renaming breaks the binding.
	/// </summary>
	[NGUIEventHandler]
	private void OnClickEnter()
	{
		if(m_isPlayAnim == true)
			return;

		OnClose();
	}

	/// <summary>
	/// Advances the mode: Logo goes to Main if both lists are empty, to Card if there is no MVP,
	/// and otherwise to MVP. MVP goes to Card, and Card goes to Main. In Main the mode stays, and
	/// the Main animation and UI run again.
	/// </summary>
	[NGUIEventHandler]
	private void OnClickNext()
	{
		// 로고 last
		if(m_mode == BATTLEFIELD_RESULT_MODE.Logo)
		{
			// 데이터 없는 경우.
			if(m_resultData.members.Count <= 0 && m_resultData.opponent_members.Count <= 0)
			{
				m_mode = BATTLEFIELD_RESULT_MODE.Main;
			}
			// mvp 가 없는 경우 
			else if(m_resultData.bestUser[4].usn <= 0)
			{
				m_mode = BATTLEFIELD_RESULT_MODE.Card;
			}
			else
			{
				m_mode = BATTLEFIELD_RESULT_MODE.MVP;
			}
		}
		// mvp last
		else if(m_mode == BATTLEFIELD_RESULT_MODE.MVP)
		{
			m_mode = BATTLEFIELD_RESULT_MODE.Card;
		}
		// card last
		else if(m_mode == BATTLEFIELD_RESULT_MODE.Card)
		{
			m_mode = BATTLEFIELD_RESULT_MODE.Main;
		}

		SetAnimationMode(m_mode);
	}
	
	// 카드 연출에 연결된 이벤트 처리
	[NGUIEventHandler]
	private void OnFinishedCardEffect(RenderQueueModifier modify, CustomEffectComponent effect)
	{
		// 블링블링이 끝나면 렌더 모드를 갱신 해줘야함.
		if(modify != null)
			modify.m_needUpdate = true;

		// 이펙트를 무한루프로 재생되게 하려면 한 번 껐다가 켜줘야함.
		if(effect != null)
		{
			effect.Stop();
			effect.Play();
		}
	}

	// 결과 데이터 요청
	private void SendResultData()
	{
		// 팝업 열어준 후 네트워크 요청
		StringBuilder sb = new StringBuilder();
		// The query carries the session id and the numeric mode; in ranking mode it adds the match
		// number when enemy data exists. The reply handlers are passed by name as "OnSuccess" and
		// "OnFailed", so renaming those methods breaks the callback.
		sb.Append("getcaptureresult?sid=").Append(FriendManager.instance.myData.sid);
		sb.Append("&mode=").Append((int)GuildBattleFieldDataManager.SelectMode);
		if(GuildBattleFieldDataManager.SelectMode == BATTLEFIELD_MODE.MODE_RANKING && GuildBattleFieldDataManager.instance.m_rankingEnemyData != null)
		{
			sb.Append("&match_no=").Append(GuildBattleFieldDataManager.instance.m_rankingEnemyData.match_no);
		}

		WWWUtil.instance.Get(sb.ToString(), gameObject, "OnSuccess", "OnFailed", false, false, true);
	}

	/// <summary>
	/// Scans the whole reply. It stores the server time and parses only the result object that
	/// matches the selected mode, and only the first one, since m_resultData must still be null. It
	/// then clears the matching has-result flag.
	/// </summary>
	private void OnSuccess(string text)
	{
		LitJson.JsonReader reader = new LitJson.JsonReader(text);
		while(reader.Read())
		{
			if(JsonUtil.IsPropertyToken(reader))
			{
				//현재 날짜
				if(JsonUtil.IsPropertyName(reader, "now"))
				{
					FriendManager.instance.myData.now = JsonUtil.GetValueLong(reader);
				}
				// 결과값 세팅
				else if(JsonUtil.IsPropertyName(reader, "rank_match_result") && GuildBattleFieldDataManager.SelectMode == BATTLEFIELD_MODE.MODE_RANKING && m_resultData == null)
				{
					m_resultData = new RankMatchResultData();
					m_resultData.Parse(m_resultData, reader);
					GuildBattleFieldDataManager.instance.HasRankResult = false;
				}
				else if(JsonUtil.IsPropertyName(reader, "friendship_match_result") && GuildBattleFieldDataManager.SelectMode == BATTLEFIELD_MODE.MODE_FRIENDLY && m_resultData == null)
				{
					m_resultData = new RankMatchResultData();
					m_resultData.Parse(m_resultData, reader);
					GuildBattleFieldDataManager.instance.HasFriendlyResult = false;
				}
			}
		}
		reader.Close();

		// 응답에 결과가 없으면 빈 결과로 표시.
		if(m_resultData == null)
			m_resultData = new RankMatchResultData();
		
		// 결과 변경
		if(m_resultData.info != null)
			SetResult(m_resultData.info.victory_tag);

		if(m_isShowLogo == true)
		{
			m_logoObj.SetActive(m_isShowLogo);
			for(int i=0; i<m_logoAnims.Length; i++)
			{
				if(m_logoAnims[i] == null)
					continue;

				// Replaces the Logo slot of m_modeAnimObjs with the logo animation chosen by the
				// numeric m_result, so the first animation matches win, draw or lose.
				if(i == (int)m_result)
					m_modeAnimObjs[0] = m_logoAnims[i];
			}
		}
		base.OnShow(m_eventListener, m_methodName);
		
		// 애니메이션 중이라고 표현
		m_isPlayAnim = true;
		
		// 연출 시작!
		SetAnimationMode(m_mode);

		// 배틀필드 로그
		int my_contribute = m_resultData.myContributePoint;						// 내가 기여한 포인트.
		int add_battle_point = m_resultData.info.add_battle_point;				// 추가된 포인트
		int battle_point = m_resultData.info.battle_point;						// 기존가지고 있던 포인트
		int point = m_resultData.info.point;									// 우리팀이 포인트
		int enemy_point = m_resultData.info.enemy_point;						// 상대팀이 포인트
		int gid = FriendManager.instance.myData.guildData.gid;					// 길드 아이디

		// Reports the match outcome values to CyraVan.OccupationEnd, with the result passed as its
		// numeric ResultPvP value.
		CyraVan.OccupationEnd(GuildBattleFieldDataManager.SelectMode, my_contribute, gid, add_battle_point, battle_point, (int)m_result, point, enemy_point);

		// 시즌 중 최초 플레이 유저에게 설문조사
		if(GuildBattleFieldDataManager.SelectMode == BATTLEFIELD_MODE.MODE_RANKING && GuildBattleFieldDataManager.instance.SeasonPlayCount == 0)
		{
			for(int i=0; i<m_resultData.members.Count; ++i)
			{
				if(m_resultData.members[i].usn == FriendManager.instance.myData.usn)
				{
					GuildBattleFieldDataManager.instance.showSurveyPopup = true;
					break;
				}
			}
		}
	}

	private void OnFailed(string error)
	{
		// Shows the error text in an OK popup whose callback is the method named "LoadTitle" on
		// this object.
		PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), error), gameObject, "LoadTitle");
	}
}
