/// <summary>
/// Note deletion kinds: none, received or sent, each singly or all.
/// </summary>
public enum E_CHATNTOE_DELETE_TYPE
{
	eCDT_NONE,
	eCDT_RECEIVE,
	eCDT_RECEIVE_ALL,
	eCDT_SEND,
	eCDT_SEND_ALL
}
