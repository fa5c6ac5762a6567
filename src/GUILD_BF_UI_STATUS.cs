/*
 * Battlefield UI parts as flags, which can be combined, such as BASE|GRAPH (0x5).
 */
using System;

[Flags]
public enum GUILD_BF_UI_STATUS
{
	NONE = 0x0,
	BASE = 0x1,
	TILENAME = 0x2,
	GRAPH = 0x4
}
