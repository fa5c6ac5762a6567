/*
 * Drives the end-of-level result screen. Awake stores the single instance, instantiates the result
 * panel prefab chosen by the current game mode, and restarts to a hidden state. Enabling the
 * object disables the score component and HUD touches, then starts WaitRoutine. WaitRoutine stops
 * the music, plays the clear or fail camera animation when the panel asks for it, and shows the
 * panel either directly or after the clear effect, which ends through OnStartEffectEnd.
 * OnUpdateUIEnd and RestartPanel reset everything to hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NewResult;


[AddComponentMenu("Script/UI/newLobby/LevelResult/LevelResultUI")]
public class LevelResultUI : MonoBehaviour, ILevelResultListener
{
	/// <summary>
	/// Member names double as prefab names: CreateResultPanel loads
	/// 'ui/levelResult/&lt;name&gt;.prefab', so renaming a member changes which prefab is loaded.
	/// </summary>
	private enum LEVEL_RESULT_TYPE
	{
		DungeonResultPanel = 0,
		GuildRaidResultPanel = 2,
		RaidResultPanel = 3,
		PVPResultPanel = 5,
		PVPGuildResultPanel = 6,
		PVPGuildFortressResultPanel = 7,
		PVPFriendResultPanel = 8,
		ArenaResultPanel = 9,
		UndertempleResultPanel = 11,
		CrackResultPanel = 12,
		GuildOccupyResultPanel = 14,
		RaidResultPanel2 = 15,
		EventDescentResultPanel = 16,
		OrdealIslandResultPanel = 17,
	}

	private static	LevelResultUI	instance	= null;

	public	GameObject				m_root				= null;
	public	LevelClearEffect		m_levelClearEffect	= null;
	public	UICamera				_HUDCamera			= null;

	private	ResultPanel				m_resultPanel		= null;


	/// <summary>
	/// Recomputed from SharedData on every read. PvP modes that are not listed fall back to
	/// PVPResultPanel, and game modes that are not listed fall back to DungeonResultPanel.
	/// </summary>
	private LEVEL_RESULT_TYPE m_nowResultType
	{
		get
		{
			GameMode gameMode = SharedData.GetGameMode();
			switch (gameMode)
			{
				case GameMode.PvP:
				{
					switch (SharedData.pvpMode)
					{
						case PVP_Mode.Guild:
						{
							return LEVEL_RESULT_TYPE.PVPGuildResultPanel;
						}
						case PVP_Mode.GrandArena:
						{
							return LEVEL_RESULT_TYPE.ArenaResultPanel;
						}
						case PVP_Mode.Friend:
						case PVP_Mode.Guild_Friend:
						{
							return LEVEL_RESULT_TYPE.PVPFriendResultPanel;
						}

						case PVP_Mode.Guild_3vs1:
						{
							return LEVEL_RESULT_TYPE.PVPGuildFortressResultPanel;
						}

						case PVP_Mode.Guild_Occupation:
						{
							return LEVEL_RESULT_TYPE.GuildOccupyResultPanel;
						}
					}

					return LEVEL_RESULT_TYPE.PVPResultPanel;
				}

				case GameMode.UnderTemple:
					return LEVEL_RESULT_TYPE.UndertempleResultPanel;

				case GameMode.EventDescent:
					return LEVEL_RESULT_TYPE.EventDescentResultPanel;

				case GameMode.Crack:
				case GameMode.GoldCrack:
				case GameMode.LiPin:
				case GameMode.CHANCELAND:
					return LEVEL_RESULT_TYPE.CrackResultPanel;

				case GameMode.BossRaid:
				case GameMode.AWRaid:
					return LEVEL_RESULT_TYPE.RaidResultPanel2;

				case GameMode.GUILD_RAID:
					return LEVEL_RESULT_TYPE.GuildRaidResultPanel;
				case GameMode.Ordeal:
					return LEVEL_RESULT_TYPE.OrdealIslandResultPanel;
				default:
					return LEVEL_RESULT_TYPE.DungeonResultPanel;
			}
		}
	}

	/// <summary>
	/// Uses the instance stored in Awake.
	/// </summary>
	public static void RestartPanel()
	{
		instance.Restart();
	}

	/// <summary>
	/// Resets the panel and the effect and hides the root. The camera is restored only when this
	/// panel uses the clear camera move.
	/// </summary>
	public virtual void Restart()
	{
		if(m_resultPanel != null)
		{
			m_resultPanel.Restart();
		}

		if(m_levelClearEffect != null)
		{
			m_levelClearEffect.Restart();
		}

		m_root.SetActive(false);

		if (m_resultPanel != null && m_resultPanel.m_isClearCameraMove && PlayerTargetCamera.instance != null)
		{
			PlayerTargetCamera.instance.ResetClearCameraMove();
		}
	}

	private void Awake()
	{
		instance = this;
		CreateResultPanel();
		Restart();
	}

	private void Destroy()
	{
		instance = null;
		NGUITools.Destroy(m_resultPanel);
		m_resultPanel = null;
	}

	private void OnEnable()
	{
		if (LevelScoreData.instance != null)
		{
			LevelScoreData.instance.enabled = false;
		}

		if (_HUDCamera != null)
		{
			_HUDCamera.EnableCollision(false);
		}

		TutorialUI.HideDesc();

		StartCoroutine("WaitRoutine");
	}

	/// <summary>
	/// Any existing panel is destroyed first. The new panel is parented to this object at zero
	/// position and unit scale; a missing prefab is only logged.
	/// </summary>
	private void CreateResultPanel()
	{
		if (m_resultPanel != null)
		{
			NGUITools.Destroy(m_resultPanel);
		}

		string panelPrefabName = m_nowResultType.ToString();
		GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/levelResult/" + panelPrefabName + ".prefab");

		if (prefab != null)
		{
			GameObject resultPanelGo = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
			m_resultPanel = resultPanelGo.GetComponent<ResultPanel>();
			m_resultPanel.transform.parent = transform;
			m_resultPanel.transform.localPosition = Vector3.zero;
			m_resultPanel.transform.localScale = Vector3.one;
		}
		else
		{
			Debug.LogError("prefab has null");
		}
	}
	

	/// <summary>
	/// With the clear camera move, a clear waits 2 seconds on the clear animation, and a failure
	/// does so only in Chaos or CHANCELAND. Without it, only the listed PvP modes wait 2 seconds.
	/// </summary>
	private IEnumerator WaitRoutine()
	{
		GameMode gameMode = SharedData.GetGameMode();

		// 진동 삽입
		VibrationManager.Vibrate();

		AudioManager.StopBGM();

		if (m_resultPanel != null)
		{
			m_resultPanel.PlayEndSound();
		}

		if (LevelManager.instance != null && m_resultPanel != null && m_resultPanel.m_isViewLevelUI == false)
		{
			Debug.Log("ShowLevelUI(false)");
			LevelManager.instance.ShowLevelUI (false);
		}

		// 결과 연출 재생여부
		if (m_resultPanel != null && m_resultPanel.m_isClearCameraMove == true)
		{
			if (LevelScoreData.instance.isCleared == true)
			{
				LevelManager.instance.ShowClearAnimation();
				yield return new WaitForSeconds(2f);
			}
			else
			{
				if (gameMode == GameMode.Chaos || gameMode == GameMode.CHANCELAND)
				{
					LevelManager.instance.ShowFailAnimation();
					yield return new WaitForSeconds(2f);
				}
			}
		}
		else
		{
			if (gameMode == GameMode.PvP)
			{
				if (SharedData.pvpMode == PVP_Mode.GlobalPVPGuild || SharedData.pvpMode == PVP_Mode.Guild_Occupation || SharedData.pvpMode == PVP_Mode.SliverStar)
				{
					yield return new WaitForSeconds(2f);
				}
			}
		}

		// Normal time is restored before the panel appears.
		Time.timeScale = 1.0f;

		// The panel is recreated here if it has gone missing.
		if (m_resultPanel == null)
		{
			Debug.LogError("m_resultPanel has null.");
			CreateResultPanel();
		}

		if(m_resultPanel != null)
		{
			Debug.Log("m_resultPanel is not null, m_resultPanel.m_isPlayStartEffect : " + m_resultPanel.m_isPlayStartEffect);

			// A panel with a start effect is shown later, from OnStartEffectEnd; any other panel
			// is shown at once.
			if (m_resultPanel.m_isPlayStartEffect == true)
			{
				m_levelClearEffect.Play(this);
			}
			else
			{
				ShowResultPanel();
			}
		}
		else
		{
			Debug.LogError("m_resultPanel has null.");
		}

		if (SharedData.isGuildOccupy == false)
		{
			ChatUI.ShowList(false);
		}

		// In guild occupation with a reserved game over, a notice leads to GotoBattleFieldLobby.
		if (SharedData.isGuildOccupy && SharedData.reserveGameOver)
		{
			PopupUI.instance.ShowOk(Localization.Localize("GUILD_OCCUPY_45"), gameObject, "GotoBattleFieldLobby");
		}
	}

	private void ShowResultPanel()
	{
		Debug.Log("Show Result Panel");
		m_resultPanel.Show();
	}

	/// <summary>
	/// Called when the start effect finishes; it recreates the panel if needed and then shows it.
	/// </summary>
	public void OnStartEffectEnd()
	{
		if (m_resultPanel == null)
		{
			Debug.LogError("m_resultPanel has null.");
			CreateResultPanel();
		}

		if (m_resultPanel != null)
		{
			ShowResultPanel();
		}
		else
		{
			Debug.LogError("m_resultPanel has null.");
		}
	}

	/// <summary>
	/// Called when the panel has finished; it hides everything for the next use.
	/// </summary>
	public void OnUpdateUIEnd()
	{
		Restart();
	}
	
	private void OnStepEnd(TutorialData data)
	{
	}
}
