/*
 * Edits an input field's text from on-screen keys, appending a character code or removing the last
 * character, and switches which keypad panel and highlight sprite are shown.
 */
using UnityEngine;

/**
 * @class SearchKeyPadScript
 * @brief 통합검색에서 사용하는 한국어, 영어 , 숫자 키패드
 */
[AddComponentMenu("Script/UI/newLobby/common/SearchKeyPadScript")]
public class SearchKeyPadScript : MonoBehaviour
{
	enum KEYPAD
	{
		KOREAN = 1,
		ENGLISH,
		NUMBER
	};
	
	public UIInput m_inputLabel;
	public GameObject[] m_keyPad;
	public GameObject[] m_onSprite;
	
	private void OnEnable()
	{
		// Shows the first panel on each enable.
		OnClickKeypadButton(1);
	}
		
	public string SearchText
	{
		set { m_inputLabel.value = value; }
		get { return m_inputLabel.value; }
	}	
	
	private void OnClickButton(int a)
	{
		// The int is a character code: 65 appends 'A'.
		m_inputLabel.value += (char)a;
	}
	
	[NGUIEventHandler]
	private void OnClickBackSpace()
	{		
		int len = m_inputLabel.value.Length;
		
		if( len > 0)
		{
			string str = m_inputLabel.value;	
			m_inputLabel.value = str.Remove(str.Length - 1);
		}
	}
	
	[NGUIEventHandler]
	private void OnClickKeypadButton(int index)
	{
		// Indices are 1-based; one outside the array range hides every panel and sprite.
		int i = index -1;
		
		for(int j=0; j< m_keyPad.Length; j++)
			m_keyPad[j].SetActive(j==i);
			
		for(int j=0; j< m_onSprite.Length; j++)
			m_onSprite[j].SetActive(j==i);
	}	
}
