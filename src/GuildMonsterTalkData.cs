using System.Collections.Generic;

/// <summary>What the guild monster says in one situation: its lines by monster grade, the animation it plays and the talk that follows.</summary>
public class GuildMonsterTalkData
{
	public Dictionary<int, List<string>> table = new Dictionary<int, List<string>>();
	public string playAni = string.Empty;
	public GuildMonsterTalkType nextType = GuildMonsterTalkType.None;
}
