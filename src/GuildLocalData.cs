/*
 * Guild enums for join type, guild state, member grade and skill type, all with explicit values.
 * Auto is another name of Free, so both equal 1.
 */
using UnityEngine;
using PROTOCOL.LOBBY;
using ClientCommon;
using table;
using AssetBundles;
using Debug = UnityEngine.Debug;
using ProtocolNetwork;
using DataAPI;
using DataAsset;

public enum GuildJoinType
{
	Request = 0,		// 승인 필요
    Free = 1,			// 자유가입
    Auto = Free,
}

public enum GuildState
{
	Normal				= 0,
	DoingBreak			= 1,	// 해체 진행중 상태
	Breaked				= 2,	// 해체 상태
}

public enum GuildMemberGrade
{
	None				= -1,
	Master				= 0,
	Normal				= 1,
	SubMaster			= 2,
}

public enum GuildSkillType
{
	ATK					= 0,
	DEF					= 1,
	EXP					= 2,
	GOLD				= 3,
}
