using System.Collections.Generic;

/// <summary>
/// One of the shop's tables as the server sends it: the rows by sn, and the hash code of this
/// version of the table, which buy requests send back so the server can tell an outdated client.
/// </summary>
public class ShopDataTable<T> where T : class
{
	public int HashCode;
	public Dictionary<int, T> dic = new Dictionary<int, T>();

	public T GetData(int sn)
	{
		T data;
		return dic.TryGetValue(sn, out data) ? data : null;
	}

	public void Clear()
	{
		HashCode = 0;
		dic.Clear();
	}
}
