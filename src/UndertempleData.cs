/*
 * Describes one dungeon stage loaded from JSON: its monster lists, rewards, ban conditions and the
 * sprite names shown for it. Parse handles the comma-separated monster lists and the ban array
 * itself and passes other properties to the base parser. Each ban object becomes an entry in
 * banContainer. The image and open-state helpers combine the stage's fields with the current
 * difficulty on UndertempleDataManager and the player's clear progress from FriendManager. Rewards
 * are built on first access and then reused.
 */
using System.Collections.Generic;

public class UndertempleData : JsonParser<UndertempleData>
{
	#region Field
	public int stageIdx;
	public int mode;
	public int img_type;
	public bool deleteequipment;
	public List<int> mob_list;
	public List<int> fail_mob_list;
	public int reward_type;
	public int reward_id;
	public int reward_qty;
	public int first_reward_type;
	public int first_reward_id;
	public int first_reward_qty;
	
	/// <summary>
	/// Filled during Parse from the ban array and queried through
	/// UndertempleDataManager.GetBanConditionWithStageIdx.
	/// </summary>
	public CharacterBanContainer banContainer = new CharacterBanContainer();

	/// <summary>
	/// Created lazily by FirstReward and Reward from the raw reward fields.
	/// </summary>
	private RewardData _firstReward = null;
	private RewardData _reward = null;

	private readonly string NORMAL_MODE_SPRITE_NAME = "lab_normal";
	private readonly string BOSS_MODE_SPRITE_NAME = "lab_boss";


	private readonly string DOOR_NORMAL1_NAME = "img_door_normal_1";
	private readonly string DOOR_NORMAL2_NAME = "img_door_normal_2";

	private readonly string DOOR_NORMAL_HARD1_NAME = "img_hard_door_normal_1";
	private readonly string DOOR_NORMAL_HARD2_NAME = "img_hard_door_normal_2";

	private readonly string DOOR_BOSS1_NAME = "img_door_boss_1";
	private readonly string DOOR_BOSS2_NAME = "img_door_boss_2";

	private readonly string DOOR_BOSS_HARD1_NAME = "img_hard_door_boss_1";
	private readonly string DOOR_BOSS_HARD2_NAME = "img_hard_door_boss_2";

	private readonly string REMAINS_FIRST_FLOOR = "img_remains_top";
	private readonly string REMAINS_HARD_FIRST_FLOOR = "img_hard_remains_top";

	private readonly string REMAINS_BOSS_FLOOR = "img_remains_boss";
	private readonly string REMAINS_HARD_BOSS_FLOOR = "img_hard_remains_boss";

	private readonly string REMAINS_ROOF_TOP = "img_remains_top_1";
	private readonly string REMAINS_HARD_ROOF_TOP = "img_hard_remains_top_1";

	private readonly string REMAINS_UNDER_FLOOR = "img_remains_bottom";
	private readonly string REMAINS_HARD_UNDER_FLOOR = "img_hard_remains_bottom";

	private readonly string REMAINS_FLOOR_1 = "img_remains_1";
	private readonly string REMAINS_HARD_FLOOR_1 = "img_hard_remains_1";

	private readonly string REMAINS_FLOOR_2 = "img_remains_2";
	private readonly string REMAINS_HARD_FLOOR_2 = "img_hard_remains_2";

	private readonly string REMAINS_FLOOR_3 = "img_remains_3";
	private readonly string REMAINS_HARD_FLOOR_3 = "img_hard_remains_3";

	#endregion

	#region Method
	/// <summary>
	/// Picks the open door image (variant 2) when the stage is cleared or open and the closed one
	/// (variant 1) otherwise, using the hard variant whenever the difficulty isn't NORMAL. Modes
	/// other than NORMAL and BOSS fall back to the closed normal door.
	/// </summary>
	public string GetDoorImgName(bool isClear)
	{
		bool isNormal = UndertempleDataManager.Instance.difficulty_Type == STAGE_LEVEL_TYPE.NORMAL;

		if (NowMode == UNDERTEMPLE_MODE.NORMAL)
		{
			if (isClear == true || IsOpen == true)
			{
				return (isNormal ? DOOR_NORMAL2_NAME : DOOR_NORMAL_HARD2_NAME);
			}
			else
			{
				return (isNormal ? DOOR_NORMAL1_NAME : DOOR_NORMAL_HARD1_NAME);
			}
		}
		else if (NowMode == UNDERTEMPLE_MODE.BOSS)
		{
			if (isClear == true || IsOpen == true)
			{
				return (isNormal ? DOOR_BOSS2_NAME : DOOR_BOSS_HARD2_NAME);
			}
			else
			{
				return (isNormal ? DOOR_BOSS1_NAME : DOOR_BOSS_HARD1_NAME);
			}
		}

		return (isNormal ? DOOR_NORMAL1_NAME : DOOR_NORMAL_HARD1_NAME); // default value..
	}

	public string GetBodyImgName()
	{
		bool isNormal = UndertempleDataManager.Instance.difficulty_Type == STAGE_LEVEL_TYPE.NORMAL;
		// Only remainders 2 and 3 select special floor images. Any other remainder uses the first
		// image; for example, floor 12 gives 2 but floor 15 gives 0.
		int floorIndex = NowFloor % 5;

		// The checks run in order: the first stage of either difficulty wins over any mode, then
		// BOSS, TOP and BOTTOM, and only after those the floor remainder.
		if (stageIdx == CommonData.UndertempleStageIndex
			|| stageIdx == CommonData.UndertempleHardStageIndex)
		{
			return (isNormal ? REMAINS_FIRST_FLOOR : REMAINS_HARD_FIRST_FLOOR);
		}
		else if (NowMode == UNDERTEMPLE_MODE.BOSS)
		{
			return (isNormal ? REMAINS_BOSS_FLOOR : REMAINS_HARD_BOSS_FLOOR);
		}
		else if (NowMode == UNDERTEMPLE_MODE.TOP)
		{
			return (isNormal ? REMAINS_ROOF_TOP : REMAINS_HARD_ROOF_TOP);
		}
		else if (NowMode == UNDERTEMPLE_MODE.BOTTOM)
		{
			return (isNormal ? REMAINS_UNDER_FLOOR : REMAINS_HARD_UNDER_FLOOR);
		}
		else if (floorIndex == 2)
		{
			return (isNormal ? REMAINS_FLOOR_2 : REMAINS_HARD_FLOOR_2);
		}
		else if (floorIndex == 3)
		{
			return (isNormal ? REMAINS_FLOOR_3 : REMAINS_HARD_FLOOR_3);
		}
		else
		{
			return (isNormal ? REMAINS_FLOOR_1 : REMAINS_HARD_FLOOR_1);
		}
	}
	#endregion

	#region Property
	public UNDERTEMPLE_MODE NowMode { get { return (UNDERTEMPLE_MODE)mode; } }
	public string DungeonSpriteName
	{
		get
		{
			// Formats img_type with two digits, so 7 becomes 07, and adds an h marker for hard
			// stages.
			return (CommonUtil.IsUndertempleHardStage(stageIdx) == true) ?
				string.Format("remainsimg_h_{0:00}", img_type) : string.Format("remainsimg_{0:00}", img_type);
		}
    }
	public string BackgroundImgPath { get { return LevelManager.instance.resultPanelImagePath; } }
	/// <summary>
	/// Hard stages subtract a further 1000 after the remainder. For example, a hard index whose
	/// remainder by 600000 is 1012 gives floor 12.
	/// </summary>
	public int NowFloor { get { return (CommonUtil.IsUndertempleHardStage(stageIdx) == true) ? stageIdx % 600000 - 1000 : stageIdx % 600000; } }
	public string ModeIconName { get { return (NowMode == UNDERTEMPLE_MODE.BOSS) ? BOSS_MODE_SPRITE_NAME : NORMAL_MODE_SPRITE_NAME; } }
	public string ModeText { get { return (NowMode == UNDERTEMPLE_MODE.BOSS) ? Localization.Localize("UNDERTEMPLE_UI16") : Localization.Localize("UNDERTEMPLE_UI15"); } }
	public RewardData FirstReward
	{
		get
		{
			if (_firstReward == null)
			{
				_firstReward = new RewardData(first_reward_type, first_reward_id, first_reward_qty, null);
			}

			return _firstReward;
		}
	}
	public RewardData Reward
	{
		get
		{
			if (_reward == null)
			{
				_reward = new RewardData(reward_type, reward_id, reward_qty, null);
			}

			return _reward;
		}
	}
	public bool IsOpen
	{
		get
		{
			bool isOpen = false;
			// A hard stage is open up to one past the last hard clear, but not beyond the last
			// hard stage. A normal stage must also be at or after the first normal stage. For
			// example, with a clear of 105 and a last of 110, stages up to 106 are open.
			if (CommonUtil.IsUndertempleHardStage(stageIdx) == true)
			{
				isOpen = (stageIdx <= FriendManager.instance.myData.basement_hard_clear_dungeon_id + 1) && !(stageIdx > FriendManager.instance.myData.last_basement_hard_dungeon_id);
			}
			else
			{
				isOpen = (stageIdx >= CommonData.UndertempleStageIndex) && (stageIdx <= FriendManager.instance.myData.basement_clear_dungeon_id + 1) && !(stageIdx > FriendManager.instance.myData.last_basement_dungeon_id);
			}

			return isOpen;
		}
	}
	#endregion

	public override void Parse(UndertempleData obj, LitJson.JsonReader reader)
	{
		// mob_list and fail_mob_list arrive as comma-separated strings and are split into
		// integers.
		if (JsonUtil.IsPropertyName(reader, "mob_list"))
		{
			string ret = JsonUtil.GetValue(reader);
			mob_list = CommonUtil.ParseStrToIntList(",", ret);
		}
		else if (JsonUtil.IsPropertyName(reader, "fail_mob_list"))
		{
			string ret = JsonUtil.GetValue(reader);
			fail_mob_list = CommonUtil.ParseStrToIntList(",", ret);
		}
		else if (JsonUtil.IsPropertyName(reader, "ban"))
		{
			UndertempleBanData banData = null;
			// Reads the ban array token by token until its end. An object start opens a new entry,
			// properties fill it, and the object end adds it to banContainer with the function
			// string converted to a compare enum.
			while (reader.Read())
			{
				if (JsonUtil.IsArrayEndToken(reader) == true)
				{
					break;
				}

				if (JsonUtil.IsObjectStartToken(reader) == true)
				{
					banData = new UndertempleBanData();
				}
				else if (JsonUtil.IsObjectEndToken(reader) == true)
				{
					if (banData != null)
					{
						// AddBanType refuses NONE conditions, invalid functions and duplicates, so
						// such entries are dropped without notice.
						banContainer.AddBanType((CHARACTER_BAN_CONDITION)banData.condition, banData.value, CommonUtil.GetCompareEnumByString(banData.func));
					}
				}
				else if (JsonUtil.IsPropertyToken(reader) == true)
				{
					banData.Parse(banData, reader);
				}
			}
		}
		else
		{
			// Every other property goes to the base parser.
			base.Parse(obj, reader);
		}
	}

	/// <summary>
	/// Returns the friends the manager cached for this stage, or null when none were recorded.
	/// </summary>
	public List<UserData> GetFriendList()
	{
		return UndertempleDataManager.Instance.GetFriendListWithStageIdx(stageIdx);
	}

	/// <summary>
	/// Checks the three deck slots against the ban conditions of the stage whose index is passed
	/// in. Empty slots are ignored, and any banned character makes the deck unplayable.
	/// </summary>
	public bool IsCanPlayDeck(int stageIdx)
	{
        for (int i = 1; i <= 3; ++i)
        {
            CharacterData temp = FriendManager.instance.GetMyCharacterDataBySlotIndex(i);

            if (temp != null)
            {
				if (UndertempleDataManager.Instance.GetBanConditionWithStageIdx(stageIdx, temp) != null)
				{
					return false;
				}
            }
        }

        return true;
    }

	/// <summary>
	/// Requires all three slots to be filled, without checking bans.
	/// </summary>
	public bool IsCanPlayTeam()
	{
		for (int i = 1; i <= 3; ++i)
		{
			CharacterData temp = FriendManager.instance.GetMyCharacterDataBySlotIndex(i);
			if (temp == null)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Temporary holder for one ban object; func stays empty when the JSON omits it.
	/// </summary>
	private class UndertempleBanData : JsonParser<UndertempleBanData>
	{
		public int condition;
		public int value;
		public string func = string.Empty;
	}
}
