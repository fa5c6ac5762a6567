using System.Collections.Generic;

/// <summary>List helpers that src calls as extension methods.</summary>
public static class ListExtension
{
	/// <summary>True when the list exists and index lies inside it.</summary>
	public static bool Valid<T>(this List<T> list, int index)
	{
		return null != list && 0 <= index && index < list.Count;
	}
}
