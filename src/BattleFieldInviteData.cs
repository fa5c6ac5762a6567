/*
 * One guild entry in the battlefield recommend, apply or invite lists, filled from server JSON;
 * the popup sets slotType afterwards to record which list it came from.
 */
using UnityEngine;
using Save;
using JsonData;

public class BattleFieldInviteData : JsonParser<BattleFieldInviteData>
{
	public int			battle_point		= 0;
	public int			guild_member_count	= 0;
	public string		guild_name			= string.Empty;

	public int			win					= 0;
	public int			guild_no			= 0;
	public long			invite_time			= 0;
	public long			invite_end_time		= 0;
	public int			draw				= 0;
	public int			lose				= 0;

	public int			invite_status		= 0;
	public int			max_member_count	= 0;
	public int			guild_level			= 1;	// 初期値が１
	public int			guild_status		= 0;

	public BATTLE_FILED_INVITE_SLOT_TYPE	slotType	= BATTLE_FILED_INVITE_SLOT_TYPE.TYPE_APPLY;
}
