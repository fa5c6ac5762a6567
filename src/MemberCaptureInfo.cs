using System.Collections.Generic;
using LitJson;

/// <summary>
/// A guild member in the guild war's ready list (BattleFieldReadyInfoPopup): the player, its grade
/// in the guild, whether it is blocked (block_info 3 is left out of the list) and the war team it
/// set: characters by slot (deck_1 to deck_5) and pet (pet_info).
/// </summary>
public class MemberCaptureInfo : JsonParser<MemberCaptureInfo>
{
	public long usn;
	public string nick = string.Empty;
	public string img_url = string.Empty;
	public int member_grade;
	public int enchant_lv;
	public int block_info;
	/// <summary>The character shown for a member without a picture.</summary>
	public int ThumbnailID;
	public Dictionary<int, CharacterData> deckList = new Dictionary<int, CharacterData>();
	public PetData petData;

	public override void Parse(MemberCaptureInfo obj, JsonReader reader)
	{
		string name = reader.Value as string;
		if (name != null && name.StartsWith("deck_"))
		{
			int slot;
			reader.Read();
			if (int.TryParse(name.Substring(5), out slot) && !JsonUtil.IsValueNull(reader))
			{
				CharacterData data = new CharacterData();
				GuildBattle.GuildBattleData.ParseCharacterDeck(JsonUtil.GetValue(reader), ref data);
				deckList[slot] = data;
			}
		}
		else if (name == "pet_info")
		{
			reader.Read();
			if (!JsonUtil.IsValueNull(reader))
			{
				GuildBattle.GuildBattleData.ParsePetDeck(JsonUtil.GetValue(reader), ref petData);
			}
		}
		else
		{
			base.Parse(obj, reader);
		}
	}
}
