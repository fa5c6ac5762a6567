using System.Collections.Generic;
using UnityEngine;

/// <summary>The test tool that adds up how long each character has been in play (by character id).</summary>
public class SandBoxManager : GlobalReferencingMonoBehaviour<SandBoxManager>
{
	readonly Dictionary<int, float> activationTime_ = new Dictionary<int, float>();

	public void UpdateActivationTime(int characterId, float deltaTime)
	{
		float time;
		activationTime_.TryGetValue(characterId, out time);
		activationTime_[characterId] = time + deltaTime;
	}

	public float GetActivationTime(int characterId)
	{
		float time;
		return activationTime_.TryGetValue(characterId, out time) ? time : 0f;
	}
}
