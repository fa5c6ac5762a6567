using UnityEngine;

/// <summary>The mark on a character slot that tells why the character may not be used here.</summary>
[AddComponentMenu("Script/UI/newLobby/BanTypeObject")]
public class BanTypeObject : MonoBehaviour
{
	public UISprite iconSprite_;

	public void SetIconSprite(string spriteName)
	{
		iconSprite_.spriteName = spriteName;
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}
}
