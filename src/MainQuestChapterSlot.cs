/*
 * Shows one main-quest chapter in the lobby: its image, chapter label, name, cleared-mission
 * count, lock marker, movie button and a "new" badge, and it can play a one-off opening effect.
 * SetData stores the chapter and only raises a dirty flag. Update turns that flag into a single
 * UpdateUI call, and OnEnable raises it again so a slot that is shown again is redrawn. The lock
 * comes from the reward flag of the previous chapter's last mission in MissionManager. The badge
 * comes from the player's last main-quest chapter and mission in FriendManager. When this chapter
 * is the one being opened, UpdateUI starts IOpenRoutine, which plays the effect and background
 * fade and then refreshes the slot.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/MainQuest/MainQuestChapterSlot")]
public class MainQuestChapterSlot : MonoBehaviour
{
	public UIWidget m_widgetRoot	= null;

	public BundleTexture	m_texture		= null;
	public UILabel			m_labelChepter	= null;
	public UILabel			m_labelName		= null;
	public UILabel			m_labelCount	= null;
	public UIButton			m_buttonMovie	= null;
	public UISprite			m_spriteNewIcon	= null;
	public GameObject		m_objectLock	= null;
	public UISprite			m_spriteEffectBG		= null;
	public CustomEffectComponent m_openEffect		= null;
	
	/// <summary>
	/// Fetched lazily from the effect background's own object the first time the open routine runs,
	/// then reused.
	/// </summary>
	private TweenAlpha		m_tweenEffectBG	= null;

	private MainQuestChapterData	m_data		= null;
	private bool					m_isLock	= false;
	/// <summary>
	/// Set in SetData and consumed by UpdateUI, which clears it before starting the routine so the
	/// routine's closing UpdateUI draws the normal state instead of starting itself again.
	/// </summary>
	private bool					m_isOpenning	= false;
	private bool					m_needUpdateUI	= false;
	/// <summary>
	/// Height of the root widget captured in Awake, before SetData stretches it; IOpenRoutine
	/// divides the current height by this to scale the effect, and 100 is used when there is no
	/// root widget.
	/// </summary>
	private	int						m_originHeight	= 100;
	
	public MainQuestChapterData data
	{
		get { return m_data; }
	}

	public void SetData(MainQuestChapterData data_)
	{
		m_data = data_;

		if (m_data != null)
		{
			// Only reassigned for non-null data, so a null chapter keeps whatever opening state
			// the slot had before.
			m_isOpenning = (MainQuestMain.instance && MainQuestMain.instance.openChapterId == m_data.id) ? true : false;
		}
		
		// The redraw is deferred to Update, so several SetData calls in one frame cost one
		// UpdateUI.
		m_needUpdateUI = true;

		if (null != m_widgetRoot)
		{
			UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
			if (null != panel)
			{
				// The root widget is stretched to the enclosing panel's height; with an origin
				// height of 100 and a panel height of 150 the open effect is later scaled by 1.5.
				m_widgetRoot.height = (int)panel.height;
			}
		}
	}
	
	void Awake()
	{
		if (null != m_widgetRoot)
		{
			m_originHeight = m_widgetRoot.height;
		}
	}

	void OnEnable()
	{
		m_needUpdateUI = true;
	}
	
	void OnDisable()
	{
		if (null != m_openEffect)
		{
			// The effect is torn down and hidden so a re-enabled slot does not show a leftover
			// effect.
			m_openEffect.Destroy();
			m_openEffect.gameObject.SetActive(false);
		}
	}

	void Update()
	{
		if (m_needUpdateUI)
		{
			m_needUpdateUI = false;
			UpdateUI();
		}
	}
	
	public void UpdateUI()
	{
		if (m_data != null)
		{
			System.Text.StringBuilder strBuilder = new System.Text.StringBuilder(64);

			// Texture
			if (null != m_texture)
			{
				// One builder is reused for every string, so it is emptied before each format.
				strBuilder.Remove(0, strBuilder.Length);
				strBuilder.AppendFormat("ui/mainQuest/{0}.png", m_data.img_name);
				m_texture.LoadTexture(strBuilder.ToString(), string.Empty);
			}

			// Chapter Name
			if (null != m_labelChepter)
			{
				strBuilder.Remove(0, strBuilder.Length);
				strBuilder.AppendFormat(Localization.Localize("MAIN_QUEST9"), m_data.id);
				m_labelChepter.text = strBuilder.ToString();
			}

			if (null != m_labelName)
			{
				m_labelName.text = m_data.name;
			}

			// Check Lock..
			m_isLock = false;
			// The chapter being opened counts as locked, which zeroes the count and hides the
			// movie button and badge while the effect plays; the lock marker stays hidden for this
			// case.
			if (m_isOpenning)
			{
				m_isLock = true;
			}
			else if (0 < m_data.prev_chapter_id)
			{
				// A chapter with a predecessor stays locked until the reward of that chapter's
				// last mission has been taken; a missing chapter or missing mission data leaves it
				// unlocked.
				MainQuestChapterData beforeChapterData = MainQuestDataManager.instance.GetChapterData(m_data.prev_chapter_id);
				if (beforeChapterData != null)
				{
					// 플레이어가 늦게 접속하는 경우 일정 시간에 보상 받기 전 미션에서 마지막 챕터의 미션이 클리어 되었을 수 있음
					int lastMissionId = beforeChapterData.GetLastMissionId();
					MissionData data = MissionManager.GetMissionData(lastMissionId);
					if (data != null)
					{
						if (data.reward_yn == false)
						{
							m_isLock = true;
						}
					}
				}
			}

			// Count
			int clearCount = 0;
			// Locked chapters report zero clears: with 5 missions of which 3 are rewarded the
			// label reads "(3/5)", and the same chapter when locked reads "(0/5)".
			if (m_isLock == false)
			{
				for (int i=0; i<m_data.missions.Count; ++i)
				{
					if (m_data.missions[i] != null)
					{
						MissionData missionData = MissionManager.GetMissionData(m_data.missions[i].id);
						if (missionData != null && missionData.reward_yn == true)
						{
							++clearCount;
						}
					}
				}
			}
			
			if (m_labelCount != null)
			{
				strBuilder.Remove(0, strBuilder.Length);
				strBuilder.AppendFormat("({0}/{1})", clearCount, m_data.missions.Count);
				m_labelCount.text = strBuilder.ToString();
			}
			
			// Lock.
			if(m_objectLock != null)
			{	
				m_objectLock.SetActive((m_isLock && m_isOpenning == false));
			}
			
			// Movie
			if (m_buttonMovie != null)
			{
				m_buttonMovie.gameObject.SetActive((0 < m_data.movie_name.Count && m_isLock == false && m_isOpenning == false) ? true : false);
			}

			// NewIcon
			if (m_spriteNewIcon != null)
			{
				m_spriteNewIcon.gameObject.SetActive(false);
				
				// The badge shows in two cases. The first is when this is the player's last
				// chapter and that mission is either accomplished but unrewarded, or rewarded, not
				// the chapter's final mission, and followed by an available mission. The second is
				// when the player's last chapter is this chapter's predecessor and its final
				// mission has been rewarded.
				if (m_isLock == false && null != FriendManager.instance.myData.last_main_quest_chapter)
				{
					int lastMissionId = FriendManager.instance.myData.last_main_quest_chapter.GetLastMissionId();

					if (FriendManager.instance.myData.last_main_quest_chapter.id == m_data.id)
					{
						MissionData data = MissionManager.GetMissionData(FriendManager.instance.myData.last_main_quest_mission);
						if (data != null)
						{
							// UI상 보상 받을 수 있는데 서버에 보상 받았다는 값이 아직 안 돌아온 것일 수도 있으니,
							// accomplish_yn만 체크
							if (data.accomplish_yn == true && data.reward_yn == false)
							{
								m_spriteNewIcon.gameObject.SetActive(true);
							}
							else if (data.reward_yn == true)
							{
								if (data.id != lastMissionId && 0 < MainQuestDataManager.instance.GetAbleNextMissionId(data.id))
								{
									m_spriteNewIcon.gameObject.SetActive(true);
								}
							}
						}
					}
					else if (FriendManager.instance.myData.last_main_quest_chapter.id == m_data.prev_chapter_id)
					{
						// 플레이어가 늦게 접속하는 경우 일정 시간에 보상 받기 전 미션에서 마지막 챕터의 미션이 클리어 되었을 수 있음
						MissionData lastMissionData = MissionManager.GetMissionData(lastMissionId);
						if (lastMissionData != null && lastMissionData.reward_yn == true)
						{
							m_spriteNewIcon.gameObject.SetActive(true);
						}
					}
				}
			}

			if (m_isOpenning)
			{
				// Cleared first so the UpdateUI at the end of the routine does not restart it;
				// stopping by name first lets a running routine be restarted from the beginning.
				m_isOpenning = false;
				StopCoroutine("IOpenRoutine");
				StartCoroutine("IOpenRoutine");
			}
		}
	}

	System.Collections.IEnumerator IOpenRoutine()
	{
		if (null != m_openEffect)
		{
			// Scales the effect by how far SetData stretched the root widget from its Awake
			// height.
			float ratio = (float)m_widgetRoot.height / (float)m_originHeight;
			m_openEffect.transform.SetLocalScaleXY(ratio, ratio);
			m_openEffect.gameObject.SetActive(true);
			m_openEffect.Play();
		}
		
		if (null != m_spriteEffectBG)
		{
			m_spriteEffectBG.gameObject.SetActive(true);

			if (null == m_tweenEffectBG)
			{
				m_tweenEffectBG = m_spriteEffectBG.gameObject.GetComponent<TweenAlpha>();
			}
			// The sprite is put back at the tween's start alpha before replaying, so no frame
			// shows the alpha from the last run.
			m_spriteEffectBG.alpha = m_tweenEffectBG.from;
			m_tweenEffectBG.ResetToBeginning();
			m_tweenEffectBG.Play(true);
		}
		
		// After 1.2 seconds the background is hidden and the slot redrawn with the opening flag
		// already cleared, so the real lock state, count and movie button appear.
		yield return new WaitForSeconds(1.2f);
		
		if (null != m_spriteEffectBG)
		{
			m_spriteEffectBG.gameObject.SetActive(false);
		}
		
		UpdateUI();
	}
	
	[NGUIEventHandler]
	void OnClickSlot()
	{
		// Locked slots ignore clicks, and that includes the opening state until the routine's
		// redraw.
		if (m_data != null && null != MainQuestMain.instance && m_isLock == false)
		{
			MainQuestMain.instance.SelectChapter(m_data.id);
		}
	}
	
	[NGUIEventHandler]
	void OnClickMovie()
	{
		if (m_data != null && 0 < m_data.movie_name.Count)
		{
			System.Text.StringBuilder strBuilder = new System.Text.StringBuilder(64);
			// Only the first listed movie is played, from the movie folder as an mp4 file.
			strBuilder.AppendFormat("movie/{0}.mp4", m_data.movie_name[0]);
			PlayMovie.Play(strBuilder.ToString());	
		}
	}
}
