using System.Collections.Generic;

/// <summary>
/// One key to many values. Keys may be of any type (string effect ids, int mob ids, long csns);
/// they are compared as boxed objects, so an int key and a long key of the same number are two
/// different keys.
/// </summary>
public class MultiMap<V>
{
	private readonly Dictionary<object, List<V>> m_table = new Dictionary<object, List<V>>();

	/// <summary>Appends the value to the key's list, creating the list on first use.</summary>
	public void Add(object key, V value)
	{
		List<V> list;
		if (!m_table.TryGetValue(key, out list))
		{
			list = new List<V>();
			m_table.Add(key, list);
		}
		list.Add(value);
	}

	public bool ContainsKey(object key)
	{
		return key != null && m_table.ContainsKey(key);
	}

	/// <summary>The key's list, or null when the key was never added.</summary>
	public List<V> this[object key]
	{
		get
		{
			List<V> list;
			if (key != null && m_table.TryGetValue(key, out list))
			{
				return list;
			}
			return null;
		}
	}

	public Dictionary<object, List<V>>.KeyCollection Keys
	{
		get { return m_table.Keys; }
	}

	public Dictionary<object, List<V>>.ValueCollection Values
	{
		get { return m_table.Values; }
	}

	public void Clear()
	{
		m_table.Clear();
	}
}
