/*
 * Plain field holder for one message entry: sender details, type, value, quantity, category, an
 * optional timer and a GameObject reference.
 */
using UnityEngine;

public class MessageData
{
	public long send_usn;

	public int msg_type;

	public long sn;

	public int qty;

	public string send_nick;

	public int send_ctype;

	public int send_type;

	public int msg_value;

	public int char_id;

	public TimerData timer;

	public int category;

	public string subData = string.Empty;

	public GameObject gameObject;
}
