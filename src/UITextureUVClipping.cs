/*
 * Crops a UITexture through its uvRect so the image keeps its aspect ratio. The image is trimmed
 * to fit the widget, and the crop is anchored by the widget's pivot. Awake hooks the texture's
 * onChange, so the crop is recomputed whenever the widget changes. BasedOnWidth fits the image to
 * the widget's width and trims its height, BasedOnHeight does the reverse, and Free applies only
 * the pixel offset.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Script/UI/newLobby/common/UITextureUVClipping")]
/// <summary>
/// UVにてTextureをクリッピングして扱う
/// 1.UITextureを使い
///   mainTexture を A_UITexture とする。
///   uvRect を 初期化しておく
///   
/// 2.アタッチする
/// 
/// 2.メインテクスチャと アスペクると
///   オフセット を指定する
/// 
/// </summary>
public class UITextureUVClipping : MonoBehaviour
{

	public UITexture m_texture = null;
	public ClippingType m_fixedAspect = ClippingType.Free; // Sprite型をコピって来ただけ
	public Vector2 m_offset = Vector2.zero;

	void Awake()
	{
		// Falls back to a UITexture on this object. If there is none, no crop is ever applied.
		if (null == m_texture)
		{
			m_texture = GetComponent<UITexture>();
		}

		if (null != m_texture)
		{
			m_texture.onChange += OnChange;
		}
	}

	// ピクセルの範囲を指定して繰り抜き.
	void OnChange()
	{
		if (null != m_texture.mainTexture)
		{
			// 表示部分.
			Vector2 areaSize = Vector2.one;
			// オフセット
			Vector2 areaOffset = Vector2.zero;

			// uv計算...とオフセット
			if ( m_fixedAspect == ClippingType.BasedOnWidth )
			{
				// For example, a 200×100 widget showing a 400×400 image has a scaled height of
				// 200. That is more than 100, so areaSize.y becomes 0.5 and half the image height
				// is shown.
				var _baseHeight = (m_texture.width * (float)m_texture.mainTexture.height/m_texture.mainTexture.width);
				if ( _baseHeight > m_texture.height )
				{
					areaSize.y = Mathf.Min(Mathf.Max(0, m_texture.height / _baseHeight), 1f);
				}
				// オフセット値
				areaOffset.x = m_offset.x / m_texture.width;
				// The vertical pixel offset is turned into UV using the scaled image height, not
				// the widget's height.
				areaOffset.y = m_offset.y / _baseHeight;//自動的に削り落された大きさに引数を変更

			}
			else if ( m_fixedAspect == ClippingType.BasedOnHeight )
			{
				var _baseWidth = (m_texture.height * (float)m_texture.mainTexture.width/m_texture.mainTexture.height);
				if ( _baseWidth > m_texture.width )
				{
					areaSize.x = Mathf.Min(Mathf.Max(0, m_texture.width / _baseWidth), 1);
				}
				// オフセット値
				areaOffset.x = m_offset.x / _baseWidth;//自動的に削り落された大きさに引数を変更
				areaOffset.y = m_offset.y / m_texture.height;
			}
			else
			{
				// オフセット値
				areaOffset.x = m_offset.x / m_texture.width;
				areaOffset.y = m_offset.y / m_texture.height;
			}

			// ピボットを考慮したUVオフセットを指定
			Rect texArea = m_texture.uvRect;

			// X座標
			if ( m_texture.pivot == UIWidget.Pivot.Left ||
				 m_texture.pivot == UIWidget.Pivot.TopLeft ||
				 m_texture.pivot == UIWidget.Pivot.BottomLeft )
			{
				texArea.x = 0;
			}
			else if ( m_texture.pivot == UIWidget.Pivot.Right  ||
					  m_texture.pivot == UIWidget.Pivot.TopRight ||
					  m_texture.pivot == UIWidget.Pivot.BottomRight )
			{
				// Right pivots show the rightmost part, so a width of 0.6 starts at 0.4.
				texArea.x = Mathf.Max( 0, 1.0f-areaSize.x );
			}
			else
			{
				// Centred pivots trim both sides equally, so a width of 0.6 starts at 0.2.
				texArea.x = Mathf.Max( 0, (1.0f-areaSize.x)*0.5f );
			}
			// 座標調整.
			texArea.x += areaOffset.x;
			// 大きさ.
			texArea.width = areaSize.x;

			// Y座標
			if ( m_texture.pivot == UIWidget.Pivot.Top ||
				 m_texture.pivot == UIWidget.Pivot.TopLeft ||
				 m_texture.pivot == UIWidget.Pivot.TopRight )
			{
				// Top pivots use the upper end of the texture, because UV y runs upward from the
				// bottom.
				texArea.y = Mathf.Max( 0, 1.0f-areaSize.y );
			}
			else if ( m_texture.pivot == UIWidget.Pivot.Bottom  ||
					  m_texture.pivot == UIWidget.Pivot.BottomLeft ||
					  m_texture.pivot == UIWidget.Pivot.BottomRight )
			{
				texArea.y = 0;
			}
			else
			{
				texArea.y = Mathf.Max( 0, (1.0f-areaSize.y)*0.5f );
			}
			// 座標調整.
			texArea.y += areaOffset.y;
			// 大きさ.
			texArea.height = areaSize.y;

			// 設定
			m_texture.uvRect = texArea;
		}
	}

	// 新ピクトグラムUI 用計算
	public enum ClippingType
	{
		Free,
		BasedOnWidth,
		BasedOnHeight,
	}
}
