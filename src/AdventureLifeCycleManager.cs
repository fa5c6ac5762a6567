using UnityEngine;

/// <summary>A manager that the level manager calls at the points of a level's life.</summary>
public class AdventureLifeCycleManager : MonoBehaviour
{
	public virtual void LoadLevelStart()
	{
	}

	public virtual void LoadLevelComplete()
	{
	}

	public virtual void Restart()
	{
	}
}
