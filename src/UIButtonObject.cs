/*
 * Gathers references to a button and to its label, sprite, texture and linked object. Each setter
 * does nothing when its target is unassigned. SetShow switches the linked object first and then
 * this object itself.
 */
using UnityEngine;
/// <summary>
/// UIButton.
/// </summary>
[UnityEngine.AddComponentMenu("Script/UI/newLobby/common/UIButtonObject")]
public class UIButtonObject : MonoBehaviour
{
	public UIButton _button;
	public GameObject	_linkedObject;
	public UILabel		_label;
	public UISprite		_sprite;
	public UITexture	_textrue;

	//LinkedObjectを表示・非表示.
	public void SetShow(bool show)
	{
		SetShowLinkedObject(show);
		this.gameObject.SetActive(show);
	}
	
	// LinkedObjectを表示・非表示.
	public void SetShowLinkedObject(bool show)
	{
		if ( _linkedObject )
		{
			_linkedObject.SetActive(show);
		}
	}
	
	public void SetLabel( string label )
	{
		if ( _label )
		{
			_label.text = label;
		}
	}
	
	/// <summary>
	/// SetShowSprite and SetActiveSprite have the same effect: they switch the sprite's object on
	/// or off.
	/// </summary>
	public void SetShowSprite( bool bShow )
	{
		if ( _sprite )
		{
			_sprite.gameObject.SetActive( bShow );
		}
	}
	
	public void SetSprite( string spriteName )
	{
		if ( _sprite )
		{
			_sprite.spriteName = spriteName;
		}
	}
	
	public void SetSprite( string spriteName, float scale )
	{
		if ( _sprite )
		{
			CommonUtil.SetSprite(_sprite, spriteName, scale);
		}
	}
	
	public void SetActiveSprite( bool active )
	{
		if ( _sprite )
		{
			_sprite.gameObject.SetActive( active );
		}
	}
	
	public void SetTextrue( string texPath )
	{
		if ( _textrue )
		{
			//パスからファイル名取得.
			string filename = texPath.Substring( (texPath.LastIndexOf("/")<0) ? texPath.LastIndexOf("\\")+1 : texPath.LastIndexOf("/")+1 );
			//既に同じテクスチャがセットされている場合は処理をスキップ.
			if( _textrue.mainTexture != null && string.Compare( _textrue.mainTexture.name, filename )==0 )
						return;
			
			// The path is given without an extension, so "ui/tex/icon" loads "ui/tex/icon.png" and
			// "ui/tex/icon_alpha.png". The check above skips loading when the current texture's
			// name already matches the last part of the path.
			_textrue.mainTexture = AssetBundleLoader.Load<Texture>( texPath+".png" );
			_textrue.alphaTexture = AssetBundleLoader.Load<Texture>( texPath+"_alpha.png" );
			// キャッシュすると何故か更新されないので一旦非表示
			_textrue.gameObject.SetActive(false);
			// Must follow the deactivation on the line before. Together, the two calls make the
			// widget redraw with the new textures.
			_textrue.gameObject.SetActive(true);
		}
	}
	
	public void SetIsEnabled( bool isEnabled )
	{
		if ( _button )
		{
			_button.isEnabled = isEnabled;
		}
	}
	
}
