using System.Collections.Generic;

/// <summary>
/// One patrol route of a regen entry: point numbers in walking order, the first being where the mob
/// appears (one "a-b-c" piece of a regen "point" value).
/// </summary>
[System.Serializable]
public class PatrolList
{
	public List<int> list = new List<int>();
}
