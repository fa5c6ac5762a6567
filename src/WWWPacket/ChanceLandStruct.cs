/*
 * Holds plain data for the ChanceLand board event and for guild raid, ruby, buff and ranking
 * results. ChanceLandInfo tracks the player's position as an index into its points list, and each
 * ChanceLandPoint encodes its stage kind in id, read as id / 100. Characters and pets are stored
 * only by csn. Their full CharacterData and PetData are looked up through FriendManager each time
 * charData or petData is read. Properties marked NonJsonMember are computed from the stored
 * fields, except in the guild raid rank classes, where they are extra plain fields.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WWWPacket
{
    #region 이벤트 데이터

    /// <summary>
    /// One cell of the board. position and id start at -1 until SetData copies real values in.
    /// </summary>
    public class ChanceLandPoint
    {
        public int status;

        public int battleIndex;

        public int position = -1;

        public int id = -1;

        void Reset()
        {
            position = -1;
            status = (int)E_CHANCE_LAND_EVENT_BUTTON_STATUS.LOCK;
            id = 0;
        }

        /// <summary>
        /// Copies position, status, id and battleIndex from another point, overwriting every field
        /// of this one. A null argument throws NullReferenceException.
        /// </summary>
        public void SetData(ChanceLandPoint point)
        {
            position = point.position;

            status = point.status;

            id = point.id;

            battleIndex = point.battleIndex;
        }

        /// <summary>
        /// Derives the stage kind by integer division of id by 100, so 101 and 102 both give 1 and
        /// 250 gives 2. An id of 0 returns 0 directly, and the default id of -1 also yields 0
        /// because C# integer division truncates toward zero.
        /// </summary>
        public int KindOfStageButton()
        {
            if (id != 0) return id / 100; //ex) 래싸움: 101 or 102
            return 0;
        }

        /// <summary>
        /// Stores count as battleIndex only when the point's kind equals the BATTLE stage kind. For
        /// any other kind, battleIndex is left unchanged and false is returned, so callers can tell
        /// which points received an index.
        /// </summary>
        public bool AddBattleIndex(int count)
        {
            //상점, 뽑기, 기타이벤트, 보스레이드 제외.
            if (KindOfStageButton() == (int)CHANCELAND_KIND_OF_STAGE.BATTLE) //ex) 래싸움: 101 or 102 or 103
            {
                battleIndex = count;
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Per-character event state keyed by csn. hp runs on a 0 to 100 scale, and isDamaged treats
    /// 100 as full.
    /// </summary>
    public class ChanceLandCharacterData
    {
        public long csn;

        public int hp;

        public int status;

        public int battleCount; //배틀 참여 횟수

        /// <summary>
        /// Leaves every field at its default, so hp, status and battleCount are all 0 until they
        /// are assigned.
        /// </summary>
        public ChanceLandCharacterData()
        {
        }

        /// <summary>
        /// Starts a character at full health: hp 100, LIVE status and no battles.
        /// </summary>
        public ChanceLandCharacterData(long _csn)
        {
            csn = _csn;
            hp = 100;
            status = (int) E_CHRACHTER_HEALTH.LIVE;
            battleCount = 0;
        }

        /// <summary>
        /// Looks the character up through FriendManager on every read. When the lookup returns
        /// null, an error naming the csn is logged and null is still returned, so callers must
        /// handle null.
        /// </summary>
        [NonJsonMember]
        public CharacterData charData
        {
            get
            {
                CharacterData data = FriendManager.instance.GetMyCharacterData(csn);
                if (data == null)
                {
                    Debug.LogError($"가지고 있지 않은 캐릭터 입니다. csn : {csn}");
                }

                return data;
            }
        }

        /// <summary>
        /// Depends only on status, not hp, so a character with hp 0 but LIVE status is not reported
        /// dead.
        /// </summary>
        [NonJsonMember]
        public bool isDead
        {
            get { return status == (int) E_CHRACHTER_HEALTH.DEAD; }
        }

        /// <summary>
        /// True only for hp strictly between 0 and 100. For example, hp 57 counts as damaged, while
        /// hp 100 and hp 0 do not.
        /// </summary>
        [NonJsonMember]
        public bool isDamaged
        {
            get { return 0 < hp && hp < (100); }
        }

        //배틀 참여 여부
        [NonJsonMember]
        public bool isBattleParticipation
        {
            get { return battleCount > 0; }
        }

        /// <summary>
        /// Restores the same values the csn constructor sets and keeps csn unchanged.
        /// </summary>
        public void ResetData()
        {
            hp = 100;
            status = (int) E_CHRACHTER_HEALTH.LIVE;
            battleCount = 0;
        }
    }

    /// <summary>
    /// Wraps a pet's csn. petData asks FriendManager on each read, and it logs an error and returns
    /// null when the lookup finds nothing.
    /// </summary>
    public class ChanceLandPetData
    {
        public long csn;

        public ChanceLandPetData(long _csn)
        {
            csn = _csn;
        }

        [NonJsonMember]
        public PetData petData
        {
            get
            {
                PetData data = FriendManager.instance.GetMyPetData(csn);
                if (data == null)
                {
                    Debug.LogError($"가지고 있지 않은 펫 입니다. csn : {csn}");
                }

                return data;
            }
        }
    }

    public class RewardInfo
    {
        public int reward_type;

        public int reward_id;

        public int reward_qty;
    }

    #endregion

    //출정 캐릭터 데이터
    public class BattleDeck
    {
        //len = 3
        public List<long> csnList;

        //펫 번호
        public long petNo;
    }

    /// <summary>
    /// position is an index into points, so valid positions run from 0 to points.Count - 1.
    /// </summary>
    public class ChanceLandInfo
    {
        public int dice; //루비(주사위 횟수)
        public int marble; //구슬(동전)

        public int position;

        public int clearLocationNo; //도달한 마지막 포지션 번호

        public List<int> buffs;

        public List<ChanceLandPoint> points;

        public int revivalCount; //부활석 구매 카운트

        public int recoverCount; //포션 구매 카운트

        public BattleDeck battleDeck; //출정 캐릭터들

        public List<ChanceLandCharacterData> charList;

        public List<long> petNoList; //펫 리스트

        /// <summary>
        /// False when points is null or empty. Otherwise it is true only at the final index; with
        /// 10 points, only position 9 qualifies.
        /// </summary>
        [NonJsonMember]
        public bool isLastPosition
        {
            get
            {
                if (points.IsNullOrEmpty()) return false;
                return position == (points.Count - 1);
            }
        }

        /// <summary>
        /// Builds a fresh list of ChanceLandPetData wrappers from petNoList on every read, in the
        /// same order and keeping duplicates. An empty list comes back when petNoList is null or
        /// empty. Changing the returned list does not alter petNoList.
        /// </summary>
        [NonJsonMember]
        public List<ChanceLandPetData> petList
        {
            get
            {
                List<ChanceLandPetData> tempList = new List<ChanceLandPetData>();

                if (!petNoList.IsNullOrEmpty())
                {
                    ChanceLandPetData petData = null;
                    for (int i = 0; i < petNoList.Count; ++i)
                    {
                        petData = new ChanceLandPetData(petNoList[i]);
                        if (petData == null) continue;
                        tempList.Add(petData);
                    }
                }

                return tempList;
            }
        }
    }

    /// <summary>
    /// Same character list and pet number list as ChanceLandInfo but without the board state, and
    /// with an identical petList derivation.
    /// </summary>
    public class ChanceLandDeck
    {
        public List<ChanceLandCharacterData> charList;

        public List<long> petNoList; //펫 리스트

        [NonJsonMember]
        public List<ChanceLandPetData> petList
        {
            get
            {
                List<ChanceLandPetData> tempList = new List<ChanceLandPetData>();

                if (!petNoList.IsNullOrEmpty())
                {
                    ChanceLandPetData petData = null;
                    for (int i = 0; i < petNoList.Count; ++i)
                    {
                        petData = new ChanceLandPetData(petNoList[i]);
                        if (petData == null) continue;
                        tempList.Add(petData);
                    }
                }

                return tempList;
            }
        }
    }

    public class ChanceLandCommon
    {
        public bool needToInitialize;
    }

    //주사위 횟수 채울 때, 이동 칸 저장
    public class DiceMoveHistory
    {
        public int start;
        public int end;
    }

    public class ChanceLandResult
    {
        public long csn;

        public int hp;

        public ChanceLandResult(long _csn, int _hp)
        {
            csn = _csn;
            hp = _hp;
        }
    }

    public class UserMainCharacter
    {
        //대표 캐릭터
        public int ctype;

        //스킨 id
        public int costume_id;

        public int enchant_lv;
    }

    /// <summary>
    /// Inherits ctype, costume_id and enchant_lv from UserMainCharacter alongside its own rank
    /// fields.
    /// </summary>
    public class ChanceLandRank : UserMainCharacter
    {
        public int rank_type;

        public int rank_no;

        public long usn;

        public string nick;

        public int block_info;

        public long status;

        public string img_url;
    }
    
    public class GuildRaidInfo
    {
        public int date_id;
        public long total_score;
        public long score_1;
        public long score_2;
        public long score_3;
        public int play_count;
        public int use_charge_count;
        public int total_charge_count;
    }

    /// <summary>
    /// Adds reward_time to every GuildRaidInfo field.
    /// </summary>
    public class LastGuildRaidInfo : GuildRaidInfo
    {
        public long reward_time;
    }

    public class GuildRaidLastWeeklyReward
    {
        public int season_id;
        public long reward_time;
    }

    public class GuildRaidSeasonData
    {
        public int stageID; //제물 캐릭터 ID
        public int weeklySeasonID;
        public int prevWeeklySeasonID;
        public long weeklyStartTime;
        public long weeklyEndTime;
        public int dailySeasonID;
        public int prevDailySeasonID;
        public long dailyStartTime;
        public long dailyEndTime;
    }

    public class GuildRaidSeasonData_Expansion
    {
        //제물 캐릭터ID
        public int stageID;

        public string seasonType; //Summer, SummerComplete 등

        public int seasonID; //현재 시즌 ID

        public int prevSeasonID; //이전 시즌 ID

        public long seasonStartTime; //시즌 시작 시간

        public long seasonEndTime; //시즌 종료 시간

        public int dailyID; //현재 데일리 ID

        public int prevDailyID; //이전 데일리 ID

        public long dailyStartTime; //데일리 시작 시간

        public long dailyEndTime; //데일리 종료 시간


        /// <summary>
        /// Builds the image path from stageID on each read; stageID 7 gives
        /// ui/lobby_main/manu_Adventure_guildraid_7.png.
        /// </summary>
        [NonJsonMember]
        public string raidBossTexturePath //시즌별 제물 캐릭터 이미지 경로
        {
            get { return $"ui/lobby_main/manu_Adventure_guildraid_{stageID}.png"; }
        }
    }

    /// <summary>
    /// Shared base for the daily and weekly member ranks. rank and guildMasterUsn are marked
    /// NonJsonMember and stay 0 until assigned.
    /// </summary>
    public class GuildRaidMemberRankCommon
    {
        //원격
        public long usn;
        public string nick;
        public UserMainCharacter mainCharacter;
        public long totalScore;

        //로컬
        [NonJsonMember]
        public int rank;

        [NonJsonMember]
        public long guildMasterUsn;
    }

    /// <summary>
    /// Extends the common rank with five score fields and charge counters, whereas
    /// GuildRaidMemberWeeklyRank adds only playCount.
    /// </summary>
    public class GuildRaidMemberDailyRank : GuildRaidMemberRankCommon
    {
        public long score1;
        public long score2;
        public long score3;
        public long score4;
        public long score5;
        public int play_count;
        public int use_charge_count;
        public int total_charge_count;
    }

    public class GuildRaidMemberWeeklyRank : GuildRaidMemberRankCommon
    {
        public int playCount;
    }

    public class GuildRaidRank
    {
        public int gid;
        public string guildName;
        public int guildLevel;
        public int rank;
        public long point;
        public long clearTime;
        public long seasonID;
        public float bossHP;
        public long clearUsn;
        public string clearNick;
    }

    public class LockOwner
    {
        public long csn;

        public string nick;
        
        public long expireAt;
    }

    public class GuildDailyRuby
    {
        public int ruby; //길드 탐사에서 획득한 루비
        public int add_ruby;
        public int daily_ruby; //오늘 획득한 루비        
        public int max_daily_ruby; //획득 한도
    }

    public class GuildRuby
    {
        public int prev_member_ruby;
        public int member_ruby;

        /// <summary>
        /// Returns the rise from prev_member_ruby to member_ruby, clamped at zero by Mathf.Max. For
        /// example, 150 after 120 gives 30, while 100 after 120 gives 0 rather than -20.
        /// </summary>
        public int getRuby
        {
            get
            {
                return Mathf.Max(0, member_ruby - prev_member_ruby);
                //길드 탐사에서 획득한 루비 = 현재 길드 루비 - 이전 길드 루비
            }
        }
    }

    public class GuildRaidBanCharacter
    {
        public int rankNo;
        public int ctype;
    }

    public class GuildRaidCoinStatus
    {
        public int play_count;
        public int use_charge_count;
        public int total_charge_count;
        public int chargeLimit;
        public int useCoin;
    }

    /// <summary>
    /// Unlike the other classes here, each field carries a Monster property attribute whose key
    /// string equals the field name.
    /// </summary>
    public class GuildMemberBuff
    {
        [Monster.PropertyLong("usn")]
        public long usn;

        [Monster.PropertyInt("buffID")]
        public int buffID;

        [Monster.PropertyLong("startTime")]
        public long startTime;

        [Monster.PropertyLong("endTime")]
        public long endTime;

        [Monster.PropertyString("buffOption")]
        public string buffOption;
    }
}
