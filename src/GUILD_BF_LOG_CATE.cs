/*
 * Battlefield log filter flags; ALL (0x7) combines TOTAL, MY and ENEMY.
 */
using System;

[Flags]
public enum GUILD_BF_LOG_CATE
{
	NONE = 0x0,
	TOTAL = 0x1,
	MY = 0x2,
	ENEMY = 0x4,
	ALL = 0x7
}
