// Replaces NGUI (the Unity UI library, no registry serves it): UILabel, a text widget. The text
// and its style are kept; the printed size is estimated from the character count and font size.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;

	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public bool applyGradient;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
	public int maxLineCount;

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			FitToText();
		}
	}

	public void SetText(string value) { text = value; }

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { mOverflow = value; FitToText(); }
	}

	public NGUIText.Alignment alignment
	{
		get { return mAlignment; }
		set { mAlignment = value; }
	}

	/// <summary>Estimated size of the printed text: half the font size a narrow character, the full size a wide one.</summary>
	public Vector2 printedSize
	{
		get
		{
			float wrap = (mOverflow == Overflow.ResizeFreely) ? 0f : mWidth;
			return Measure(wrap);
		}
	}

	Vector2 Measure(float wrapWidth)
	{
		string s = NGUIText.StripSymbols(mText);
		if (s.Length == 0) return Vector2.zero;
		float lineH = mFontSize;
		float widest = 0f, cur = 0f;
		int lines = 1;
		for (int i = 0; i < s.Length; ++i)
		{
			char ch = s[i];
			if (ch == '\n')
			{
				widest = Mathf.Max(widest, cur);
				cur = 0f;
				++lines;
				continue;
			}
			float cw = ch < 0x1100 ? mFontSize * 0.5f : mFontSize;
			if (wrapWidth > 0f && cur > 0f && cur + cw > wrapWidth)
			{
				widest = Mathf.Max(widest, cur);
				cur = 0f;
				++lines;
			}
			cur += cw;
		}
		widest = Mathf.Max(widest, cur);
		if (maxLineCount > 0 && lines > maxLineCount) lines = maxLineCount;
		return new Vector2(Mathf.Round(widest), lines * lineH);
	}

	void FitToText()
	{
		if (mOverflow == Overflow.ResizeFreely)
		{
			Vector2 sz = Measure(0f);
			SetSize(Mathf.Max(2, (int)sz.x), Mathf.Max(2, (int)sz.y));
		}
		else if (mOverflow == Overflow.ResizeHeight)
		{
			SetSize(mWidth, Mathf.Max(2, (int)Measure(mWidth).y));
		}
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		FitToText();
	}
}
