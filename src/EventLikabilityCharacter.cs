/*
 * Shows the event character's reaction through SetReaction: a speech bubble with text, a facial
 * expression on the character cut, and a heart effect with a sound. Disabling resets the bubble
 * and face and destroys the effect.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/Event/EventLikabilityCharacter")]
public class EventLikabilityCharacter : MonoBehaviour
{
	public UICharacterCutFacial m_characterCut;
	public CustomEffectComponent m_effect;
	public GameObject m_objectBubble;
	public UILabel m_labelBubble;

	//----------------------------------------------------------------
	void Awake()
	{
		if (null == m_characterCut)
			m_characterCut = gameObject.GetComponentInChildren<UICharacterCutFacial>();
	}

	//----------------------------------------------------------------
	void OnEnable()
	{
		if (null != m_labelBubble)
			CommonUtil.SetLocalPositionX(m_labelBubble.gameObject, -m_labelBubble.width);
	}

	//----------------------------------------------------------------
    void OnDisable()
	{
		// Empty text hides the bubble and facial 0 resets the face.
		SetReaction(string.Empty, 0, false, false);

		if (null != m_effect)
			m_effect.Destroy();
	}

	//----------------------------------------------------------------
	public void SetReaction(string text = "", int facial = 0, bool isMouth = false, bool effect = false)
	{
		if (null != m_objectBubble && null != m_labelBubble)
		{
			m_objectBubble.gameObject.SetActive(false);
			// The bubble is always hidden first and shown again only for non-empty text, with the
			// label moved left by its own width.
			if (false == string.IsNullOrEmpty(text))
			{
				m_labelBubble.text = CommonUtil.SetTutorialDescText(text);
				m_objectBubble.gameObject.SetActive(true);
				CommonUtil.SetLocalPositionX(m_labelBubble.gameObject, -m_labelBubble.width);
			}
		}

		// A negative facial, such as the -1 set by EventLikabilitySpeechData.Clear, leaves the
		// face unchanged.
		if (null != m_characterCut && 0 <= facial)
			m_characterCut.SetFacial((UICharacterCutFacial.FACIAL)facial, isMouth);

		if (null != m_effect && effect)
		{
			m_effect.Play();
			AudioManager.PlaySFX("ui_heart_01");
		}
	}

	//----------------------------------------------------------------
	void SetChacterCutFacial(UICharacterCutFacial _data)
	{
		// Only fills an empty reference; a cut already set is kept.
		if (null != _data && null==m_characterCut)
			m_characterCut = _data;
	}
}
