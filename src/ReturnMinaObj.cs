using UnityEngine;

/// <summary>
/// Mina's talk in her guide for returning players (MinaTutorialUI, a step with "returnmina"): the
/// greeting when the guide starts ("start" in the step's value) or the farewell when it ends.
/// </summary>
public class ReturnMinaObj : MonoBehaviour
{
	public GameObject startObject;
	public GameObject endObject;

	public void SetData(bool isStart)
	{
		if (startObject != null)
			startObject.SetActive(isStart);
		if (endObject != null)
			endObject.SetActive(!isStart);
	}
}
