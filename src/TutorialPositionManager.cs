using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The places of a screen the tutorial arrow points at, by tutorial and step: the listed ones,
/// else an active object named "TutorialPos_TUTORIAL_STEP".
/// </summary>
public class TutorialPositionManager : MonoBehaviour
{
	[Serializable]
	public class Position
	{
		public TUTORIAL_STEP tutorial;
		public int step;
		public GameObject target;
	}

	public static TutorialPositionManager instance;

	public List<Position> positions = new List<Position>();

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	public GameObject Get(TUTORIAL_STEP tutorial, int step)
	{
		Position found = positions.Find(p => p.tutorial == tutorial && p.step == step && p.target != null);
		return found != null ? found.target : GameObject.Find(string.Format("TutorialPos_{0}_{1}", (int)tutorial, step));
	}
}
