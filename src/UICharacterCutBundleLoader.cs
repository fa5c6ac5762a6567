/*
 * On enable, loads the character cut prefab for m_index from an asset bundle, places it under this
 * transform, raises its texture depths by m_depth and hands its facial component to root. Index -1
 * skips loading, and an existing m_obj stops a second instance when the object is re-enabled.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/CharacterCut/UICharacterCutBundleLoader")]
public class UICharacterCutBundleLoader : MonoBehaviour {
	/// <summary>
	/// For m_index 7 this gives "ui/characterCut/prefab/UI_CharacterCut_img_C7.prefab".
	/// </summary>
	private readonly	string			rootPath	= "ui/characterCut/prefab/UI_CharacterCut_img_C{0}.prefab";
	public				int				m_depth;
	public				int				m_index		= -1;
	public				GameObject		root;
	
	
	private				GameObject		m_obj		= null;
	
	#region MonoBehaviour functions
	void OnEnable()
	{
        if ( m_index == -1 ) return;
        // The instance is kept across disable, so it is created only once.
        if ( null != m_obj ) return;

        string path = string.Format( rootPath, m_index );

        GameObject prefab = AssetBundleLoader.Load<GameObject>( path );
        if ( null != prefab )
        {
            m_obj = Instantiate( prefab ) as GameObject;
            if ( null != m_obj )
            {
                m_obj.SetTransform( transform, Vector3.zero, Quaternion.identity, Vector3.one );

                if ( m_depth != 0 )
                {
                    // Each texture depth is offset: depth 3 with m_depth 10 becomes 13.
                    UITexture[] textures = m_obj.GetComponentsInChildren<UITexture>();
                    if ( textures != null )
                    {
                        for ( int itr = 0, end = textures.Length; itr < end; ++itr )
                        {
                            textures[ itr ].depth += m_depth;
                        }
                    }
                }

                if ( null != root )
                {
                    UICharacterCutFacial UICharacterCutFacial = m_obj.GetComponentInChildren<UICharacterCutFacial>();
                    if ( null != UICharacterCutFacial )
                    {
                        // DontRequireReceiver lets root lack a SetChacterCutFacial handler.
                        root.SendMessage( "SetChacterCutFacial", UICharacterCutFacial, SendMessageOptions.DontRequireReceiver );
                    }
                }
            }
        }
	}
	#endregion
}
