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
}
