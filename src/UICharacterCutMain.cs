/*
 * Shows the character cut prefab for an index, placed by the transform for its type from
 * UICharacterCutDataManager, or a common texture loaded by image name. Each UpdateUI destroys the
 * current instance before building another. The texture object is visible only while the index is
 * -1.
 */
using UnityEngine;
using System.Text;
/// <summary>
/// UI Main
/// </summary>
[AddComponentMenu("Script/UI/newLobby/CharacterCut/UICharacterCutMain")]

public class UICharacterCutMain : MonoBehaviour {
    /// <summary>
    /// Selects which transform set GetTransform uses.
    /// </summary>
    public UICharacterCutTransform.TYPE type;
    
    public BundleTexture customCharacterCut;
    
    public GameObject   currentCharacterCut;

    /// <summary>
    /// When above 0, the new instance's widget depths are moved so that the lowest one equals this
    /// value.
    /// </summary>
    public int  depthMin            = -1;

    public int  currentCharacterIndex   = -1;

    #region MonoBehaviour functions
    void OnEnable()
    {
        ShowCharacter(currentCharacterIndex);
    }
	#endregion

    #region interface member functions
    /// <summary>
    /// Rebuilds only when the index changes or no instance exists, so OnEnable with an existing
    /// instance does nothing.
    /// </summary>
    public void ShowCharacter(int _idx)
    {
        if(currentCharacterIndex != _idx || null == currentCharacterCut)
        {
            currentCharacterIndex = _idx;

            UpdateUI();
        }
    }

	/// <summary>
	/// Always rebuilds: index -1 removes the prefab and leaves the texture shown.
	/// </summary>
	public void ShowCommonCharacterCut( string _npcImage )
    {
        StringBuilder texturePath = new StringBuilder(50);	texturePath.Append( "ui/characterCut/" ).Append( _npcImage ).Append( ".png" );
        StringBuilder alphaPath = new StringBuilder(50);		alphaPath.Append( "ui/characterCut/" ).Append( _npcImage ).Append( "_alpha.png" );

		// 디폴트 이미지를 로드해서 준다.
		if( customCharacterCut != null ) customCharacterCut.LoadTexture( texturePath.ToString(), alphaPath.ToString() );
        
        currentCharacterIndex = -1;

        UpdateUI();
    }
	#endregion

    #region member functions
    private void UpdateUI()
    {
        if(null != currentCharacterCut)
        {
            // Destroy happens later in the frame, but the reference is cleared at once so a new
            // instance can be built.
            Destroy(currentCharacterCut.gameObject);
            currentCharacterCut = null;
        }

        if(-1 < currentCharacterIndex && null == currentCharacterCut)
        {
            string path = string.Format("ui/characterCut/prefab/{0}.prefab", UICharacterCutDataManager.instance.GetPrefabName(currentCharacterIndex));
            GameObject prefab = AssetBundleLoader.Load<GameObject>(path);
            if(null != prefab)
            {
                // May be null; the lines below then fall back to zero position, zero rotation and
                // unit scale.
                UICharacterCutTransform transform = UICharacterCutDataManager.instance.GetTransform(type, currentCharacterIndex);

                currentCharacterCut = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
                // Moves the instance onto this object's layer.
                NGUITools.SetLayer(currentCharacterCut, gameObject.layer);
                currentCharacterCut.transform.parent = base.transform;
                currentCharacterCut.transform.localPosition = null != transform ? transform.postion : Vector3.zero;
                currentCharacterCut.transform.localEulerAngles = null != transform ? transform.roatation : Vector3.zero;
                currentCharacterCut.transform.localScale = null != transform ? transform.scale : Vector3.one;
                currentCharacterCut.SetActive(true);

                if(0 < depthMin)
                {
                    // Includes inactive widgets, which are moved with the rest.
                    UIWidget[] widgets = currentCharacterCut.GetComponentsInChildren<UIWidget>(true);
                    if(null != widgets)
                    {
                        int minimun = 9999999;
                        for(int itr = 0; itr < widgets.Length; ++itr)
                        {
                            if(null != widgets[itr] && widgets[itr].depth < minimun)
                            {
                                minimun = widgets[itr].depth;
                            }
                        }

                        for(int itr = 0; itr < widgets.Length; ++itr)
                        {
                            if(null != widgets[itr])
                            {
                                // Depths 5, 8 and 12 with depthMin 20 become 20, 23 and 27,
                                // keeping their relative order.
                                widgets[itr].depth = depthMin + (widgets[itr].depth - minimun);
                            }
                        }
                    }
                }
            }
        }

		// Shows the texture only when no prefab index is set.
		if( customCharacterCut != null ) customCharacterCut.gameObject.SetActive( ( currentCharacterIndex == -1 ) ? true : false );
    }
    #endregion
}
