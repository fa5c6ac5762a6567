/*
 * Shows the intro banner and plays the intro movie for one of four land character classes. SetData
 * stores the class and group, and UpdateUI picks a texture pair and a localized message for the
 * class. ClickIntroPlay chooses the movie file from the same class, so SetData should be called
 * before it.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/history/HistoryPlayMovie")]
public class HistoryPlayMovie : MonoBehaviour {
	public UITexture m_texture;
	public UILabel	 m_label;

	CHARACTER_CLASS m_characterClass;
	CHARACTER_GROUP m_characterGroup;
	
	public void SetData(CHARACTER_CLASS _characterClass, CHARACTER_GROUP _characterGroup)
	{
		m_characterClass = _characterClass;
		m_characterGroup = _characterGroup;
		UpdateUI();
	}
	
	/// <summary>
	/// For a class other than the four lands, all three names stay empty, so the loader gets empty
	/// names and the label is cleared.
	/// </summary>
	void UpdateUI()
	{
		string textureName = string.Empty;
		string textureAlphaName = string.Empty;
		string message = string.Empty;
		if (m_characterClass == CHARACTER_CLASS.LAND_GROWTH) { //성장의 대지
						textureName = "ui/localization/etc/img_cataclysmic.png";
						textureAlphaName = "ui/localization/etc/img_cataclysmic_alpha.png";
						message = Localization.LocalizeStatic ("HISTORY_PLAYINTRO");
				} else if (m_characterClass == CHARACTER_CLASS.LAND_DESPAIR) { //절망의 대지
						textureName = "ui/localization/etc/img_cataclysmic2.png";
						textureAlphaName = "ui/localization/etc/img_cataclysmic2_alpha.png";
						message = Localization.LocalizeStatic ("HISTORY_PLAYINTRO2");
				} else if (m_characterClass == CHARACTER_CLASS.LAND_HEAVEN) { //하늘적 대지
						textureName = "ui/localization/etc/img_cataclysmic3.png";
						textureAlphaName = "ui/localization/etc/img_cataclysmic3_alpha.png";
						message = Localization.LocalizeStatic ("HISTORY_PLAYINTRO3");
				} else if (m_characterClass == CHARACTER_CLASS.LAND_EAST) { //먼거동 대지
						textureName = "ui/localization/etc/img_cataclysmic4.png";
						textureAlphaName = "ui/localization/etc/img_cataclysmic4_alpha.png";
						message = Localization.LocalizeStatic ("HISTORY_PLAYINTRO4");
				}
		

		
		if( null != m_texture )
		{
			// The main texture and its separate alpha texture are loaded as a pair from matching
			// file names.
			m_texture.mainTexture = AssetBundleLoader.Load<Texture>( textureName );
			m_texture.alphaTexture = AssetBundleLoader.Load<Texture>( textureAlphaName );
		}

		if( null != m_label )
		{
			m_label.text = message;
		}
	}

	/// <summary>
	/// Plays the movie for the stored class; any other class plays nothing.
	/// </summary>
	void ClickIntroPlay()
	{
		if (m_characterClass == CHARACTER_CLASS.LAND_GROWTH) {
			PlayMovie.Play( "movie/intro.mp4" );
				} else if (m_characterClass == CHARACTER_CLASS.LAND_DESPAIR) {
			PlayMovie.Play( "movie/intro2.mp4" );
				} else if (m_characterClass == CHARACTER_CLASS.LAND_HEAVEN) {
			PlayMovie.Play( "movie/intro3.mp4" );
				} else if (m_characterClass == CHARACTER_CLASS.LAND_EAST) {
			PlayMovie.Play( "movie/intro4_5.mp4" );
				}
	}

}
