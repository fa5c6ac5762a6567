using System.Collections.Generic;

/// <summary>
/// The part every game reply may carry besides its own data: the csns of characters whose costume
/// ran out ("expired_costume_csn"). WWWUtil reads each reply into it and calls PacketSetting, which
/// takes the costume off those characters.
/// </summary>
public class NetworkCommonPacket
{
	public List<long> expired_costume_csn;

	public void PacketSetting()
	{
		if (expired_costume_csn == null || FriendManager.instance == null || FriendManager.instance.myData == null)
		{
			return;
		}
		for (int i = 0; i < expired_costume_csn.Count; ++i)
		{
			CharacterData character = FriendManager.instance.GetMyCharacterData(expired_costume_csn[i]);
			if (character != null)
			{
				character.skinIdx = 0;
				character.skin_grade = CommonConst.SKIN_GRADE_DEFAULT;
			}
		}
	}
}
