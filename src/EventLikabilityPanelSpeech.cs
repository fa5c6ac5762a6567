/*
 * Runs the character's speech as a three-state machine. NORMAL shows random idle lines, QUESTION
 * shows the daily question with answer buttons, and ANSWER shows the reaction to the chosen
 * answer. UpdateUI moves from NORMAL to QUESTION when the status has a positive speech_id, today's
 * count is under the limit, and question data exists. An answer click sends that answer's value
 * through RequestAnswer and switches to ANSWER. Next clicks return to NORMAL and rerun UpdateUI,
 * which checks again for a pending question. Disabling the panel resets to NORMAL.
 */
using UnityEngine;
using System.Text;

public class EventLikabilityPanelSpeech : EventLikabilityPanel {

	enum SPEECH_STATE
	{
		NORMAL,
		QUESTION,
		ANSWER,
	}

	public UILabel m_labelSpeech;
	public GameObject m_objectQuestion;
	public UILabel m_labelQuestionNumber;
	public UIButton[] m_buttonAnswers;
	public UILabel[] m_labelAnswers;
	public GameObject m_objectAnswerReaction;
	public UILabel m_labelAnswerLikability;

	public GameObject m_objectNormal;

	/// <summary>
	/// -1 means no question. The checks use 0 &lt; m_currentQuestion, so a valid id must be
	/// positive.
	/// </summary>
	int m_currentQuestion = -1;
	/// <summary>
	/// One-based position among today's questions, shown as "(n/max)".
	/// </summary>
	int m_currentQuestionNumber;
	int m_currentQuestionMax;
	/// <summary>
	/// -1 until an answer is picked. The ANSWER view requires it to be 0 or more.
	/// </summary>
	int m_currentAnswerIdx = -1;

	/// <summary>
	/// Id of the last idle line shown. Starting at -1 lets the first random pick through.
	/// </summary>
	int m_currentNormalSpeech = -1;

	SPEECH_STATE m_state;

	void OnDisable()
	{
		// Drops any open question or reaction. The next UpdateUI works out the state again from
		// the status.
		m_state = SPEECH_STATE.NORMAL;
	}

	public override void UpdateUI ()
	{
		base.UpdateUI ();

		if( NGUITools.GetActive( gameObject ) )
		{
			// Only in NORMAL is the status read. A question or answer already open stays open
			// across UpdateUI calls until a next button resets it.
			if( m_state == SPEECH_STATE.NORMAL && null != EventLikabilityMain.instance && 0 < EventLikabilityMain.instance.status.speech_id && EventLikabilityMain.instance.status.speech_today_limit > EventLikabilityMain.instance.status.speech_today_cnt )
			{

				int currentLikabilityLevel = EventLikabilityMain.instance.GetCurrentLikabilityLevel();
				// Level and speech id are combined into one key. For example, level 3 and
				// speech_id 12 give 3012. The two parts stay distinct only while speech_id is
				// below 1000.
				int question_id = currentLikabilityLevel * 1000 + EventLikabilityMain.instance.status.speech_id;
				EventLikabilityQuestionData data = EventLikabilityDataManager.instance.GetQuestionDatas( question_id );
				if( null != data )
				{
					m_currentQuestion = question_id;
					// For example, speech_today_cnt 2 and limit 5 display "(3/5)".
					m_currentQuestionNumber = EventLikabilityMain.instance.status.speech_today_cnt+1;
					m_currentQuestionMax = EventLikabilityMain.instance.status.speech_today_limit;
					m_currentAnswerIdx = -1;

					m_state = SPEECH_STATE.QUESTION;
				}
			}

			if( m_state == SPEECH_STATE.QUESTION && 0 < m_currentQuestion )
			{
				UpdateUIQuestion();
			}
			else if( m_state == SPEECH_STATE.ANSWER && 0 < m_currentQuestion && 0 <= m_currentAnswerIdx )
			{
				UpdateUIAnswerReaction();
			}
			else
			{
				// The fallback also clears any state whose question or answer index is invalid, so
				// the view never shows a stale question.
				m_state = SPEECH_STATE.NORMAL;
				m_currentQuestion = -1;
				m_currentQuestionNumber = 0;
				m_currentAnswerIdx = -1;
				UpdateUINormal();
			}
		}
	}

	void UpdateUIQuestion()
	{
		if( 0 < m_currentQuestion && m_state == SPEECH_STATE.QUESTION )
		{
			if( null != m_objectQuestion )
			{
				m_objectQuestion.SetActive( true );
			}
			if( null != m_objectAnswerReaction )
			{
				m_objectAnswerReaction.SetActive( false );
			}
			if( null != m_objectNormal )
			{
				m_objectNormal.SetActive( false );
			}

			EventLikabilityQuestionData data = EventLikabilityDataManager.instance.GetQuestionDatas( m_currentQuestion );
			if( null != data )
			{
				SetSpeech( data.text );

				if( null != EventLikabilityMain.instance )
				{
					// Only the face is changed. The question text goes to the speech label
					// instead.
					EventLikabilityMain.instance.SetCharacterCutReaction( string.Empty, data.face );
				}

				if( null != m_labelQuestionNumber )
				{
					StringBuilder sb = new StringBuilder( 32 );
					sb.AppendFormat( "({0}/{1})", m_currentQuestionNumber, m_currentQuestionMax );
					m_labelQuestionNumber.text = sb.ToString();
				}

				if( null != data.answers && null != m_buttonAnswers && null != m_labelAnswers )
				{
					// Only buttons that have an answer are turned on. Buttons past
					// data.answers.Length keep their current state.
					for( int i=0; i<data.answers.Length; ++i )
					{
						if( m_buttonAnswers.Length > i && null != m_buttonAnswers[i] )
						{
							m_buttonAnswers[i].gameObject.SetActive( true );
						}
						if( m_labelAnswers.Length > i && null != m_labelAnswers[i] )
						{
							m_labelAnswers[i].text = data.answers[i].answer;
						}
					}
				}
			}
		}
	}

	void UpdateUIAnswerReaction()
	{
		if( 0 < m_currentQuestion && 0 <= m_currentAnswerIdx && m_state == SPEECH_STATE.ANSWER )
		{
			EventLikabilityQuestionData data = EventLikabilityDataManager.instance.GetQuestionDatas( m_currentQuestion );
			if( null != data )
			{
				if( null != m_objectQuestion )
				{
					m_objectQuestion.SetActive( true );
				}
				if( null != m_objectAnswerReaction )
				{
					m_objectAnswerReaction.SetActive( true );
				}
				if( null != m_objectNormal )
				{
					m_objectNormal.SetActive( false );
				}

				StringBuilder sb = new StringBuilder( 32 );

				if( null != m_labelQuestionNumber )
				{
					sb.Remove( 0, sb.Length );
					sb.AppendFormat( "({0}/{1})", m_currentQuestionNumber, m_currentQuestionMax );
					m_labelQuestionNumber.text = sb.ToString();
				}
				
				// Every answer button is hidden so no second answer can be chosen on the reaction
				// view.
				for( int i=0; i<m_buttonAnswers.Length; ++i )
				{
					if( null != m_buttonAnswers[i] )
					{
						m_buttonAnswers[i].gameObject.SetActive( false );
					}
				}

				if( null != data.answers && data.answers.Length > m_currentAnswerIdx )
				{
					SetSpeech( data.answers[m_currentAnswerIdx].text );

					if( null != EventLikabilityMain.instance )
					{
						// The face comes from the chosen answer, so each answer can get its own
						// expression.
						EventLikabilityMain.instance.SetCharacterCutReaction( string.Empty, data.answers[m_currentAnswerIdx].face, false, true );
					}

					if( null != m_labelAnswerLikability )
					{
						sb.Remove( 0, sb.Length );

						// Below the CommonData cap, the gain is shown. For example, an answer
						// value of 5 reads "( <likability> + 5 )". At or above the cap, the max
						// text replaces it.
						if( CommonData.EventLikabilityRewardMax > EventLikabilityMain.instance.status.likability_value )
						{
							sb.AppendFormat( "( {0} + {1} )", Localization.Localize("EVENT_LIKABILITY"), data.answers[m_currentAnswerIdx].value );
						}
						else
						{
							sb.Append( Localization.Localize("EVENT_LIKABILITY_MAX") );
						}
						m_labelAnswerLikability.text = sb.ToString();
					}
				}
			}
			else
			{
				Debug.LogError( string.Format( "EventLikabilityDataManager.instance.GetQuestionDatas( {0} ) is null", m_currentQuestion ) );
			}
		}
	}

	void UpdateUINormal()
	{
		if( null != EventLikabilityMain.instance )
		{
			if( null != m_objectQuestion )
			{
				m_objectQuestion.SetActive( false );
			}
			if( null != m_objectAnswerReaction )
			{
				m_objectAnswerReaction.SetActive( false );
			}
			if( null != m_objectNormal )
			{
				m_objectNormal.SetActive( true );
			}

			int currentLikabilityLevel = EventLikabilityMain.instance.GetCurrentLikabilityLevel();

			EventLikabilitySpeechData data = EventLikabilityDataManager.instance.GetRandomSpeechData( EventLikabilityDataManager.SPEECH_TYPE.NORMAL, currentLikabilityLevel );
			// Re-rolls a limited number of times until the id differs from the last shown line, so
			// the same normal speech is usually not repeated twice in a row.
			int rerollCount = 0;
			// Checks the pick and re-draws at most ten times. If the pick still matches the last
			// line, it is shown anyway. A null result leaves the loop and reaches the error log.
			while( null != data && rerollCount++ < 10 )
			{
				if( m_currentNormalSpeech != data.id )
				{
					break;
				}
				data = EventLikabilityDataManager.instance.GetRandomSpeechData( EventLikabilityDataManager.SPEECH_TYPE.NORMAL, currentLikabilityLevel );
			}

			if( null != data )
			{
				m_currentNormalSpeech = data.id;

				SetSpeech( data.text );
				
				EventLikabilityMain.instance.SetCharacterCutReaction( string.Empty, data.face );
			}
			else
			{
				Debug.LogError( string.Format( "EventLikabilityDataManager.instance.GetRandomSpeechData( EventLikabilityDataManager.SPEECH_TYPE.NORMAL, {0} ) is null", currentLikabilityLevel ) );
			}
		}
	}

	void SetSpeech( string text )
	{
		if( null != m_labelSpeech )
		{
			// Text is passed through CommonUtil.SetTutorialDescText before being shown.
			m_labelSpeech.text = CommonUtil.SetTutorialDescText( text );
		}
	}

	[NGUIEventHandler]
	void OnClickAnswer1()
	{
		if( m_state == SPEECH_STATE.QUESTION )
		{
			// Answer buttons map to indexes 0 and 1, so only the first two answers can be chosen.
			RequestAnswer( 0 );
		}
	}

	[NGUIEventHandler]
	void OnClickAnswer2()
	{
		if( m_state == SPEECH_STATE.QUESTION )
		{
			RequestAnswer( 1 );
		}
	}

	void RequestAnswer( int answerIdx )
	{
		// The state changes to ANSWER before the request, so further clicks fail this check and
		// the answer is sent once. The reaction view appears only on the next UpdateUI call.
		if( 0 < m_currentQuestion && 0 <= answerIdx && m_state == SPEECH_STATE.QUESTION )
		{
			EventLikabilityQuestionData data = EventLikabilityDataManager.instance.GetQuestionDatas( m_currentQuestion );
			if( null != data && null != data.answers && data.answers.Length > answerIdx )
			{
				m_state = SPEECH_STATE.ANSWER;
				m_currentAnswerIdx = answerIdx;
				// The same value is shown later in the reaction label.
				int value = data.answers[answerIdx].value;
				if( null != EventLikabilityMain.instance )
				{
					EventLikabilityMain.instance.RequestAnswer( value );
				}
			}
		}
	}

	[NGUIEventHandler]
	void OnClickNextQuestion()
	{
		// Returning to NORMAL lets UpdateUI pick up the next question if the status has one, and
		// otherwise show an idle line.
		m_state = SPEECH_STATE.NORMAL;
		UpdateUI();
	}

	[NGUIEventHandler]
	void OnClickNextNormal()
	{
		m_state = SPEECH_STATE.NORMAL;
		UpdateUI();
	}
}
