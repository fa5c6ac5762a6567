using System.Collections.Generic;

/// <summary>
/// A dictionary keyed by two keys: the first key gives an inner dictionary keyed by the second.
/// </summary>
public class MultiKeyDictionary<K1, K2, V> : Dictionary<K1, Dictionary<K2, V>>
{
	public MultiKeyDictionary()
	{
	}

	public MultiKeyDictionary(IEqualityComparer<K1> comparer) : base(comparer)
	{
	}

	public V this[K1 key1, K2 key2]
	{
		get { return this[key1][key2]; }
		set
		{
			Dictionary<K2, V> inner;
			if (!TryGetValue(key1, out inner))
			{
				inner = new Dictionary<K2, V>();
				Add(key1, inner);
			}
			inner[key2] = value;
		}
	}

	/// <summary>Adds the value; throws like Dictionary.Add when the key pair is already there.</summary>
	public void Add(K1 key1, K2 key2, V value)
	{
		Dictionary<K2, V> inner;
		if (!TryGetValue(key1, out inner))
		{
			inner = new Dictionary<K2, V>();
			Add(key1, inner);
		}
		inner.Add(key2, value);
	}

	public bool ContainsKey(K1 key1, K2 key2)
	{
		Dictionary<K2, V> inner;
		return TryGetValue(key1, out inner) && inner.ContainsKey(key2);
	}
}
