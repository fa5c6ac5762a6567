using UnityEngine;

/// <summary>
/// The background effect behind a character in the lobby view: one object per grade
/// (gradeFx[0] for grade 1, ...); Show turns on the one of the given grade and the others off.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/lobby/LobbyCharacterBackgroundFX")]
public class LobbyCharacterBackgroundFX : MonoBehaviour
{
	public GameObject[] gradeFx;

	public void Show(int grade)
	{
		if (null == gradeFx)
			return;

		for (int i = 0; i < gradeFx.Length; ++i)
		{
			if (null != gradeFx[i])
				gradeFx[i].SetActive(i == grade - 1);
		}
	}
}
