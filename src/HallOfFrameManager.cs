/*
 * Singleton that loads hall-of-fame ranking data from the server and sends deck updates back to
 * it. General rankings come from a query-string GET whose JSON "hof_info" array is parsed into
 * HofInfo objects. Chance-land rankings come from a packet request and are grouped by rank type. A
 * finished load sets the static isLoad_ flag and runs the single stored callback; the getters
 * return null until that flag is set. UnLoad and the deck-update response both drop the instance,
 * so the next access to instance builds a fresh, empty manager that must be loaded again.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using Monster;
using LitJson;
using LibForPacket;

public class HallOfFrameManager
{
	/// <summary>
	/// Takes no arguments; it is run when a ranking load or deck update response arrives.
	/// </summary>
	public delegate void OnSuccessResponse();

	/// <summary>
	/// Static while the data is held per instance, so it is reset wherever instance_ is discarded,
	/// and the getters test it before reading the lists.
	/// </summary>
	private static bool isLoad_ = false;
	public static bool IsLoad { get { return isLoad_; } }

	/// <summary>
	/// Only one pending callback is held: each Load, ChanceLandLoad or RequestUpdateDeck overwrites
	/// it, so only the latest caller is notified.
	/// </summary>
	private OnSuccessResponse call_func = null;
	/// <summary>
	/// Keyed by rank_type; GetChanceLandDeck reads keys 1 and 2.
	/// </summary>
	public Dictionary<int, List<WWWPacket.ChanceLandRank>> chanceLandRank = new Dictionary<int, List<WWWPacket.ChanceLandRank>>();

	private static HallOfFrameManager instance_ = null;
	/// <summary>
	/// Created lazily; because UnLoad and ResponseUpdateDeck set instance_ to null, the next read
	/// here yields a new manager with empty lists.
	/// </summary>
	public static HallOfFrameManager instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new HallOfFrameManager();
			}
			return instance_;
		}
	}
	
	private List<HofInfo> m_HofInfoList = new List<HofInfo>();

	/// <summary>
	/// When data is already loaded, UnLoad discards the old instance first, so the callback and
	/// request below go to a freshly created manager; completion arrives later through
	/// ResponseRankingData.
	/// </summary>
	public static void Load(OnSuccessResponse func)
	{
		if (isLoad_)
		{
			UnLoad();
		}

		instance.call_func = func;
		instance.RequestRankingData();
	}

	/// <summary>
	/// Only page 1 is requested; RecvChancelandRankList handles the reply.
	/// </summary>
	public static void ChanceLandLoad(OnSuccessResponse func)
	{
		if (isLoad_)
		{
			UnLoad();
		}

        instance.call_func = func;
        int page = 1;
        GenericPacket<NetChanceLandRankList>.SendPacket(new CallbackPacket(instance.RecvChancelandRankList), page);
    }

	/// <summary>
	/// Dispose runs on the current instance before instance_ is cleared; if none existed yet, the
	/// getter creates one just to dispose it.
	/// </summary>
	public static void UnLoad()
	{
		instance.Dispose();
		isLoad_ = false;
		instance_ = null;
	}

    /// <summary>
    /// On a null packet or missing detail the callback still fires but isLoad_ stays false, so
    /// callers see null from GetChanceLandDeck.
    /// </summary>
    public void RecvChancelandRankList(object[] p)
    {
        var recvPacket = Monster.Utility.SafeGet(p, 0) as NetChanceLandRankList.ResChanceLandRankList;

        if (recvPacket == null || recvPacket.detail == null)
        {
            Debug.LogError("RecvChancelandRankList ranklist failed");
            if (call_func != null)
                call_func();
            return;
        }

        // Cleared so a repeated response does not append duplicates to the existing groups.
        chanceLandRank.Clear();

        // Groups ranks by type in server order, e.g. ranks a(type 1), b(type 2), c(type 1) give
        // {1: [a, c], 2: [b]}.
        for (int i = 0; i < recvPacket.detail.rankList.Count; i++)
        {
            WWWPacket.ChanceLandRank rank = recvPacket.detail.rankList[i];
            List<WWWPacket.ChanceLandRank> list;
            if(chanceLandRank.TryGetValue(rank.rank_type, out list) == false)
            {
                list = new List<WWWPacket.ChanceLandRank>();
                list.Add(rank);
                chanceLandRank.Add(rank.rank_type, list);
            }
            else
            {
                list.Add(rank);
            }
        }

        isLoad_ = true;
        if (call_func != null)
            call_func();
    }




    /// <summary>
    /// Returns null when not loaded and an empty map when no ranks of that type exist; otherwise
    /// rank_no maps to its entry, and a repeated rank_no would make Dictionary.Add throw.
    /// </summary>
    public Dictionary<int, WWWPacket.ChanceLandRank> GetChanceLandDeck(HOF_GAMEMODE mode)
    {
        Dictionary<int, WWWPacket.ChanceLandRank> tmpDeckList = new Dictionary<int, WWWPacket.ChanceLandRank>();
        if (!isLoad_)
        {
            Debug.LogError("HallOfFrmaeManager is not load.");
            return null;
        }

        // 1 = min, 2 = char
        int type = mode == HOF_GAMEMODE.CHANCELAND_DICE_MIN ? 1 : 2; 

        List<WWWPacket.ChanceLandRank> list;
        if (chanceLandRank.TryGetValue(type, out list))
        {
            for (int i = 0; i < list.Count; i++)
            {
                tmpDeckList.Add(list[i].rank_no, list[i]);
            }
        }

        return tmpDeckList;
    }



	/// <summary>
	/// The callback is stored before the request so the response can run it; arena sends all three
	/// decks and ignores deckNum, other modes send only deck deckNum (1-based).
	/// </summary>
	public static void RequestUpdateDeck(HOF_GAMEMODE mode, int deckNum, DeckInfo deckInfo, OnSuccessResponse func)
	{
		instance.call_func = func;

		if (mode == HOF_GAMEMODE.MODE_ARENA)
		{
			instance.RequestArenaUpdateDeck(deckInfo);
		}
		else
		{
			instance.RequestUpdateDeck(mode, deckNum, deckInfo);
		}
	}

	/// <summary>
	/// Keeps entries of the given mode with ranking 3 or less, keyed by ranking, e.g. rankings 1, 2
	/// and 5 give keys 1 and 2; two entries sharing a ranking would make Add throw.
	/// </summary>
	public Dictionary<int, HofInfo> GetDeckListWithMode(HOF_GAMEMODE mode)
	{
		Dictionary<int, HofInfo> tmpDeckList = new Dictionary<int, HofInfo>();
		if (!isLoad_)
		{
			Debug.LogError("HallOfFrmaeManager is not load.");
			return null;
		}

		for (int i = 0; i < m_HofInfoList.Count; i++)
		{
			if (m_HofInfoList[i].gameMode.Equals(mode) && m_HofInfoList[i].ranking <= 3)
			{
				tmpDeckList.Add(m_HofInfoList[i].ranking, m_HofInfoList[i]);
			}
		}
		
		return tmpDeckList;
	}

	/// <summary>
	/// Leaves m_HofInfoList null, so the instance is not meant to be reused; UnLoad discards it
	/// right after.
	/// </summary>
	void Dispose()
	{
		for (int i = 0; i < m_HofInfoList.Count; i++)
		{
			m_HofInfoList[i].Dispose();
		}

		m_HofInfoList.Clear();
		m_HofInfoList = null;
		call_func = null;
	}

	/// <summary>
	/// Maps a mode to the server gametype, PVP to 2 and arena to 4; any other mode yields 0, which
	/// RequestUpdateDeck treats as a reason to send nothing.
	/// </summary>
	int GetGameTypeWithMode(HOF_GAMEMODE mode)
	{
		if (mode == HOF_GAMEMODE.MODE_PVP) return 2;
		else if (mode == HOF_GAMEMODE.MODE_ARENA) return 4;

		Debug.LogError("mode has not exist type.");
		return 0;
	}

	/// <summary>
	/// The handler is passed by name as a string, so it must keep matching ResponseRankingData.
	/// </summary>
	void RequestRankingData()
	{
		StringBuilder sb = new StringBuilder(256);
		sb.Append("gethofinfo?sid="); sb.Append(FriendManager.instance.myData.sid);
		WWWUtil.instance.Get(sb.ToString(), this, "ResponseRankingData", "RequestRankingData");
	}

	/// <summary>
	/// Streams the JSON: after the "hof_info" property, an object start creates a HofInfo, each
	/// property token is parsed into it, and an object end appends it to m_HofInfoList. On failure
	/// a popup is shown, the callback is not run and isLoad_ is left unchanged.
	/// </summary>
	void ResponseRankingData(IJsonPacket packet, string text, bool isFailed)
	{
		if (!isFailed)
		{
			// 정상 처리 완료.
			HofInfo hofInfo = null;

			JsonReader jr = new JsonReader(text);
			while (jr.Read())
			{
				if (JsonUtil.IsPropertyToken(jr))
				{
					if (JsonUtil.IsPropertyName(jr, "hof_info"))
					{
						while (jr.Read())
						{
							// Ends only the inner loop; the outer loop keeps scanning the rest of
							// the document for another "hof_info".
							if (JsonUtil.IsArrayEndToken(jr)) break;

							if (JsonUtil.IsObjectStartToken(jr))
							{
								hofInfo = new HofInfo();
							}
							else if (JsonUtil.IsObjectEndToken(jr))
							{
								m_HofInfoList.Add(hofInfo);
								hofInfo = null;
							}
							else if (JsonUtil.IsPropertyToken(jr))
							{
								hofInfo.Parse(hofInfo, jr);
							}
						}
					}
				}
			}
			jr.Close();

			// Set only after parsing finishes, so the getters never see a partly filled list.
			isLoad_ = true;

			if (call_func != null)
				call_func();
		}
		else
		{
			Debug.LogError("response fail : " + text);
			// The localized ERROR4 text is formatted with the server's response text.
			PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), text), null, "LoadTitle");
		}
	}

	/// <summary>
	/// Builds gametype and deckno, then the same set of keys for slots s1 to s3, and finally
	/// pet_id. An empty slot is sent as a default CharacterData, so every key is always present.
	/// </summary>
	void RequestUpdateDeck(HOF_GAMEMODE mode, int deckNum, DeckInfo deckInfo)
	{
		int modeIdx = GetGameTypeWithMode(mode);
		if (modeIdx == 0) return;

		StringBuilder sb = new StringBuilder();
		sb.Append("updatehofdeck?sid="); sb.Append(FriendManager.instance.myData.sid);
		sb.Append("&gametype="); sb.Append(modeIdx);
		sb.Append("&deckno="); sb.Append(deckNum);

		for (int i = 0; i < 3; i++)
		{
			// deckNum is 1-based, while GetCharacterData takes a 0-based deck index.
			CharacterData charData = deckInfo.GetCharacterData(deckNum - 1, i);
			if (charData == null) charData = new CharacterData();

			sb.Append(string.Format("&s{0}btype=", (i + 1))); sb.Append((int)charData.strategyType);
			sb.Append(string.Format("&s{0}ctype=", (i + 1))); sb.Append(charData.character);
			sb.Append(string.Format("&s{0}lv=", (i + 1))); sb.Append(charData.level);
			sb.Append(string.Format("&s{0}maxlv=", (i + 1))); sb.Append(charData.maxLevel);
			sb.Append(string.Format("&s{0}elv=", (i + 1))); sb.Append(charData.enchant_lv);
			sb.Append(string.Format("&s{0}item1=", (i + 1))); sb.Append(charData.weapon_item_id);
			sb.Append(string.Format("&s{0}item2=", (i + 1))); sb.Append(charData.armor_item_id);
			sb.Append(string.Format("&s{0}item3=", (i + 1))); sb.Append(charData.necklace_item_id);
			sb.Append(string.Format("&s{0}item4=", (i + 1))); sb.Append(charData.ring_item_id);
			sb.Append(string.Format("&s{0}item5=", (i + 1))); sb.Append(charData.orb_item_id);
			sb.Append(string.Format("&s{0}item5enabled=", (i + 1))); sb.Append(charData.orb_slot_enable ? 1 : 0);
			sb.Append(string.Format("&s{0}skill=", (i + 1))); sb.Append(charData.skillChange);
			// The five equipment enchant levels are packed into one value by
			// CommonUtil.Int5ToLong1.
			sb.Append(string.Format("&s{0}itemelv=", (i + 1))); sb.Append(CommonUtil.Int5ToLong1(charData.weapon_enchant_lv, charData.armor_enchant_lv, charData.necklace_enchant_lv, charData.ring_enchant_lv, charData.orb_enchant_lv));
			sb.Append(string.Format("&s{0}costumeid=", (i + 1))); sb.Append(charData.skinIdx);
			sb.Append(string.Format("&s{0}costume_grade=", (i + 1))); sb.Append(charData.skin_grade);

			// 소울스톤
			int[] itemIdArr = new int[5];
			int[] lvArr = new int[5];
			int[] typeArr = new int[5];
			int[] optionArr = new int[5];
			// Sockets without a stone keep the arrays' default 0, so each list always has five
			// values, e.g. "&s1soulstone=101,0,0,0,0".
			for (int j = 0; j < 5; j++)
			{
				SoulStone soulStone = charData.GetEpuipedSoulStone(j);
				if (soulStone != null)
				{
					itemIdArr[j] = soulStone.item_id;
					lvArr[j] = soulStone.enchant_lv;
					typeArr[j] = (int)soulStone.option_type;
					optionArr[j] = soulStone.option_value;
				}
			}
			sb.Append(string.Format("&s{0}soulstone=", (i + 1))); sb.Append(string.Format("{0},{1},{2},{3},{4}", itemIdArr[0], itemIdArr[1], itemIdArr[2], itemIdArr[3], itemIdArr[4]));
			sb.Append(string.Format("&s{0}soulstoneelv=", (i + 1))); sb.Append(string.Format("{0},{1},{2},{3},{4}", lvArr[0], lvArr[1], lvArr[2], lvArr[3], lvArr[4]));
			sb.Append(string.Format("&s{0}soulstone_option_type=", (i + 1))); sb.Append(string.Format("{0},{1},{2},{3},{4}", typeArr[0], typeArr[1], typeArr[2], typeArr[3], typeArr[4]));
			sb.Append(string.Format("&s{0}soulstone_option_value=", (i + 1))); sb.Append(string.Format("{0},{1},{2},{3},{4}", optionArr[0], optionArr[1], optionArr[2], optionArr[3], optionArr[4]));
		}

		// Sends pet_id 0 when the deck has no pet.
		PetData petData = deckInfo.GetPetDataByDeckIdx(deckNum - 1);
		sb.Append("&pet_id="); sb.Append(petData == null ? 0 : petData.character);
		WWWUtil.instance.Get(sb.ToString(),
			this, "ResponseUpdateDeck", "ResponseUpdateDeck");
	}

	/// <summary>
	/// Sends all three arena decks: keys take the form "&amp;d{deck}s{slot}…", e.g. the level of
	/// deck 2, slot 3 becomes "&amp;d2s3lv=", and each deck adds its own "&amp;d{deck}petid=".
	/// </summary>
	void RequestArenaUpdateDeck(DeckInfo deckInfo)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("updatehofarenadeck?sid="); sb.Append(FriendManager.instance.myData.sid);

		for (int i = 1; i <= 3; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				CharacterData charData = deckInfo.GetCharacterData(i - 1, j);
				if (charData == null) charData = new CharacterData();

				sb.Append(string.Format("&d{0}s{1}btype=", i, (j + 1))); sb.Append((int)charData.strategyType);
				sb.Append(string.Format("&d{0}s{1}ctype=", i, (j + 1))); sb.Append(charData.character);
				sb.Append(string.Format("&d{0}s{1}lv=", i, (j + 1))); sb.Append(charData.level);
				sb.Append(string.Format("&d{0}s{1}maxlv=", i, (j + 1))); sb.Append(charData.maxLevel);
				sb.Append(string.Format("&d{0}s{1}elv=", i, (j + 1))); sb.Append(charData.enchant_lv);
				sb.Append(string.Format("&d{0}s{1}item1=", i, (j + 1))); sb.Append(charData.weapon_item_id);
				sb.Append(string.Format("&d{0}s{1}item2=", i, (j + 1))); sb.Append(charData.armor_item_id);
				sb.Append(string.Format("&d{0}s{1}item3=", i, (j + 1))); sb.Append(charData.necklace_item_id);
				sb.Append(string.Format("&d{0}s{1}item4=", i, (j + 1))); sb.Append(charData.ring_item_id);
				sb.Append(string.Format("&d{0}s{1}item5=", i, (j + 1))); sb.Append(charData.orb_item_id);
				sb.Append(string.Format("&d{0}s{1}item5enabled=", i, (j + 1))); sb.Append(charData.orb_slot_enable ? 1 : 0);
				sb.Append(string.Format("&d{0}s{1}skill=", i, (j + 1))); sb.Append(charData.skillChange);
				sb.Append(string.Format("&d{0}s{1}itemelv=", i, (j + 1))); sb.Append(CommonUtil.Int5ToLong1(charData.weapon_enchant_lv, charData.armor_enchant_lv, charData.necklace_enchant_lv, charData.ring_enchant_lv, charData.orb_enchant_lv));
				sb.Append(string.Format("&d{0}s{1}costumeid=", i, (j + 1))); sb.Append(charData.skinIdx);
				sb.Append(string.Format("&d{0}s{1}costume_grade=", i, (j + 1))); sb.Append(charData.skin_grade);

				// 소울스톤
				int[] itemIdArr = new int[5];
				int[] lvArr = new int[5];
				int[] typeArr = new int[5];
				int[] optionArr = new int[5];
				for (int k = 0; k < 5; k++)
				{
					SoulStone soulStone = charData.GetEpuipedSoulStone(k);
					if (soulStone != null)
					{
						itemIdArr[k] = soulStone.item_id;
						lvArr[k] = soulStone.enchant_lv;
						typeArr[k] = (int)soulStone.option_type;
						optionArr[k] = soulStone.option_value;
					}
				}
				sb.Append(string.Format("&d{0}s{1}soulstone=", i, (j + 1))); sb.Append(string.Format("{0},{1},{2},{3},{4}", itemIdArr[0], itemIdArr[1], itemIdArr[2], itemIdArr[3], itemIdArr[4]));
				sb.Append(string.Format("&d{0}s{1}soulstoneelv=", i, (j + 1))); sb.Append(string.Format("{0},{1},{2},{3},{4}", lvArr[0], lvArr[1], lvArr[2], lvArr[3], lvArr[4]));
				sb.Append(string.Format("&d{0}s{1}soulstone_option_type=", i, (j + 1))); sb.Append(string.Format("{0},{1},{2},{3},{4}", typeArr[0], typeArr[1], typeArr[2], typeArr[3], typeArr[4]));
				sb.Append(string.Format("&d{0}s{1}soulstone_option_value=", i, (j + 1))); sb.Append(string.Format("{0},{1},{2},{3},{4}", optionArr[0], optionArr[1], optionArr[2], optionArr[3], optionArr[4]));
			}

			PetData petData = deckInfo.GetPetDataByDeckIdx(i - 1);
			sb.AppendFormat("&d{0}petid=", i); sb.Append(petData == null ? 0 : petData.character);
		}

		WWWUtil.instance.Get(sb.ToString(),
			this, "ResponseUpdateDeck", "ResponseUpdateDeck");
	}

	/// <summary>
	/// Success runs the callback; failure shows a popup without running it. Either way the state is
	/// reset below.
	/// </summary>
	void ResponseUpdateDeck(IJsonPacket packet, string text, bool isFailed)
	{
		if (!isFailed)
		{
			// 정상 처리 완료.
			// 업데이트 성공 - 콜백함수 호출
			if (call_func != null)
				call_func();
		}
		else
		{
			if ("gametype-missing" == text)
			{
				// fail - 필수 매개변수 gametype 이 입력되지 않았습니다.
				Debug.LogError("response fail : " + text);
				PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), text), null, "LoadTitle");
			}
			else 
			{
				Debug.LogError("response fail : " + text);
				PopupUI.instance.ShowOk(string.Format(Localization.Localize("ERROR4"), text), null, "LoadTitle");
			}
		}

		// Clears the pending callback and drops the instance, so ranking data must be loaded again
		// before the getters return anything.
		call_func = null;
		isLoad_ = false;
		instance_ = null;
	}
}
