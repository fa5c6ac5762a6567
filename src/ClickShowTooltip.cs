/*
 * On click, sends targetObject a Hashtable holding this component's index, its game object and its
 * icon size, under methodName if one is set.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Script/UI/newLobby/dungeon/ClickShowTooltip")]
public class ClickShowTooltip : MonoBehaviour
{
	public GameObject targetObject;
	public int index;
	public float iconSize;

	public string methodName = string.Empty;

	public static readonly string OPTION_INDEX = "index";
	public static readonly string OPTION_GAMEOBJECT = "gameObject";
	public static readonly string OPTION_ICON_SIZE = "iconSize";

	/// <summary>
	/// Virtual so a subclass can add entries; a new table is built on every call.
	/// </summary>
	protected virtual Hashtable GetOption()
	{
		Hashtable option = new Hashtable();

		option.Add(OPTION_INDEX, index);
		option.Add(OPTION_GAMEOBJECT, this.gameObject);
		option.Add(OPTION_ICON_SIZE, this.iconSize);

		return option;
	}

	void OnClick()
	{
		if (!this.enabled)
			return;

		if (methodName.Length == 0)
		{
			SendMessageToTarget("OnClick");
		}
		else
		{
			SendMessageToTarget(methodName);
		}
	}

	void SendMessageToTarget(string methodName)
	{
		if (null != this.targetObject)
		{
			this.targetObject.SendMessage(methodName, GetOption(), SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			// There is no parent fallback here; without a target the click only logs an error.
			Debug.LogError("tagetObject has null.");
		}
	}
}
