using UnityEngine;

/// <summary>The magic book part of the guild war tile popup (shown for a magic tile).</summary>
[System.Serializable]
public class uMagicBookGroup
{
	public GameObject _magicBook;
	public GameObject _AvailableObject;
	public GameObject _NotAvailableObject;
	public GameObject _AvailableObject_NoneGuildMaster;
	public UISprite _bg;
	public UISprite _magicBookIcon;
	public UILabel _magicBookGroup;
	public UILabel _NoneGuildMasterGroup;
	public UILabel _remaindTime;
}
