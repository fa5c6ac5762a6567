/*
 * Static helpers in one partial class: a shared StringBuilder, rounding, banned-word lookups over
 * a JSON text asset, arithmetic on integer stage indices, and random picks from arrays or lists.
 * Stage indices are read by position: index / 10000 gives the theme, (index % 1000) / 100 the
 * difficulty digit, and index % 100 the stage number, so 720305 reads as theme 72, difficulty 3,
 * stage 5. The next, previous and final-stage methods first ask SharedData.GetGameMode for the
 * mode and hand off to a per-mode helper, which builds on GetStageNum, GetNumOfStagePerTheme and
 * the IsFinal checks. Region methods convert between StageRegion values and stage indices, and
 * their range checks depend on the enum's declared order. The static sb is one instance reused by
 * GetStringBuilder and GetNumberFromString, so text held in it by one caller is wiped by the next
 * call.
 */
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary> 자주 사용할 유틸 모음. </summary>
public partial class CommonUtil
{
	#region static 필드 변수
	private static ExchangeClient.OnSuccess onSuccessCallback; // 성공시 돌아오는 delegate입니다.
	private static Dictionary<string, int> keyIndexTable;
	private static Dictionary<string, int> keyValueTable;
	#endregion

	#region 필드 변수
    /// <summary>
    /// One builder shared by GetStringBuilder and GetNumberFromString; since it is static and
    /// reused, its contents from one caller are wiped by the next call to either method.
    /// </summary>
    private static StringBuilder sb = new StringBuilder();
	private static List<UICamera> cameraList_ = new List<UICamera>();
    #endregion

	/// <summary>
	/// Hands out the shared sb after emptying it. A positive ensureCapacity pre-grows the buffer,
	/// while zero or a negative value skips the reserve. Every call returns the same object, so a
	/// reference kept across another call here sees its text cleared.
	/// </summary>
	public static StringBuilder GetStringBuilder(int ensureCapacity)
	{
		// Setting Length to 0 empties the text but keeps the allocated capacity for reuse.
		sb.Length = 0;
		if(0 < ensureCapacity)
		{
			sb.EnsureCapacity(ensureCapacity);
		}
		return sb;
	}

	#region Math
	/// <summary> 반올림 수행 </summary>
	public static int RoundToInt(float v)
	{
		// Mathf.RoundToInt sends a value ending in .5 to the nearest even integer, so 2.5f gives 2
		// and 3.5f gives 4.
		return Mathf.RoundToInt(v);
	}
	public static long RoundToLong(double v)
	{
		// System.Math.Round with no mode also rounds halves to even before the cast: 2.5 gives 2
		// and 3.5 gives 4.
		return (long)System.Math.Round(v);
	}
	#endregion

	//1  금지단어
	//0  사용가능 단어

	//1 원하는 string을 넣으면 리스트에 있는 제한 단어와 비교
	//2 string을 중간에 검색  WORLD  라는 단어가 제한단어에 있으면 WORLDkdkdk 포함하여 return true
	/// <summary>슬랭워드 체크 </summary>
	public static bool CheckSlang(string a_name)
	{
		// The ban-word table is loaded on every call and streamed token by token with LitJson.
		// Each object's word and type are stored as their properties arrive and tested only when
		// the object closes.
		TextAsset textAsset = AssetBundleLoader.Load<TextAsset>("text/data/TB_M_BAN_WORD.txt");

        // With no asset, every name counts as allowed.
        if (null == textAsset) {
            return false;
        }
        
		// type and strWord carry over from one object to the next, so an object that lacks one of
		// the properties is tested with the value from the previous object.
		int type = 0;
		string strWord = null;
		// string.Contains is case-sensitive, so upper-casing the input only matches table words
		// that are stored upper-case. Matching is by substring, so with WORLD banned, "worldkdkdk"
		// becomes WORLDKDKDK and is caught.
		string name = a_name.ToUpper();
		JsonReader reader = new JsonReader(textAsset.text);
		while(reader.Read())
		{
			if(JsonUtil.IsObjectEndToken(reader))
			{
				// Only entries with type 1 are banned; type 0 entries are read and passed over.
				// The first banned match returns at once without scanning the rest.
				if(1 == type && name.Contains(strWord))
				{
					return true;
				}
			}
			else if(JsonUtil.IsPropertyToken(reader))
			{
				if(JsonUtil.IsPropertyName(reader, "word"))
				{
					strWord = JsonUtil.GetValue(reader);
				}
				else if(JsonUtil.IsPropertyName(reader, "type"))
				{
					type = JsonUtil.GetValueInt(reader);
				}
			}
		}
		reader.Close();
		return false;
	}

	/// <summary>금지단어 체크하고 포함된 금지단어를 리턴한다.</summary>
	public static string GetSlang(string text)
	{
		// Runs the same scan as CheckSlang, but returns the first type-1 word found inside the
		// upper-cased text instead of a flag. The empty string means there was no match or no
		// table.
		TextAsset textAsset = AssetBundleLoader.Load<TextAsset>("text/data/TB_M_BAN_WORD.txt");
		
		if(null != textAsset)
		{
			int type = 0;
			string strWord = null;
			string useword = text.ToUpper();
			JsonReader reader = new JsonReader(textAsset.text);
			while(reader.Read())
			{
				if(JsonUtil.IsObjectEndToken(reader))
				{
					// The word is returned exactly as stored in the table. For example, a type-1
					// entry ABC in the text "xxabcxx" returns ABC.
					if(1 == type && useword.Contains(strWord))
					{
						return strWord;
					}
				}
				else if(JsonUtil.IsPropertyToken(reader))
				{
					if(JsonUtil.IsPropertyName(reader, "word"))
					{
						strWord = JsonUtil.GetValue(reader);
					}
					else if(JsonUtil.IsPropertyName(reader, "type"))
					{
						type = JsonUtil.GetValueInt(reader);
					}
				}
			}
			reader.Close();
		}
		return string.Empty;
    }

	/// <summary>금지단어 체크하고 포함된 금지단어를 리턴한다.</summary>
	public static string GetSlangByTextArray(string[] texts)
	{
		//단어들 받아서,,,, 칸마다 바꿔주기...
		List<string> wordList = new List<string>(texts.Length);
        for (int i = 0; i < texts.Length; ++i) {
			wordList.Add(texts[i].ToUpper());
        }

		TextAsset textAsset = AssetBundleLoader.Load<TextAsset>("text/data/TB_M_BAN_WORD.txt");
		
		if(null != textAsset)
		{
			int type = 0;
			string word = null;
			JsonReader reader = new JsonReader(textAsset.text);
			while(reader.Read())
			{
				if(JsonUtil.IsObjectEndToken(reader))
				{
					// FindIndex returns -1 when no text contains the word, so any index of 0 or
					// more means at least one text matched. Only the banned word is returned, not
					// which text held it.
					if(1 == type && (-1 < wordList.FindIndex((string text) => { return text.Contains(word); })))
					{
						return word;
					}
				}
				else if(JsonUtil.IsPropertyToken(reader))
				{
					if(JsonUtil.IsPropertyName(reader, "word"))
					{
						word = JsonUtil.GetValue(reader);

					}
					else if(JsonUtil.IsPropertyName(reader, "type"))
					{
						type = JsonUtil.GetValueInt(reader);
					}
				}
			}
			reader.Close();
		}
		return string.Empty;
    }

    #region Stage && WorldStage

	// 테마별 스테이지 수
	public static int GetNumOfStagePerTheme(int theme)
	{
		// The checks run in this order, so a theme that IsWorldTheme accepts never reaches the 91,
		// 101, 111, 21/9 or 141 branches. Theme 6 returns 12, theme 81 returns 4, and any theme
		// not listed falls through to CommonConst.NumOfStagePerTheme.
		if(theme == 6) { // 무한던전
			return 12;
		}
		else if(theme == 81) { // 일일스테이지
			return 4;
		}
        else if (IsWorldTheme((StageTheme)theme))
        { // 최전방 지역
			return CommonConst.NumOfStagePerWorld;
		}
        else if (theme == 91)//절망 월드 
        {
            return CommonConst.NumOfStagePerDespair; 
        }
        else if (theme == 101)//천상계 
        {
            return CommonConst.NumOfStagePerHeaven;
        }
        else if (theme == 111)//동방 
        {
            return CommonConst.NumOfStagePerOrient;
        }
		// 격파 월드
		if(theme == 21 || theme == 9)
		{
			return CommonConst.NumOfStagePerCrack;
		}
        else if (theme == 141)//혼돈
        {
            return CommonConst.NumOfStagePerChaos;
        }
		return CommonConst.NumOfStagePerTheme;
    }

    // 지역별 스테이지 수
    public static int GetNumOfStagePerStageRegion(StageRegion region)
    {
        // Each branch tests an inclusive range between two StageRegion members, so the result
        // depends on the enum's declared order, and a member inserted inside a range takes that
        // range's count. Any value at or below Hard_Mineral, including values below Easy_Frontier,
        // gets the world count.
        if ((int)region <= (int)StageRegion.Hard_Mineral)
        {
            return CommonConst.NumOfStagePerWorld;
        }
        else if ((int)region >= (int)StageRegion.Easy_Despair && (int)region <= (int)StageRegion.Hard_Despair)
        {
            return CommonConst.NumOfStagePerDespair;
        }
        else if ((int)region >= (int)StageRegion.Easy_Heaven && (int)region <= (int)StageRegion.Hard_Heaven)
        {
            return CommonConst.NumOfStagePerHeaven;
        }
        else if ((int)region >= (int)StageRegion.Easy_Orient && (int)region <= (int)StageRegion.Hard_Destruction)
        {
            return CommonConst.NumOfStagePerOrient;
        }
        else if ((int)region >= (int)StageRegion.CRACK_FIRST && (int)region <= (int)StageRegion.CRACK_SECOND)
        {
            return CommonConst.NumOfStagePerCrack;
        }
        else if ((int)region >= (int)StageRegion.Mineral_Chaos && (int)region <= (int)StageRegion.Swamp_Chaos)
        {
            return CommonConst.NumOfStagePerChaos;
        }
        else if(region == StageRegion.Easy_Event)
        {
            // Easy_Event shares the crack stage count.
            return CommonConst.NumOfStagePerCrack;
        }
        else
        {
            return CommonConst.NumOfStagePerTheme;
        }
    }

    public static int GetNumOfStagePerWorldTheme(int theme)
    {
        int stageCount = 0;

        // Adding 70 maps themes 1 to 5 onto cases 71 to 75. Any other input, such as 0 or 6, gets
        // the default count, the same one used for theme 1.
        int t = 70 + theme;
        switch(t)
        {
        case 71:
            stageCount = CommonConst.NumOfStagePerWorldThemeDefault;
            break;

        case 72:
            stageCount = CommonConst.NumOfStagePerWorldThemeSwamp;
            break;

        case 73:
            stageCount = CommonConst.NumOfStagePerWorldThemeFortress;
            break;

        case 74:
            stageCount = CommonConst.NumOfStagePerWorldThemeLava;
            break;

        case 75:
            stageCount = CommonConst.NumOfStagePerWorldThemeMineral;
            break;

        default:
			stageCount = CommonConst.NumOfStagePerWorldThemeDefault;
            break;
        }

        return stageCount;
    }

    /// <summary>
    /// 스테이지 인덱스로 월드 테마를 구한다
    /// </summary>
    /// <param name="stageIndex"></param>
    /// <returns></returns>
    public static int GetWorldTheme(int stageIndex)
	{
		// Keeps only the ten-thousands digit: 720305 % 100000 = 20305, and 20305 / 10000 = 2.
		return ((stageIndex % 100000) / 10000);
	}

	/// <summary>
    /// 스테이지 인덱스로 월드 난이도를 구한다
    /// </summary>
    /// <param name="stageIndex"></param>
    /// <returns></returns>
	public static int GetWorldDifficulty(int stageIndex)
	{
		// Hundreds digit: 720305 % 1000 = 305, and 305 / 100 = 3.
		return ((stageIndex % 1000) / 100);
	}

    /// <summary>
    /// 스테이지 인덱스로 주차를 구한다
    /// </summary>
    /// <param name="stageIndex"></param>
    /// <returns></returns>
    public static WEEK_DAY GetWeekDay(int stageIndex)
    {
        // Reads the same hundreds digit as GetWorldDifficulty and casts it to WEEK_DAY. A digit
        // with no matching member yields an undefined enum value.
        return (WEEK_DAY)((stageIndex % 1000) / 100);
    }

    public static string GetWeekDayTextKey(WEEK_DAY week)
	{
		// The key is the member name, or the number as text when the value is undefined.
		return week.ToString();
	}

    /// <summary>
    /// 스테이지 인덱스로 일일던전 난이도를 구한다
    /// </summary>
    /// <param name="stageIndex"></param>
    /// <returns></returns>
    public static DailyDungeonDifficulty GetDailyDungeonDifficulty(int stageIndex)
    {
        // The last two digits, cast to the enum: 810203 % 100 = 3.
        return (DailyDungeonDifficulty)(stageIndex % 100);
    }
	
	/// <summary>
	/// 이전 스테이지 인덱스를 반환한다
	/// </summary>
	/// <param name="stageIndex"></param>
	/// <returns></returns>
    public static int GetPrevStageIndex(int stageIndex)
	{
        // Frontier and DespairWorld hand off to their own helpers, with the difficulty taken from
        // the hundreds digit. Every other mode uses the theme arithmetic below.
        if (SharedData.GetGameMode(stageIndex) == GameMode.Frontier)
        {
            return CommonUtil.GetPrevWorldStageIndex(stageIndex, CommonUtil.GetWorldDifficulty(stageIndex));
        }
        else if (SharedData.GetGameMode(stageIndex) == GameMode.DespairWorld)
        {
            return CommonUtil.GetPrevDespairWorldStageIndex(stageIndex, CommonUtil.GetWorldDifficulty(stageIndex));
        }
        else
	    {
		    // Indices at or below 10101 clamp to 10101, so the first stage returns itself as its
		    // previous stage.
		    if(10101 >= stageIndex)
            {
                return 10101;
            }
		    if(GetStageNum(stageIndex) == 1)
		    {
			    // On stage 1 of a theme, the result is the last stage of the previous theme at
			    // difficulty digit 1. For 30101, theme = 3 - 1 = 2 and the result is 20100 +
			    // GetNumOfStagePerTheme(2).
			    int theme = (stageIndex / 10000) - 1;
                return ((theme) * 10000 + 100 + GetNumOfStagePerTheme(theme));
		    }
		    else
		    {
			    // Any other stage steps back by one: 30105 gives 30104.
			    return (stageIndex - 1);
		    }
	    }
	}

	/// <summary>
	/// 다음 스테이지 인덱스를 반환한다
	/// </summary>
	/// <param name="stageIndex"></param>
	/// <returns></returns>
    public static int GetNextStageIndex(int stageIndex)
	{
        // This runs before the mode dispatch. When the lobby behavior is Dungeon_Next and the
        // stage is the final one for its mode, the result is the first stage of the next region,
        // as long as that region's value does not go past Swamp_Chaos.
        if (SharedData.lobbyEnterBehavior == LobbyEnterBehavior.Dungeon_Next &&
            IsFinalStage(stageIndex) &&
            (int)GetRegion(stageIndex) + 1 <= (int)StageRegion.Swamp_Chaos)
        {
            return GetFirstStageInRegion(GetNextRegion(stageIndex));
        }

        // GetGameMode is called again for each branch. The first mode that matches hands off to
        // its helper, and Borderline always returns its base index.
        if (SharedData.GetGameMode(stageIndex) == GameMode.Frontier)
        {
            return CommonUtil.GetNextWorldStageIndex(stageIndex, CommonUtil.GetWorldDifficulty(stageIndex));
        }
        else if (SharedData.GetGameMode(stageIndex) == GameMode.DespairWorld)
        {
            return CommonUtil.GetNextDespairWorldStageIndex(stageIndex);
        }
        else if (SharedData.GetGameMode(stageIndex) == GameMode.Heaven)
        {//천상계 던전
            return CommonUtil.GetNextHeavenStageIndex(stageIndex);
        }
        else if (SharedData.GetGameMode(stageIndex) == GameMode.Orient)
        {//동방 던전
            return CommonUtil.GetNextOrientStageIndex(stageIndex);
        }
        else if (SharedData.GetGameMode(stageIndex) == GameMode.Borderline)
        {
            return CommonConst.BORDERLINE_WORLD_STAGE_BASE_INDEX;
        }
        else if (SharedData.GetGameMode(stageIndex) == GameMode.Chaos)
        { 
            return CommonUtil.GetNextChaosStageIndex(stageIndex);
        }
        else if (SharedData.GetGameMode(stageIndex) == GameMode.Crack)
        {
            return CommonUtil.GetNextCrackStageIndex(stageIndex);
        }
        // Only modes not listed above reach this arithmetic, which uses the whole-index theme, for
        // example 2 for 20105.
        int theme = stageIndex / 10000;

        // The last stage of the last theme returns itself, so a caller can tell it has reached the
        // end when the next index equals the current one.
        if (IsFinalStage(stageIndex)) // 최종(최종 던전의 마지막 스테이지 Index)
		{
			return stageIndex;
        }

        // 0 means no stage yet and maps to CommonData.FirstDungeonStageIndex.
        if(0 == stageIndex) // 시작
        {
            return CommonData.FirstDungeonStageIndex;
        }

        // At the end of a theme, the result is stage 1 at difficulty digit 1 of the next theme: if
        // theme 2 has 10 stages, 20110 gives 30101. When the theme equals NumOfTheme, the index is
        // returned unchanged instead.
        if(GetStageNum(stageIndex) == GetNumOfStagePerTheme(theme))
		{
			if((stageIndex / 10000) == CommonConst.NumOfTheme)
			{
				return stageIndex;
			}
			else
			{
				return ((stageIndex / 10000) + 1) * 10000 + 101;
			}
		}
		else
		{
			// Within a theme, the stage advances by one: 20105 gives 20106.
			return stageIndex + 1;

		}
    }

    /// <summary>
    /// 이전 스테이지 인덱스를 반환한다
    /// </summary>
    /// <param name="stageIndex"></param>
    /// <returns></returns>
    public static int GetPrevWorldStageIndex(int stageIndex, int difficulty = 1)
    {
        // The floor for a difficulty is 710001 + difficulty * 100, which is 710101 for difficulty
        // 1. A stageIndex of 0, or any index at or below the floor, returns the floor.
        int basisIndex = 710001 + difficulty * 100;
        if (0 == stageIndex || basisIndex >= stageIndex)
        {
            return basisIndex;
        }

        if (GetStageNum(stageIndex) == 1)
        {
            // Stage 1 of a world theme steps back to the last stage of the previous theme at the
            // same difficulty. For 720201, theme = 2 - 1 = 1, and the result is 700000 + 10000 +
            // 200 + GetNumOfStagePerWorldTheme(1).
            int theme = GetWorldTheme(stageIndex) - 1;
            return (700000 + (theme * 10000) + (difficulty * 100)
                + (GetNumOfStagePerWorldTheme(theme)));
        }
        return stageIndex - 1;
    }

    /// <summary>
    /// 다음 스테이지 인덱스를 반환한다
    /// </summary>
    /// <param name="stageIndex"></param>
    /// <returns></returns>
    public static int GetNextWorldStageIndex(int stageIndex, int difficulty = 1)
    {
        // 0 starts at stage 1 of world theme 1 for the given difficulty, which is 710101 for
        // difficulty 1.
        if (0 == stageIndex)
        {
            return 710001 + difficulty * 100;
        }

        // At the last stage of a theme, the last enabled theme for this difficulty returns the
        // same index. Any other theme jumps to stage 1 of the next theme: the end of theme 2 at
        // difficulty 1 gives 700000 + 30000 + 100 + 1 = 730101.
        if (IsFinalWorldStage(stageIndex))
        {
            // 해당 난이도의 최종 스테이지이고
            if (IsFinalWorldTheme(stageIndex, difficulty))
            {
                // 해당 난이도의 최종 테마이면
                return stageIndex;
            }
            else
            {
                // 해당 난이도의 최종 테마가 아니면
                return (700000 + ((GetWorldTheme(stageIndex) + 1) * 10000) + 
                        (difficulty * 100) + 1);
            }

        }
        return stageIndex + 1;
    }

    public static int GetPrevDespairWorldStageIndex(int stageIndex, int difficulty)
    {
        // 910001 + difficulty * 100 is stage 1 of that difficulty, which is 910101 for difficulty
        // 1. A stageIndex of 0, or any index not above it, clamps to that stage.
        int firstStageIndex = 910001 + difficulty * 100;
        
        if (0 == stageIndex || firstStageIndex >= stageIndex)
        {
            return firstStageIndex;
        }
        if (GetStageNum(stageIndex) == 1)
        {
            // Stage 1 steps back to the previous difficulty: 910301 gives 910000 + 200 + the stage
            // count for the index's StageTheme.
            return (910000 + (difficulty -1) * 100 + GetNumOfStagePerTheme((int)GetStageTheme(stageIndex)));

        }
        return stageIndex - 1;
    }


    /// <summary>
    /// The next-stage helpers for Despair, Heaven, Crack, Orient and Chaos share one shape. 0 gives
    /// the mode's base index, the enabled last stage returns itself, the end of a difficulty jumps
    /// to stage 1 of the next difficulty, and any other stage adds one.
    /// </summary>
    public static int GetNextDespairWorldStageIndex (int stageIndex)
    {
        if (0 == stageIndex)
        {
            return CommonConst.DESPAIR_WORLD_STAGE_BASE_INDEX;
        }
        // The enabled last stage is checked first, so the end of the last enabled difficulty is
        // never moved forward.
        if (IsWorldLastStage(stageIndex)) 
        {
            return stageIndex;
        }
        else if (IsFinalWorldStage(stageIndex))
        {
            // If 910112 is the last stage of difficulty 1, the result is 910001 + 2 * 100 =
            // 910201.
            return (910001 + (GetWorldDifficulty(stageIndex) + 1) * 100);
        }
        return stageIndex + 1;
    }

    public static int GetNextHeavenStageIndex(int stageIndex)
    {
        if (0 == stageIndex)
        {
            return CommonConst.HEAVEN_WORLD_STAGE_BASE_INDEX;
        }

        if (IsWorldLastStage(stageIndex))
        {
            return stageIndex;
        }
        else if (IsFinalWorldStage(stageIndex))
        {
            // From difficulty 1, the result is 1010001 + 200 = 1010201.
            return (1010001 + (GetWorldDifficulty(stageIndex) + 1) * 100);
        }
        return stageIndex + 1;
    }




    public static int GetNextCrackStageIndex(int stageIndex)
    {
        if (0 == stageIndex)
        {
            return CommonConst.CRACK_WORLD_STAGE_BASE_INDEX;
        }

        if (IsWorldLastStage(stageIndex))
        {
            return stageIndex;
        }
        else if (IsFinalWorldStage(stageIndex))
        {
            // From difficulty 2, the result is 210001 + 300 = 210301.
            return (210001 + (GetWorldDifficulty(stageIndex) + 1) * 100);
        }
        return stageIndex + 1;
    }

    public static int GetNextOrientStageIndex(int stageIndex)
    {
        if (0 == stageIndex)
        {
            return CommonConst.ORIENT_WORLD_STAGE_BASE_INDEX;
        }

        if (IsWorldLastStage(stageIndex))
        {
            return stageIndex;
        }
        else if (IsFinalWorldStage(stageIndex))
        {
            // From difficulty digit 3, the result is 1110401, which GetRegion maps to
            // Easy_Destruction, so Orient runs straight on into those regions.
            return (1110001 + (GetWorldDifficulty(stageIndex) + 1) * 100);
        }
        return stageIndex + 1;
    }

    public static int GetNextChaosStageIndex(int stageIndex)
    {
        if (0 == stageIndex)
        {
            return CommonConst.CHAOS_WORLD_STAGE_BASE_INDEX;
        }

        if (IsWorldLastStage(stageIndex))
        {
            return stageIndex;
        }
        else if (IsFinalWorldStage(stageIndex))
        {
            // From difficulty 1, the result is 1410001 + 200 = 1410201, which GetRegion maps to
            // Lava_Chaos.
            return (1410001 + (GetWorldDifficulty(stageIndex) + 1) * 100);
        }
        return stageIndex + 1;
    }

    /// <summary>
    /// 월드 첫 스테이지인가?
    /// </summary>
    /// <param name="stageIndex"></param>
    /// <returns></returns>
    public static bool IsFirstStage(int stageIndex)
    {
        // Frontier accepts stage 1 of world theme 1 at any difficulty digit: 710101, 710201 and
        // 710301. The other listed modes compare against their base constant, and every remaining
        // mode compares with 10101.
        if(SharedData.GetGameMode(stageIndex) == GameMode.Frontier)
        {
            return GetWorldTheme(stageIndex) == 1 && GetStageNum(stageIndex) == 1;
        }
        else if(SharedData.GetGameMode(stageIndex) == GameMode.DespairWorld)
        {
            return stageIndex == CommonConst.DESPAIR_WORLD_STAGE_BASE_INDEX;
        }
        else if(SharedData.GetGameMode(stageIndex) == GameMode.Heaven)
        {
            return stageIndex == CommonConst.HEAVEN_WORLD_STAGE_BASE_INDEX;

        }
        else if(SharedData.GetGameMode(stageIndex) == GameMode.Orient)
        {
            return stageIndex == CommonConst.ORIENT_WORLD_STAGE_BASE_INDEX;
        }
        else if(SharedData.GetGameMode(stageIndex) == GameMode.Crack)
        {
            return stageIndex == CommonConst.CRACK_WORLD_STAGE_BASE_INDEX;
        }
        else if (SharedData.GetGameMode(stageIndex) == GameMode.Borderline)
        {
            return stageIndex == CommonConst.BORDERLINE_WORLD_STAGE_BASE_INDEX;
        }
        else if (SharedData.GetGameMode(stageIndex) == GameMode.Chaos)
        {
            return stageIndex == CommonConst.CHAOS_WORLD_STAGE_BASE_INDEX;
        }
        return (stageIndex == 10101);
    }
	
	/// <summary>
    /// 던전 마지막 스테이지인지 확인
    /// </summary>
    /// <param name="stageIndex"></param>
    /// <returns></returns>
    public static bool IsFinalStage(int stageIndex)
	{
        // Frontier needs two things: the last stage of its theme, and the last enabled theme for
        // its own difficulty digit. The other listed modes compare with their enabled last index
        // through IsWorldLastStage.
        if (SharedData.GetGameMode(stageIndex) == GameMode.Frontier)
        {
            if(true == IsFinalWorldStage(stageIndex))
            {
                if(true == IsFinalWorldTheme(stageIndex, GetWorldDifficulty(stageIndex)))
                {
                    return true;
                }
            }
            return false;
        }
        else if (SharedData.GetGameMode(stageIndex) == GameMode.DespairWorld)
        {
            return IsWorldLastStage(stageIndex); 
        }
        else if (SharedData.GetGameMode(stageIndex) == GameMode.Heaven)
        {
            return IsWorldLastStage(stageIndex);
        }
        else if (SharedData.GetGameMode(stageIndex) == GameMode.Orient)
        {
            return IsWorldLastStage(stageIndex);
        }
        else if (SharedData.GetGameMode(stageIndex) == GameMode.Crack)
        {
            return IsWorldLastStage(stageIndex);
        }
        else if (SharedData.GetGameMode(stageIndex) == GameMode.Borderline)
        {
            return IsWorldLastStage(stageIndex);
        }
        else if (SharedData.GetGameMode(stageIndex) == GameMode.Chaos)
        {
            return IsWorldLastStage(stageIndex);
        }
        else if (SharedData.GetGameMode(stageIndex) == GameMode.EventDungeon)
        {
            return IsWorldLastStage(stageIndex);
        }

        // For remaining modes, the index is final only when its theme equals NumOfTheme and its
        // stage number equals that theme's stage count.
        int theme = (stageIndex / 10000);
        if ((GetStageNum(stageIndex) == GetNumOfStagePerTheme(theme)) && theme == CommonConst.NumOfTheme)
        {
            return true;
        }

		return false;
	}

    /// <summary>
    /// 일반 던전 마지막 스테이지인지 확인
    /// </summary>
    /// <param name="stageIndex"></param>
    /// <returns></returns>
    public static bool IsFinalWorldStage(int stageIndex)
	{
		// GetStageTheme returns StageTheme.None when index / 10000 is not a defined member, and
		// the count is then looked up for that value.
		if(GetStageNum(stageIndex) == GetNumOfStagePerTheme((int)GetStageTheme(stageIndex)))
		{
			return true;
		}
		return false;
	}

    /// <summary>
    /// 마지막 테마인지 확인
    /// </summary>
    /// <param name="stageIndex"></param>
    /// <returns></returns>
	public static bool IsFinalWorldTheme(int stageIndex, int difficulty = 1)
	{
		// A difficulty other than 1, 2 or 3 leaves curtheme at 0, so the check passes only when
		// GetWorldTheme returns 0.
		int curtheme = 0;
		switch(difficulty)
		{
		case 1:
            curtheme = CommonConst.EnabledBasicTheme;
			break;
		case 2:
			curtheme = CommonConst.EnabledDifficultTheme;
			break;
		case 3:
			curtheme = CommonConst.EnabledVeryDifficultTheme;
			break;
		}

		// For example, 750112 gives world theme 5, which must equal the enabled theme constant for
		// the difficulty.
		if(GetWorldTheme(stageIndex) == curtheme)
		{
            return true;
		}
		return false;
    }

    public static bool IsWorldLastStage(int stageIndex, int difficulty = 1)
    {
        // For modes not listed, the value stays -1, so the result is false unless the index itself
        // is -1.
        int dataIndex = -1;
        //월드별 마지막 스테이지 인지 확인후
        if (SharedData.GetGameMode(stageIndex) == GameMode.Frontier)
        {
            // Only Frontier uses difficulty: each step above 1 adds 100 to
            // CommonData.LastDungeonNormalStageIndex, which moves its hundreds digit.
            dataIndex = CommonData.LastDungeonNormalStageIndex + (difficulty - 1) * 100;
        }
        else if (SharedData.GetGameMode(stageIndex) == GameMode.DespairWorld)
        {
            dataIndex = CommonConst.EnabledDespairStageIndex;
        }
        else if (SharedData.GetGameMode(stageIndex) == GameMode.Heaven)
        {
            dataIndex = CommonConst.EnabledHeavenStageIndex;
        }
        else if (SharedData.GetGameMode(stageIndex) == GameMode.Crack)
        {
            dataIndex = CommonConst.EnabledCrackStageIndex;
        }
        else if (SharedData.GetGameMode(stageIndex) == GameMode.Orient)
        {
            dataIndex = CommonConst.EnabledOrientStageIndex;
        }
        else if(SharedData.GetGameMode(stageIndex) == GameMode.Borderline)
        {
            dataIndex = CommonConst.EnabledBorderlineStageIndex;
        }
        else if (SharedData.GetGameMode(stageIndex) == GameMode.Chaos)
        {
            dataIndex = CommonConst.EnabledChaosStageIndex;
        }
        else if (SharedData.GetGameMode(stageIndex) == GameMode.EventDungeon)
        {
            dataIndex = CommonConst.EnabledEventStageIndex;
        }
        return (stageIndex == dataIndex);

    }


    public static StageTheme GetStageTheme(int stageIndex)
	{
		// Integer division keeps every digit above the last four: 1010101 gives 101 and 720305
		// gives 72. Values that are not StageTheme members become StageTheme.None.
		int theme = stageIndex / 10000;
		if(System.Enum.IsDefined(typeof(StageTheme), (StageTheme)theme))
		{
			return (StageTheme)theme;
		}

		return StageTheme.None;
	}

	public static string GetRegionName(StageTheme a_theme)
	{
        // Themes without their own case, None included, get the adventure label. Crack and Daily
        // use TOPUI keys instead of WORLD_REGION ones.
        switch(a_theme)
        {
            case StageTheme.Despair:
                return Localization.Localize("WORLD_REGION_DESPAIR");
                     
            case StageTheme.Raid:
                return Localization.Localize("WORLD_REGION_RAID");

            case StageTheme.Heaven:
                return Localization.Localize("WORLD_REGION_HEAVEN");
            case StageTheme.Orient:
                return Localization.Localize("WORLD_REGION_ORIENT");
            case StageTheme.Borderline:
                return Localization.Localize("WORLD_REGION_BORDERLINE");
            case StageTheme.Chaos:
                return Localization.Localize("WORLD_REGION_CHAOS");
            case StageTheme.Crack:
			    return Localization.Localize("TOPUI_TITLE49_4");
			case StageTheme.Daily:
				return Localization.Localize("TOPUI_TITLE52");
            default:
            return Localization.Localize("WORLD_REGION_ADVENTURE");
        }
	}

    public static int GetEnableDifficultyTheme(int theme)
    {
        // The limits are tested from the very-difficult one down, and the first limit that holds
        // decides the result. A theme above all three limits gives 0.
        if (theme <= CommonConst.EnabledVeryDifficultTheme)
        {
            return 3;
        }
        if (theme <= CommonConst.EnabledDifficultTheme)
        {
            return 2;
        }
        if (theme <= CommonConst.EnabledBasicTheme)
        {
            return 1;
        }

        return 0;
    }

    public static int GetEnableDifficultyDespair()
    {
        // Reads the hundreds digit of the enabled Despair last stage: 910312 gives 3.
        return GetWorldDifficulty(CommonConst.EnabledDespairStageIndex);
    }

	public static StageTheme GetHeroStageDungeonTheme(int stageIndex)
	{
	    // Indices below 60000 return None. Otherwise the stage number cycles through themes 1 to
	    // 5: stage 1 gives 1, 5 gives 5, 6 gives 1 and 12 gives (11 % 5) + 1 = 2. Stage number 0
	    // gives 0, because the C# remainder of -1 % 5 is -1.
	    if(stageIndex < 60000)
		{
			return StageTheme.None;
		}

		int theme = 0;
		theme = GetStageNum(stageIndex);
		theme -= 1;
		theme %= 5;
		theme += 1;

		return (StageTheme)theme;
	}

    public static StageTheme GetNextStageTheme(int stageIndex)
    {
        // This follows GetNextStageIndex, so it depends on the same game mode and lobby state.
        int nextStageIndex = GetNextStageIndex(stageIndex);

        return GetStageTheme(nextStageIndex);
    }

    public static int GetStageNum(int stageIndex)
    {
        // The last two digits: 720305 gives 5.
        int stageNum = stageIndex % 100;
        return stageNum;
    }

    /// <summary>
    /// 해당 테마의 마지막 스테이지 여부를 확인
    /// 히어로 던전 제외
    /// </summary>
    /// <param name="stageIndex"></param>
    /// <param name="theme"></param>
    /// <returns></returns>
    public static bool IsFinalStageInTheme(int stageIndex, StageTheme theme)
    {
        // Indices from 90000 to 99999 always report false. Other indices compare their stage
        // number with the count for the theme passed in, not with the theme encoded in the index.
        if(stageIndex >= 90000 && stageIndex < 100000)
        {
            return false;
        }
        return (GetStageNum(stageIndex) == GetNumOfStagePerTheme((int)theme));
    }


	public static bool IsClearFirstWorld()
	{
		// True once the player's stage is final, or once the sum of the three level stage fields
		// is not zero. FriendManager.instance.myData must already be set.
		return IsFinalStage(FriendManager.instance.myData.stage) ||
			(FriendManager.instance.myData.level1_stage + FriendManager.instance.myData.level2_stage + FriendManager.instance.myData.level3_stage) != 0;
	}

	public static bool IsClearSecondWorld()
	{
		// This and the following checks read one flag from FriendManager.instance.myData each,
		// with no further logic.
		return FriendManager.instance.myData.despair_easy_entrance_enabled;
	}

	public static bool IsClearThridWorld()
	{
		return  FriendManager.instance.myData.heaven_easy_entrance_enabled;
	}

    public static bool IsClearOrientWorld()
    {
        return FriendManager.instance.myData.orient_easy_entrance_enabled;
    }
    public static bool IsClearBorderlineWorld()
    {
        return FriendManager.instance.myData.borderline_entrance_enabled;
    }
    public static bool IsClearChaosWorld()
    {
        return FriendManager.instance.myData.chaos_entrance_enabled;
    }

    public static bool IsClearCrackSecondArea()
    {
        return FriendManager.instance.myData.crack_normal_entrance_enabled;
    }

    public static int GetFirstStageInRegion(StageRegion region)
	{
		// Each region maps to stage 1 of its theme and difficulty digit, and regions not listed
		// return 0. GetRegion reverses this mapping: 720201 / 100 = 7202, which is Normal_Swamp.
		switch(region)
		{
		case StageRegion.Easy_Frontier:
			return 710101;
		case StageRegion.Easy_Swamp:
			return 720101;
		case StageRegion.Easy_Fortress:
			return 730101;
		case StageRegion.Easy_Lava:
			return 740101;
		case StageRegion.Easy_Mineral:
			return 750101;

		case StageRegion.Normal_Frontier:
			return 710201;
		case StageRegion.Normal_Swamp:
			return 720201;
		case StageRegion.Normal_Fortress:
			return 730201;
		case StageRegion.Normal_Lava:
			return 740201;
		case StageRegion.Normal_Mineral:
			return 750201;

		case StageRegion.Hard_Frontier:
			return 710301;
		case StageRegion.Hard_Swamp:
			return 720301;
		case StageRegion.Hard_Fortress:
			return 730301;
		case StageRegion.Hard_Lava:
			return 740301;
		case StageRegion.Hard_Mineral:
			return 750301;

            case StageRegion.Easy_Despair:
                return 910101;
            case StageRegion.Normal_Despair:
                return 910201;
            case StageRegion.Hard_Despair:
                return 910301;

            case StageRegion.Easy_Heaven:
                return 1010101;
            case StageRegion.Normal_Heaven:
                return 1010201;
            case StageRegion.Hard_Heaven:
                return 1010301;

            case StageRegion.Easy_Orient:
                return 1110101;
            case StageRegion.Normal_Orient:
                return 1110201;
            case StageRegion.Hard_Orient:
                return 1110301;

            case StageRegion.Easy_Destruction:
                return 1110401;
            case StageRegion.Normal_Destruction:
                return 1110501;
            case StageRegion.Hard_Destruction:
                return 1110601;

            case StageRegion.Borderline:
                return 1210101;

            case StageRegion.Mineral_Chaos:
                return 1410101;
            case StageRegion.Lava_Chaos:
                return 1410201;
            case StageRegion.Swamp_Chaos:
                return 1410301;
           
                //격파
            case StageRegion.CRACK_FIRST:
                return 210101;
            case StageRegion.CRACK_SECOND:
            return 210201;
			case StageRegion.Easy_Event:
			// 90141 / 100 = 901, which GetRegion maps back to Easy_Event.
			return 90141;
		}

		return 0;
	}

	public static int GetRegionLocalNum(StageRegion region)
	{
        // Gives the region's position within its world, counting from 1. Frontier regions run 1 to
        // 15 across easy, normal and hard, and Destruction continues Orient at 4 to 6. Unlisted
        // values give 0.
        switch (region)
        {
            case StageRegion.Easy_Frontier:
            case StageRegion.Easy_Despair:
            case StageRegion.Easy_Heaven:
            case StageRegion.Easy_Orient:
            case StageRegion.Borderline:
            case StageRegion.Mineral_Chaos:
            case StageRegion.CRACK_FIRST:
            case StageRegion.Easy_Event:
                return 1;

            case StageRegion.Easy_Swamp:
            case StageRegion.Normal_Despair:
            case StageRegion.Normal_Heaven:
            case StageRegion.Normal_Orient:
            case StageRegion.Lava_Chaos:
            case StageRegion.CRACK_SECOND:
                return 2;

            case StageRegion.Easy_Fortress:
            case StageRegion.Hard_Despair:
            case StageRegion.Hard_Heaven:
            case StageRegion.Hard_Orient:
            case StageRegion.Swamp_Chaos:

                return 3;

            case StageRegion.Easy_Lava:
            case StageRegion.Easy_Destruction:
                return 4;

            case StageRegion.Easy_Mineral:
            case StageRegion.Normal_Destruction:
                return 5;

            case StageRegion.Normal_Frontier:
            case StageRegion.Hard_Destruction:
                return 6;

            case StageRegion.Normal_Swamp:
                return 7;

            case StageRegion.Normal_Fortress:
                return 8;

            case StageRegion.Normal_Lava:
                return 9;

            case StageRegion.Normal_Mineral:
                return 10;

            case StageRegion.Hard_Frontier:
                return 11;

            case StageRegion.Hard_Swamp:
                return 12;

            case StageRegion.Hard_Fortress:
                return 13;

            case StageRegion.Hard_Lava:
                return 14;

            case StageRegion.Hard_Mineral:
                return 15;
        }

        return 0;
    }

    //지역의 StageRegion
    public static StageRegion GetRegion(int stageIndex)
     {
        // Borderline is decided by theme first, because its index (1210101 / 100 = 12101) has no
        // case in the switch below.
        StageTheme StageTheme = CommonUtil.GetStageTheme(stageIndex);
        if (StageTheme == StageTheme.Borderline)
            return  StageRegion.Borderline;

        // Dividing by 100 keeps the theme and difficulty digits: 1110503 / 100 = 11105, which is
        // Normal_Destruction.
        switch (stageIndex / 100)
		{
            case 7101:
                    return StageRegion.Easy_Frontier;

            case 7201:
                    return StageRegion.Easy_Swamp;            
            case 7301:
                    return StageRegion.Easy_Fortress;
			case 7401:
                    return StageRegion.Easy_Lava;
            case 7501:
                    return StageRegion.Easy_Mineral;
             
            case 7102:
                    return StageRegion.Normal_Frontier;
            case 7202:
                    return StageRegion.Normal_Swamp;
            case 7302:
                    return StageRegion.Normal_Fortress;
            case 7402:
                    return StageRegion.Normal_Lava;
            case 7502:
                    return StageRegion.Normal_Mineral;

            case 7103:
                return StageRegion.Hard_Frontier;
            case 7203:
                return StageRegion.Hard_Swamp;
            case 7303:
                return StageRegion.Hard_Fortress;
            case 7403:
                return StageRegion.Hard_Lava;
            case 7503:
                return StageRegion.Hard_Mineral;

            case 9101:
                return StageRegion.Easy_Despair;
            case 9102:
                return StageRegion.Normal_Despair;
            case 9103:
                return StageRegion.Hard_Despair;

            case 10101:
                return StageRegion.Easy_Heaven;
            case 10102:
                return StageRegion.Normal_Heaven;
            case 10103:
                return StageRegion.Hard_Heaven;

            case 11101:
                return StageRegion.Easy_Orient;
            case 11102:
                return StageRegion.Normal_Orient;
            case 11103:
                return StageRegion.Hard_Orient;

            case 11104:
                return StageRegion.Easy_Destruction;
            case 11105:
                return StageRegion.Normal_Destruction;
            case 11106:
                return StageRegion.Hard_Destruction;

            case 14101:
                return StageRegion.Mineral_Chaos;
            case 14102:
                return StageRegion.Lava_Chaos;
            case 14103:
                return StageRegion.Swamp_Chaos;
            case 2101:
                return StageRegion.CRACK_FIRST;
            case 2102:
                return StageRegion.CRACK_SECOND;
            case 901:
                return StageRegion.Easy_Event;
        }
        // Unmatched indices, 0 included, default to Easy_Frontier.
        return StageRegion.Easy_Frontier;
    }

    //월드의 스테이지중 선두
    public static StageRegion GetFirstRegion(StageRegion region)
    {
        // Inside the span from Easy_Frontier to Swamp_Chaos, a region maps to the first region of
        // its world. A value that matches none of the inner ranges falls through and is returned
        // unchanged.
        if ((int)region >= (int)StageRegion.Easy_Frontier && (int)region <= (int)StageRegion.Swamp_Chaos)
        {
            if ((int)region <= (int)StageRegion.Hard_Mineral)
            {
                return StageRegion.Easy_Frontier;
            }
            if ((int)region >= (int)StageRegion.Easy_Despair && (int)region <= (int)StageRegion.Hard_Despair)
            {
                return StageRegion.Easy_Despair;
            }
            if ((int)region >= (int)StageRegion.Easy_Heaven && (int)region <= (int)StageRegion.Hard_Heaven)
            {
                return StageRegion.Easy_Heaven;
            }
            if ((int)region >= (int)StageRegion.Easy_Orient && (int)region <= (int)StageRegion.Hard_Destruction)
            {
                return StageRegion.Easy_Orient;
            }
            if ((int)region >= (int)StageRegion.Mineral_Chaos && (int)region <= (int)StageRegion.Swamp_Chaos)
            {
                return StageRegion.Mineral_Chaos;
            }
        }
        else 
        {
            if ((int)region >= (int)StageRegion.CRACK_FIRST && (int)region <= (int)StageRegion.CRACK_SECOND)
            {
                return StageRegion.CRACK_FIRST;
            }
            if (region == StageRegion.Easy_Event)
            {
                return StageRegion.Easy_Event;
            }
        }
            return region;
    }


    //월드의 스테이지중 직전
    public static StageRegion GetPervRegion(StageRegion region)
    {
        // Steps back one enum value and stops at Easy_Frontier. It does not stop at a world's
        // first region, so the result is simply the previous declared member.
        if ((int)region - 1 < (int)StageRegion.Easy_Frontier)
        {
            return region;
        }
        return (StageRegion)((int)region - 1);
    }

    //월드의 스테이지중 직전
    public static StageRegion GetPervRegion(int stageIndex)
    {
        // The index goes through GetRegion, so an unmatched index is read as Easy_Frontier and
        // returns it.
        return GetPervRegion(GetRegion(stageIndex));

    }

    //월드의 스테이지중 마지막
    public static StageRegion GetLastRegion(StageRegion region)
    {
        StageRegion rStageRegion = region;

        // Frontier, and any value below Easy_Frontier, ends at Hard_Mineral. The other worlds end
        // at the region that holds their enabled last stage, so changing an Enabled StageIndex
        // constant moves that world's last region with it.
        if ((int)region <= (int)StageRegion.Hard_Mineral)
        {
            rStageRegion = StageRegion.Hard_Mineral;
        }
        else if ((int)region >= (int)StageRegion.Easy_Despair && (int)region <= (int)StageRegion.Hard_Despair)
        {
            rStageRegion = GetRegion(CommonConst.EnabledDespairStageIndex);
                
        }
        else if ((int)region >= (int)StageRegion.Easy_Heaven && (int)region <= (int)StageRegion.Hard_Heaven)
        {
            rStageRegion = GetRegion(CommonConst.EnabledHeavenStageIndex);
        }
        else if ((int)region >= (int)StageRegion.Easy_Orient && (int)region <= (int)StageRegion.Hard_Destruction)
        {
            rStageRegion = GetRegion(CommonConst.EnabledOrientStageIndex);
        }
        else if ((int)region >= (int)StageRegion.CRACK_FIRST && (int)region <= (int)StageRegion.CRACK_SECOND)
        {
            rStageRegion = GetRegion(CommonConst.EnabledCrackStageIndex);
        }
        else if(region == StageRegion.Borderline)
        {
            rStageRegion = GetRegion(CommonConst.EnabledBorderlineStageIndex);
        }
        else if ((int)region >= (int)StageRegion.Mineral_Chaos && (int)region <= (int)StageRegion.Swamp_Chaos)
        {
            rStageRegion = GetRegion(CommonConst.EnabledChaosStageIndex);

        }
        else if(region == StageRegion.Easy_Event)
        {
            rStageRegion = GetRegion(CommonConst.EnabledEventStageIndex);
        }
        return rStageRegion;
    }

    //월드의 스테이지중 다음 
    public static StageRegion GetNextRegion(StageRegion region)
    {
        // Crack regions stop at CRACK_SECOND and every other region at Swamp_Chaos. Otherwise the
        // result is the next declared member, even when that member belongs to another world.
        if (IsCrackStage(region))
        {
            if ((int)region + 1 > (int)StageRegion.CRACK_SECOND)
            {
                return region;
            }
        }
        else if ((int)region + 1 > (int)StageRegion.Swamp_Chaos)
        {
            return region;
        }

        return (StageRegion)((int)region + 1);
    }

    //월드의 스테이지중 다음 
    public static StageRegion GetNextRegion(int stageIndex)
    {
        // The index goes through GetRegion first, so an unmatched index moves on from
        // Easy_Frontier.
        return GetNextRegion(GetRegion(stageIndex));
    }

    /// <summary>
    /// 월드찾기 지역이 격파 구역 인지
    /// </summary>
    /// <param name="region"></param>
    /// <returns></returns>
    public static bool IsCrackStage(StageRegion region)
    {
        return (region == StageRegion.CRACK_FIRST) ||
        (region == StageRegion.CRACK_SECOND);
    }

    //지역의 정보
    public static string GetRegionRewardInfo(Region_RewardInfo info)
	{
		// The key is built from the enum's integer value, so value 3 gives WORLD_REGION_REWARD_3.
		// An empty localization result is logged and returned as the empty string.
		string text = Localization.Localize("WORLD_REGION_REWARD_"+(int)info);
		if(string.IsNullOrEmpty(text))
		{
			Debug.LogError("invalid Refion_RewardInfo. "+info);
			return string.Empty;
		}
		return text;
	}


    #endregion

    #region 문자열 관련

    /// <summary>
    /// 문자열 내부의 숫자만 모아 숫자로 변환해서 반환
    /// </summary>
    /// <param name="name">변환할 문자열</param>
    /// <returns>문자열 내부 숫자로 변환한 값</returns>
    public static int GetNumberFromString(string name)
    {

        // Uses the shared sb and clears it, which overwrites the text of any builder handed out by
        // GetStringBuilder. Digits are joined whatever lies between them: "a1b2c3" becomes 123.
        sb.EnsureCapacity(10);
        sb.Length = 0;
        for (int i = 0; i < name.Length; i++)
        {
            if (name[i] >= '0' && name[i] <= '9')
            {
                sb.Append(name[i]);
            }
        }

        // -1 means no digit was found. A run of digits too large for int makes int.Parse throw an
        // OverflowException.
        if (sb.Length == 0)
        {
            return -1;
        }
        return int.Parse(sb.ToString());
    }

    /// <summary>
    /// float 배열의 범위 안에서 랜덤 값 반환
    /// </summary>
    /// <param name="array"></param>
    /// <returns></returns>
    public static float GetRandomValue(float[] array)
    {
        // Null or empty input gives 0, and a single element is returned as is. Otherwise only the
        // first two elements are used, as the lower and upper bound, and any others are ignored.
        if (array == null)
        {
            return 0f;
        }
        if (array.Length == 0)
        {
            return 0f;
        }
        if (array.Length == 1)
        {
            return array[0];
        }
        // The float overload of Random.Range can return both bounds.
        return UnityEngine.Random.Range(array[0], array[1]);
    }

    /// <summary>
    /// int 배열의 범위 안에서 랜덤 값 반환
    /// </summary>
    /// <param name="array"></param>
    /// <returns></returns>
    public static int GetRandomValue(int[] array)
    {
        if (array == null)
        {
            return 0;
        }
        if (array.Length == 0)
        {
            return 0;
        }
        if (array.Length == 1)
        {
            return array[0];
        }
        // The int overload of Random.Range never returns its max, so adding 1 lets array[1] be
        // picked: [2, 5] yields a value from 2 to 5.
        return UnityEngine.Random.Range(array[0], array[1] + 1);
    }

    /// <summary>
    /// 여러개의 int 리스트 중 랜덤 반환
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public static int GetRandomValue(List<int> list)
    {
        // Picks a uniform index. With an empty list, Range(0, 0) returns 0 and the indexer then
        // throws.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// 여러개의 float 리스트 중 랜덤 반환
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public static float GetRandomValue(List<float> list)
    {
        // Same uniform pick as the int list overload, with the same throw on an empty list.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    #endregion
}
