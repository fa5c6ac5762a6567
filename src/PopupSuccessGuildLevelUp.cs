/*
 * Closes a guild level-up success popup on OK by reactivating firstPopup and then hiding its own
 * GameObject.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/PopupSuccessGuildLevelUp")]
public class PopupSuccessGuildLevelUp : MonoBehaviour
{
	public UILabel conLabel;

	public UILabel expLabel;

	public UISprite guildLeveMarkSprite;

	public GameObject firstPopup;

	private void Start()
	{
	}

	private void OnClickOK()
	{
		this.ClosePopup();
	}

	private void ClosePopup()
	{
		this.firstPopup.SetActive(true);
		base.gameObject.SetActive(false);
	}
}
