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
}
