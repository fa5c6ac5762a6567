using System.Collections.Generic;

/// <summary>
/// Keeps every table manager that has loaded its data, so that all of them can be dropped at once
/// (TitleMain does so before a new login); each then loads again on its next use.
/// </summary>
public class DataManagerHelper
{
	private static DataManagerHelper s_instance;

	public static DataManagerHelper Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new DataManagerHelper();
			}
			return s_instance;
		}
	}

	private readonly List<IDataManager> m_managers = new List<IDataManager>();

	public void Add(IDataManager manager)
	{
		if (manager != null && !m_managers.Contains(manager))
		{
			m_managers.Add(manager);
		}
	}

	/// <summary>Calls Destructor on every manager added so far and forgets them.</summary>
	public void DestructionAll()
	{
		IDataManager[] managers = m_managers.ToArray();
		m_managers.Clear();
		for (int i = 0; i < managers.Length; i++)
		{
			managers[i].Destructor();
		}
	}
}
