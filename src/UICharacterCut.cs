/*
 * Shows at most one character cut: either one object from the inspector array, chosen by index, or
 * a common texture loaded by image name. Index -1 hides every array object. Each enable reapplies
 * the current index.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
/// <summary>
/// UI Character Cut
/// </summary>
[AddComponentMenu("Script/UI/newLobby/CharacterCut/UICharacterCut")]

public class UICharacterCut : MonoBehaviour  {
    /// <summary>
    /// Character Cut List( in inspector )
    /// </summary>
    public GameObject[] m_objectCharacters;
    /// <summary>
    /// -1 is not show any character
    /// </summary>
    public int m_currentCharacterIndex = -1;

	public BundleTexture _commonCharCut = null;

	#region MonoBehaviour functions
    void Awake()
    {

    }
	
    void OnEnable()
    {
        UpdateUI();
    }
	#endregion
	
    public void ShowCommonCharacterCut( string a_npcImage )
    {
        // Index -1 means a later OnEnable keeps all array objects hidden while the common texture
        // is shown.
        m_currentCharacterIndex = -1;
        for (int i = 0; i < m_objectCharacters.Length; i++)
        {
            if (m_objectCharacters[i])
            {
                m_objectCharacters[i].SetActive(false);
            }
        }
        
        if ( _commonCharCut != null )
            _commonCharCut.gameObject.SetActive( true );
        
        // For the image name "npc01" the paths are "ui/characterCut/npc01.png" and
        // "ui/characterCut/npc01_alpha.png".
        StringBuilder texturePath = new StringBuilder(50);	texturePath.Append( "ui/characterCut/" ).Append( a_npcImage ).Append( ".png" );
        StringBuilder alphaPath = new StringBuilder(50);		alphaPath.Append( "ui/characterCut/" ).Append( a_npcImage ).Append( "_alpha.png" );
        
        
		// 디폴트 이미지를 로드해서 준다.
		if( _commonCharCut != null ) _commonCharCut.LoadTexture( texturePath.ToString(), alphaPath.ToString() );
    }
    
	/// <summary>
	/// Hides the common texture; an index outside the array hides every object.
	/// </summary>
	public void ShowCharacter(int index)
	{
		
		if ( _commonCharCut != null )
			_commonCharCut.gameObject.SetActive( false );
		
		
		m_currentCharacterIndex = index;
		UpdateUI();
	}
	
	
    public void UpdateUI()
    {
        if (m_objectCharacters != null)
        {
            for (int itr = 0; itr < m_objectCharacters.Length; ++itr)
            {
                // Null slots in the array are skipped.
                if (null != m_objectCharacters[itr])
                {
                    // check current character
                    if (m_currentCharacterIndex == itr)
                    {
                        m_objectCharacters[itr].SetActive(true);
                    }
                    else
                    {
                        m_objectCharacters[itr].SetActive(false);
                    }
                }
            }
        }
    }
}
