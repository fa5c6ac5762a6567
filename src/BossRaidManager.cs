/*
 * Keeps the per-player state for a boss raid: damage, HP percent, death, leaving, pausing and idle
 * time. It also relays each change to BossRaidPlayerUI when that UI exists. A once-per-second
 * coroutine started by `StartGame` counts pause and idle seconds and asks the game server to kick
 * players who exceed the limits. Whenever everyone is dead or gone, or the boss dies, the end
 * request goes out with the boss damage percent, which also picks the reward box tier.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Monster;

/// <summary>
/// One entry per player in the raid, matched by usn. hpRate is a percent that starts at 100;
/// pauseTime and sleepTime are seconds counted by the timer coroutine.
/// </summary>
public class BossRaidPlayerData
{
	public long		usn;
	public string	nick = string.Empty;
	public int		hpRate = 100;

	public int		ctype;
	public int		costumeId;
	public int		charLv;
	public int		enchantLv;

	public long		damage;
	public int		rank;

	public bool		isDie;
	public bool		isLeave;
	
	public bool		isPause;
	public int		pauseTime;

	public int		sleepTime;

	public BossRaidPlayerData()
	{
	}

	public BossRaidPlayerData(SR_LOGIN_DATA data)
	{
		this.usn = (long)data.usn;
		this.nick = data.nick;

		this.ctype = data.ctype;
		this.costumeId = data.costumeId;
		this.charLv = data.charLv;
		this.enchantLv = data.enchantLv;
	}
}

[GlobalManager]
public class BossRaidManager : TManager<BossRaidManager>
{
	List<BossRaidPlayerData>	m_players = new List<BossRaidPlayerData>();
	public List<BossRaidPlayerData> players { get { return m_players; } }

	AI							m_bossAI;
	public AI bossAI { get { return m_bossAI; } }

	/// <summary>
	/// Counts only this client's own pauses, not other players'.
	/// </summary>
	public int					pauseCount;

	protected override void OnAwake()
	{
	}

	/// <summary>
	/// Clears players and the pause count, and stops the timer coroutine along with any other
	/// coroutine on this component.
	/// </summary>
	public void Init()
	{
		pauseCount = 0;

		m_players.Clear();
		StopAllCoroutines();
	}

	public void SetBossAI(AI ai)
	{
		m_bossAI = ai;
	}

	/// <summary>
	/// Builds this client's entry from FriendManager's usn and nick. Class, costume and levels come
	/// from the first player AI, if there is one.
	/// </summary>
	public void SetMyPlayerData()
	{
		BossRaidPlayerData player = new BossRaidPlayerData();
		player.usn			= FriendManager.instance.myData.usn;
		player.nick			= FriendManager.instance.myData.nick;

		List<AI> ailist = LevelManager.instance.GetPlayerAIList();
		if(null != ailist && 0 < ailist.Count)
		{
			player.ctype 		= ailist[0].characterId;
			CharacterData cd 	= ailist[0].GetCharacterData();
			if(null != cd)
			{
				player.costumeId 	= cd.skinIdx;
				player.charLv 		= cd.level;
				player.enchantLv 	= cd.enchant_lv;
			}
		}
		
		AddPlayerData(player);
	}

	public BossRaidPlayerData GetMyPlayerData()
	{
		return GetPlayerData(FriendManager.instance.myData.usn);
	}
	
	/// <summary>
	/// Adds HP over all player AIs before dividing, then rounds up. Example: 30/100 and 50/100 give
	/// 80/200, so the result is 40.
	/// </summary>
	public int GetMyPlayerHPRate()
	{
		float curhp = 0;
		float maxhp = 0;
		
		List<AI> ailist = LevelManager.instance.GetPlayerAIList();
		for(int i=0; i<ailist.Count; i++)
		{
			if(null != ailist[i])
			{
				curhp += ailist[i].status.hp;
				maxhp += ailist[i].status.maxhp;
			}
		}

		return Mathf.CeilToInt(curhp / maxhp * 100f);
	}

	/// <summary>
	/// Replaces any entry with the same usn and resets damage, rank, death and leave state. hpRate
	/// and pause fields are carried over as given.
	/// </summary>
	public void AddPlayerData(BossRaidPlayerData data)
	{
		int idx = m_players.FindIndex(
			x => {
				return x.usn == data.usn;		// 같은 usn 삭제
			}
		);
		if(idx != -1)
		{
			m_players.RemoveAt(idx);
		}

		data.damage = 0;
		data.rank = 0;
		data.isDie = false;
		data.isLeave = false;
	
		m_players.Add(data);

		if(null != BossRaidPlayerUI.instance)
		{
			BossRaidPlayerUI.instance.AddPlayer(data.usn);
		}
	}

	public BossRaidPlayerData GetPlayerData(long usn)
	{
		int idx = m_players.FindIndex(
			x => {
				return x.usn == usn;
			}
		);

		if(idx != -1)
		{
			return m_players[idx];
		}

		return null;
	}

	public List<BossRaidPlayerData> FindAllPlayerDatas(System.Predicate<BossRaidPlayerData> match)
	{
		return m_players.FindAll(match);
	}

	public void StartGame()
	{
		// Stopping first keeps a single timer running when StartGame is called again.
		StopCoroutine("IPlayerTimer");
		StartCoroutine("IPlayerTimer");
	}

	/// <summary>
	/// With add false the value replaces the total; with add true it is summed. Dealing damage
	/// counts as activity and resets the idle counter. The UI flag is set even when the usn is
	/// unknown.
	/// </summary>
	public void SetPlayerDamage(long usn, long damage, bool add=false)
	{
		BossRaidPlayerData data = m_players.Find(
			x => {
				return x.usn == usn;
			}
		);
		if(null != data)
		{
			data.damage = add ? data.damage + damage : damage;
			data.sleepTime = 0;
		}
		
		if(null != BossRaidPlayerUI.instance)
		{
			BossRaidPlayerUI.instance.SetUpdateFlag(usn, BossRaidPlayerSlot.eUpdateFlag.Score);
		}
	}

	public void SetPlayerHPRate(long usn, int hpRate)
	{
		BossRaidPlayerData data = m_players.Find(
			x => {
				return x.usn == usn;
			}
		);
		if(null != data)
		{
			data.hpRate = hpRate;
		}
		
		if(null != BossRaidPlayerUI.instance)
		{
			BossRaidPlayerUI.instance.SetUpdateFlag(usn, BossRaidPlayerSlot.eUpdateFlag.HpRate);
		}
	}

	/// <summary>
	/// Sets HP to 0 and the death flag. If every player is now dead or gone, the raid end is
	/// requested. Otherwise, if this is the local player, the HUD player images are hidden and the
	/// die message is shown or hidden to match isDie.
	/// </summary>
	public void SetPlayerDie(long usn, bool isDie = true)
	{
		BossRaidPlayerData data = m_players.Find(
			x => {
				return x.usn == usn;
			}
		);
		if(null != data)
		{
			data.hpRate = 0;
			data.isDie = isDie;
		}
		
		if(null != BossRaidPlayerUI.instance)
		{
			BossRaidPlayerUI.instance.SetUpdateFlag(usn, BossRaidPlayerSlot.eUpdateFlag.Die);
		}

		if(isDie && IsPlayerAllDead())
		{
			SendRequestRaidEnd();
		}
		else if(usn == FriendManager.instance.myData.usn)
		{
			HUDManager.instance.HidePlayerImages(true);
			if(null != BossRaidPlayerUI.instance)
			{
				BossRaidPlayerUI.instance.ShowDieMessage(isDie);
			}
		}
	}

	/// <summary>
	/// Leaving uses the Die UI flag, and it can also end the raid because leavers count as out.
	/// </summary>
	public void SetPlayerLeave(long usn)
	{
		BossRaidPlayerData data = m_players.Find(
			x => {
				return x.usn == usn;
			}
		);
		if(null != data)
		{
			data.isLeave = true;
		}
		
		if(null != BossRaidPlayerUI.instance)
		{
			BossRaidPlayerUI.instance.SetUpdateFlag(usn, BossRaidPlayerSlot.eUpdateFlag.Die);
		}

		if(IsPlayerAllDead())
		{
			SendRequestRaidEnd();
		}
	}

	/// <summary>
	/// Any change of pause state restarts that player's pause counter at 0.
	/// </summary>
	public void SetPlayerPause(long usn, bool pause)
	{
		if(pause && usn == FriendManager.instance.myData.usn)
		{
			pauseCount++;
		}

		BossRaidPlayerData data = m_players.Find(
			x => {
				return x.usn == usn;
			}
		);
		if(null != data)
		{
			data.isPause = pause;
			data.pauseTime = 0;
		}
	}

	/// <summary>
	/// Runs while someone is alive and the boss lives. Each tick adds 1 to pauseTime for paused
	/// players who have not left. Past 5 (the sixth tick), the kick is requested. Unpaused living
	/// players gain sleepTime when CommonData.LimitBossRaidSleepTime is above 0, and a kick is
	/// requested once it exceeds that limit. Only a super peer connected to the in-game server
	/// sends kicks, and it sends one on every tick while the count stays over the limit.
	/// </summary>
	IEnumerator IPlayerTimer()
	{
		WaitForSeconds delay = new WaitForSeconds(1f);
		while(false == IsPlayerAllDead() && false == IsBossDead())
		{
			for(int i=0; i<m_players.Count; ++i)
			{
				if(null != m_players[i] && false == m_players[i].isLeave)
				{
					if(m_players[i].isPause)
					{
						m_players[i].pauseTime += 1;

						if(5 < m_players[i].pauseTime)
						{
							// ban
							if(BossRaidClient.IsConnectInGameServer() && 
							   Monster.TManager<BossRaidClient>.Instance.isSuperPeer)
							{
								Monster.TManager<BossRaidClient>.Instance.RequestInGameKickUser((ulong)m_players[i].usn);
							}	
						}
					}
					else
					{
						if(false == m_players[i].isDie && 0 < CommonData.LimitBossRaidSleepTime)
						{
							m_players[i].sleepTime += 1;

							if(CommonData.LimitBossRaidSleepTime < m_players[i].sleepTime)
							{
								// ban
								if(BossRaidClient.IsConnectInGameServer() && 
								   Monster.TManager<BossRaidClient>.Instance.isSuperPeer)
								{
									Monster.TManager<BossRaidClient>.Instance.RequestInGameKickUser((ulong)m_players[i].usn);
								}	
							}
						}
					}
				}
			}			

			yield return delay;
		}

		yield return null;
	}

	/// <summary>
	/// True when no player is both present and alive, which includes an empty list.
	/// </summary>
	public bool IsPlayerAllDead()
	{
		if(-1 != m_players.FindIndex(
			x => {
				return !x.isLeave && !x.isDie;		// 전체가 다 죽은경우
			}
		))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Sorts by damage from highest to lowest and gives 1-based ranks. List.Sort is not stable, so
	/// players with equal damage may swap order.
	/// </summary>
	public void RefreshPlayerRank()
	{
		m_players.Sort(
			(a, b) => {
				if (a.damage > b.damage) return -1;
				if (a.damage < b.damage) return 1;
				return 0;	
			}
		);
		
		for(int i=0; i<m_players.Count; ++i)
		{
			if(null != m_players[i])
			{
				m_players[i].rank = i+1;		// 1 부터 시작
			}
		}
	}

	/// <summary>
	/// Sets the boss HP to an absolute value and triggers death when it reaches 0 or below.
	/// </summary>
	public void SetBossHP(long hp)
	{
		if(null != m_bossAI)
		{
			m_bossAI.UpdateHP(hp);
			Debug.Log("SetBossHP BossHp : " + m_bossAI.status.hp + " hp : " + hp + " [StatusHp]= " + m_bossAI.status.hp);
			if(0 >= m_bossAI.status.hp)
			{
				m_bossAI.GotoDie(false, false);
			}
		}
	}

	public long GetBossHP()
	{
		if(null != m_bossAI)
		{
			return m_bossAI.status.hp;
		}

		return -1;
	}

	/// <summary>
	/// Rounds down, so 333/1000 HP gives 33. Returns -1 without a boss.
	/// </summary>
	public int GetBossHPRate()
	{
		if(null != m_bossAI)
		{
			if (m_bossAI.IsDead()) return 0;

			int hpRate = Mathf.FloorToInt((float)m_bossAI.status.hp / (float)m_bossAI.status.maxhp * 100f);
			return hpRate;
		}

		return -1;
	}

	/// <summary>
	/// Damage percent, with HP rounded up: 333/1000 gives 100-34 = 66. A dead boss gives 100, and
	/// no boss gives 0.
	/// </summary>
	public int GetBossHPHitRate()
	{
		if(null != m_bossAI)
		{
			if (m_bossAI.IsDead()) return 100;

			int hpRate = Mathf.CeilToInt((float)m_bossAI.status.hp / (float)m_bossAI.status.maxhp * 100f);
			return (100 - hpRate);
		}

		return 0;
	}

	public bool IsBossDead()
	{
		if(null != m_bossAI && m_bossAI.IsDead())
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Subtracts damage from current HP, so the boss dies once the total passes its HP.
	/// </summary>
	public void AddDamageByBoss(int damage)
	{
		if(null != m_bossAI)
		{
			Debug.Log("AddDamageByBoss BossHp : " + m_bossAI.status.hp + " Damage : " + damage + " [TotalHp] = " + (m_bossAI.status.hp - damage) ); 
			m_bossAI.UpdateHP(m_bossAI.status.hp-damage);
			if(0 >= m_bossAI.status.hp)
			{
				m_bossAI.GotoDie(false, false);
			} 
		}
	}

	/// <summary>
	/// Acts only when the raid is over. The phase is 1 except in AWRaid mode, where LevelManager
	/// supplies it.
	/// </summary>
	public void SendRequestRaidEnd()
	{
		if(IsPlayerAllDead() || IsBossDead())
		{
			int phaseNo = 1;
			if(SharedData.GetGameMode(-1) == GameMode.AWRaid)
			{
				phaseNo = LevelManager.instance.GetPhaseNo();
			}
			int stageIndex = SharedData.stageIndex;
		
			Monster.TManager<BossRaidClient>.Instance.RequestInGameRaidEnd(Mathf.Max(0, GetBossHPHitRate()), phaseNo, stageIndex);
		}	
	}

	/// <summary>
	/// Gives 0 with no boss or while the boss is untouched at full HP. A dead boss counts as 100
	/// percent.
	/// </summary>
	public int GetRewardBoxStepIdx()
	{
		if(null != m_bossAI && m_bossAI.status != null && m_bossAI.status.hp != m_bossAI.status.maxhp)
		{
			if (m_bossAI.IsDead()) 
				return GetRewardBoxStepIdx(100);

			int hpHitRate = GetBossHPHitRate();
			return GetRewardBoxStepIdx(hpHitRate);
		}

		return 0;
	}

	/// <summary>
	/// In AWRaid, phase 1 gives 2, phase 2 gives 4 at 100 percent and 3 otherwise, and any other
	/// phase gives 0. Other modes use thresholds: 80 gives 3, 60 gives 2, 30 gives 1 and 10 gives
	/// 0.
	/// </summary>
	public int GetRewardBoxStepIdx(int hpHitRate)
	{
		if(SharedData.GetGameMode(-1) == GameMode.AWRaid)
		{
			int phaseNo = LevelManager.instance.GetPhaseNo();
			if(phaseNo == 1)
			{
				return 2;
			}
			else if(phaseNo == 2)
			{
				if(hpHitRate == 100)
				{
					return 4;
				}
				else
				{
					return 3;
				}
			}
		}
		else
		{
			if(hpHitRate == 100)	     
			{
				return 4;
			}
			else if(75 <= hpHitRate)	// 75 ~ 99 %
			{
				return 3;
			}
			else if(50 <= hpHitRate)	// 50 ~ 74 %
			{
				return 2;
			}
			else if(25 <= hpHitRate)	// 25 ~ 49 %
			{
				return 1;
			}
		}

		return 0;
	}
}
