/*
 * On Awake, resizes the clip region of this object's UIPanel to the camera viewport, measured in
 * UIRoot units and grown slightly, along the axes chosen by style. When a grid is set, its padding
 * on each resized axis becomes half the change in clip size.
 */
using UnityEngine;

[AddComponentMenu("Script/Common/PanelClipSizeStretch")]
public class PanelClipSizeStretch : MonoBehaviour
{
	public enum Style
	{
		None,
		Horizontal,
		Vertical,
		Both,
	}

	public Camera uiCamera;
	public UICustomGrid grid;
	public Style style = Style.None;

	void Awake ()
	{
		UIPanel pane = GetComponent<UIPanel>();
		UIRoot NGUIroot = NGUITools.FindInParents<UIRoot>(gameObject) ;
		Rect rect = uiCamera.pixelRect;
		float width = rect.width;
		float height = rect.height;
		// Scale the screen size to the root's active height
		if (height > 1f)
		{
			// Example: a 1080-pixel-high camera under an active height of 720 scales by 0.667, so
			// 1920 by 1080 becomes 1280 by 720.
			float scale = NGUIroot.activeHeight / height;
			width *= scale;
			height *= scale;
		}

		// Grow each size past the viewport: +2 when even, +1 otherwise.
		width = (width % 2  == 0.0f) ? width + 2.0f : width + 1.0f;
		height = (height % 2  == 0.0f) ? height + 2.0f : height + 1.0f;
		Vector4 pixelclip = pane.baseClipRegion;

        if (style == Style.Both || style == Style.Horizontal)
        {
			if (null != grid)
            {
				// Widening the clip from 1000 to 1282 sets the x padding to 141.
				grid.m_padding.x = (width - pixelclip.z) * 0.5f;
			}
			pixelclip.z = width;
		}
        if (style == Style.Both || style == Style.Vertical)
        {
			if (null != grid)
            {
				grid.m_padding.y = (height - pixelclip.w) * 0.5f;
			}
			pixelclip.w = height;
		}
		pane.baseClipRegion = pixelclip;
	}
}
