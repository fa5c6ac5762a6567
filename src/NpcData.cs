using System;
using UnityEngine;

/// <summary>
/// An NPC line of a round (the round data's "npc" list): the character who speaks (mob at level,
/// shown as textCharacter), the text and how long it shows, the trigger that starts it (0: none)
/// and what comes with it (bossAni 0: the line, 1: the boss's entrance).
/// </summary>
[Serializable]
public class NpcData
{
	public int mob;
	public int level;
	public int textCharacter;
	public int textId;
	public int textTime;
	public int trigger;
	public int bossAni;
}
