using System.Collections;
using System.Collections.Generic;

namespace Monster
{
	/// <summary>Small null-safe helpers shared by the packet and table classes.</summary>
	public static class Utility
	{
		/// <summary>The element at index, or null when the array is null or too short.</summary>
		public static object SafeGet(this object[] array, int index)
		{
			if (array == null || index < 0 || index >= array.Length)
			{
				return null;
			}
			return array[index];
		}

		/// <summary>The element at index, or null when the array is null or too short.</summary>
		public static T SafeGet<T>(T[] array, int index) where T : class
		{
			if (array == null || index < 0 || index >= array.Length)
			{
				return null;
			}
			return array[index];
		}

		/// <summary>Empties the list and drops the reference.</summary>
		public static void SafeClear<T>(ref List<T> list)
		{
			if (list != null)
			{
				list.Clear();
				list = null;
			}
		}

		/// <summary>True for a non-null collection that holds at least one element.</summary>
		public static bool IsValid(ICollection collection)
		{
			return collection != null && collection.Count > 0;
		}
	}
}
