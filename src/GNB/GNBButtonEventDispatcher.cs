/*
 * Turns a UIButton click into the GNB_OnClickButton global event carrying this button's type. A
 * Battle click first fetches the rank summary and raises the event only from the success handler,
 * after storing ranks, ratings, arena data and timers. An Event click is blocked with a popup when
 * there are no limited events. Both event paths first reset SharedData.stageIndex to -1.
 */
using UnityEngine;
using LitJson;

namespace GNB
{
	[AddComponentMenu("Script/UI/newLobby/GNB/GNBButtonEventDispatcher")]
	public class GNBButtonEventDispatcher : MonoBehaviour
	{
		public GNBButtonType _buttonType;
		
		private UIButton _button;
		void Awake()
		{
			// Without a UIButton on the same object, no click handler is registered.
			_button = GetComponent<UIButton>();
			if( _button != null )
				_button.onClick.Add( new EventDelegate( OnClickButton ) );
		}

		[NGUIEventHandler]
		void OnClickButton()
		{
			if(_buttonType == GNBButtonType.Battle)
			{
				SendUpdateRankSummaryInfo();
				return;
			}

			// With no limited events, it shows a notice and raises no navigation event.
			if(_buttonType == GNBButtonType.Event && EventMenu.EventMenuDataList.instance.CountLimitEvent == 0)
			{
				PopupUI.instance.ShowOk(Localization.Localize("LOBBY_MENU00"));
				Debug.Log(string.Format("Limit Event Count : {0} ---- Type : {1}", EventMenu.EventMenuDataList.instance.CountLimitEvent, _buttonType));
				return;
			}
			SharedData.stageIndex = -1;
			Monster.EventManager.SendEvent( GlobalEvents.GNB_OnClickButton, true, _buttonType );
			Debug.Log(string.Format("Click BackButton : {0}", _buttonType));
		}

		private void SendUpdateRankSummaryInfo()
		{
			string url = "getranksummary?sid=" + FriendManager.instance.myData.sid;
			// LoadTitle is the failure handler, called by name on this object.
			WWWUtil.instance.Get(url, gameObject, "onSuccessRankSummaryInfo", "LoadTitle", true, false, true);
		}
		
		private void onSuccessRankSummaryInfo(string text)
		{
			int arena_rank = 0;
			int arena_limit_cnt = 0;
			int arena_atk_cnt = 0;
			long systemTime = 0;

			// Parses the response once before the main loop so the server's now value is known
			// when the cooldown timers are set below, whatever the key order.
			SetTimerShop(text, ref systemTime);
			JsonReader reader = new JsonReader(text);
			while (reader.Read())
			{
				if(JsonUtil.IsPropertyName(reader, "pvp_rank"))
				{
					SharedData.myPvpRank = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "survival_rank"))
				{
					SharedData.mySurvivorRank = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "pvp_rating"))
				{
					int rating = JsonUtil.GetValueInt(reader);
					SharedData.myRating = rating;
				}
				else if (JsonUtil.IsPropertyName(reader, "elo"))
				{
					int elo = JsonUtil.GetValueInt(reader);
					SharedData.myELO = elo;
				}
				else if(JsonUtil.IsPropertyName(reader, "survival_score"))
				{
					FriendManager.instance.myData.bestscore = JsonUtil.GetValueInt(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "pvp_newbie_enabled"))
				{
					ServerInfo.pvp_newbie_notice = JsonUtil.GetValueBoolean(reader);
				}
				else if(JsonUtil.IsPropertyName(reader,"pvp_league_grade"))
				{
					FriendManager.instance.myData.pvp_league_grade = JsonUtil.GetValueInt(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "mission_list"))
					MissionManager.UpdateMissionList(reader);

				else if(JsonUtil.IsPropertyName(reader, "arena_atk_cnt"))
					arena_atk_cnt = JsonUtil.GetValueInt(reader);

				else if(JsonUtil.IsPropertyName(reader, "arena_daily_atk_limit_cnt"))
					arena_limit_cnt = JsonUtil.GetValueInt(reader);

				else if(JsonUtil.IsPropertyName(reader, "arena_rank"))
					arena_rank = JsonUtil.GetValueInt(reader);

				else if(JsonUtil.IsPropertyName(reader, "arena_atk_cool_end_dt"))
				{
					long time = JsonUtil.GetValueLong(reader);
					ArenaMain.myArenaData.atkCoolTime.Setup(systemTime, time);
				}
				else if (JsonUtil.IsPropertyName(reader, "pvp_reward"))
				{
					// Only the value 1 counts as received; any other value means not received.
					SharedData.isReceiveRewardPvP = (JsonUtil.GetValueInt(reader)==1 ? true : false);
				}
				else if (JsonUtil.IsPropertyName(reader, "survival_reward"))
				{
					SharedData.isReceiveRewardSur = (JsonUtil.GetValueInt(reader)==1 ? true : false);
				}
				else if (JsonUtil.IsPropertyName(reader, "pvp_life"))
				{
					FriendManager.instance.myData.pvp_life = JsonUtil.GetValueInt(reader);
				}
				else if (JsonUtil.IsPropertyName(reader, "pvp_charge_dt"))
				{
					long time = JsonUtil.GetValueLong(reader);
					TimerManager.instance.pvpChargeData.Setup(systemTime, time);
				}
			}
			reader.Close();


			// Grade and rank can arrive in either order, so the grade is reconciled with the rank
			// only after parsing. The call may change it through ref.
			int pvpLeagueGrade = FriendManager.instance.myData.pvp_league_grade;
			CommonUtil.SyncPvPLeagueGradeClient(SharedData.myPvpRank, ref pvpLeagueGrade);
			FriendManager.instance.myData.pvp_league_grade = pvpLeagueGrade;


			//set arena data
			
			ArenaMain.myArenaData.rank = arena_rank;
			ArenaMain.myArenaData.atkCnt = arena_atk_cnt;
			ArenaMain.myArenaData.limit_cnt = arena_limit_cnt;

			// Mirrors the direct click path, so a Battle click navigates only after its data is
			// stored.
			SharedData.stageIndex = -1;
			Monster.EventManager.SendEvent( GlobalEvents.GNB_OnClickButton, true, _buttonType );
			Debug.Log(string.Format("Click BackButton : {0}", _buttonType));
		}

		/// <summary>
		/// Also returns the server time through now. A key missing from the response stays 0.
		/// </summary>
		private void SetTimerShop(string text, ref long now)
		{
			long start = 0;
			long end = 0;
			JsonReader reader = new JsonReader(text);
			while(reader.Read())
			{
				if(JsonUtil.IsPropertyName(reader, "battle_calculate_start_time"))
					start = JsonUtil.GetValueLong(reader);

				else if(JsonUtil.IsPropertyName(reader, "now"))
					now = JsonUtil.GetValueLong(reader);

				else if(JsonUtil.IsPropertyName(reader, "battle_calculate_end_time"))
					end = JsonUtil.GetValueLong(reader);
			}
			reader.Close();

			// The league shop is closed only strictly between start and end. With start 100 and
			// end 200, now 150 closes it, while now 100 or 200 leaves it open.
			if(now < end && now > start)
				SharedData.leagueShopOpen = false;
			else
				SharedData.leagueShopOpen = true;
		}
	}
}
