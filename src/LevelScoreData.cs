/*
 * Tracks one level's score, coins, kill count and timers in a singleton component that Awake
 * registers and OnDestroy clears, and pushes each score or coin change to LevelUIManager. Callers
 * start the clock with OnStartTime, reset the round timer with OnStartRound and award a time bonus
 * with OnEndRound. Restart zeroes the counters for a replay. Event-monster kill counts live in a
 * static dictionary shared by all instances and can be written out as JSON. BossTimeScore turns
 * minutes and seconds into a score from a per-minute scale-factor table.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class LevelScoreData : MonoBehaviour {
	static LevelScoreData _instance = null;
	public static LevelScoreData instance { get { return _instance; } }
	
	TORRALOR.TorraLorLong baseScore_ = new TORRALOR.TorraLorLong(0);
	/// <summary>
	/// Each score, coin and timer value is held in a wrapper and read or written only through its
	/// get and set calls, so += on one of these properties is a get followed by a set.
	/// </summary>
	public long baseScore { get { return baseScore_.get(); } set { baseScore_.set( value ); } }
	TORRALOR.TorraLorLong bonusScore_ = new TORRALOR.TorraLorLong(0);
	public long bonusScore { get { return bonusScore_.get(); } set { bonusScore_.set( value ); } }
	TORRALOR.TorraLorInt coin_ = new TORRALOR.TorraLorInt(0);
	public int coin { get { return coin_.get(); } set { coin_.set( value ); } }
	TORRALOR.TorraLorFloat elapsedTime_ = new TORRALOR.TorraLorFloat(0f);
	public float elapsedTime { get { return elapsedTime_.get(); } set { elapsedTime_.set(value); } }
	TORRALOR.TorraLorFloat elapsedRoundTime_ = new TORRALOR.TorraLorFloat(0f);
	public float elapsedRoundTime { get { return elapsedRoundTime_.get(); } set { elapsedRoundTime_.set(value); } }

	public int killCount;
	public bool isCleared;
	public bool isDrawed;

	public int chestOpenCount;
	public int tagCount;
	public bool autoPlayUsed;

	public int firstboxround;
	public int firsttaground;
	
	public bool _update = false;
	
	/// <summary>
	/// Static, so counts persist across instances until Awake or Restart clears them; the key is a
	/// monster id and the value is its kill count.
	/// </summary>
	static Dictionary<int, int> eventMonsterKill = new Dictionary<int, int>();
	static public void AddEventMonsterCount(int id) {
		if (eventMonsterKill.ContainsKey(id)) {
			++eventMonsterKill[id];
		} else {
			// An id that is already present is incremented without this check; a new id is added
			// only when CharacterDataManager marks it as an event kill mob.
			if(CharacterDataManager.isEventKillMob(id))
				eventMonsterKill.Add(id, 1);
		}
	}
	/// <summary>
	/// Produces {"mobskills":[{"name":id,"cnt":count},...]}, with an empty array when nothing has
	/// been counted.
	/// </summary>
	public static string GetEventMonsterCountJsonData() {
		LitJson.JsonWriter writer = new LitJson.JsonWriter();
		writer.PrettyPrint = true;
		
		writer.WriteObjectStart();
		writer.WritePropertyName("mobskills");
		writer.WriteArrayStart();
		foreach (KeyValuePair<int, int> item in eventMonsterKill) {
			writer.WriteObjectStart();
			writer.WritePropertyName("name");
			writer.Write(item.Key);
			writer.WritePropertyName("cnt");
			writer.Write(item.Value);
			writer.WriteObjectEnd();
		}
		writer.WriteArrayEnd();
		writer.WriteObjectEnd();
		
		return writer.ToString();
	}
	
	static void ClearEventMonsterCount() {
		eventMonsterKill.Clear();
	}
	
	void OnDestroy() {
		_instance = null;
	}
	
	void Awake() {
		_instance = this;
		ClearEventMonsterCount();
	}
	
	public void Restart() {
		// _update is left as it was, so the timers keep running after Restart if OnStartTime was
		// already called.
		enabled = true;
		
		ClearEventMonsterCount();
		
		killCount = 0;
		isCleared = false;
		isDrawed = false;
		
		chestOpenCount = 0;
		tagCount = 0;
		autoPlayUsed = false;
		
		firstboxround = 0;
		firsttaground = 0;
		
		baseScore_.set( 0 );
		bonusScore_.set( 0 );
		coin_.set( 0 );
		elapsedTime_.set( (float)0f );
		elapsedRoundTime_.set( (float)0f );
	}
	
	void Update() {
		// Both timers stay frozen until OnStartTime sets _update.
		if (!_update) return;
		
		elapsedTime += Time.deltaTime;
		elapsedRoundTime += Time.deltaTime;
	}
	
	public void AddTodayScore() {
		LevelUIManager.instance.SetTodayScore(baseScore + bonusScore);
	}
	
	public void AddBaseScore(long score) {
		baseScore = (long)baseScore + score;
		
		LevelUIManager.instance.SetScore( baseScore + bonusScore );	
		// Every call counts as one kill, whatever the score.
		++killCount;
	}
	
	public void AddBonusScore(int score) {
		// Zero or negative bonuses are ignored; OnEndRound relies on this when a round runs long.
		if (score <= 0) return;
		
		bonusScore = (long)bonusScore + score;
		LevelUIManager.instance.SetScore( baseScore + bonusScore );	
	}
	
	public void AddCoin(int addcoin) {
		coin = CheckLimitCoin(coin + addcoin);
		
		LevelUIManager.instance.SetCoin(coin);
	}
	
	public int CheckLimitCoin(int icoin_) {
		// In Defence mode the total is capped: with a cap of 100, holding 95 and adding 10 stores
		// 100. Other modes are uncapped.
		if(SharedData.GetGameMode(-1) == GameMode.Defence) {
			return Mathf.Min(icoin_, CommonData.ChristmasDungeonLimitCoin);
		}
		
		return icoin_;
	}

	public void OnStartTime() {
		_update = true;
	}
	
	public void OnStartRound() {
		elapsedRoundTime = 0f;
	}
	
	public void OnEndRound() {
		// Round 1 earns no time bonus.
		if (LevelRoundData.instance.GetCurrentRound() == 1) return;
		
		int baseTimeScore = 500;
		float baseTime = 30f;
		// Bonus is 500 + (30 - round seconds) * 50, truncated to int: 20 s gives 1000, while 40 s
		// gives 0, which AddBonusScore drops.
		AddBonusScore((int)(baseTimeScore + ((baseTime - elapsedRoundTime) * 50f)));
				
		StartCoroutine("LogRoutine");
	}
	
	IEnumerator LogRoutine() {
		yield return new WaitForSeconds(2.0f);
		
		if(SharedData.GetGameMode(-1) == GameMode.Raid)
			yield break;
	}
	
	public int BossTimeScore(int minute, int second) {
		TextAsset jsonFile = AssetBundleLoader.Load<TextAsset>("text/data/bossTimeScaleFactor.txt");	//enemylevel단위 보스레이드 점수 계산.

		int iScaleFactor = 0; //scalefactor값
		List<int> iScaleFactorList = new List<int>();	//n 분때의 scalefactor
		
		JsonReader readerData = new JsonReader(jsonFile.text);

		while(readerData.Read())
		{
			// Each scale factor is appended when its object closes, so the list index is the
			// minute. An object without scalefactor repeats the previous value.
			if("ObjectStart" == readerData.Token.ToString())
			{
			}
			else if("ObjectEnd" == readerData.Token.ToString())
			{
				iScaleFactorList.Add(iScaleFactor);
			}
			else if( JsonUtil.IsPropertyName(readerData, "scalefactor") )
			{
				iScaleFactor = JsonUtil.GetValueInt(readerData);
			}
		}
		readerData.Close();
		
		//분으로 환산후 n_minit 시까지 누적
		int iTotalScore 		= 0;
		int iBlockScaleFactor 		= 0;
		int nBlockScale 		= 100;
		
		// Each full minute adds 60 * that minute's factor. Minutes past the end of the table reuse
		// its last entry, so the table needs at least one entry.
		for(int i = 0; i < minute; ++i)
		{
			iBlockScaleFactor = i;
			
			if( i >= iScaleFactorList.Count )
				iBlockScaleFactor = iScaleFactorList.Count - 1;
				
			nBlockScale = iScaleFactorList[iBlockScaleFactor];
			iTotalScore += 60 * nBlockScale;
		}
		
		//n분 이후 시간별 점수 계산.추가.
		int iLastMinute = minute;
		if(iLastMinute >= iScaleFactorList.Count)
			iLastMinute = iScaleFactorList.Count -1;
		
		// Trace with factors [10, 20] and 2 min 30 s: the minutes add 600 + 1200, then minute 2
		// clamps to index 1, so 30 * 20 = 600, for a total of 2400.
		nBlockScale = iScaleFactorList[iLastMinute];
		iTotalScore += second * nBlockScale;
		
		return iTotalScore;
	}
}
