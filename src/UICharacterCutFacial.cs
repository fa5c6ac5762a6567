/*
 * Shows one facial expression and an optional mouth: the facial root whose list index equals
 * m_facial is activated, every other one is deactivated, and the mouth object follows m_isMouth.
 * The state is applied on enable and on each SetFacial call.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// UI Character Cut
/// </summary>
[AddComponentMenu("Script/UI/newLobby/CharacterCut/UICharacterCutFacial")]

public class UICharacterCutFacial : MonoBehaviour {
    public enum FACIAL
    {
        IDLE = 0,
        SMILE,
        SHY,
        ANGRY,
        SURPRISE,
    }

    public FACIAL       m_facial        = FACIAL.IDLE;
    public bool         m_isMouth       = false;
    public GameObject   m_objectMouth   = null;

    /// <summary>
    /// Element i is active only when m_facial's integer value is i, so ANGRY (3) shows element 3.
    /// </summary>
    public List<GameObject>   m_objectFacialRoot = new List<GameObject>(3);

    #region MonoBehaviour functions
    void OnEnable()
    {
        UpdateUI();
    }
	#endregion

    #region Interface functions    
    /// <summary>
    /// isMouth defaults to false, so a call without it hides the mouth.
    /// </summary>
    public void SetFacial(FACIAL facial, bool isMouth = false)
    {
        m_facial = facial;
        m_isMouth = isMouth;

        UpdateUI();
    }
    #endregion

    private void UpdateUI()
    {
        if(null != m_objectFacialRoot)
        {
            for(int itr = 0; itr < m_objectFacialRoot.Count; ++itr)
            {
                // Null entries are skipped.
                if(m_objectFacialRoot[itr])
                {
                    m_objectFacialRoot[itr].SetActive(itr == (int)m_facial);
                }
            }
        }

        if(null != m_objectMouth)
        {
            m_objectMouth.SetActive(m_isMouth);
        }
    }
}
