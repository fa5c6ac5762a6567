/*
 * Loads each level's round-by-round spawn script from JSON and, during play, spawns monsters and
 * gimmicks round by round while tracking what is still pending or alive. LoadJson appends one
 * RoundData[] per call to roundDataList, which is indexed by LevelManager's currentLevel.
 * CreateCache then builds an inactive pool of monsters, sized to the busiest round, and preloads
 * the round-0 monsters that have no delay and no trigger. StartMobRegen advances currentRound_ and
 * starts MobRegenRoutine, which shows the round UI and then calls RegenMob and RegenGimmick.
 * RegenMob either starts spawn coroutines at once or files entries under a trigger number for
 * RegenTrigger to release later. The wait-count dictionaries hold how many key, gate, switch and
 * trigger-master monsters are still to appear, and the IsAll…Dead checks stay false until those
 * counts reach zero and every listed AI is dead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Monster;
using TORRALOR;
using TooltipSystem;

/// <summary>
/// Scene component that Awake publishes as the static instance; other code reaches it through
/// LevelRoundData.instance, and OnDestroy clears that reference again.
/// </summary>
[AddComponentMenu("Script/Level/LevelRoundData")]
public class LevelRoundData : MonoBehaviour
{
    /// <summary>
    /// One RoundData[] per LoadJson call, so the order of the calls fixes the level index; rows are
    /// read as roundDataList[currentLevel][round]. In Ordeal mode LoadJson clears the list first,
    /// so it holds only the last level loaded.
    /// </summary>
    private List<RoundData[]> roundDataList = new List<RoundData[]>();
    /// <summary>
    /// Filled on first use by GetRegenPoint: it maps the string form of the number in each
    /// respawn-tagged object's name to that object. The gimmick, fever, start, pet and level-effect
    /// tables below follow the same pattern for their own tags, and Reset and SetregenMob empty
    /// them all so that the next lookup rescans the scene.
    /// </summary>
    private Hashtable regenTable_ = new Hashtable();
    /// <summary>
    /// Trigger number mapped to the List&lt;MobRegenData&gt; that RegenMob filed under that trigger
    /// for the current round; RegenTrigger reads it to start those spawns.
    /// </summary>
    private Hashtable trigTable_ = new Hashtable();
    private Hashtable gimmickTable_ = new Hashtable();
    private Hashtable feverTable_ = new Hashtable();

    private Hashtable startTable_ = new Hashtable();
    private Hashtable petPointTable_ = new Hashtable();
    private Hashtable levelEffectPointTable_ = new Hashtable();
    /// <summary>
    /// State of each trigger number: -1 means armed by RegenMob, 0 means fired by RegenTrigger, 1
    /// means switched off by DisableTrigger. RegenRoutine goes ahead with a triggered entry only
    /// while its state is 0.
    /// </summary>
    private Dictionary<int, int> trigStateTable_ = new Dictionary<int, int>();

    /// <summary>
    /// Pool of inactive prebuilt monster objects keyed by mob id. CreateMob takes objects from the
    /// front of each list, and OnDestroy destroys those still in it.
    /// </summary>
    private MultiMap<GameObject> mobCache_;
    /// <summary>
    /// Number of rounds finished in earlier themes. NextTheme adds currentRound_ to it, and the
    /// displayed round number is this value plus the local round.
    /// </summary>
    private TorraLorInt accumulatedRound_ = new TorraLorInt(0);
    /// <summary>
    /// Index of the current round within the current level: -1 before the first StartMobRegen, and
    /// equal to the round count once the rounds have run out (IsFinalRound).
    /// </summary>
    private TorraLorInt currentRound_ = new TorraLorInt(-1);
    /// <summary>
    /// AIs that belong to the current round, including the preloaded ones that StartMobRegen moves
    /// in. Every death and kill check walks this list.
    /// </summary>
    private List<AI> roundMobList_;
    /// <summary>
    /// Round-0 monsters that PreloadMobs builds before the round starts. SetMobAIEnable reaches
    /// them here until StartMobRegen moves them into roundMobList_.
    /// </summary>
    private List<AI> preloadedMobList_;
    /// <summary>
    /// For each trigMaster number, how many entries RegenMob queued that have not spawned yet.
    /// SetRegenCount decrements it on each spawn, and the gate and switch dictionaries below work
    /// the same way.
    /// </summary>
    private Dictionary<int, int> waitTrigMasterCount_ = new Dictionary<int, int>();
    private Dictionary<int, int> waitGateKeeperCount_ = new Dictionary<int, int>();
    private Dictionary<int, int> waitSwitchKeeperCount_ = new Dictionary<int, int>();
    /// <summary>
    /// Monsters spawned or preloaded this round. IsMobRegenEnded compares it with
    /// roundMobTotalCount_, which starts at the round's entry count and drops by one for each box
    /// entry in RegenMob.
    /// </summary>
    private int roundMobCount_;
    /// <summary>
    /// Number of gimmick entries in the current round, set by StartMobRegen and read through
    /// GetTotalMeteorCount.
    /// </summary>
    private int roundMeteorCount_;
    private int roundMobTotalCount_;
    /// <summary>
    /// Key monsters still to spawn this round. A loop entry adds its maxCount, and every spawn of a
    /// key entry takes one off.
    /// </summary>
    private int waitKeyMonsterCount_;
    /// <summary>
    /// Shared list that GetMobGroupAIList clears and refills on every call, so a caller that keeps
    /// the reference sees its contents replaced by the next call.
    /// </summary>
    private List<AI> roundMobGroupList;
    /// <summary>
    /// Gimmick group numbers passed to EndGimmick. Reset and SetregenMob clear it, and the same
    /// group can be added more than once.
    /// </summary>
    private List<int> isOffGimmickList = new List<int>();
    /// <summary>
    /// GimmickData keyed by round, filled by LoadGimmickData; a second object with the same round
    /// makes Dictionary.Add throw.
    /// </summary>
    private Dictionary<int, GimmickData> gimmickDataTable_ = new Dictionary<int, GimmickData>();

    /// <summary>
    /// Set by RegenMob once the round's entries are queued, and cleared by Restart, SetregenMob and
    /// a later-level MobRegenRoutine. While it is false, every IsAll…Dead check returns false and
    /// the AllMonster… methods do nothing, so an empty list before spawning never counts as
    /// cleared.
    /// </summary>
    private bool bRegenMob = false;
    public static LevelRoundData instance;

    /// <summary>
    /// Coroutines started by the latest RegenTrigger, keyed by their regen entry.
    /// CheckNdelayMonster can stop one and spawn its entry early, and CreateMobWithMobRegenData
    /// removes an entry once its spawn begins.
    /// </summary>
    private Dictionary<MobRegenData, IEnumerator> regenMobTable_ = new Dictionary<MobRegenData, IEnumerator>();
    /// <summary>
    /// For the first ndelay value, how many entries of the latest trigger share it.
    /// CheckNdelayMonster counts a group down as monsters from it die.
    /// </summary>
    private Dictionary<float, int> regenGroupTable_ = new Dictionary<float, int>();
    /// <summary>
    /// Every coroutine started by RegenTrigger. ClearPrevTriggerMonster stops them all when the
    /// next round begins.
    /// </summary>
    private List<IEnumerator> _prevTriggerMonster = new List<IEnumerator>();

    private bool _bSkippedRounds = false;

    /// <summary>
    /// Round index of the NPC data in use and index of the last NPC entry applied in it; -1 means
    /// none yet. StartMobRegen moves the round on and sets the entry index back to -1.
    /// </summary>
    int npcDataCountRound = -1;
    int npcDataSetCount = -1;

    void Awake()
    {
        // Last one awake wins; OnDestroy sets the field back to null.
        instance = this;
    }

    void LoadGimmickData()
    {
        // The text asset is read as a stream of JSON tokens. Each top-level object becomes one
        // GimmickData keyed by its round, and its detail array is handed to LoadGimmickDataDetail,
        // which reads that whole array itself, so the object tokens seen in this loop belong to
        // the outer objects only.
        TextAsset textAsset = AssetBundleLoader.Load<TextAsset>("text/data/survivorGimmickData.txt");

        GimmickData gimmickData = null;

        LitJson.JsonReader reader = new LitJson.JsonReader(textAsset.text);

        while (reader.Read())
        {
            // Tokens are compared through the name of the reader's token enum, so each branch
            // matches a single token kind.
            if ("ObjectStart" == reader.Token.ToString())
            {
                gimmickData = new GimmickData();
            }
            else if ("ObjectEnd" == reader.Token.ToString())
            {
                // The object is stored when it closes, so round must come before the end of the
                // object; a repeated round throws here.
                gimmickDataTable_.Add(gimmickData.round, gimmickData);
            }
            else if ("PropertyName" == reader.Token.ToString())
            {
                if (JsonUtil.IsPropertyName(reader, "round"))
                {
                    gimmickData.round = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "detail"))
                {
                    // The detail reader returns only after the array it opens has closed again, so
                    // the next token read here follows that array.
                    LoadGimmickDataDetail(reader, gimmickData.regenList);
                }
            }
        }

        reader.Close();
    }

    /// <summary>
    /// Reads one detail array of gimmick entries into list and stops when the array that opened
    /// first closes, tracked by layerCount. An entry is an object nested one object deeper than its
    /// section key: after a key such as meteors sets seqObjCount to 1, only objects that open while
    /// objectCount is 1 start a new GimmickRegenData. For example, [{"meteors":[{…},{…}]}] yields
    /// two entries, and the outer object starts a spare one that is then replaced.
    /// </summary>
    void LoadGimmickDataDetail(LitJson.JsonReader reader, List<GimmickRegenData> list)
    {
        GimmickRegenData gimmickRegenData = null;

        int layerCount = 0;
        int objectCount = 0;
        int seqObjCount = 0;
        GimmickType gimmickType = GimmickType.None;
        bool isLoop = false;

        while (reader.Read())
        {
            if ("ArrayStart" == reader.Token.ToString())
            {
                ++layerCount;
            }
            else if ("ArrayEnd" == reader.Token.ToString())
            {
                if (--layerCount == 0)
                {
                    break;
                }
            }
            else if ("ObjectStart" == reader.Token.ToString())
            {
                // Compares before incrementing: with seqObjCount 1, an object opening at depth 1
                // matches and depth becomes 2, while the outer object (depth 0) does not match
                // once a section key has been seen.
                if (seqObjCount == objectCount++)
                {
                    gimmickRegenData = new GimmickRegenData();
                }
            }
            else if ("ObjectEnd" == reader.Token.ToString())
            {
                // Decrements before comparing, so an entry is added only when the object that
                // started it closes, and the closing outer object is ignored.
                if (seqObjCount == --objectCount)
                {
                    list.Add(gimmickRegenData);
                }
            }
            else if ("PropertyName" == reader.Token.ToString())
            {
                // Section keys only set the type and loop flag for the entries that follow; the
                // loop variants differ from the plain ones only by isLoop.
                if (JsonUtil.IsPropertyName(reader, "meteors"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.Meteor;
                    isLoop = false;
                }
                else if (JsonUtil.IsPropertyName(reader, "meteors_loop"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.Meteor;
                    isLoop = true;
                }
                else if (JsonUtil.IsPropertyName(reader, "waterspout"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.Waterspout;
                    isLoop = false;
                }
                else if (JsonUtil.IsPropertyName(reader, "waterspout_loop"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.Waterspout;
                    isLoop = true;
                }
                else if (JsonUtil.IsPropertyName(reader, "giftbox"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.GiftBox;
                    isLoop = false;
                }
                else if (JsonUtil.IsPropertyName(reader, "giftbox_loop"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.GiftBox;
                    isLoop = true;
                }
                else if (JsonUtil.IsPropertyName(reader, "awakebox"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.AwakeBox;
                    isLoop = false;
                }
                else if (JsonUtil.IsPropertyName(reader, "awake_loop"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.AwakeBox;
                    isLoop = true;
                }
                else if (JsonUtil.IsPropertyName(reader, "goldbox_loop"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.GoldBox;
                    isLoop = true;
                }
                else if (GimmickType.None != gimmickType)
                {
                    gimmickRegenData.type = gimmickType;
                    gimmickRegenData.isLoop = isLoop;

                    if (JsonUtil.IsPropertyName(reader, "random"))
                    {
                        gimmickRegenData.isRandom = JsonUtil.GetValueBoolean(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "warning"))
                    {
                        gimmickRegenData.warningTime = JsonUtil.GetValueFloat(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "dist"))
                    {
                        gimmickRegenData.distance = JsonUtil.GetValueFloat(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "delay"))
                    {
                        // A value such as "2-4" becomes the float list [2, 4] through the "-"
                        // split; the other range fields below are parsed the same way.
                        gimmickRegenData.regenDelay = Monster.JsonConverter.SplitToList<float>(JsonUtil.GetValue(reader), "-");
                    }
                    else if (JsonUtil.IsPropertyName(reader, "point"))
                    {
                        // The lists are rebuilt, so a repeated point key replaces the earlier
                        // values.
                        gimmickRegenData.startPoint = new List<int>();
                        gimmickRegenData.endPoint = new List<int>();
                        string pointSplit = JsonUtil.GetValue(reader);
                        // Example: "3-7,5" gives startPoint [3, 5] and endPoint [7]. Only pairs
                        // add an end, so the two lists line up by index only when every item is a
                        // pair or none is.
                        string[] pointSp = pointSplit.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0, iMax = pointSp.Length; i < iMax; ++i)
                        {
                            string oneLevel = pointSp[i];
                            string[] oneSp = oneLevel.Split(new string[] { "-" }, System.StringSplitOptions.RemoveEmptyEntries);
                            int firstNum = System.Convert.ToInt32(oneSp[0]);
                            gimmickRegenData.startPoint.Add(firstNum);
                            if (oneSp.Length > 1)
                            {
                                int lastNum = System.Convert.ToInt32(oneSp[1]);
                                gimmickRegenData.endPoint.Add(lastNum);
                            }
                        }
                    }
                    else if (JsonUtil.IsPropertyName(reader, "interval"))
                    {
                        gimmickRegenData.intervalTime = Monster.JsonConverter.SplitToList<float>(JsonUtil.GetValue(reader), "-");
                    }
                    else if (JsonUtil.IsPropertyName(reader, "wave"))
                    {
                        gimmickRegenData.waveCooltime = Monster.JsonConverter.SplitToList<float>(JsonUtil.GetValue(reader), "-");
                    }
                    else if (JsonUtil.IsPropertyName(reader, "count"))
                    {
                        gimmickRegenData.maxCount = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "wavecount"))
                    {
                        gimmickRegenData.waveCount = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "group"))
                    {
                        gimmickRegenData.gimmickGroup = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "activationId"))
                    {
                        gimmickRegenData.activationId = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "afterDelay"))
                    {
                        gimmickRegenData.afterDelay = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "nextGimmick"))
                    {
                        // The chained gimmick is named by one of the strings GetGimmickType knows;
                        // any other string gives None.
                        gimmickRegenData.nextGimmick = GetGimmickType(JsonUtil.GetValue(reader));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps a nextGimmick name to its enum value by exact, case-sensitive comparison. Only five
    /// names are known, and anything else, including the box names, returns None.
    /// </summary>
    GimmickType GetGimmickType(string gimmickStr)
    {
        if (gimmickStr.Equals("waterspout"))
        {
            return GimmickType.Waterspout;
        }
        else if (gimmickStr.Equals("meteors"))
        {
            return GimmickType.Meteor;
        }
        else if (gimmickStr.Equals("buffzone"))
        {
            return GimmickType.BuffZone;
        }
        else if (gimmickStr.Equals("meteorbuff"))
        {
            return GimmickType.MeteorBuff;
        }
        else if (gimmickStr.Equals("waterspoutbuff"))
        {
            return GimmickType.WaterspoutBuff;
        }
        else
        {
            return GimmickType.None;
        }
        
    }

    void OnDestroy()
    {
        // Only objects still waiting in the pool are destroyed here; monsters already handed out
        // by CreateMob are no longer in these lists.
        if (mobCache_ != null)
        {
            foreach (List<GameObject> mobList in mobCache_.Values)
            {
                for (int i = 0; i < mobList.Count; i++)
                {
                    Destroy(mobList[i]);
                }
            }
        }

        instance = null;
    }

    /// <summary>
    /// Drops every loaded level, so LoadJson has to run again before any round method indexes
    /// roundDataList.
    /// </summary>
    public void ResetRoundDataList()
    {
        roundDataList.Clear();
    }

    /// <summary>
    /// Clears the wait counters and the spawn flag, restarts the NPC walk and then runs Reset.
    /// Loaded round data and accumulatedRound_ stay as they are, so the same levels can be played
    /// again from round 0.
    /// </summary>
    public void Restart()
    {
        waitTrigMasterCount_.Clear();
        waitGateKeeperCount_.Clear();
        waitSwitchKeeperCount_.Clear();
        roundMeteorCount_ = 0;
        waitKeyMonsterCount_ = 0;
        bRegenMob = false;
        // The NPC entries count rounds from the first again, as the rounds do.
        ResetNpcDataRound();
        Reset();
    }

    /// <summary>
    /// Stops the named spawn routines and clears counters, trigger tables and point lookups as
    /// Reset does, but keeps the pool, the mob lists and currentRound_, so it suits starting the
    /// spawning over within the round in progress.
    /// </summary>
    public void SetregenMob()
    {
        StopCoroutine_RegenRoutine();

        bRegenMob = false;

        waitTrigMasterCount_.Clear();
        waitGateKeeperCount_.Clear();
        waitSwitchKeeperCount_.Clear();
        roundMeteorCount_ = 0;
        waitKeyMonsterCount_ = 0;

        regenTable_.Clear();
        trigTable_.Clear();
        trigStateTable_.Clear();
        gimmickTable_.Clear();
        feverTable_.Clear();
        startTable_.Clear();
        petPointTable_.Clear();
        levelEffectPointTable_.Clear();

        roundMobCount_ = 0;
        roundMobTotalCount_ = 0;
        // Both this method and Reset need GimmickManager.instance to exist when they run.
        GimmickManager.instance.Reset();
        isOffGimmickList.Clear();
    }

    /// <summary>
    /// Stops the name-started spawn routines and replaces the pool and mob lists with new empty
    /// ones. Setting currentRound_ back to -1 makes the next StartMobRegen begin at round 0;
    /// CreateCache calls this before it rebuilds the pool.
    /// </summary>
    public void Reset()
    {
        StopCoroutine_RegenRoutine();

        mobCache_ = new MultiMap<GameObject>();
        roundMobList_ = new List<AI>();
        roundMobGroupList = new List<AI>();
        preloadedMobList_ = new List<AI>();
        regenTable_.Clear();
        trigTable_.Clear();
        trigStateTable_.Clear();
        gimmickTable_.Clear();
        feverTable_.Clear();
        startTable_.Clear();
        petPointTable_.Clear();
        levelEffectPointTable_.Clear();
        currentRound_.set(-1);

        roundMobCount_ = 0;
        roundMobTotalCount_ = 0;
        GimmickManager.instance.Reset();
        isOffGimmickList.Clear();
    }

    /// <summary>
    /// Reads one round's array and returns when that array closes, using the same depth counting as
    /// LoadGimmickDataDetail. Each section key that mentions mobs closes the group gathered so far,
    /// so alternative mob sections become separate groups, and one group is chosen at random at the
    /// end. Gimmick entries are all kept. Every entry goes through UpdateActivation when it closes,
    /// which can change it or drop it.
    /// </summary>
    private RoundData LoadJsonRound(LitJson.JsonReader reader, RegenActivator activator, int roundNum)
    {
        RoundData ret = new RoundData();

        ret.gates = new List<int>();
        ret.switchs = new List<int>();

        // Closed groups of mob entries; regenData below collects the group still open.
        List<List<MobRegenData>> regenDataList = new List<List<MobRegenData>>();
        List<MobRegenData> regenData = new List<MobRegenData>();
        List<GimmickRegenData> gimmickData = new List<GimmickRegenData>();
        List<LevelEffectData> levelEffectDataList = null;

        int layerCount = 0;
        int objectCount = 0;
        int seqObjCount = 0;
        GimmickType gimmickType = GimmickType.None;
        bool isLoop = false;
        // Counts the non-loop gimmick entries that survive activation, and is stored on the
        // RoundData for GetNonLoopGimmickCount.
        int nonLoopGimmickCount = 0;

        MobRegenData regenDataOne = null;
        GimmickRegenData gimmickDataOne = null;

        while (reader.Read())
        {
            if ("ArrayStart" == reader.Token.ToString())
            {
                ++layerCount;
            }
            else if ("ArrayEnd" == reader.Token.ToString())
            {
                if (--layerCount == 0)
                {
                    break;
                }
            }
            else if ("ObjectStart" == reader.Token.ToString())
            {
                // Same test as in the detail reader: with seqObjCount 1, only objects opening at
                // depth 1 start an entry, and the current section decides whether that entry is a
                // mob or a gimmick.
                if (seqObjCount == objectCount++)
                {
                    if (GimmickType.None != gimmickType)
                    {
                        gimmickDataOne = new GimmickRegenData();

                        // Counted when the entry opens and taken back at the end of the object if
                        // the activator drops it.
                        if (!isLoop)
                        {
                            ++nonLoopGimmickCount;
                        }
                    }
                    else
                    {
                        regenDataOne = new MobRegenData();
                    }
                }
            }
            else if ("ObjectEnd" == reader.Token.ToString())
            {
                if (seqObjCount == --objectCount)
                {
                    if (GimmickType.None == gimmickType)
                    {
                        // UpdateActivation may rewrite level or mob from the activator, and it
                        // returns false when that activation is disabled, in which case the entry
                        // is left out.
                        if (UpdateActivation(regenDataOne, activator))
                        {
                            regenData.Add(regenDataOne);
                        }
                    }
                    else
                    {
                        if (UpdateActivation(gimmickDataOne, activator))
                        {
                            gimmickData.Add(gimmickDataOne);
                        }
                        else if (!isLoop)
                        {
                            --nonLoopGimmickCount;
                        }
                    }
                }
                else
                {
                    // An object closing at another depth, such as the wrapper around a mobs
                    // section, ends the current group, so the next mob entries start a new list.
                    if (regenData.Count != 0)
                    {
                        regenDataList.Add(regenData);
                        regenData = new List<MobRegenData>();
                    }
                }
            }
            else if ("PropertyName" == reader.Token.ToString())
            {
                if (JsonUtil.IsPropertyName(reader, "leveleffect"))
                {
                    // Level effects are read by an inner loop that ends at the first array end it
                    // meets; the opening bracket is skipped without being counted.
                    levelEffectDataList = new List<LevelEffectData>();
                    LevelEffectData levelEffectDataOne = null;

                    while (reader.Read())
                    {
                        if (JsonUtil.IsArrayStartToken(reader))
                        {

                        }
                        else if (JsonUtil.IsArrayEndToken(reader))
                        {
                            break;
                        }
                        else if (JsonUtil.IsObjectStartToken(reader))
                        {
                            levelEffectDataOne = new LevelEffectData();
                        }
                        else if (JsonUtil.IsObjectEndToken(reader))
                        {
                            levelEffectDataList.Add(levelEffectDataOne);
                        }
                        else if (JsonUtil.IsPropertyToken(reader))
                        {
                            if (JsonUtil.IsPropertyName(reader, "point"))
                            {
                                // The point string is turned into a list of point numbers by
                                // LevelEffectData.Generate; CreateLevelEffect places the effect at
                                // each of them.
                                levelEffectDataOne.point = LevelEffectData.Generate(levelEffectDataOne, "point", JsonUtil.GetValue(reader)) as List<int>;
                            }
                            else if (JsonUtil.IsPropertyName(reader, "effect"))
                            {
                                levelEffectDataOne.effect = JsonUtil.GetValue(reader);
                            }
                        }
                    }
                }
                else if (JsonUtil.IsPropertyName(reader, "npc"))
                {
                    // NPC entries are appended to the round in file order; SetNpc later walks them
                    // strictly by index, matching each one's trigger.
                    NpcData npcDataOne = null;

                    while (reader.Read())
                    {
                        if (JsonUtil.IsArrayStartToken(reader))
                        {

                        }
                        else if (JsonUtil.IsArrayEndToken(reader))
                        {
                            break;
                        }
                        else if (JsonUtil.IsObjectStartToken(reader))
                        {
                            npcDataOne = new NpcData();
                        }
                        else if (JsonUtil.IsObjectEndToken(reader))
                        {
                            ret.npcData.Add(npcDataOne);
                            npcDataOne = null;
                        }
                        else if (JsonUtil.IsPropertyToken(reader))
                        {
                            if (JsonUtil.IsPropertyName(reader, "mob"))
                            {
                                npcDataOne.mob = JsonUtil.GetValueInt(reader);
                            }
                            else if (JsonUtil.IsPropertyName(reader, "level"))
                            {
                                npcDataOne.level = JsonUtil.GetValueInt(reader);
                            }
                            else if (JsonUtil.IsPropertyName(reader, "textcharacter"))
                            {
                                npcDataOne.textCharacter = JsonUtil.GetValueInt(reader);
                            }
                            else if (JsonUtil.IsPropertyName(reader, "textid"))
                            {
                                npcDataOne.textId = JsonUtil.GetValueInt(reader);
                            }
                            else if (JsonUtil.IsPropertyName(reader, "texttime"))
                            {
                                npcDataOne.textTime = JsonUtil.GetValueInt(reader);
                            }
                            else if (JsonUtil.IsPropertyName(reader, "trigger"))
                            {
                                npcDataOne.trigger = JsonUtil.GetValueInt(reader);
                            }
                            else if (JsonUtil.IsPropertyName(reader, "bossani"))
                            {
                                npcDataOne.bossAni = JsonUtil.GetValueInt(reader);
                            }
                        }
                    }
                }
                else if (JsonUtil.IsPropertyContainsName(reader, "mobs"))
                {
                    // A new mobs section first stores any open group, so every section becomes its
                    // own alternative for the random choice at the end.
                    if (regenData.Count != 0)
                    {
                        regenDataList.Add(regenData);
                        regenData = new List<MobRegenData>();
                    }

                    // Leaving gimmick mode here makes the following objects become MobRegenData
                    // entries.
                    seqObjCount = 1;
                    gimmickType = GimmickType.None;
                    isLoop = false;
                }
                else if (JsonUtil.IsPropertyName(reader, "meteors"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.Meteor;
                    isLoop = false;
                }
                else if (JsonUtil.IsPropertyName(reader, "meteors_loop"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.Meteor;
                    isLoop = true;
                }
                else if (JsonUtil.IsPropertyName(reader, "waterspout"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.Waterspout;
                    isLoop = false;
                }
                else if (JsonUtil.IsPropertyName(reader, "waterspout_loop"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.Waterspout;
                    isLoop = true;
                }
                else if (JsonUtil.IsPropertyName(reader, "giftbox"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.GiftBox;
                    isLoop = false;
                }
                else if (JsonUtil.IsPropertyName(reader, "giftbox_loop"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.GiftBox;
                    isLoop = true;
                }
                else if (JsonUtil.IsPropertyName(reader, "awakebox"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.AwakeBox;
                    isLoop = false;
                }
                else if (JsonUtil.IsPropertyName(reader, "awake_loop"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.AwakeBox;
                    isLoop = true;
                }
                else if (JsonUtil.IsPropertyName(reader, "buffzone"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.BuffZone;
                    isLoop = false;
                }
                else if (JsonUtil.IsPropertyName(reader, "buffzone_loop"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.BuffZone;
                    isLoop = true;
                }
                else if (JsonUtil.IsPropertyName(reader, "meteorbuff"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.MeteorBuff;
                    isLoop = false;
                }
                else if (JsonUtil.IsPropertyName(reader, "meteorbuff_loop"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.MeteorBuff;
                    isLoop = true;
                }
                else if (JsonUtil.IsPropertyName(reader, "waterspoutbuff"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.WaterspoutBuff;
                    isLoop = false;
                }
                else if (JsonUtil.IsPropertyName(reader, "waterspoutbuff_loop"))
                {
                    seqObjCount = 1;
                    gimmickType = GimmickType.WaterspoutBuff;
                    isLoop = true;
                }
                else if (GimmickType.None == gimmickType)
                {
                    if (JsonUtil.IsPropertyName(reader, "point"))
                    {
                        string regenPointSplit = JsonUtil.GetValue(reader);
                        // Example: "1-2-3,4" gives [[1,2,3],[4]]. GetPatrolPoints later picks one
                        // inner list at random; its first number is the spawn point and the whole
                        // list is the patrol route.
                        string[] regenPointSp = regenPointSplit.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
                        List<List<int>> regenPointList = new List<List<int>>();
                        for (int i = 0, iMax = regenPointSp.Length; i < iMax; ++i)
                        {
                            string oneLevel = regenPointSp[i];
                            string[] oneSp = oneLevel.Split(new string[] { "-" }, System.StringSplitOptions.RemoveEmptyEntries);
                            List<int> pointList = new List<int>();
                            for (int j = 0, jMax = oneSp.Length; j < jMax; ++j)
                            {
                                string oneNum = oneSp[j];
                                pointList.Add(System.Convert.ToInt32(oneNum));
                            }
                            regenPointList.Add(pointList);
                        }
                        regenDataOne.regenPoint = regenPointList;
                    }
                    else if (JsonUtil.IsPropertyName(reader, "mob"))
                    {
                        // With several ids, such as "3,5", one is chosen here at load time, so
                        // every spawn from this loaded entry uses the same id.
                        List<int> mobs = CommonUtil.ParseStrToIntList(",", JsonUtil.GetValue(reader));
                        regenDataOne.mob = CommonUtil.GetRandomValue(mobs);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "level"))
                    {
                        regenDataOne.level = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "delay"))
                    {
                        // The delay list is what getRegenDelay draws from. Entries with no delay
                        // and no trigger in round 0 are preloaded instead of spawned by a
                        // coroutine.
                        regenDataOne.regenDelayList = Monster.JsonConverter.SplitToList<float>(JsonUtil.GetValue(reader), "-");
                    }
                    else if (JsonUtil.IsPropertyName(reader, "ndelay"))
                    {
                        // The first ndelay value groups trigger spawns for CheckNdelayMonster and
                        // is copied onto the spawned AI as nDelay.
                        regenDataOne.nRegenDelayList = Monster.JsonConverter.SplitToList<float>(JsonUtil.GetValue(reader), "-");
                    }
                    else if (JsonUtil.IsPropertyName(reader, "boss"))
                    {
                        regenDataOne.bossType = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "control"))
                    {
                        regenDataOne.controlType = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "nocounter"))
                    {
                        regenDataOne.noCounterType = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "keymob"))
                    {
                        regenDataOne.isKeyMob = JsonUtil.GetValueBoolean(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "group"))
                    {
                        regenDataOne.mobGroup = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "firstattack"))
                    {
                        regenDataOne.firstAttack = JsonUtil.GetValueBoolean(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "sight"))
                    {
                        regenDataOne.sight = JsonUtil.GetValueFloat(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "coin"))
                    {
                        regenDataOne.coin = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "bonus"))
                    {
                        regenDataOne.bonus = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "scale"))
                    {
                        regenDataOne.scale = JsonUtil.GetValueFloat(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "trigger"))
                    {
                        regenDataOne.trigger = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "patroltime"))
                    {
                        regenDataOne.patrolInterval = Monster.JsonConverter.SplitToList<float>(JsonUtil.GetValue(reader), "-");
                    }
                    else if (JsonUtil.IsPropertyName(reader, "patroldist"))
                    {
                        regenDataOne.patrolDist = JsonUtil.GetValueFloat(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "keeper"))
                    {
                        // Each gate number is also recorded once per round, so GetGates can list
                        // the gates this round's keepers guard.
                        regenDataOne.gateNo = JsonUtil.GetValueInt(reader);
                        if (!ret.gates.Contains(regenDataOne.gateNo))
                        {
                            ret.gates.Add(regenDataOne.gateNo);
                        }
                    }
                    else if (JsonUtil.IsPropertyName(reader, "switch"))
                    {
                        // Switch numbers are collected once per round in the same way, for
                        // GetSwitchs.
                        regenDataOne.switchNo = JsonUtil.GetValueInt(reader);
                        if (!ret.switchs.Contains(regenDataOne.switchNo))
                        {
                            ret.switchs.Add(regenDataOne.switchNo);
                        }
                    }
                    else if (JsonUtil.IsPropertyName(reader, "trigmaster"))
                    {
                        regenDataOne.trigMaster = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "hidehp"))
                    {
                        regenDataOne.hideHP = JsonUtil.GetValueBoolean(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "activationid"))
                    {
                        regenDataOne.activationId = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "movespeed"))
                    {
                        regenDataOne.movespeed = JsonUtil.GetValueFloat(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "interval"))
                    {
                        regenDataOne.intervalTime = Monster.JsonConverter.SplitToList<float>(JsonUtil.GetValue(reader), "-");
                    }
                    else if (JsonUtil.IsPropertyName(reader, "count"))
                    {
                        regenDataOne.maxCount = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "loop"))
                    {
                        regenDataOne.isLoop = JsonUtil.GetValueBoolean(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "strategy_type"))
                    {
                        regenDataOne.strategyType = (StrategyType)JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "maxHpBar"))
                    {
                        regenDataOne.maxHpBar = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "objectid"))
                    {
                        regenDataOne.objectid = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "hidecaution"))
                    {
                        regenDataOne.hideCaution = JsonUtil.GetValueBoolean(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "targetingTypePriority"))
                    {
                        regenDataOne.targetingTypePriority = JsonUtil.GetValue(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "strategy_target_type"))
                    {
                        regenDataOne.strategyTargetType = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "childs"))
                    {
                        // Child attachments are read until the first array end; each object adds
                        // one MobAttachData, which LinkAttachInfo matches to a dummy name on the
                        // spawned monster.
                        MobAttachData mobAttachDataOne = null;

                        while (reader.Read())
                        {
                            if (JsonUtil.IsArrayEndToken(reader))
                            {
                                break;
                            }
                            else if (JsonUtil.IsObjectStartToken(reader))
                            {
                                mobAttachDataOne = new MobAttachData();
                            }
                            else if (JsonUtil.IsObjectEndToken(reader))
                            {
                                regenDataOne.attachList.Add(mobAttachDataOne);
                            }
                            else if (JsonUtil.IsPropertyToken(reader))
                            {
                                if (JsonUtil.IsPropertyName(reader, "dummy"))
                                {
                                    mobAttachDataOne.dummyName = JsonUtil.GetValue(reader);
                                }
                                else if (JsonUtil.IsPropertyName(reader, "mob"))
                                {
                                    mobAttachDataOne.mobId = JsonUtil.GetValueInt(reader);
                                }
                                else if (JsonUtil.IsPropertyName(reader, "ignore_targeting"))
                                {
                                    mobAttachDataOne.ignore_targeting = JsonUtil.GetValueBoolean(reader);
                                }
                            }
                        }
                    }
                    else if (JsonUtil.IsPropertyName(reader, "ani"))
                    {
                        regenDataOne.aniName = JsonUtil.GetValue(reader);
                    }
                    else if (JsonUtil.IsPropertyContainsName(reader, "ani_end_destroy"))
                    {
                        regenDataOne.ani_end_destroy = JsonUtil.GetValueBoolean(reader);
                    }
                    else if (JsonUtil.IsPropertyContainsName(reader, "set_layer"))
                    {
                        regenDataOne.set_layer = JsonUtil.GetValue(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "ignore_hp_rate_damage"))
                    {
                        // The flag is set by the key's presence alone; its value is not read, and
                        // ApplyRegenData and CreateMob hand the combined mask to the AI.
                        regenDataOne.ai_mask |= 128;
                    }
                    else if (JsonUtil.IsPropertyName(reader, "ignore_hittype_strong"))
                    {
                        regenDataOne.ai_mask |= 256;
                    }
                    else if (JsonUtil.IsPropertyName(reader, "patrol_once"))
                    {
                        regenDataOne.patrol_once = JsonUtil.GetValueBoolean(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "ignoreDeckBuff"))
                    {
                        regenDataOne.ignore_deckbuff = JsonUtil.GetValueBoolean(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "ignoreHit"))
                    {
                        regenDataOne.ignore_hit = JsonUtil.GetValueBoolean(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "ignore_targeting"))
                    {
                        regenDataOne.ignore_targeting = JsonUtil.GetValueBoolean(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "hide_buffEffect"))
                    {
                        regenDataOne.hide_buffEffect = JsonUtil.GetValueBoolean(reader);
                    }
                }
                else
                {
                    // Type and loop flag are stamped on every gimmick property, as in the detail
                    // reader.
                    gimmickDataOne.type = gimmickType;
                    gimmickDataOne.isLoop = isLoop;

                    if (JsonUtil.IsPropertyName(reader, "random"))
                    {
                        gimmickDataOne.isRandom = JsonUtil.GetValueBoolean(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "warning"))
                    {
                        gimmickDataOne.warningTime = JsonUtil.GetValueFloat(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "dist"))
                    {
                        gimmickDataOne.distance = JsonUtil.GetValueFloat(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "delay"))
                    {
                        gimmickDataOne.regenDelay = Monster.JsonConverter.SplitToList<float>(JsonUtil.GetValue(reader), "-");
                    }
                    else if (JsonUtil.IsPropertyName(reader, "lifetime"))
                    {
                        gimmickDataOne.lifeTime = JsonUtil.GetValueFloat(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "point"))
                    {
                        // Same start/end parsing as in LoadGimmickDataDetail: "3-7,5" gives start
                        // [3, 5] and end [7].
                        gimmickDataOne.startPoint = new List<int>();
                        gimmickDataOne.endPoint = new List<int>();
                        string pointSplit = JsonUtil.GetValue(reader);
                        string[] pointSp = pointSplit.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0, iMax = pointSp.Length; i < iMax; ++i)
                        {
                            string oneLevel = pointSp[i];
                            string[] oneSp = oneLevel.Split(new string[] { "-" }, System.StringSplitOptions.RemoveEmptyEntries);
                            int firstNum = System.Convert.ToInt32(oneSp[0]);
                            gimmickDataOne.startPoint.Add(firstNum);
                            if (oneSp.Length > 1)
                            {
                                int lastNum = System.Convert.ToInt32(oneSp[1]);
                                gimmickDataOne.endPoint.Add(lastNum);
                            }
                        }
                    }
                    else if (JsonUtil.IsPropertyName(reader, "interval"))
                    {
                        gimmickDataOne.intervalTime = Monster.JsonConverter.SplitToList<float>(JsonUtil.GetValue(reader), "-");
                    }
                    else if (JsonUtil.IsPropertyName(reader, "wave"))
                    {
                        gimmickDataOne.waveCooltime = Monster.JsonConverter.SplitToList<float>(JsonUtil.GetValue(reader), "-");
                    }
                    else if (JsonUtil.IsPropertyName(reader, "count"))
                    {
                        gimmickDataOne.maxCount = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "wavecount"))
                    {
                        gimmickDataOne.waveCount = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "group"))
                    {
                        gimmickDataOne.gimmickGroup = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "activationid"))
                    {
                        gimmickDataOne.activationId = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "prefab"))
                    {
                        gimmickDataOne.prefab = JsonUtil.GetValue(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "effect"))
                    {
                        gimmickDataOne.effect = JsonUtil.GetValue(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "damage"))
                    {
                        gimmickDataOne.damage = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "buffId"))
                    {
                        gimmickDataOne.buffId = JsonUtil.GetValueInt(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "audio"))
                    {
                        gimmickDataOne.audio = JsonUtil.GetValue(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "leaveClear"))
                    {
                        gimmickDataOne.leaveClear = JsonUtil.GetValueBoolean(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "rangeList"))
                    {
                        string rangeSplit = JsonUtil.GetValue(reader);
                        string[] rangeSp = rangeSplit.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
                        if(rangeSp != null) gimmickDataOne.rangeList = new List<float>();

                        for (int i = 0, iMax = rangeSp.Length; i < iMax; ++i)
                        {
                            string range = rangeSp[i];
                            // Invariant culture makes "1.5" parse with a dot as the decimal
                            // separator whatever the device locale.
                            float rangeValue = System.Convert.ToSingle(range, System.Globalization.CultureInfo.InvariantCulture);
                            gimmickDataOne.rangeList.Add(rangeValue);
                        }
                    }
                    else if (JsonUtil.IsPropertyName(reader, "rangesettime"))
                    {
                        gimmickDataOne.rangesettime = JsonUtil.GetValueFloat(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "hitobject"))
                    {
                        gimmickDataOne.hitobject = JsonUtil.GetValue(reader);
                    }
                    else if (JsonUtil.IsPropertyName(reader, "hiteffect"))
                    {
                        gimmickDataOne.hiteffect = JsonUtil.GetValue(reader);
                    }
                }
            }
        }

        // Random.Range with int bounds never returns the upper bound, so any closed group can be
        // picked with equal chance. When no group was ever closed, the entries gathered so far are
        // used as they are.
        List<MobRegenData> workingRegenData;
        if (regenDataList.Count > 0)
        {
            workingRegenData = regenDataList[UnityEngine.Random.Range(0, regenDataList.Count)];
        }
        else
        {
            workingRegenData = regenData;
        }

        ret.regenData = workingRegenData;
        ret.gimmickData = gimmickData;
        ret.nonLoopGimmickCount = nonLoopGimmickCount;
        ret.levelEffect = levelEffectDataList;

        return ret;
    }

    /// <summary>
    /// Reads a level's list of rounds; each round property yields one RoundData, numbered from 0.
    /// LoadJsonRound reads the round's own arrays, so the first array end seen here closes the list
    /// of rounds.
    /// </summary>
    public void LoadJson(LitJson.JsonReader reader, RegenActivator activator = null)
    {
        List<RoundData> list = new List<RoundData>();
        int round = 0;

        while (reader.Read())
        {
            if ("ArrayEnd" == reader.Token.ToString())
            {
                break;
            }
            else if ("PropertyName" == reader.Token.ToString() && JsonUtil.IsPropertyName(reader, "round"))
            {
                list.Add(LoadJsonRound(reader, activator, round++));
            }
        }

        if (SharedData.GetGameMode() == GameMode.Ordeal)
        {
            roundDataList.Clear();
        }

        // Appended as a new level row, so currentLevel has to match the order of the LoadJson
        // calls.
        roundDataList.Add(list.ToArray());
    }

    /// <summary>
    /// Rebuilds the monster pool for the current level. For each mob id it counts the entries per
    /// round and keeps the largest count over all rounds, then builds that many inactive copies.
    /// For example, mob 3 appearing twice in round 0 and three times in round 1 gives three copies.
    /// Animated entries get one copy each and are left out of the count. The method needs LoadJson
    /// to have filled the level first, and it ends by preloading round 0.
    /// </summary>
    public void CreateCache()
    {
        Reset();

        // Copies are built at the StartPoint object and deactivated at once; CreateMob moves them
        // to a real spawn point when they are used.
        GameObject dummyRegenPoint = GameObject.Find("StartPoint");
        Hashtable mobNumTable = new Hashtable(); ;
        Hashtable mobMaxTable = new Hashtable();

        // 레벨의 모든 라운드의 regenMob 정보를 확인한다.
        for (int roundIdx = 0, roundIdxMax = roundDataList[currentLevel].Length;
             roundIdx < roundIdxMax;
             ++roundIdx)
        {
            RoundData roundData = roundDataList[currentLevel][roundIdx];

            // 소환 몬스터의 라운드 몬스터와 최대 갯수를 찾는다.
            for (int regenIdx = 0, regenIdxMax = roundData.regenData.Count;
                 regenIdx < regenIdxMax;
                 ++regenIdx)
            {
                MobRegenData regenDataOne = roundData.regenData[regenIdx];

                if (false == string.IsNullOrEmpty(regenDataOne.aniName))
                {
                    GameObject temp = LevelLoader.instance.CreateAniMob(regenDataOne, dummyRegenPoint, regenDataOne.aniName);
                    temp.SetActive(false);
                    // One animated copy per entry is pooled under its mob id, and the count below
                    // skips it.
                    mobCache_.Add(regenDataOne.mob, temp);

                    continue;
                }

                if (!mobNumTable.ContainsKey(regenDataOne.mob))
                {
                    mobNumTable.Add(regenDataOne.mob, 1);
                }
                else
                {
                    int preNum = (int)mobNumTable[regenDataOne.mob];
                    mobNumTable[regenDataOne.mob] = ++preNum;
                }
            }

            // 몬스터별 최대 갯수를 갱신한다.
            {
                IEnumerator itMob = mobNumTable.Keys.GetEnumerator();

                while (itMob.MoveNext())
                {
                    int mobKey = (int)itMob.Current;
                    int mobNum = (int)mobNumTable[mobKey];

                    if (!mobMaxTable.ContainsKey(mobKey))
                    {
                        mobMaxTable.Add(mobKey, mobNum);
                    }
                    else if (mobNum > (int)mobMaxTable[mobKey])
                    {
                        mobMaxTable[mobKey] = mobNum;
                    }
                }

                // Per-round counts are cleared so that each round is measured on its own rather
                // than added up.
                mobNumTable.Clear();
            }
        }

        // 최대 갯수에 따라 캐시 몬스터를 생성한다.
        {
            IEnumerator itMob = mobMaxTable.Keys.GetEnumerator();

            while (itMob.MoveNext())
            {
                int mobKey = (int)itMob.Current;

                for (int cacheSavedCount = (int)mobMaxTable[mobKey], cacheCreatedCount = 0;
                     cacheCreatedCount < cacheSavedCount;
                     ++cacheCreatedCount)
                {
                    // The gift-box test sits inside the loop, so gift-box ids get no pooled copies
                    // at all; RegenRoutine builds gift boxes through CreateBox instead.
                    if (CharacterDataManager.IsGiftBox(mobKey)) continue;
                    // Pooled copies are built at level 1 with no extra mask; CreateMob resets
                    // level, bonus and mask when it hands one out.
                    GameObject temp = LevelLoader.instance.CreateMob(mobKey, 1, dummyRegenPoint, 0, true);
                    temp.SetActive(false);
                    mobCache_.Add(mobKey, temp);
                }
            }
        }
        PreloadMobs();
    }

    /// <summary>
    /// Returns a spawned monster at regenPoint. An id with no pool entry is built fresh with its
    /// level and mask. A pooled id whose list is empty is built fresh, as an animated or normal
    /// monster, with navigation agents. Otherwise the first pooled copy is moved to the point and
    /// reinitialised. All paths then apply the entry's targeting overrides.
    /// </summary>
    private GameObject CreateMob(MobRegenData regenData, GameObject regenPoint)
    {
        GameObject ret = null;
        AI ai = null;
        if (!mobCache_.ContainsKey(regenData.mob))
        {
            ret = LevelLoader.instance.CreateMob(regenData.mob, regenData.level, regenPoint, regenData.ai_mask, true);
        }
        else
        {
            List<GameObject> mobList = mobCache_[regenData.mob];
            if (0 == mobList.Count)
            {
                if (false == string.IsNullOrEmpty(regenData.aniName))
                {
                    ret = LevelLoader.instance.CreateAniMob(regenData, regenPoint, regenData.aniName);
                    ret.transform.localScale = ret.transform.localScale * regenData.scale;
                }
                else
                {
                    ret = LevelLoader.instance.CreateMob(regenData.mob, regenData.level, regenPoint, regenData.ai_mask, true);
                    // Boxes are snapped to the ground by a downward ray from height 100 above the
                    // spawn point, using layer mask 512, and the hit height is stored in
                    // LevelManager.terrainY_.
                    if (CharacterDataManager.IsBox(regenData.mob))
                    {
                        Vector3 vec = regenPoint.transform.position;
                        vec.y = 100f;
                        RaycastHit hit;
                        if (Physics.Raycast(vec, Vector3.down, out hit, Mathf.Infinity, 512))
                        {
                            ret.transform.position = hit.point;
                        }
                        LevelManager.instance.terrainY_ = hit.point.y;
                    }
                    else
                    {
                        ai = ret.GetComponentInChildren<AI>();
                        // Only non-static AIs get a NavMeshAgent; a transform form also gets one
                        // on its parent object.
                        if (null != ai && !ai.IsStatic())
                        {
                            LevelLoader.AttachNavMeshAgent(ret, ai.AutoObstacleAvoidanceType);
                            if (null != ai.transformAI)
                            {
                                LevelLoader.AttachNavMeshAgent(ai.transformAI.transform.parent.gameObject, ai.transformAI.AutoObstacleAvoidanceType);
                            }
                        }
                        if (null != ai) ai.mobRegenPoint = regenPoint.transform.position;
                    }
                }
            }
            else
            {
                ret = mobList[0];
                ret.SetActive(true);
                ret.transform.position = regenPoint.transform.position;
                ret.transform.rotation = regenPoint.transform.rotation;
                // X and Z local rotation are zeroed, so only the spawn point's heading is kept.
                CommonUtil.SetLocalRotationXZ(ret, 0, 0);
                // Removed from the pool so the same object is never handed out twice.
                mobList.RemoveAt(0);

                if (CharacterDataManager.IsBox(regenData.mob))
                {
                    Vector3 vec = regenPoint.transform.position;
                    vec.y = 100f;
                    RaycastHit hit;
                    if (Physics.Raycast(vec, Vector3.down, out hit, Mathf.Infinity, 512))
                    {
                        ret.transform.position = hit.point;
                    }
                }
                else
                {
                    ai = ret.GetComponentInChildren<AI>();
                    if (null != ai && !ai.IsStatic())
                    {
                        LevelLoader.AttachNavMeshAgent(ret, ai.AutoObstacleAvoidanceType);
                        if (null != ai.transformAI)
                        {
                            LevelLoader.AttachNavMeshAgent(ai.transformAI.transform.parent.gameObject, ai.transformAI.AutoObstacleAvoidanceType);
                        }
                    }
                    if (null != ai)
                    {
                        ai.mobRegenPoint = regenPoint.transform.position;
                        ai.SetTargetingType();
                    }
                }
                
                // Pooled copies were built at level 1, so non-gift-box monsters are reset to the
                // entry's level and bonus and given its mask here.
                if (false == CharacterDataManager.IsGiftBox(regenData.mob))
                {
                    if(null == ai) ai = ret.GetComponentInChildren<AI>();
                    if (ai != null)
                    {
                        ai.Reset(regenData.level, CharacterType.Monster, regenData.bonus);
                        ai.AddMask(regenData.ai_mask);
                    }
                }

                if (false == string.IsNullOrEmpty(regenData.aniName))
                {
                    // The entry's scale multiplies the object's current local scale.
                    ret.transform.localScale = ret.transform.localScale * regenData.scale;
                    SceneAniCharacter sceneAniCharacter = ret.GetComponent<SceneAniCharacter>();

                    if (regenData.ani_end_destroy)
                    {
                        // With ani_end_destroy set, OnAnimationEndDestory runs when the animation
                        // ends and hides the object.
                        sceneAniCharacter.Play(OnAnimationEndDestory);
                    }
                    else
                    {
                        sceneAniCharacter.Play();
                    }
                }
            }
        }

        if (null == ai)
        {
            ai = ret.GetComponentInChildren<AI>();
        }

        // A priority string switches the AI to attack-type targeting using that string.
        if (!string.IsNullOrEmpty(regenData.targetingTypePriority)
            && ai != null)
        {
            ai.data.targetingTypePriority = regenData.targetingTypePriority;
            ai.data.targetingType = AIData.E_TARGETING_TYPE.eTT_AttackType;
        }

        // 스테이지 공격 패턴 세팅
        if (0 <= regenData.strategyTargetType && regenData.strategyTargetType <= 3 && ai != null)
        {
            ai.data.strategyType = (StrategyType)regenData.strategyTargetType;
            ai.data.targetingType = AIData.E_TARGETING_TYPE.eTT_StrategyType;
            ai.strategyType = (StrategyType)regenData.strategyTargetType;
            ai.SetTargetingType();
        }

        return ret;
    }

    public GameObject CreateBox(GameObject regenPoint)
    {
        // Gift-box entries spawn through this wrapper and never join roundMobList_.
        return LevelLoader.instance.CreateBox(regenPoint);
    }

    public void AddMob(AI ai)
    {
        roundMobList_.Add(ai);
    }

    public void RemoveMob(AI ai)
    {
        roundMobList_.Remove(ai);
    }

    public void DestroyMob(AI ai)
    {
        // Removed by reference, then LevelManager rebuilds its own AI list before the root object
        // is destroyed.
        int idx = roundMobList_.FindIndex(v => ai == v);
        if (0 <= idx)
        {
            roundMobList_.RemoveAt(idx);
        }
        LevelManager.instance.resetMobAIList();
        Destroy(ai.cachedRootGameObject);
    }

    /// <summary>
    /// Returns the round's AIs with a positive controlType, sorted by controlType in ascending
    /// order, or null when there are none.
    /// </summary>
    public List<AI> GetControlTypeMobAI()
    {
        List<AI> ret = new List<AI>();
        for (int i = 0, iMax = roundMobList_.Count; i < iMax; ++i)
        {
            AI ai = roundMobList_[i];
            if (0 < ai.data.controlType)
            {
                ret.Add(ai);
            }
        }

        ret.Sort((AI l_control, AI r_control) => 
        {
            if (l_control.data.controlType < r_control.data.controlType)
            {
                return -1;
            }
            else if (l_control.data.controlType > r_control.data.controlType)
            {
                return 1;
            }
            else
            {
                return l_control.data.controlType < r_control.data.controlType ? -1 : 1;
            }
        });

        if (0 < ret.Count)
        {
            return ret;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Sets freeSkill only when ai is one of this round's listed monsters; otherwise nothing
    /// changes.
    /// </summary>
    public void SetMobAITargetFree(AI ai, int freeSkill)
    {
        for(int i = 0, iMax = roundMobList_.Count; i < iMax; ++i)
        {
            if(ai == roundMobList_[i])
            {
                roundMobList_[i].data.freeSkill = freeSkill;
            }
        }
    }

    /// <summary>
    /// Copies a regen entry's settings onto a spawned AI. Scale and walk and dash speed multiply
    /// the AI's own values, so movespeed 1.5 makes it half again as fast. A transform form gets the
    /// same settings through the recursive call.
    /// </summary>
    private void ApplyRegenData(ref AI a_ai, ref MobRegenData a_regendata, int[] a_patrolPoints)
    {
        a_ai.data.level = a_regendata.level;
        a_ai.data.firstAttack = a_regendata.firstAttack;
        a_ai.data.sight = a_regendata.sight;
        a_ai.data.mobGroup = a_regendata.mobGroup;
        a_ai.data.isKeyMob = a_regendata.isKeyMob;
        a_ai.data.bossType = a_regendata.bossType;
        a_ai.data.controlType = a_regendata.controlType;
        a_ai.data.noCounterType = a_regendata.noCounterType;
        a_ai.data.coin = a_regendata.coin;
        a_ai.data.bonus = a_regendata.bonus;
        a_ai.data.scale = a_ai.data.scale * a_regendata.scale;
        a_ai.data.patrolDist = a_regendata.patrolDist;
        // The interval list is copied to a new array, so later changes to the entry's list do not
        // reach the AI.
        a_ai.data.patrolInterval = a_regendata.patrolInterval == null ? null : a_regendata.patrolInterval.ToArray();
        a_ai.data.patrolPoints = a_patrolPoints;
        a_ai.data.patrolOnce = a_regendata.patrol_once;
        a_ai.data.gateNo = a_regendata.gateNo;
        a_ai.data.switchNo = a_regendata.switchNo;
        a_ai.data.trigMaster = a_regendata.trigMaster;
        a_ai.data.hideHP = a_regendata.hideHP;
        a_ai.data.hideCaution = a_regendata.hideCaution;
        a_ai.data.walkSpeed = a_ai.data.walkSpeed * a_regendata.movespeed;
        a_ai.data.dashSpeed = a_ai.data.dashSpeed * a_regendata.movespeed;
        a_ai.maxHpBar = a_regendata.maxHpBar;
        a_ai.ignoreDeckBuff = a_regendata.ignore_deckbuff;
        a_ai.ignoreHit = a_regendata.ignore_hit;
        a_ai.ignore_targeting = a_regendata.ignore_targeting;
        a_ai.hide_buffEffect = a_regendata.hide_buffEffect;
        if (null != a_ai.transformAI)
        {
            ApplyRegenData(ref a_ai.transformAI, ref a_regendata, a_patrolPoints);
        }
    }

    /// <summary>
    /// Spawns ahead of time the round-0 entries that have no delay, no trigger and are not gift
    /// boxes. RegenMob skips exactly these entries in round 0, so each one spawns once, and
    /// StartMobRegen later moves them into the round list.
    /// </summary>
    void PreloadMobs()
    {
        for (int mobIdx = 0, mobIdxMax = roundDataList[currentLevel][0].regenData.Count; mobIdx < mobIdxMax; ++mobIdx)
        {
            MobRegenData regenData = roundDataList[currentLevel][0].regenData[mobIdx];
            if (regenData == null) continue;
            if (regenData.getRegenDelayList() != null && regenData.getRegenDelayList().Count > 0) continue;
            if (regenData.trigger != -1) continue;
            if (CharacterDataManager.IsGiftBox(regenData.mob)) continue;

            // pos holds the chosen patrol route; its first point is where the monster appears.
            int[] pos = GetPatrolPoints(regenData.regenPoint);
            GameObject regenPoint = GetRegenPoint(pos[0]);
            GameObject mob = CreateMob(regenData, regenPoint);
            AI ai = mob.GetComponentInChildren<AI>();
            if (ai != null)
            {
                ApplyRegenData(ref ai, ref regenData, pos);

                // Bosses and controlled monsters get their UI set up now, since they stand in the
                // level before the round begins.
                if (ai.data.bossType > 0 || ai.data.controlType > 0)
                {
                    ai.InitUI();
                }
                if (ai.IsBoss())
                {
                    LevelUIManager.instance.ShowBossHPBar(ai);
                }

                LinkAttachInfo(ai, regenData);
                preloadedMobList_.Add(ai);
            }
        }
    }

    /// <summary>
    /// 루프 몹을 처리한다
    /// </summary>
    /// <param name="regenData"></param>
    /// <returns></returns>
    IEnumerator LoopRegenRoutine(MobRegenData regenData)
    {
        // The entry's delay is waited once, then RegenRoutine runs maxCount times with a random
        // interval drawn from intervalTime between runs. RegenRoutine skips the delay for loop
        // entries, so it is not applied again. maxCount 3 gives three spawns; 0 gives none.
        int regenCnt = 0;
        yield return new WaitForSeconds(regenData.getRegenDelay());
        while(regenCnt < regenData.maxCount)
        {
            // Waits until the inner RegenRoutine finishes. That routine starts the actual spawn as
            // a separate coroutine, so a boss intro wait does not hold up this count.
            yield return StartCoroutine("RegenRoutine", regenData);
            ++regenCnt;
            yield return new WaitForSeconds(CommonUtil.GetRandomValue(regenData.intervalTime));
        }
    }

    /// <summary>
    /// 몹을 리젠성문을 통해 리젠시킨다. 단 루프몬스터일경우 L_Loop가 호출 후 호출
    /// </summary>
    /// <param name="regenData"></param>
    /// <returns></returns>
    IEnumerator RegenRoutine(MobRegenData regenData)
    {
        // Non-loop entries wait their delay here. The next yield always lets one frame pass before
        // the trigger state is checked.
        if (!regenData.isLoop)
        {
            yield return new WaitForSeconds(regenData.getRegenDelay());
        }
        yield return null;

        // A triggered entry goes ahead only while its trigger is in the fired state 0, so
        // DisableTrigger stops pending spawns and the remaining runs of a loop entry.
        if (regenData.trigger != -1 &&
        trigStateTable_.ContainsKey(regenData.trigger) &&
        trigStateTable_[regenData.trigger] != 0) {
            yield break;
        }

        // Spawning goes ahead only while LevelManager updates are enabled; otherwise the entry is
        // retried further down.
        bool isUpdate = LevelManager.instance.IsUpdateEnabled();
        if (isUpdate)
        {
            int[] pointArr = GetPatrolPoints(regenData.regenPoint);
            GameObject regenPoint = GetRegenPoint(pointArr[0]);
            if (CharacterDataManager.IsGiftBox(regenData.mob))
            {
                CreateBox(regenPoint);
                // Gift boxes lower the wait counts but are not added to roundMobList_ or
                // roundMobCount_.
                SetRegenCount(regenData);
            }
            else
            {
                bool isShowBossAni = false;
                // The boss intro plays for key entries with bossType above 2 outside LiPin mode,
                // when the config value is 0 or the mode is AWRaid; in AWRaid the mob id plus one
                // is passed.
                if (2 < regenData.bossType && regenData.isKeyMob && GameMode.LiPin != SharedData.GetGameMode())
                {
                    Debug.LogWarning("SetBossAnimation -------------------------");
                    if (0 == TManager<GameConfig>.Instance.bossAnimation || SharedData.GetGameMode() == GameMode.AWRaid)
                    {
                        int tempIndex = (SharedData.GetGameMode() == GameMode.AWRaid) ? 1 : 0;
                        LevelManager.instance.SetBossAnimation(regenData.mob + tempIndex, pointArr[0], regenData.scale);
                        isShowBossAni = true;
                    }
                }
                StartCoroutine(CreateMobWithMobRegenData(regenData, isShowBossAni));
            }
        }
        else
        {
			if(!LevelManager.instance.IsGameOver())
			{
				// Every delay of the entry is overwritten with the running scene animation's total
				// length, or 10 seconds when none is showing, and the routine restarts itself.
				// This changes the list held in the round data itself, so later reads of the entry
				// see the new values.
				float delaySec = 10f;
				if(SceneAnimationViewer.IsShow()){
					delaySec = SceneAnimationViewer.GetNowAnimationTotalSec();
				}
				
				List<float> delayList = regenData.getRegenDelayList();
				if(null != delayList && delayList.Count > 0){
					int delayCount = 0;
					while(delayCount < delayList.Count){
						delayList[delayCount] = delaySec;
						++delayCount;
					}
                    regenData.getRegenDelay(true);
				}
				StartCoroutine("RegenRoutine", regenData);
			}
        }
    }

    /// <summary>
    /// Performs the actual spawn for an entry. It first removes the entry from the trigger tables
    /// so that CheckNdelayMonster and ClearPrevTriggerMonster cannot stop a spawn already under
    /// way. It then optionally waits for the boss intro and an extra delay, builds the monster and
    /// registers it in the round.
    /// </summary>
    IEnumerator CreateMobWithMobRegenData(MobRegenData regenData, bool isShowBossAni, float delay=0f)
    {
        if (regenData == null) yield break;

        {
            IEnumerator processingCoroutine;
            // The coroutine removed is the RegenRoutine that started this one; this coroutine
            // itself is not tracked anywhere.
            if (regenMobTable_.TryGetValue(regenData, out processingCoroutine))
            {
                _prevTriggerMonster.Remove(processingCoroutine);
            }
            regenMobTable_.Remove(regenData);
        }

        if (isShowBossAni)
        {
            // A short wait lets the boss intro begin, then frames pass until StageAnimationUI
            // reports it has finished.
            yield return new WaitForSeconds(0.1f);

            WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();

            do
            {
                yield return waitForEndOfFrame;
            } while (StageAnimationUI.IsPlaying());
        }

		yield return new WaitForSeconds(delay);

		int[] pointArr = GetPatrolPoints(regenData.regenPoint);
		GameObject regenPoint = GetRegenPoint(pointArr[0]);
        // The first ndelay value is stored on the AI as nDelay, with -1 meaning none, so
        // CheckNdelayMonster can find its group when it dies.
        float ndelay = -1f;
        if (regenData.nRegenDelayList != null && regenData.nRegenDelayList.Count > 0)
        {
            ndelay = regenData.nRegenDelayList[0];
        }
        if (GameMode.LiPin == SharedData.GetGameMode())
        {
            // In LiPin mode the shared spawn-point object itself is moved to the last recorded
            // death position when that position is off zero on X or Z.
            if(Mathf.Abs(CommonData.DieMobPos.x) > 0 || Mathf.Abs(CommonData.DieMobPos.z) > 0) regenPoint.transform.position = CommonData.DieMobPos;
        }
		GameObject mob = CreateMob(regenData, regenPoint);
		AI ai = mob.GetComponentInChildren<AI>();
		if (ai != null)
		{
			ApplyRegenData(ref ai, ref regenData, pointArr);
			LinkAttachInfo(ai, regenData);
			if (ai.IsBoss())
			{
				LevelUIManager.instance.ShowBossHPBar(ai);
			}

			roundMobList_.Add(ai);
			// Every monster spawned through this method is marked, whether or not a trigger
			// started it; CheckNdelayMonster ignores unmarked AIs.
			ai.isTriggerRegenMob = true;
            if (null != ai)
            {
                ai.nDelay = ndelay;
            }
			++roundMobCount_;
		}

		// The spawn effect plays at the point even when the object has no AI.
		_processRegenMobEffect(ref regenPoint);

		SetRegenCount(regenData);
		LevelManager.instance.PostProcess_RegenMob();
    }

    /// <summary>
    /// Lowers the wait counts that RegenMob raised for an entry's key, gate, switch and
    /// trigger-master roles, once per spawn. Counters that were never created are skipped, but the
    /// key count is decremented whenever the entry is a key mob.
    /// </summary>
    void SetRegenCount(MobRegenData regenData)
    {
        if (-1 != regenData.trigMaster)
        {
            if (waitTrigMasterCount_.ContainsKey(regenData.trigMaster))
            {
                --waitTrigMasterCount_[regenData.trigMaster];
            }
        }

        if (regenData.isKeyMob)
        {
            --waitKeyMonsterCount_;
        }

        if (-1 != regenData.gateNo)
        {
            if (waitGateKeeperCount_.ContainsKey(regenData.gateNo))
            {
                --waitGateKeeperCount_[regenData.gateNo];
            }
        }

        if (-1 != regenData.switchNo)
        {
            if (waitSwitchKeeperCount_.ContainsKey(regenData.switchNo))
            {
                --waitSwitchKeeperCount_[regenData.switchNo];
            }
        }
    }

    private void _processRegenMobEffect(ref GameObject a_regenPoint)
    {
        if (null != a_regenPoint)
        {
            // The effect component is added to the spawn point on first use with LevelBase's regen
            // effect path and reused by later spawns there; the search includes child objects.
            CustomEffectComponent comp = a_regenPoint.GetComponentInChildren<CustomEffectComponent>();
            if (null == comp)
            {
                comp = a_regenPoint.AddComponent<CustomEffectComponent>();
                comp.prefabBundlePath = LevelBase.instance.regenEffectPath;
            }
            if (null != comp)
            {
                comp.Play();
            }
        }
    }

    /// <summary>
    /// For each child listed in the entry, finds the AttachInfo of the same name on the spawned AI,
    /// attaches the child monster at its target and copies ignore_targeting and the parent
    /// BoxCollider. Names with no match are skipped, and nothing happens when the AI has no attach
    /// list or the entry lists no children.
    /// </summary>
    public void LinkAttachInfo(AI ai, MobRegenData regenData)
    {
        if (ai.attachInfoList != null)
        {
            if (regenData.attachList.Count != 0)
            {
                ai.LinkAttachInfo();

                string temp = string.Empty;
                for (int j = 0, jMax = regenData.attachList.Count; j < jMax; ++j)
                {
                    temp = regenData.attachList[j].dummyName;
                    // The lambda reads temp, which changes each time round the loop, but
                    // Array.Find runs at once, so each search uses the current name.
                    AttachInfo at = System.Array.Find(ai.attachInfoList, (arg) => { return arg.name == temp; });
                    if (at != null)
                    {
                        at.ai = LevelLoader.instance.AttachMob(regenData.attachList[j].mobId, ai, at.target);
                        if (null != at.ai)
                        {
                            at.ai.ignore_targeting = regenData.attachList[j].ignore_targeting;
                            at.boxCollider = at.ai.GetComponentInParent<BoxCollider>();
                        }
                    }
                }
            }
        }

    }

    public GameObject GetRegenPoint(int regenPoint)
    {
        // The table is filled on first use, keyed by the number in each object's name; when two
        // objects give the same number, the later one wins. A scene with no such objects leaves
        // the table empty, so each call searches again.
        if (regenTable_.Count == 0)
        {
            GameObject[] regenPoints = GameObject.FindGameObjectsWithTag(CommonConst._TAG_NAME_RESPAWN_);
            for (int i = 0, iMax = regenPoints.Length; i < iMax; ++i)
            {
                int idx = CommonUtil.GetNumberFromString(regenPoints[i].name);
                regenTable_[idx.ToString()] = regenPoints[i];
            }
        }
        // Unknown numbers return null.
        return regenTable_.ContainsKey(regenPoint.ToString()) ? regenTable_[regenPoint.ToString()] as GameObject : null;
    }

    private GameObject GetRegenPoint(List<int> regenPoints) {
        int randomIndex = UnityEngine.Random.Range(0, regenPoints.Count);
        return GetRegenPoint(regenPoints[randomIndex]);
    }

    private GameObject GetRegenPoint(List<List<int>> regenPoints)
    {
        int randomIndex = UnityEngine.Random.Range(0, regenPoints.Count);
        return GetRegenPoint(regenPoints[randomIndex][0]);
    }

    /// <summary>
    /// Picks one of the alternative routes at random and returns a copy as an array; element 0 is
    /// the spawn point and the whole array is the patrol route.
    /// </summary>
    public int[] GetPatrolPoints(List<List<int>> regenPointArrs) {
        int randomIndex = UnityEngine.Random.Range(0, regenPointArrs.Count);
        return regenPointArrs[randomIndex].ToArray();
    }

    public GameObject GetGimmickPoint(int gimmickPoint)
    {
        // Works like GetRegenPoint, with objects tagged Gimmick.
        if (gimmickTable_.Count == 0)
        {
            GameObject[] gimmickPoints = GameObject.FindGameObjectsWithTag("Gimmick");
            for (int i = 0, iMax = gimmickPoints.Length; i < iMax; ++i)
            {
                int idx = CommonUtil.GetNumberFromString(gimmickPoints[i].name);
                gimmickTable_[idx.ToString()] = gimmickPoints[i];
            }
        }
        return gimmickTable_.ContainsKey(gimmickPoint.ToString()) ? gimmickTable_[gimmickPoint.ToString()] as GameObject : null;
    }

    public GameObject GetGimmickPoint(List<int> gimmickPoints)
    {
        // A null or empty list returns null instead of indexing.
        if (null == gimmickPoints || gimmickPoints.Count == 0) return null;
        int randomIndex = UnityEngine.Random.Range(0, gimmickPoints.Count);
        return GetGimmickPoint(gimmickPoints[randomIndex]);
    }

    public GameObject GetFeverPoint(int FeverPoint)
    {
        // Works like GetRegenPoint, with objects tagged FeverPoint.
        if (feverTable_.Count == 0)
        {
            GameObject[] gimmickPoints = GameObject.FindGameObjectsWithTag("FeverPoint");
            for (int i = 0, iMax = gimmickPoints.Length; i < iMax; ++i)
            {
                int idx = CommonUtil.GetNumberFromString(gimmickPoints[i].name);
                feverTable_[idx.ToString()] = gimmickPoints[i];
            }
        }
        return feverTable_.ContainsKey(FeverPoint.ToString()) ? feverTable_[FeverPoint.ToString()] as GameObject : null;
    }

    public GameObject GetFeverPoint(List<int> FeverPoints)
    {
        // A null or empty list returns null, as for gimmick points.
        if (null == FeverPoints || FeverPoints.Count == 0) return null;
        int randomIndex = UnityEngine.Random.Range(0, FeverPoints.Count);
        return GetFeverPoint(FeverPoints[randomIndex]);
    }

    public GameObject GetPetPoint(int point)
    {
        // Works like GetRegenPoint, with pet-point tagged objects.
        if (petPointTable_.Count == 0)
        {
            GameObject[] regenPoints = GameObject.FindGameObjectsWithTag(CommonConst._TAG_NAME_PETPOINT_);
            for (int i = 0, iMax = regenPoints.Length; i < iMax; ++i)
            {
                int idx = CommonUtil.GetNumberFromString(regenPoints[i].name);
                petPointTable_[idx.ToString()] = regenPoints[i];
            }
        }
        return petPointTable_.ContainsKey(point.ToString()) ? petPointTable_[point.ToString()] as GameObject : null;
    }

    public GameObject GetLevelEffectPoint(int point)
    {
        // Works like GetRegenPoint, with level-effect tagged objects; CreateLevelEffect uses it.
        if (levelEffectPointTable_.Count == 0)
        {
            GameObject[] regenPoints = GameObject.FindGameObjectsWithTag(CommonConst._TAG_NAME_LEVELEFFECTPOINT_);
            for (int i = 0, iMax = regenPoints.Length; i < iMax; ++i)
            {
                int idx = CommonUtil.GetNumberFromString(regenPoints[i].name);
                levelEffectPointTable_[idx.ToString()] = regenPoints[i];
            }
        }
        return levelEffectPointTable_.ContainsKey(point.ToString()) ? levelEffectPointTable_[point.ToString()] as GameObject : null;
    }

    public List<AI> GetMobAIList()
    {
        // Returns the live list, so changes made by the caller affect the round's checks.
        return roundMobList_;
    }

    public void ClearMobAIList()
    {
        roundMobList_.Clear();
    }

    public List<AI> GetMobGroupAIList(int mobGroup)
    {
        // Group -1 returns the shared list empty; any other group returns only the matching AIs,
        // replacing the previous result.
        roundMobGroupList.Clear();
        if (mobGroup != -1)
        {
            for (int i = 0, iMax = roundMobList_.Count; i < iMax; ++i)
            {
                AI ai = roundMobList_[i];
                if (ai.data.mobGroup == mobGroup)
                {
                    roundMobGroupList.Add(ai);
                }
            }
        }
        return roundMobGroupList;
    }

    public void SetMobAIEnable(bool isEnable)
    {
        // Preloaded monsters are included, so they can be switched on or off before the round they
        // belong to begins.
        for (int i = 0, iMax = preloadedMobList_.Count; i < iMax; ++i)
        {
            preloadedMobList_[i].AIEnable = isEnable;
        }
        for (int i = 0, iMax = roundMobList_.Count; i < iMax; ++i)
        {
            roundMobList_[i].AIEnable = isEnable;
        }
    }

    public void ResetNpcDataRound()
    {
        // Both indexes go back to -1, so the next StartMobRegen reads NPC data from the first
        // round.
        npcDataCountRound = -1;
        npcDataSetCount = -1;
    }

    public void NpcDataSet(NpcData data)
    {
        // Copies the NPC entry into LevelManager's NPC fields; LevelManager.NpcText shows the text
        // that these fields describe.
        LevelManager.instance.NpcData_.character = data.mob;
        LevelManager.instance.NpcData_.level = data.level;
        LevelManager.instance.TextCharacter = data.textCharacter;
        LevelManager.instance.NpcTextId = data.textId;
        LevelManager.instance.NpcTextTimer = data.textTime;
        LevelManager.instance.NpcTrigger = data.trigger;
    }

    /// <summary>
    /// With forAI, reads the entry after the last applied one, looking one round ahead, without
    /// moving any index. Otherwise it applies the next entry of the current round only if that
    /// entry's trigger equals trigNo, so entries fire strictly in file order. For example, with
    /// triggers [0,2,5], round start applies entry 0; trigger 5 then does nothing until trigger 2
    /// has applied entry 1. The second path needs StartMobRegen to have moved npcDataCountRound
    /// past -1.
    /// </summary>
    public void SetNpc(bool forAI = false, int trigNo = 0)
    {
        if (roundDataList[currentLevel].Length > 0)
        {
            if (forAI)
            {
                if ( roundDataList[currentLevel][npcDataCountRound + 1].npcData.Count > 0)
                {
                    NpcData data = roundDataList[currentLevel][npcDataCountRound + 1].npcData[npcDataSetCount + 1];
                    NpcDataSet(data);
                }
            }
            else if (!forAI && roundDataList[currentLevel][npcDataCountRound].npcData.Count > npcDataSetCount + 1 && roundDataList[currentLevel][npcDataCountRound].npcData[npcDataSetCount + 1].trigger == trigNo)
            {
                ++npcDataSetCount;
                NpcData triggeredNpc = roundDataList[currentLevel][npcDataCountRound].npcData[npcDataSetCount];
                NpcDataSet(triggeredNpc);
            }
        }
    }

    IEnumerator NpcTextAtEndofBossAni(float bossDelay)
    {
        // Waits the boss delay plus 0.1 seconds, then frames until the stage animation ends, so
        // the NPC text does not appear over the boss intro.
        yield return new WaitForSeconds(0.1f + bossDelay);

        WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();

        do
        {
            yield return waitForEndOfFrame;
        } while (StageAnimationUI.IsPlaying());

        LevelManager.instance.NpcText();
    }

    /// <summary>
    /// Runs the lead-in to a round, chosen by game mode, and then turns on play and spawns the
    /// round. A non-Ordeal level with several rounds shows the round panel; Ordeal mode has its own
    /// bonus-stage handling; round 0 of a level otherwise plays a scene animation. Updates are
    /// enabled before RegenMob because RegenRoutine keeps retrying while they are off.
    /// </summary>
    IEnumerator MobRegenRoutine()
    {
        GameMode gameMode = SharedData.GetGameMode();
        if (1 < GetTotalRound() && gameMode != GameMode.Ordeal)
        {
            yield return new WaitForSeconds(0.5f);
            // The shown round counts earlier themes too: with 3 accumulated rounds and local round
            // 0 the panel shows 4.
            LevelUIManager.instance.ShowRoundPanel(accumulatedRound_.get() + currentRound_.get() + 1);

            LevelUIManager.instance.SetRound(accumulatedRound_.get() + currentRound_.get() + 1);

            // Rounds after the first wait one more second before the round starts.
            if (0 != currentRound_.get())
            {
                yield return new WaitForSeconds(1f);
            }

            LevelScoreData.instance.OnStartRound();
            LevelScoreData.instance.OnStartTime();
            LevelManager.instance.OnNextRoundStart();
        }
        else if ( gameMode == GameMode.Ordeal)
        {
            SharedData.ordealBonusPoint = 0;

            // Only the Ordeal bonus stage shows a round panel; there OnNextRoundStart runs only
            // for round 1, while other Ordeal stages call it every round and show the start panel.
            if (SharedData.stageIndex == CommonData.OrdealBonus_stage)
            {
                yield return new WaitForSeconds(0.5f);

                int round = accumulatedRound_.get() + currentRound_.get() + 1;
                LevelUIManager.instance.ShowRoundPanel(round);

                LevelUIManager.instance.SetRound(round);

                if (0 != currentRound_.get())
                {
                    yield return new WaitForSeconds(1f);
                }
                if(round == 1)
                {
                    LevelManager.instance.OnNextRoundStart();
                }
            }

            LevelScoreData.instance.OnStartRound();
            LevelScoreData.instance.OnStartTime();

            if (SharedData.stageIndex != CommonData.OrdealBonus_stage)
            {
                LevelManager.instance.OnNextRoundStart();
                LevelUIManager.instance.ShowStartPanel();
            }
        }
        else if (0 == currentLevel && gameMode != GameMode.Tower && SharedData.IsCostumePreview() == false && gameMode != GameMode.AWRaid && gameMode != GameMode.BossRaid)
        {
            yield return StartCoroutine(LevelManager.instance.ShowSceneAni(0));
            LevelUIManager.instance.ShowStartPanel();
            LevelScoreData.instance.OnStartTime();
            yield return new WaitForSeconds(1.5f);
        }
        else if (0 < currentLevel && gameMode != GameMode.Tower && SharedData.IsCostumePreview() == false && gameMode != GameMode.AWRaid && gameMode != GameMode.BossRaid)
        {
            
            // Death checks stay false while this level's scene animation plays, until RegenMob
            // sets the flag again; the animation id is currentLevel times 100, so level 2 plays
            // 200.
            bRegenMob = false;
            yield return StartCoroutine(LevelManager.instance.ShowSceneAni(currentLevel * 100));
        }
        LevelManager.instance.SetUpdateEnabled(true);
        LevelManager.instance.SetControlEnabled(true);
        yield return new WaitForSeconds(0.1f);
        LevelManager.instance.SetSkillClickEnabled(true);
        // RegenGimmick is called without a group, so only group -1 gimmicks start with the round.
        RegenMob();
        RegenGimmick();
    }

    /// <summary>
    /// Goes through the current round's entries: raises the wait counts, files triggered entries
    /// under their trigger, and starts a spawn coroutine for the rest. Round-0 entries with no
    /// trigger and no delay are skipped because PreloadMobs already built them, and they are not
    /// counted in any wait count.
    /// </summary>
    public void RegenMob()
    {
        int arrLength = roundDataList[currentLevel][currentRound_.get()].regenData.Count;
        for (int i = 0, iMax = arrLength; i < iMax; ++i)
        {
            MobRegenData regenData = roundDataList[currentLevel][currentRound_.get()].regenData[i];

            // Box entries are taken off the total before any skip, so they never hold back
            // IsMobRegenEnded.
            if (CharacterDataManager.IsBox(regenData.mob)) --roundMobTotalCount_;

            if (regenData.trigger == -1 &&
                currentRound_.get() == 0 &&
                (regenData.getRegenDelayList() == null || regenData.getRegenDelayList().Count == 0))
            {
                continue;
            }

            if (-1 != regenData.trigMaster)
            {
                if (!waitTrigMasterCount_.ContainsKey(regenData.trigMaster))
                {
                    waitTrigMasterCount_.Add(regenData.trigMaster, 0);
                }
                ++waitTrigMasterCount_[regenData.trigMaster];
            }

            // A loop key entry adds its full maxCount, one per spawn it will make; the switch
            // count below does the same, while the gate count adds one per entry.
            if (regenData.isKeyMob)
            {
                if (regenData.isLoop)
                {
                    waitKeyMonsterCount_ += regenData.maxCount;
                }
                else
                {
                    ++waitKeyMonsterCount_;
                }
            }

            if (-1 != regenData.gateNo)
            {
                if (!waitGateKeeperCount_.ContainsKey(regenData.gateNo))
                {
                    waitGateKeeperCount_.Add(regenData.gateNo, 0);
                }

                ++waitGateKeeperCount_[regenData.gateNo];
            }

            if (-1 != regenData.switchNo)
            {
                if (!waitSwitchKeeperCount_.ContainsKey(regenData.switchNo))
                {
                    waitSwitchKeeperCount_.Add(regenData.switchNo, 0);
                }
                if (regenData.isLoop)
                {
                    waitSwitchKeeperCount_[regenData.switchNo] += regenData.maxCount;
                }
                else
                {
                    ++waitSwitchKeeperCount_[regenData.switchNo];
                }
            }

            // Triggered entries are counted now but spawn only after RegenTrigger, so a gate or
            // switch guarded by them stays closed until the trigger fires and the keepers die.
            if (regenData.trigger != -1)
            {
                List<MobRegenData> mobRegenDataList;
                if (trigTable_.ContainsKey(regenData.trigger))
                {
                    mobRegenDataList = (List<MobRegenData>)(trigTable_[regenData.trigger]);
                }
                else
                {
                    mobRegenDataList = new List<MobRegenData>();
                }
                mobRegenDataList.Add(regenData);
                trigTable_[regenData.trigger] = mobRegenDataList;
                // The state is armed once; a trigger that has already fired or been disabled keeps
                // its state.
                if(false == trigStateTable_.ContainsKey(regenData.trigger)) trigStateTable_.Add(regenData.trigger, -1);
            }
            else
            {
                if (currentRound_.get() == 0 && (regenData.getRegenDelayList() == null || regenData.getRegenDelayList().Count == 0))
                {
                    continue;
                }
                
                // Both routines are started by name; the name-based StopCoroutine in
                // StopCoroutine_RegenRoutine covers RegenRoutine only.
                if (regenData.isLoop)
                {
                    StartCoroutine("LoopRegenRoutine", regenData);
                }
                else
                {
                    StartCoroutine("RegenRoutine", regenData);
                }
                
            }
        }

        bRegenMob = true;
    }

    /// <summary>
    /// Fires a trigger at most once: it must be known and armed (-1), and it is set to fired (0)
    /// here. The latest trigger's tables are cleared without stopping earlier coroutines, which
    /// stay listed in _prevTriggerMonster. The matching NPC entry is applied, then each filed
    /// entry's coroutine is started and recorded, and entries are grouped by their first ndelay.
    /// </summary>
    public void RegenTrigger(int trigNo)
    {
        if (!trigTable_.ContainsKey(trigNo))
        {
            return;
        }

        if (!trigStateTable_.ContainsKey(trigNo))
        {
            return;
        }

        if (trigStateTable_[trigNo] != -1)
        {
            return;
        }

        List<MobRegenData> rndList = trigTable_[trigNo] as List<MobRegenData>;
        trigStateTable_[trigNo] = 0;

        regenMobTable_.Clear();
        regenGroupTable_.Clear();

        if (roundDataList[currentLevel].Length > 0)
        {

            SetNpc(false, trigNo);
            // The applied entry may belong to an earlier trigger, so its text is shown only when
            // its trigger equals trigNo. With bossAni 1 the text waits for the boss intro, using
            // the ndelay of the last boss entry in the list.
            if (npcDataSetCount > -1)
            {
                if (roundDataList[currentLevel][npcDataCountRound].npcData[npcDataSetCount].trigger > 0)
                {
                    NpcData data = roundDataList[currentLevel][npcDataCountRound].npcData[npcDataSetCount];

                    if (data.trigger == trigNo)
                    {
                        if (data.bossAni == 0)
                        {
                            LevelManager.instance.NpcText();
                        }
                        else if (data.bossAni == 1)
                        {
                            float bossDelay = 0f;
                            for (int i = 0, iMax = rndList.Count; i < iMax; ++i)
                            {
                                MobRegenData tempData = rndList[i];
                                if (tempData.bossType != 0 && tempData.nRegenDelayList.Count > 0)
                                {
                                    bossDelay = tempData.nRegenDelayList[0];
                                }
                            }

                            StopCoroutine("NpcTextAtEndofBossAni");
                            StartCoroutine("NpcTextAtEndofBossAni", bossDelay);
                        }
                    }
                }
            }
        }

        for (int i = 0, iMax = rndList.Count; i < iMax; ++i)
        {
            MobRegenData regenData = rndList[i];

            IEnumerator processCoroutine = null;
            if (regenData.isLoop)
            {
                processCoroutine = LoopRegenRoutine(regenData);
            }
            else
            {
                processCoroutine = RegenRoutine(regenData);
            }

            if (processCoroutine != null)
            {
                // Started as an IEnumerator so the exact instance can be stopped later; name-based
                // stops do not reach it.
                StartCoroutine(processCoroutine);
                regenMobTable_.Add(regenData, processCoroutine);
                _prevTriggerMonster.Add(processCoroutine);
                // Example: entries with first ndelay 0, 0 and 5 give groups {0: 2, 5: 1}.
                if (null != regenData.nRegenDelayList && regenData.nRegenDelayList.Count > 0)
                {
                    float dt = regenData.nRegenDelayList[0];
                    if (regenGroupTable_.ContainsKey(dt))
                    {
                        ++regenGroupTable_[dt];
                    }
                    else
                    {
                        regenGroupTable_.Add(dt, 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only a fired trigger (state 0) can be disabled; armed or unknown triggers are left as they
    /// are. Pending spawns of a disabled trigger end at RegenRoutine's state check.
    /// </summary>
    public void DisableTrigger(int trigNo)
    {
        if (!trigTable_.ContainsKey(trigNo))
        {
            return;
        }

        if (!trigStateTable_.ContainsKey(trigNo))
        {
            return;
        }

        if (trigStateTable_[trigNo] != 0)
        {
            return;
        }

        trigStateTable_[trigNo] = 1;
    }

    /// <summary>
    /// Hands GimmickManager the current round's gimmicks whose group equals gimmickGroup; the
    /// default -1 selects the ungrouped ones started at the beginning of the round.
    /// </summary>
    public void RegenGimmick(int gimmickGroup = -1)
    {
        if (null != roundDataList[currentLevel][currentRound_.get()].gimmickData)
        {
            int arrLength = roundDataList[currentLevel][currentRound_.get()].gimmickData.Count;
            for (int i = 0, iMax = arrLength; i < iMax; ++i)
            {
                GimmickRegenData gimmickDataOne = roundDataList[currentLevel][currentRound_.get()].gimmickData[i];
                if (gimmickDataOne.gimmickGroup != gimmickGroup)
                {
                    continue;
                }
                GimmickManager.instance.AddGimmickList(gimmickDataOne);
            }
        }
    }

    /// <summary>
    /// Hands over every non-loop gimmick of the round, whatever its group.
    /// </summary>
    public void RegenNonLoopGimmick()
    {
        if (null != roundDataList[currentLevel][currentRound_.get()].gimmickData)
        {
            int arrLength = roundDataList[currentLevel][currentRound_.get()].gimmickData.Count;
            for (int i = 0, iMax = arrLength; i < iMax; ++i)
            {
                GimmickRegenData gimmickDataOne = roundDataList[currentLevel][currentRound_.get()].gimmickData[i];
                if (gimmickDataOne.isLoop)
                {
                    continue;
                }
                GimmickManager.instance.AddGimmickList(gimmickDataOne);
            }
        }
    }

    /// <summary>
    /// Instantiates each level-effect prefab once at every listed point found in the scene; missing
    /// prefabs or points are skipped, and the instances are not tracked here.
    /// </summary>
    public void CreateLevelEffect()
    {
        if (null != roundDataList[currentLevel][currentRound_.get()].levelEffect)
        {
            for (int i = 0, iMax = roundDataList[currentLevel][currentRound_.get()].levelEffect.Count; i < iMax; ++i)
            {
                LevelEffectData data = roundDataList[currentLevel][currentRound_.get()].levelEffect[i];
                if (data == null) continue;

                GameObject resource = AssetBundleLoader.Load<GameObject>(data.effect);
                if (null != resource)
                {
                    for (int j = 0, jMax = data.point.Count; j < jMax; ++j)
                    {
                        GameObject point = GetLevelEffectPoint(data.point[j]);
                        if (null != point)
                        {
                            GameObject effect = Instantiate(resource) as GameObject;
                            effect.transform.position = point.transform.position;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 다음 라운드의 몬스터를 리젠 시키기전에 데이터를 리셋 시키고 리젠 갯수를 변경시킨다.
    /// </summary>
    public void StartMobRegen()
    {

        // Trigger coroutines from the previous round are stopped before the round index moves on.
        ClearPrevTriggerMonster();
        ClearRegenMobTable();
        ++npcDataCountRound;
        npcDataSetCount = -1;
        // 현재 라운드 설정
        currentRound_.set(currentRound_.get() + 1);

        // Past the last round nothing more is set up; the index stays at the round count, which
        // IsFinalRound reports.
        if (IsFinalRound())
        {
            return;
        }

        CreateLevelEffect();    // 라운드 시작시 이펙트 처리

        // 레벨 타입에 따른 현재 레벨에 대한 라운드의 몬스터 갯수 설정
        roundMobTotalCount_ = roundDataList[currentLevel][currentRound_.get()].regenData.Count;
        roundMeteorCount_ = roundDataList[currentLevel][currentRound_.get()].gimmickData.Count;

        // A round with no mob entries returns before MobRegenRoutine starts, so RegenMob and
        // RegenGimmick are not called for it.
        if (roundMobTotalCount_ == 0)
        {
            return;
        }

        Debug.Log("Level: " + (currentLevel));
        Debug.Log("Round: " + currentRound_.get());

        // Preloaded monsters join the round and count as already spawned: with 2 preloaded and a
        // total of 5, regen has ended after 3 more spawns.
        roundMobList_.Clear();
        roundMobList_.AddRange(preloadedMobList_);
        preloadedMobList_.Clear();
        roundMobCount_ = roundMobList_.Count;

        if (roundDataList[currentLevel].Length > 0)
        {
            // NPC entries whose trigger is 0 apply and show their text at round start.
            SetNpc(false, 0);
            if (npcDataSetCount > -1)
            {
                if (roundDataList[currentLevel][npcDataCountRound].npcData[npcDataSetCount].trigger == 0)
                {
                    LevelManager.instance.NpcText();
                }
            }
        }

        if (SharedData.IsWorldDungeonStage() && GuildRaidDataManager.instance.coinStatus.useCoin > 0)
        {
            LevelManager.instance.GuildRaidCoinStatusText();
        }

        // A name-started RegenRoutine left from the previous round is stopped before the new
        // round's routine starts.
        StopCoroutine("RegenRoutine");
        StartCoroutine("MobRegenRoutine");
    }

    /// <summary>
    /// Name-based StopCoroutine reaches only coroutines started with that name, so trigger
    /// coroutines started from IEnumerators and LoopRegenRoutine keep running;
    /// ClearPrevTriggerMonster and ClearRegenMobTable stop the trigger ones.
    /// </summary>
    public void StopCoroutine_RegenRoutine() {
        StopCoroutine("RegenRoutine");
        StopCoroutine("MobRegenRoutine");
    }



    /// <summary>
    /// 다음 레벨로 진행하기 전에 LevelManager의 NextLevel()을 호출한다.
    /// </summary>
    public void NextTheme()
    {
        // 이전 테마의 총 라운드를 누적시킨다.
        accumulatedRound_.set(accumulatedRound_.get() + currentRound_.get());
        // LevelManager의 NextLevel() 함수 호출
        LevelManager.instance.NextLevel();
    }

    /// <summary>
    /// 레벨의 모든 몬스터가 리젠되는지 체크한다.
    /// </summary>
    /// <returns></returns>
    public bool IsMobRegenEnded()
    {
        // Example: a round of 6 entries with one box has a total of 5, so this turns true at the
        // fifth spawn or preload.
        return roundMobCount_ >= roundMobTotalCount_;
    }

    public int GetMobCount()
    {
        return roundMobCount_;
    }

    public int GetMobTotalCount()
    {
        return roundMobTotalCount_;
    }

    public int GetTotalMeteorCount()
    {
        return roundMeteorCount_;
    }

    public bool IsFirstRound()
    {
        // True only before the first StartMobRegen of the first theme.
        return accumulatedRound_.get() == 0 && currentRound_.get() == -1;
    }

    /// <summary>
    /// currnetRound_ 값은 0부터 시작 하므로 총 라운드가 3라운드면 currentRound_ = 2가 총 라운드이다.
    /// </summary>
    /// <returns></returns>
    public bool IsFinalRound()
    {
        // With 3 rounds this becomes true when currentRound_ reaches 3, one past the last index.
        return currentRound_.get() >= roundDataList[currentLevel].Length;
    }

    public int GetNonLoopGimmickCount()
    {
        // This is the number of non-loop gimmicks left after activation filtering.
        return roundDataList[currentLevel][currentRound_.get()].nonLoopGimmickCount;
    }

    public bool IsAllKeyMonsterDead()
    {
        // False until RegenMob has run and every queued key entry has spawned; a round without key
        // mobs then returns true straight away.
        if (!bRegenMob) return false;

        if (waitKeyMonsterCount_ > 0)
        {
            return false;
        }

        for (int i = 0, iMax = roundMobList_.Count; i < iMax; ++i)
        {
            AI ai = roundMobList_[i];
            if (ai.data.isKeyMob && !ai.IsDead())
            {
                return false;
            }
        }

        return true;
    }

    public bool IsAllGateKeeperDead(int gateNo)
    {
        if (!bRegenMob) return false;

        // Unknown gate numbers skip the wait count and depend only on the listed AIs.
        if (waitGateKeeperCount_.ContainsKey(gateNo) && waitGateKeeperCount_[gateNo] > 0)
        {
            return false;
        }

        for (int i = 0, iMax = roundMobList_.Count; i < iMax; ++i)
        {
            AI ai = roundMobList_[i];
            if (ai.data.gateNo == gateNo && !ai.IsDead())
            {
                return false;
            }
        }

        return true;
    }

    public bool IsAllSwitchKeeperDead(int switchNo)
    {
        if (!bRegenMob) return false;

        // Same rule as the gate check, applied to switch keepers.
        if (waitSwitchKeeperCount_.ContainsKey(switchNo) && waitSwitchKeeperCount_[switchNo] > 0)
        {
            return false;
        }

        for (int i = 0, iMax = roundMobList_.Count; i < iMax; ++i)
        {
            AI ai = roundMobList_[i];
            if (ai.data.switchNo == switchNo && !ai.IsDead())
            {
                return false;
            }
        }

        return true;
    }

    public bool IsAllMonsterDead()
    {
        // Consults no wait count, unlike the keeper checks, so IsMobRegenEnded is the way to learn
        // whether spawns remain.
        if (!bRegenMob) return false;

        for (int i = 0, iMax = roundMobList_.Count; i < iMax; ++i)
        {
            AI ai = roundMobList_[i];
            if (!ai.IsDead())
            {
                return false;
            }
        }

        return true;
    }
    public bool isAllTrigMasterDead(int trigNo)
    {
        if (!bRegenMob) return false;

        // Same rule as the gate check, applied to trigger masters.
        if (waitTrigMasterCount_.ContainsKey(trigNo) && waitTrigMasterCount_[trigNo] > 0)
        {
            return false;
        }

        for (int i = 0, iMax = roundMobList_.Count; i < iMax; ++i)
        {
            AI ai = roundMobList_[i];
            if (ai.data.trigMaster == trigNo && !ai.IsDead())
            {
                return false;
            }
        }

        return true;
    }

    public int GetCurrentRound()
    {
        // Before the first round this gives the accumulated count plus 0; after the last round it
        // stops at the round count. For example, 3 accumulated rounds and 4 local rounds at index
        // 4 give 7.
        return accumulatedRound_.get() + Mathf.Min((currentRound_.get() + 1), roundDataList[currentLevel].Length);
    }

    /// <summary>
    /// 서버에서 운석데미지는 66.66666666666667% 로 고정시킴
    /// </summary>
    /// <returns></returns>
    public double GetMeteorDamageRate()
    {
        return 66.66666666666667;
    }

    public int GetTotalRound()
    {
        return roundDataList[currentLevel].Length;
    }

    public int[] GetGates()
    {
        // Returns null, rather than an empty array, before the first round and when the round has
        // no gates.
        if (currentRound_.get() == -1)
        {
            return null;
        }
        if (roundDataList[currentLevel][currentRound_.get()].gates.Count <= 0)
        {
            return null;
        }
        return roundDataList[currentLevel][currentRound_.get()].gates.ToArray();
    }

    public int[] GetSwitchs()
    {
        if (currentRound_.get() == -1)
        {
            return null;
        }
        // Unlike GetGates, a round without switches returns an empty array, while a round index
        // past the end returns null.
        if (roundDataList[currentLevel].Length <= currentRound_.get())
        {
            return null;
        }

        return roundDataList[currentLevel][currentRound_.get()].switchs.ToArray();
    }

    public int currentLevel
    {
        // Every roundDataList index goes through this property, so LevelManager.instance must
        // exist whenever round data is read.
        get { return LevelManager.instance.currentLevel; }
    }

    public bool isEndGimmick(int gimmickGroup)
    {
        return isOffGimmickList.Contains(gimmickGroup);
    }

    public void EndGimmick(int gimmickGroup)
    {
        isOffGimmickList.Add(gimmickGroup);
    }

    public void StopRegenRoutine()
    {
    }

    /// <summary>
    /// An entry with no activator, or with an id the activator does not know, is kept unchanged. A
    /// disabled activation drops it, and a positive level or mob replaces the file value, so level
    /// 0 keeps the level given in the file.
    /// </summary>
    private bool UpdateActivation(MobRegenData data, RegenActivator activator)
    {
        if (activator == null || !activator.Has(data.activationId))
        {
            return true;
        }

        RegenActivationData at = activator.Get(data.activationId);
        if (at.enable == false)
        {
            return false;
        }

        if (0 < at.level)
        {
            data.level = at.level;
        }

        if (0 < at.mob)
        {
            data.mob = at.mob;
        }

        return true;
    }

    private bool UpdateActivation(GimmickRegenData data, RegenActivator activator)
    {
        // Gimmick entries are only kept or dropped; nothing in them is overwritten.
        if (activator == null || !activator.Has(data.activationId))
        {
            return true;
        }

        RegenActivationData at = activator.Get(data.activationId);
        if (at.enable == false)
        {
            return false;
        }

        return true;
    }

    public GameObject GetSatrtingPoint(int a_startingPoint)
    {
        // Works like GetRegenPoint, with start-point tagged objects.
        if (startTable_.Count == 0)
        {
            GameObject[] regenPoints = GameObject.FindGameObjectsWithTag(CommonConst._TAG_NAME_STARTPOINT_);
            for (int i = 0, iMax = regenPoints.Length; i < iMax; ++i)
            {
                int idx = CommonUtil.GetNumberFromString(regenPoints[i].name);
                startTable_[idx.ToString()] = regenPoints[i];
            }
        }
        return startTable_.ContainsKey(a_startingPoint.ToString()) ? startTable_[a_startingPoint.ToString()] as GameObject : null;
    }


    /// <summary>
    /// Spawns the first current-round entry whose objectid matches. It skips the wait counts,
    /// roundMobCount_ and the trigger mark that the coroutine path sets, and it adds the AI to the
    /// round list directly.
    /// </summary>
    public void CreateMonsterByServer(int a_instanceID)
    {
        int arrLength = roundDataList[currentLevel][currentRound_.get()].regenData.Count;
        for (int i = 0, iMax = arrLength; i < iMax; ++i)
        {
            MobRegenData regenData = roundDataList[currentLevel][currentRound_.get()].regenData[i];
            if (regenData != null && regenData.objectid == a_instanceID)
            {
                int[] pointArr = GetPatrolPoints(regenData.regenPoint);
                GameObject regenPoint = GetRegenPoint(pointArr[0]);
                GameObject mob = CreateMob(regenData, regenPoint);
                AI ai = mob.GetComponentInChildren<AI>();
                ApplyRegenData(ref ai, ref regenData, pointArr);
                LinkAttachInfo(ai, regenData);
                _processRegenMobEffect(ref regenPoint);
                roundMobList_.Add(ai);

                break;
            }
        }
    }

    /// <summary>
    /// Handles a monster spawned by CreateMobWithMobRegenData. When every monster of its ndelay
    /// group is gone, the waiting trigger entries with the smallest positive ndelay are spawned at
    /// once instead of waiting out their timers, as long as no group with a smaller delay still has
    /// live members. For example, groups {0: 2, 5: 1}: after both 0-group monsters die, the entry
    /// with ndelay 5 spawns at once.
    /// </summary>
    public void CheckNdelayMonster(AI ai)
    {
        if (LevelManager.instance.IsGameOver() || StageAnimationUI.IsPlaying()) return;
        if (!ai.isTriggerRegenMob) return;
        if (regenMobTable_.Count == 0 || regenGroupTable_.Count == 0) return;

        // AIs whose first ndelay is not a tracked group, including -1 for none, leave the counts
        // alone.
        if (!regenGroupTable_.ContainsKey(ai.nDelay)) return;

        --regenGroupTable_[ai.nDelay];

        if (regenGroupTable_[ai.nDelay] <= 0 )
        {
            float minDelay = 0;
            Dictionary<MobRegenData, IEnumerator> checkRegen = new Dictionary<MobRegenData, IEnumerator>();
            Dictionary<MobRegenData, IEnumerator>.Enumerator it = regenMobTable_.GetEnumerator();
            while (it.MoveNext())
            {
                if (null != it.Current.Key.nRegenDelayList)
                {
                    float dt = it.Current.Key.nRegenDelayList[0];
                    if (dt <= 0) continue;
                    // minDelay starts at 0, meaning none found yet; an equal delay joins the
                    // candidates and a smaller one replaces them, so only the entries with the
                    // smallest positive delay remain.
                    if (minDelay == 0 || minDelay >= dt)
                    {
                        if (minDelay > dt)
                        {
                            checkRegen.Clear();
                        }

                        minDelay = dt;
                        checkRegen.Add(it.Current.Key, it.Current.Value);
                    }
                }
            }

            if (!CheckNextRegenMob(minDelay)) return;

            it = checkRegen.GetEnumerator();
            while (it.MoveNext())
            {
                // The waiting coroutine is stopped first so the entry does not spawn twice; the
                // boss intro uses the first point of the first route.
                StopCoroutine(it.Current.Value);
                MobRegenData regenData = it.Current.Key;

                if (regenData != null)
                {
                    if (2 < regenData.bossType)
                    {
                        if (regenData.isKeyMob)
                        {
                            Debug.LogWarning("SetBossAnimation -------------------------");
                            if (0 == TManager<GameConfig>.Instance.bossAnimation)
                            {
                                LevelManager.instance.SetBossAnimation(regenData.mob, regenData.regenPoint[0].ToArray()[0], regenData.scale);
                            }
                        }
                    }
                    StartCoroutine(CreateMobWithMobRegenData(regenData, false, 0.1f));
                }
            }
        }
    }

    /// <summary>
    /// Stops every coroutine of the latest trigger that has not started spawning, then empties the
    /// table.
    /// </summary>
    public void ClearRegenMobTable()
    {
        if (regenMobTable_.Count == 0) return;

        Dictionary<MobRegenData, IEnumerator>.Enumerator it = regenMobTable_.GetEnumerator();
        while (it.MoveNext())
        {
            StopCoroutine(it.Current.Value);
        }
        regenMobTable_.Clear();
    }

    /// <summary>
    /// Stops every trigger coroutine started since the last clear, including those of earlier
    /// triggers that RegenTrigger no longer tracks in regenMobTable_.
    /// </summary>
    public void ClearPrevTriggerMonster()
    {
        for (int i = 0, max = _prevTriggerMonster.Count; i < max; ++i)
        {
            StopCoroutine(_prevTriggerMonster[i]);
        }
        _prevTriggerMonster.Clear();
    }

    /// <summary>
    /// True when no group with a smaller delay than nextDelay still has live members; groups
    /// counted down to zero do not block.
    /// </summary>
    public bool CheckNextRegenMob(float nextDelay)
    {
        Dictionary<float, int>.Enumerator it = regenGroupTable_.GetEnumerator();
        while (it.MoveNext())
        {
            float dt = it.Current.Key;
            if (dt < nextDelay)
            {
                if (it.Current.Value > 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public MobRegenData GetMobRegenData(int a_objectID)
    {
        // Searches round 0 of the current level only, whatever round is running, and returns the
        // first match or null.
        for (int mobIdx = 0, mobIdxMax = roundDataList[currentLevel][0].regenData.Count; mobIdx < mobIdxMax; ++mobIdx)
        {
            MobRegenData regenData = roundDataList[currentLevel][0].regenData[mobIdx];
            if (regenData != null && regenData.objectid == a_objectID)
            {
                return regenData;
            }
        }
        return null;
    }

    public void AllMonsterKill()
    {
        // Does nothing before RegenMob has run; afterwards every listed monster still alive is
        // sent to die.
        if (!bRegenMob) return;

        for (int i = 0, iMax = roundMobList_.Count; i < iMax; ++i)
        {
            AI ai = roundMobList_[i];
            if (!ai.IsDead())
            {
                ai.GotoDie();
            }
        }
    }

    public void AllMonsterAddDamage(float percent)
    {
        if (!bRegenMob) return;

        for (int i = 0, iMax = roundMobList_.Count; i < iMax; ++i)
        {
            AI ai = roundMobList_[i];
            if (!ai.IsDead())
            {
                // percent is a fraction of maximum HP: 0.25 against 1000 max HP takes off 250 and
                // sends the monster to die if its HP reaches 0.
                int value = Mathf.RoundToInt((float)ai.status.maxhp * percent);
                ai.AddAbsoluteHp(value * -1, ai);

                if (ai.status.hp <= 0)
                {
                    ai.GotoDie();
                }
            }
        }
    }

    void OnAnimationEndDestory(SceneAniCharacter sceneAniCharacter)
    {
        if (null != sceneAniCharacter)
        {
            // The object is hidden and only the SceneAniCharacter component is destroyed; the
            // GameObject itself stays in the scene.
            sceneAniCharacter.gameObject.SetActive(false);
            Destroy(sceneAniCharacter);
            sceneAniCharacter = null;
        }
    }
}
