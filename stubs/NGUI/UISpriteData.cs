// Replaces NGUI (the Unity UI library, no registry serves it): UISpriteData, one named image of
// an atlas with its size and borders.
using System;

[Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int width;
	public int height;
	public int borderLeft;
	public int borderRight;
	public int borderTop;
	public int borderBottom;
	public int paddingLeft;
	public int paddingRight;
	public int paddingTop;
	public int paddingBottom;
}
