/*
 * Plain holder for an id, a result code and a message.
 */
using UnityEngine;
using LitJson;

public class NewYearEventData 
{
	public int id;
	public int result;

	public string msg = string.Empty;
}
