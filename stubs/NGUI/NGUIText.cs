// Replaces NGUI (the Unity UI library, no registry serves it): NGUIText, the text helpers (colour
// markup such as [FF0000]red[-], alignment).
using System.Text;
using UnityEngine;

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }

	static int Hex(char c)
	{
		if (c >= '0' && c <= '9') return c - '0';
		if (c >= 'a' && c <= 'f') return c - 'a' + 10;
		if (c >= 'A' && c <= 'F') return c - 'A' + 10;
		return -1;
	}

	static int Byte(string text, int offset)
	{
		int hi = Hex(text[offset]), lo = Hex(text[offset + 1]);
		return (hi < 0 || lo < 0) ? -1 : (hi << 4) | lo;
	}

	static bool IsHex(string text, int offset, int count)
	{
		if (text == null || offset < 0 || offset + count > text.Length) return false;
		for (int i = 0; i < count; ++i)
			if (Hex(text[offset + i]) < 0) return false;
		return true;
	}

	public static Color ParseColor(string text, int offset) { return ParseColor24(text, offset); }

	/// <summary>Colour from six hex digits at offset (RRGGBB); white if they are not hex.</summary>
	public static Color ParseColor24(string text, int offset)
	{
		if (!IsHex(text, offset, 6)) return Color.white;
		return new Color(Byte(text, offset) / 255f, Byte(text, offset + 2) / 255f, Byte(text, offset + 4) / 255f, 1f);
	}

	/// <summary>Colour from eight hex digits at offset (RRGGBBAA); white if they are not hex.</summary>
	public static Color ParseColor32(string text, int offset)
	{
		if (!IsHex(text, offset, 8)) return Color.white;
		return new Color(Byte(text, offset) / 255f, Byte(text, offset + 2) / 255f, Byte(text, offset + 4) / 255f,
			Byte(text, offset + 6) / 255f);
	}

	static string Two(float v)
	{
		return Mathf.Clamp(Mathf.RoundToInt(v * 255f), 0, 255).ToString("X2");
	}

	public static string EncodeColor(Color c) { return EncodeColor24(c); }

	public static string EncodeColor24(Color c) { return Two(c.r) + Two(c.g) + Two(c.b); }

	public static string EncodeColor32(Color c) { return Two(c.r) + Two(c.g) + Two(c.b) + Two(c.a); }

	static readonly string[] sTags = { "-", "b", "/b", "i", "/i", "u", "/u", "s", "/s", "sub", "/sub", "sup", "/sup", "c", "/c", "/url" };

	/// <summary>Length of the markup tag that starts at index (at a '['), or 0 if there is none.</summary>
	static int SymbolLength(string text, int index)
	{
		int close = text.IndexOf(']', index + 1);
		if (close < 0) return 0;
		string inner = text.Substring(index + 1, close - index - 1);
		int len = close - index + 1;
		if ((inner.Length == 6 || inner.Length == 8 || inner.Length == 2) && IsHex(inner, 0, inner.Length)) return len;
		if (inner.StartsWith("url=")) return len;
		for (int i = 0; i < sTags.Length; ++i)
			if (inner == sTags[i]) return len;
		return 0;
	}

	/// <summary>The text with its colour and style tags removed.</summary>
	public static string StripSymbols(string text)
	{
		if (string.IsNullOrEmpty(text) || text.IndexOf('[') < 0) return text;
		StringBuilder sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; )
		{
			if (text[i] == '[')
			{
				int n = SymbolLength(text, i);
				if (n > 0) { i += n; continue; }
			}
			sb.Append(text[i++]);
		}
		return sb.ToString();
	}
}
