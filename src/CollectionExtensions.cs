using System.Collections;

/// <summary>Null-safe emptiness tests for strings, lists, dictionaries and arrays.</summary>
public static class CollectionExtensions
{
	/// <summary>True when the collection is null or holds no element.</summary>
	public static bool IsNullOrEmpty<T>(this T collection) where T : ICollection
	{
		return collection == null || collection.Count == 0;
	}

	/// <summary>True when the text is null or "".</summary>
	public static bool IsNullOrEmpty(this string text)
	{
		return string.IsNullOrEmpty(text);
	}

	/// <summary>string.Format with this text as the format.</summary>
	public static string Fmt(this string format, params object[] args)
	{
		return string.Format(format, args);
	}

	/// <summary>The elements joined with commas, e.g. "1,2,3" (a request parameter list).</summary>
	public static string ToSplitCommaString<T>(this System.Collections.Generic.List<T> list)
	{
		return list == null ? string.Empty : string.Join(",", list);
	}

	/// <summary>True for a non-null collection (array, list ...) that holds at least one element.</summary>
	public static bool IsValid(this System.Collections.ICollection collection)
	{
		return collection != null && collection.Count > 0;
	}

	/// <summary>The element at index, or the default when the array is null or too short.</summary>
	public static T SafeGet<T>(this T[] array, int index)
	{
		return array == null || index < 0 || index >= array.Length ? default(T) : array[index];
	}

	/// <summary>The list's elements as objects (the form the slot grids take).</summary>
	public static System.Collections.Generic.List<object> GetObjectList<T>(this System.Collections.Generic.List<T> list)
	{
		return CommonUtil.GetObjectList(list);
	}

	/// <summary>The text without emoji (characters outside the basic plane and the pictograph
	/// blocks), as chat lines are sent.</summary>
	public static string WithoutEmoji(this string text)
	{
		if (string.IsNullOrEmpty(text))
			return text;
		System.Text.StringBuilder sb = new System.Text.StringBuilder(text.Length);
		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			if (char.IsSurrogate(c) || (c >= '\u2600' && c <= '\u27BF') || c == '\uFE0F')
				continue;
			sb.Append(c);
		}
		return sb.ToString();
	}
}
