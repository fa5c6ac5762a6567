/*
 * Describes level data read from text files through attribute-tagged fields, plus a per-stage drop
 * table and several small UI components. levelInfo.PostProcess passes down through LevelDesc,
 * LevelDetail and RoundData. In each round it merges the gimmick lists into one tagged list,
 * chooses which mob list the round uses, and records the gates and switches that its mobs name. At
 * play time LevelDetail.Update calls RoundData.Update for every round. That call drops gimmick and
 * mob entries an activator disables, applies activator overrides and picks each mob id, then a
 * single round is kept with a randomly chosen mob group. stageDropInfo indexes drops by stage when
 * enabled, and the UI classes show tooltips, movies, NPC speech and push alarms.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

using Monster;

//------------------------------------------------------------------------------
//{BC515A31-5EC0-43DB-8235-597B4E67B06F}
[SerializableAttribute]
public class MobRegenData
{
    /// <summary>
    /// Filled by Generate below. Each inner list is one dash-separated group from the "point"
    /// value.
    /// </summary>
    [PropertyCustom("point", typeof(MobRegenData), "Generate")]
    public System.Collections.Generic.List<System.Collections.Generic.List<int>> regenPoint;

    [PropertySplit("mob", ",")]
    public System.Collections.Generic.List<int> moblist;

    /// <summary>
    /// Key : mobid
    /// </summary>
    [NonSerializedAttribute]
    public int mob;

    [PropertySplit("delay", "-")]
    public System.Collections.Generic.List<float> regenDelayList;

    /// <summary>
    /// getRegenDelayList returns this list instead of regenDelayList whenever it is non-null and
    /// has at least one entry.
    /// </summary>
    [PropertySplit("ndelay", "-")]
    public System.Collections.Generic.List<float> nRegenDelayList = null;

    [PropertyBool("firstattack")]
    public bool firstAttack = false;

    [PropertyFloat("sight")]
    public float sight;

    [PropertyInt("level")]
    public int level = 1;

    [PropertyInt("group")]
    public int mobGroup = -1;

    [PropertyFloat("scale")]
    public float scale = 1.0f;

    [PropertyInt("boss")]
    public int bossType = 0;

    [PropertyInt("control")]
    public int controlType = 0;

    [PropertyInt("nocounter")]
    public int noCounterType = 0;    // 1:도탄 무시

    [PropertyBool("keymob")]
    public bool isKeyMob = false;

    [PropertyInt("coin")]
    public int coin = 0;

    [PropertyInt("bonus")]
    public int bonus = 0;

    [PropertyInt("trigger")]
    public int trigger = -1;

    [PropertyInt("keeper")]
    public int gateNo = -1;

    [PropertyInt("switch")]
    public int switchNo = -1;

    [PropertyInt("trigmaster")]
    public int trigMaster = -1;

    [PropertyFloat("movespeed")]
    public float movespeed = 1.0f;

    [PropertySplit("patroltime", "-")]
    public System.Collections.Generic.List<float> patrolInterval = null;

    [PropertyFloat("patroldist")]
    public float patrolDist = 0.0f;

    [PropertyBool("hidehp")]
    public bool hideHP = false;

    [PropertyInt("activationid")]
    public int activationId;

    [PropertyBool("loop")]
    public bool isLoop = false;

    [PropertyString("ani")]
    public string aniName = string.Empty;

    [PropertySplit("interval", ",")]
    public System.Collections.Generic.List<float> intervalTime = null;

    [PropertyInt("count")]
    public int maxCount = 0;

    [PropertyEnum("strategy_type")]
    public StrategyType strategyType;

    [PropertyString("targetingTypePriority")]
    public string targetingTypePriority = string.Empty;

    [PropertyInt("strategy_target_type")]
    public int strategyTargetType = -1;

    [PropertyInt("maxHpBar")]
    public int maxHpBar = 0;

    [PropertyInt("objectid")]
    public int objectid = 0;

    [PropertyBool("hidecaution")]
    public bool hideCaution = false;

    [PropertyString("set_layer")]
    public string set_layer = string.Empty;

    [PropertyInt("ai_mask")]
    public int ai_mask;

    [PropertyBool("patrol_once")]
    public bool patrol_once;

    [PropertyInt("ignore_deckbuff")]
    public bool ignore_deckbuff;

    [PropertyInt("ignore_hit")]
    public bool ignore_hit;

    [PropertyBool("ignore_targeting")]
    public bool ignore_targeting;

    [PropertyBool("hide_buffEffect")]
    public bool hide_buffEffect;

    [PropertyBool("ani_end_destroy")]
    public bool ani_end_destroy;

    [PropertyInt("limitmaxhp")]
    public int limitmaxhp;

    [PropertyInt("limitdamage")]
    public int limitdamage;

    public System.Collections.Generic.List<MobAttachData> attachList = new System.Collections.Generic.List<MobAttachData>();   //몬스터 json에 사용안함.

    /// <summary>
    /// Cached delay chosen by getRegenDelay. -1 marks "not chosen yet", so the first call, or a
    /// call with isReset, picks a new value.
    /// </summary>
    private float regenDelay = -1.0f;
    public MobRegenData()
    {
    }

    /// <summary>
    /// Records this mob's gate and switch numbers in the owning round. -1 means none. Contains
    /// keeps each number once: two mobs with keeper 3 leave gates holding 3 a single time.
    /// </summary>
    public void PostProcess(ref RoundData rd)
    {
        if (gateNo != -1) {
            if (!rd.gates.Contains(gateNo)) {
                rd.gates.Add(gateNo);
            }
        }
        if (switchNo != -1) {
            if (!rd.switchs.Contains(switchNo)) {
                rd.switchs.Add(switchNo);
            }
        }
    }

    /// <summary>
    /// Picks the spawned mob id uniformly from moblist (the int overload of Random.Range excludes
    /// its upper bound). This overwrites any mob id set earlier, so a null moblist is the only case
    /// where an activator-supplied mob survives.
    /// </summary>
    public void Update(RegenActivator activator = null)
    {
        if (moblist != null) {
            int srand = UnityEngine.Random.Range(0, moblist.Count);
            mob = moblist[srand];
        }
    }

    //JSON 처리용 함수입니다. Encoding 하지 않는데이터로 Generate 함수를 정의해주셔야 합니다.
    public static object Generate(object owner, string name, string v)
    {
        // "1-2-3,4-5" gives two int lists, [1,2,3] and [4,5]. Convert.ToInt32 throws on
        // an empty or non-numeric piece, so a trailing "," or "-" fails the whole load.
        string[] split0 = Regex.Split(v, ",");

        System.Collections.Generic.List<System.Collections.Generic.List<int>> ret = new System.Collections.Generic.List<System.Collections.Generic.List<int>>();
        foreach (string str in split0) {
            string[] split1 = Regex.Split(str, "-");

            System.Collections.Generic.List<int> p = new System.Collections.Generic.List<int>();
            foreach (string val in split1) {
                p.Add(Convert.ToInt32(val));
            }
            ret.Add(p);
        }
        return ret;
    }

    /// <summary>
    /// Splits a comma list of ints and returns whatever CommonUtil.GetRandomValue selects from it.
    /// For example, "101,102" yields one of those two ids.
    /// </summary>
    public static object RandomMob(object owner, string name, string v)
    {
        System.Collections.Generic.List<int> moblist = JsonConverter.SplitToList<int>(v, ",");
        return CommonUtil.GetRandomValue(moblist);
    }

    /// <summary>
    /// An ndelay list that is present but empty falls back to regenDelayList, and that list may
    /// itself be null.
    /// </summary>
    public System.Collections.Generic.List<float> getRegenDelayList()
    {
        if (nRegenDelayList != null && nRegenDelayList.Count > 0) {
            return nRegenDelayList;
        }
        //p2p 하드코어에서는 가보그 이름 그대로 ndelay 사용하고, 오프라인 버전에서는 delay 사용이므로 2개 알맞게 리턴해줘야함
        return regenDelayList;
    }

    /// <summary>
    /// Returns the cached delay, choosing it from the active delay list on first use or after a
    /// reset. With no list at all it returns -1 without caching, so each call checks the lists
    /// again.
    /// </summary>
    public float getRegenDelay(bool isReset = false)
    {
        if (isReset) {
            regenDelay = -1f;
        }
        if (regenDelay == -1f) {
            System.Collections.Generic.List<float> delayList = getRegenDelayList();
            if (delayList != null) {
                regenDelay = CommonUtil.GetRandomValue(delayList);
            } else {
                //스나이핑 몬스터 or control type 몬스터는 리젠되지 않아야 해서 regenDelay를 -1f 리턴함
                //delay가 -1이면 리젠되지 않도록 처리됨...depImmediate에서 라운드당 한번만 호출되므로, mobgroup의 경우 무한루프는 발생안함.                   
                return -1f;
            }
        }
        // Reached only when the value drawn from the list was itself -1. In that case this logs an
        // error and returns 0 instead of the no-regen marker, and the cache stays at -1 for the
        // next call.
        if (regenDelay == -1f) {
            Debug.LogError("regenDelay has -1f");
            return 0;
        }
        return regenDelay;
    }
}

//------------------------------------------------------------------------------
//{65F3F8FE-2C0A-42C5-B1F7-D59287D5935F}
[SerializableAttribute]
public class LevelEffectData
{
    [PropertyCustom("point", typeof(LevelEffectData), "Generate")]
    public System.Collections.Generic.List<int> point = null;

    [PropertyString("effect")]
    public string effect = string.Empty;

    public LevelEffectData()
    {
    }

    //JSON 처리용 함수입니다. Encoding 하지 않는데이터로 Generate 함수를 정의해주셔야 합니다.
    public static object Generate(object owner, string name, string value)
    {
        // "10,20,30" gives [10,20,30]. Convert.ToInt32 throws on an empty or non-numeric piece, so
        // a trailing comma fails the load.
        string[] split0 = Regex.Split(value, ",");

        System.Collections.Generic.List<int> ret = new System.Collections.Generic.List<int>();
        foreach (string val in split0) {
            ret.Add(Convert.ToInt32(val));
        }
        return ret;
    }
}

//------------------------------------------------------------------------------
//{EB0A4D22-4FCE-4F49-8B93-57BF7B18F5F2}
[SerializableAttribute]
public class RoundData
{
    /// <summary>
    /// The mob list in use for this round. Update points it at regenData0, and LevelDetail.Update
    /// may then replace round 0's list with another round's group.
    /// </summary>
    [NonSerializedAttribute]
    public System.Collections.Generic.List<MobRegenData> regenData = null;

    /// <summary>
    /// The list from "mobs". PostProcess replaces it with the first non-null list among mobsA
    /// through mobsF.
    /// </summary>
    [PropertyObject("mobs")]
    public System.Collections.Generic.List<MobRegenData> regenData0 = null;

    [PropertyObject("mobsA")]
    System.Collections.Generic.List<MobRegenData> regenDataA = null;

    [PropertyObject("mobsB")]
    System.Collections.Generic.List<MobRegenData> regenDataB = null;

    [PropertyObject("mobsC")]
    System.Collections.Generic.List<MobRegenData> regenDataC = null;

    [PropertyObject("mobsD")]
    System.Collections.Generic.List<MobRegenData> regenDataD = null;

    [PropertyObject("mobsE")]
    System.Collections.Generic.List<MobRegenData> regenDataE = null;

    [PropertyObject("mobsF")]
    System.Collections.Generic.List<MobRegenData> regenDataF = null;

    public System.Collections.Generic.List<GimmickRegenData> gimmickData = null;
    /// <summary>
    /// The number of non-loop entries in gimmickData. AddGimmickList raises it and Update lowers
    /// it, one per entry.
    /// </summary>
    public int nonLoopGimmickCount = 0;

    [PropertyObject("meteors")]
    System.Collections.Generic.List<GimmickRegenData> meteors = null;

    [PropertyObject("meteors_loop")]
    System.Collections.Generic.List<GimmickRegenData> meteors_loop = null;

    [PropertyObject("waterspout")]
    System.Collections.Generic.List<GimmickRegenData> waterspout = null;

    [PropertyObject("waterspout_loop")]
    System.Collections.Generic.List<GimmickRegenData> waterspout_loop = null;

    [PropertyObject("giftbox")]
    System.Collections.Generic.List<GimmickRegenData> giftbox = null;

    [PropertyObject("giftbox_loop")]
    System.Collections.Generic.List<GimmickRegenData> giftbox_loop = null;

    [PropertyObject("awakebox")]
    System.Collections.Generic.List<GimmickRegenData> awakebox = null;

    [PropertyObject("awake_loop")]
    System.Collections.Generic.List<GimmickRegenData> awake_loop = null;

    [PropertyObject("goldbox_loop")]
    System.Collections.Generic.List<GimmickRegenData> goldbox_loop = null;

    [PropertyObject("buffzone")]
    System.Collections.Generic.List<GimmickRegenData> buffzone = null;

    [PropertyObject("buffzone_loop")]
    System.Collections.Generic.List<GimmickRegenData> buffzone_loop = null;

    [PropertyObject("meteorbuff")]
    System.Collections.Generic.List<GimmickRegenData> meteorbuff = null;

    [PropertyObject("meteorbuff_loop")]
    System.Collections.Generic.List<GimmickRegenData> meteorbuff_loop = null;

    [PropertyObject("waterspoutbuff")]
    System.Collections.Generic.List<GimmickRegenData> waterspoutbuff = null;

    [PropertyObject("waterspoutbuff_loop")]
    System.Collections.Generic.List<GimmickRegenData> waterspoutbuff_loop = null;

    [NonSerializedAttribute]
    public System.Collections.Generic.List<LevelEffectData> levelEffect = null;

    [PropertyObject("leveleffect")]
    System.Collections.Generic.List<LevelEffectData> leveleffect = null;

    /// <summary>
    /// Filled by MobRegenData.PostProcess with distinct gate numbers taken from this round's mobs.
    /// </summary>
    public System.Collections.Generic.List<int> gates = new System.Collections.Generic.List<int>();
    
    //라운드 별 스위치를 개방해야 할 경우 사용(ex)미니게임)
    public System.Collections.Generic.List<int> switchs = new System.Collections.Generic.List<int>();
    public System.Collections.Generic.List<NpcData> npcData = new System.Collections.Generic.List<NpcData>();

    public RoundData()
    {
    }

    /// <summary>
    /// Requires PostProcess to have run first, because gimmickData is created there. Each call can
    /// permanently shrink gimmickData and the mob list.
    /// </summary>
    public void Update(System.Collections.Generic.List<System.Collections.Generic.List<MobRegenData>> mobGroupList, int accumRound, int roundNum,
        System.Collections.Generic.Dictionary<int, GimmickData> gimmickDataTable, RegenActivator activator = null)
    {
        //activationId에 의해 활성화/비활성 처리되는 기믹 데이터를 검출하여 제거한다.
        if (gimmickData.Count > 0) {
            // The index advances only when an entry is kept, because List.Remove shifts the later
            // entries down into the current slot.
            int ii = 0;
            while (ii < gimmickData.Count) {
                GimmickRegenData data = gimmickData[ii];
                if (!UpdateActivation(data, activator)) {
                    gimmickData.Remove(data);
                    if (!data.isLoop) {
                        // Removal subtracts one per non-loop entry, as AddGimmickList adds one per
                        // non-loop entry.
                        nonLoopGimmickCount--;
                    }
                } else {
                    ii++;
                }
            }
        }

        // regenData and regenData0 are the same list object, so mob entries removed below are also
        // gone from regenData0 on every later call.
        regenData = regenData0;
        // The list is added before filtering, but since it is the same object, the group seen by
        // LevelDetail.Update already has the filtering applied.
        mobGroupList.Add(regenData);
        UpdateMobRegenData(ref regenData, activator);
    }

    /// <summary>
    /// 리젠 데이터 처리
    /// </summary>
    public void UpdateMobRegenData(ref System.Collections.Generic.List<MobRegenData> list, RegenActivator activator)
    {
        if (list == null) {
            return;
        }

        // Uses the same remove-or-advance pattern as the gimmick loop. Only kept entries get
        // Update, which picks their mob id.
        int ii = 0;
        while (ii < list.Count) {
            MobRegenData data = list[ii];
            if (!UpdateActivation(data, activator)) {
                list.Remove(data);
            } else {
                // Runs after UpdateActivation. A non-null moblist therefore replaces any mob id
                // the activator just set, while the activator's level stays.
                data.Update(activator);
                ii++;
            }
        }
    }

    //기믹데이터 Activation 업데이트
    private bool UpdateActivation(GimmickRegenData data, RegenActivator activator)
    {
        // An entry is kept when there is no activator or when its activationId is not registered.
        // It is dropped only when registered and disabled.
        if (activator == null || !activator.Has(data.activationId)) {
            return true;
        }
        RegenActivationData actData = activator.Get(data.activationId);
        if (!actData.enable) {
            return false;
        }
        return true;
    }

    //몹 데이터 Activation 업데이트
    private bool UpdateActivation(MobRegenData data, RegenActivator activator)
    {
        // Same keep/drop rule as for gimmicks. In addition, positive level and mob values from the
        // activation data overwrite this entry's fields, while zero or negative values leave them
        // unchanged.
        if (activator == null || !activator.Has(data.activationId)) {
            return true;
        }

        RegenActivationData actData = activator.Get(data.activationId);
        if (!actData.enable) {
            return false;
        }

        if (0 < actData.level) {
            data.level = actData.level;
        }

        if (0 < actData.mob) {
            data.mob = actData.mob;
        }
        return true;
    }

    /// <summary>
    /// nonLoopGimmickCount grows by one per entry of a non-loop list. An empty or null list adds
    /// nothing.
    /// </summary>
    public void AddGimmickList(ref System.Collections.Generic.List<GimmickRegenData> src, bool loop, GimmickType type)
    {
        if (src == null) {
            return;
        }
        // Tags each entry with its loop flag and gimmick type, then appends it to the shared
        // gimmickData, so one list holds every gimmick kind.
        foreach (GimmickRegenData grd in src) {
            grd.isLoop = loop;
            grd.type = type;
            gimmickData.Add(grd);
        }
        if (!loop) {
            nonLoopGimmickCount += src.Count;
        }
    }

    public void ProcessGroupRegenData(ref System.Collections.Generic.List<MobRegenData> mrdList)
    {
        if (mrdList == null) {
            return;
        }
        // A local copy of this is needed because MobRegenData.PostProcess takes the round by ref,
        // and this cannot be passed by ref in a class.
        RoundData rd = this;
        foreach (MobRegenData mrd in mrdList) {
            mrd.PostProcess(ref rd);
        }
    }

    public void PostProcess()
    {
        // gimmickData is rebuilt here from the per-kind lists, in the order the calls below
        // appear. goldbox has only a loop list.
        gimmickData = new System.Collections.Generic.List<GimmickRegenData>();
        AddGimmickList(ref meteors        , false, GimmickType.Meteor);
        AddGimmickList(ref meteors_loop   , true , GimmickType.Meteor);
        AddGimmickList(ref waterspout     , false, GimmickType.Waterspout);
        AddGimmickList(ref waterspout_loop, true , GimmickType.Waterspout);
        AddGimmickList(ref giftbox        , false, GimmickType.GiftBox);
        AddGimmickList(ref giftbox_loop   , true , GimmickType.GiftBox);
        AddGimmickList(ref awakebox       , false, GimmickType.AwakeBox);
        AddGimmickList(ref awake_loop     , true, GimmickType.AwakeBox);
        AddGimmickList(ref goldbox_loop, true, GimmickType.GoldBox);
        AddGimmickList(ref buffzone       , false, GimmickType.BuffZone);
        AddGimmickList(ref buffzone_loop  , true , GimmickType.BuffZone);
        AddGimmickList(ref meteorbuff     , false, GimmickType.MeteorBuff);
        AddGimmickList(ref meteorbuff_loop, true , GimmickType.MeteorBuff);
        AddGimmickList(ref waterspoutbuff     , false, GimmickType.WaterspoutBuff);
        AddGimmickList(ref waterspoutbuff_loop, true, GimmickType.WaterspoutBuff);

        // The first non-null list among A through F wins and replaces the "mobs" list. For
        // example, if mobsB and mobsD are both present, B is used and the original "mobs" list is
        // dropped.
        if (regenDataA != null) {
            regenData0 = regenDataA;
        } else if (regenDataB != null) {
            regenData0 = regenDataB;
        } else if (regenDataC != null) {
            regenData0 = regenDataC;
        } else if (regenDataD != null) {
            regenData0 = regenDataD;
        } else if (regenDataE != null) {
            regenData0 = regenDataE;
        } else if (regenDataF != null) {
            regenData0 = regenDataF;
        }
        // Gates and switches are collected only from the chosen list, not from lists that lost the
        // selection above.
        ProcessGroupRegenData(ref regenData0);

        // levelEffect is a separate list holding the same LevelEffectData entries as leveleffect.
        levelEffect = new System.Collections.Generic.List<LevelEffectData>(leveleffect.Count);
        levelEffect.AddRange(leveleffect);
    }
}

//------------------------------------------------------------------------------
//{44530BEC-BD5F-42BB-BD45-55FFB16BFFD3}
[SerializableAttribute]
public class LevelDetail
{
    /// <summary>
    /// round 정보
    /// </summary>
    [PropertyObject("round")]
    public System.Collections.Generic.List<RoundData> round = null;

    public LevelDetail()
    {
    }

    public void PostProcess()
    {
        // Each round must be post-processed before Update, since RoundData.Update reads the
        // gimmickData built there.
        foreach (RoundData rd in round) {
            rd.PostProcess();
        }
    }

    /// <summary>
    /// Every round contributes its filtered mob list to mobGroupList. If there were several rounds,
    /// round 0 keeps a randomly chosen one and the rest are removed. roundNum always rises by
    /// exactly one per call.
    /// </summary>
    public void Update(int accumRound, ref int roundNum, System.Collections.Generic.Dictionary<int, GimmickData> gimmickTable, RegenActivator activator = null)
    {
        System.Collections.Generic.List<System.Collections.Generic.List<MobRegenData>> mobGroupList =
            new System.Collections.Generic.List<System.Collections.Generic.List<MobRegenData>>();
        for (int ii = 0; ii < round.Count; ii++) {
            round[ii].Update(mobGroupList, accumRound, roundNum, gimmickTable, activator);
        }

        // Example: 3 rounds give 3 groups, Random.Range(0, 3) picks index 0, 1 or 2, round 0 takes
        // that group, and rounds 1 and 2 are deleted. Later calls then see a single round and skip
        // this branch.
        if (round.Count > 1) {
            int srand = UnityEngine.Random.Range(0, mobGroupList.Count);
            round[0].regenData = mobGroupList[srand];
            round.RemoveRange(1, round.Count - 1);
        }

        // 기존에는 여러 라운드를 n개의 라운드로 증가 시킨것으로 보이나.
        // 갱신 방식이 변경되었으므로 1씩 증가 시킨다.
        roundNum++;
    }
}

//------------------------------------------------------------------------------
//{8DBC4838-F3E6-48DC-934D-36E4E8E9E6D1}
[SerializableAttribute]
public class LevelCameraFilter
{
    /// <summary>
    /// 스토리 던전 카메라 필터(딤드) 중앙 위치 x좌표
    /// </summary>
    [PropertyFloat("x")]
    public float x = 0.0f;

    /// <summary>
    /// 스토리 던전 카메라 필터(딤드) 중앙 위치 y좌표
    /// </summary>
    [PropertyFloat("y")]
    public float y = 0.0f;

    /// <summary>
    /// 스토리 던전 카메라 필터(딤드) 반경
    /// </summary>
    [PropertyFloat("radius")]
    public float radius = 0.0f;

    /// <summary>
    /// 카메라 필터(딤드) 투명도를 제외한 색상 - 적(rr), 녹(gg), 청(bb)
    /// </summary>
    [PropertyString("color")]
    public string color;

    public LevelCameraFilter()
    {
    }
}

//------------------------------------------------------------------------------
//{943D9B87-07F1-4C53-B343-955E9F95D996}
[SerializableAttribute]
public class LevelBossHpDownLimit
{
    [PropertyFloat("invincibilitytime")]
    public float invincibilitytime;

    /// <summary>
    /// hp percentage
    /// </summary>
    [PropertyObject("limit")]
    public System.Collections.Generic.List<int> limit = new System.Collections.Generic.List<int>();

    public LevelBossHpDownLimit()
    {
    }
}

//------------------------------------------------------------------------------
//{E8179088-9F14-4455-9113-EFCA966A119A}
[SerializableAttribute]
public class LevelDesc
{
    /// <summary>
    /// 기존 level에서 string으로 변경됨.
    /// </summary>
    [PropertyString("level")]
    public string level;

    /// <summary>
    /// step일 경우 2를 넣어준다. 2^step 로 계산.
    /// </summary>
    [PropertyString("step")]
    public string step = string.Empty;

    [PropertyFloat("cleartime")]
    public float clearTime = 0.0f;

    [PropertyInt("lightsetting")]
    public int lightsetting;

    [PropertyInt("startpoint")]
    public int startPoint = -1;

    [PropertyInt("endpoint")]
    public int endPoint = -1;

    //디테일에 라운드 정보가 담김
    [PropertyObject("detail")]
    public System.Collections.Generic.List<LevelDetail> detail = null;

    /// <summary>
    /// 스토리 던전 카메라 필터(딤드) 정보 (ex. "camerafilter": "x": 540, "y": 540, "radius": 320.0, "color": "40,40,40")
    /// </summary>
    [PropertyObject("camerafilter")]
    public LevelCameraFilter camerafilter = null;
    
    public LevelDesc()
    {
    }

    public void PostProcess()
    {
        foreach (LevelDetail ld in detail) {
            ld.PostProcess();
        }
    }
}

[JsonExportFolderAttr("Assets/Bundle/GameResource/text/level/", "Assets/Bundle/GameResource/table/level/")]
public class levelInfo : DataObject<System.Collections.Generic.List<LevelDesc>>
{
    /// <summary>
    /// Starts the PostProcess chain down to every LevelDesc, LevelDetail and RoundData. Nothing
    /// happens when no data was loaded.
    /// </summary>
    override public void PostProcess()
    {
        if (data == null) {
            return;
        }

        foreach (LevelDesc ld in data) {
            ld.PostProcess();
        }
    }

    public void OnEnable()
    {
        if (data == null) {
            return;
        }
    }
}

//------------------------------------------------------------------------------
//{57CA3324-50CB-4AD0-A796-0A85E4B29235}
[SerializableAttribute]
public class StageDropInfo
{
    [PropertyInt("type")]
    public int type; //-1(소)컬렉션컨트롤러 따라간다

    [PropertyInt("id")]
    public int id; //-1(아이디)컬렉션컨트롤러 따라간다

    [PropertyBool("sub_desc")]
    public bool sub_desc;

    [PropertyBool("main_reward")]
    public bool main_reward;

    [PropertyInt("count")]
    public int count;

    [PropertyString("text_key")]
    public string text_key = string.Empty;

    public StageDropInfo()
    {
    }
}

//------------------------------------------------------------------------------
//{74E6CBB6-B671-417D-94E6-ED32B9940B48}
[SerializableAttribute]
public class DropInfo
{
    [PropertyInt("stage")]
    public int stage;

    [PropertyObject("drop")]
    public System.Collections.Generic.List<StageDropInfo> drop = null;

    public DropInfo()
    {
    }
}

// 스테이지별 아이템 드랍 정보
[JsonExportAttr("Assets/Bundle/GameResource/text/data/stageDropInfo.txt",
    "Assets/Bundle/GameResource/table/data/stageDropInfo.asset")]
public class stageDropInfo : DataObject<System.Collections.Generic.List<DropInfo>>
{
    /// <summary>
    /// Maps a stage number to its drop list. It is filled in OnEnable.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<StageDropInfo>> dic =
        new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<StageDropInfo>>();

    public void OnEnable()
    {
        if (data == null) {
            return;
        }

        foreach (DropInfo dropInfo in data) {
            // Dictionary.Add throws ArgumentException on a repeated key, so each stage number may
            // appear only once in the data.
            dic.Add(dropInfo.stage, dropInfo.drop);

            for (int i = 0, size = dropInfo.drop.Count; i < size; ++i) {
                // Drop entries of type 1 or 95 register the id with CharacterDataManager for this
                // stage, and type 3 registers it with EquipDataManager. Other types are only
                // stored in dic.
                if (dropInfo.drop[i].type == 1) {

                    CharacterDataManager.AddCharacterStage(dropInfo.drop[i].id, dropInfo.stage);
                }
                if (dropInfo.drop[i].type == 95) {
                    CharacterDataManager.AddCharacterStage(dropInfo.drop[i].id, dropInfo.stage);
                }

                if (dropInfo.drop[i].type == 3) {
                    EquipDataManager.instance.AddEquipGainStage(dropInfo.drop[i].id, dropInfo.stage);
                }
            }
        }
    }
}

//------------------------------------------------------------------------------
//{58BA954D-EEB6-4093-95FC-A84027131B5D}
/// <summary>
/// 간단한 버튼 도움말
/// </summary>
[AddComponentMenu("Script/UI/ButtonHelp")]
public class ButtonHelp : MonoBehaviour
{
    public TextAnchor anchorPos;
    public Vector3 _tooltipPos = Vector3.zero;

    private Vector3 _thisPos = Vector3.zero;

    void Awake()
    {
        // The position is captured once in Awake, so moving the button later does not move its
        // tooltip.
        _thisPos = gameObject.transform.position;
    }

    [NGUIEventHandler]
    void OnClick()
    {
        // The tooltip appears at the button's starting world position plus the configured offset.
        // Only x and y are passed on.
        Vector3 posVec = _thisPos + _tooltipPos;
        AttackTargetTooltipUI.Show(posVec.x, posVec.y, anchorPos, 0f);
    }
}

//------------------------------------------------------------------------------
//{62E77D99-B22E-45E4-AA07-ED7BD15E55E8}
[AddComponentMenu("Script/UI/MoviePopUp")]
public class MoviePopUp : MonoBehaviour, IEscapeListener
{
    public MediaPlayerCtrl media = null;
    float volume = 0.0f;

    public bool OnEscapeMessage()
    {
        Hide();
        return true;
    }

    /// <summary>
    /// Shared instance. It is cleared in OnDestroy, so the next access finds or creates a fresh
    /// popup.
    /// </summary>
    private static MoviePopUp _instance = null;
    public static MoviePopUp instance {
        get 
        {
            // The property first looks for an existing MoviePopUp in the scene. Only if none
            // exists does it instantiate the bundled prefab, whose root must carry a MoviePopUp
            // component.
            if (null == _instance) {
                _instance = GameObject.FindObjectOfType(typeof(MoviePopUp)) as MoviePopUp;
                if (null == _instance) {
                    GameObject objPopup = AssetBundleLoader.Load<GameObject>("ui/MoviePopUp.prefab");
                    GameObject obj = GameObject.Instantiate(objPopup, Vector3.zero, Quaternion.identity) as GameObject;
                    _instance = obj.GetComponent<MoviePopUp>();
                }
            }
            return _instance;
        }
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// Registering while enabled lets the escape key reach OnEscapeMessage, which hides the popup
    /// and reports that the message was handled.
    /// </summary>
    private void OnEnable()
    {
        LobbySceneBase.AddEscapeUI(this);
    }

    private void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI(this);
    }

    public void Play(string path, MediaPlayerCtrl.VideoEnd end = null)
    {
        if (null != media) {

            gameObject.SetActive(true);
            if (end != null) {
                media.OnEnd = end;
            } else {
                media.OnEnd = new MediaPlayerCtrl.VideoEnd(OnEnd);
            }
            string mediaPath = string.Empty;

            // 다운받은 mp4 번들 파일로 재생할 경우
            mediaPath = "file://" + AssetBundleManager.GetBundleLocalPath() + path;

            // Saves the music volume before muting, so Hide or OnEnd can restore it. The movie
            // then plays at that saved level.
            volume = AudioManager.bgmVolume;
            AudioManager.bgmVolume = 0.0f;

            // Unloads any earlier clip and installs the ready and error callbacks before Load, so
            // they are in place for the new clip.
            media.UnLoad();
            media.m_bLoop = false;
            media.OnReady = new MediaPlayerCtrl.VideoReady(OnVideoReady);
            media.OnVideoError = new MediaPlayerCtrl.VideoError(OnVideoError);
            media.Load(mediaPath);
            media.SetVolume(volume);
            media.Resize();
        }
    }

    private void Skip()
    {
        Hide();
    }

    #region MEDIAPLAYER_EVENT

    public void OnVideoReady()
    {
        Debug.Log("[VIDEO] OnVideoReady");
    }

    public void OnVideoError(MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra)
    {
        Hide();
    }

    #endregion

    /// <summary>
    /// Used for escape, skip and video errors. It stops the movie, runs the end callback, restores
    /// music volume and destroys the popup. When the callback is this class's OnEnd, that handler
    /// performs the same cleanup first.
    /// </summary>
    private void Hide()
    {
        if (null != media) {
            media.UnLoad();
            if (media.OnEnd != null) {
                media.OnEnd();
            }
            gameObject.SetActive(false);
            AudioManager.bgmVolume = volume;
            GameObject.Destroy(gameObject);
        }
    }

    /// <summary>
    /// The default end callback. It performs Hide's cleanup without calling any callback again.
    /// </summary>
    private void OnEnd()
    {
        if (null != media) {
            media.UnLoad();
            gameObject.SetActive(false);
            AudioManager.bgmVolume = volume;
            GameObject.Destroy(gameObject);
        }
    }
}

//------------------------------------------------------------------------------
//{637FC0C6-F9A7-4B94-B435-1871E6321903}
public class NpcSpeech : MonoBehaviour
{
    private static NpcSpeech _instance = null;

    public UILabel _labelTitle = null;

    public UILabel _labelMessage = null;

    public TweenPosition _tweener = null;

    public UITexture m_texture = null;

    public static NpcSpeech instance {
        get {
            return _instance;
        }
    }

    private UICamera _rootCamera = null;

    private bool bFlag = false;

    /// <summary>
    /// Becomes the shared instance, hides its UI camera until Show, and persists across scene
    /// loads.
    /// </summary>
    private void Awake()
    {
        _instance = this;

        _rootCamera = gameObject.GetComponentInChildren<UICamera>();
        _rootCamera.gameObject.SetActive(false);

        _tweener.enabled = false;

        DontDestroyOnLoad(this);
    }

    void Start()
    {
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// Sets both labels, turns the UI camera on and plays the tween forward.
    /// </summary>
    public void Show(string title, string message)
    {
        UpdateUI(title, message);
        startTween();
    }

    private void startTween()
    {
        _rootCamera.gameObject.SetActive(true);
        PlayForward();
    }


    void OnEndTween()
    {
        _rootCamera.gameObject.SetActive(false);
    }

    // UI 출력 세팅
    private void UpdateUI(string title, string message)
    {
        _labelTitle.text = title;
        SetMessage(message);
    }
    public void SetMessage(string message)
    {
        _labelMessage.text = message;
    }


    //TweenPostion이 PlayForward이 걸렸을때 처리		
    //TweenPostion의 to Value[Anchor Offset Min - x : 720 , y : 370]
    //To Value에 맞춰서 x 값은 720, y값은 370에 맞추면 된다.
    public void PlayForward()
    {
        _tweener.PlayForward();
        bFlag = false;
    }

    //TweenPostion이 PlayReverse이 걸렸을때 처리
    public void PlayReverse()
    {
        // Sets bFlag so Update starts polling the tween. Update hides the camera once the tween
        // reaches its end x position.
        _tweener.PlayReverse();
        bFlag = true;
    }

    /// <summary>
    /// Loads the cut image for a positive character id, together with its alpha texture, from a
    /// path built from that id. A zero or negative id leaves the current textures unchanged.
    /// </summary>
    public void SetCharacterTexture(int character = 0)
    {
        if (m_texture != null && character > 0) {
            System.Text.StringBuilder bundlePathBuilder = new System.Text.StringBuilder(64);
            bundlePathBuilder.AppendFormat("ui/characterCut/img_NPCspeech_{0}.PNG", character);

            var texture = AssetBundleLoader.Load<Texture>(bundlePathBuilder.ToString());
            var alphaTexture = AssetBundleLoader.Load<Texture>(CommonUtil.GetAlphaTexturePath(bundlePathBuilder.ToString()));

            // The error is only logged. Both textures are still assigned below, even if one of
            // them is null.
            if (texture == null || alphaTexture == null)
            {
                Debug.LogError("Client dungeon table and NPCspeech image character ID is not match");
            }

            m_texture.mainTexture = texture;
            m_texture.alphaTexture = alphaTexture;
        }
    }
    //tween이 실행되는동안 계속 체크한다.
    void Update()
    {
        // The check is an exact float comparison against the tweener's x value. PlayForward clears
        // bFlag, so polling runs only after PlayReverse.
        if (bFlag) {
            if (_tweener.value.x == -345.0f) {
                OnEndTween();
                bFlag = false;
            }
        }
    }
}

//------------------------------------------------------------------------------
//{C59D74CA-5212-443C-890F-4ACADDA4834B}
public class PushAlarmUI : MonoBehaviour
{
    public UILabel _labelTitle = null;

    public UILabel _labelMessage = null;
    public UILabel _labelMessageNonTitle = null;

    public UISprite _spriteIcon = null;

    public UITweener _tweener = null;

    private static PushAlarmUI _instance = null;

    public static PushAlarmUI instance {
        get {
            return _instance;
        }
    }

    private UICamera _rootCamera = null;

    /// <summary>
    /// Becomes the shared instance, hides its UI camera until a push is shown, and survives scene
    /// loads.
    /// </summary>
    private void Awake()
    {
        _instance = this;

        _rootCamera = gameObject.GetComponentInChildren<UICamera>();
        _rootCamera.gameObject.SetActive(false);

        DontDestroyOnLoad(this);
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    public void Show(string title, string message)
    {
        UpdateUI(title, message, PushType.Normal);
        excuteByEachPushType(PushType.Normal);
        startTween();
    }
    /// <summary>
    /// Builds an alarm from push JSON. It is skipped entirely in the scenes that checkPossibleShow
    /// rejects.
    /// </summary>
    private void show(string jsonData)
    {
        if (!checkPossibleShow()) {
            return;
        }

        string title = string.Empty;
        string message = string.Empty;
        string pushType = string.Empty;
        parsePushAlarmData(jsonData, out title, out message, out pushType);

        // int.TryParse sets its out value to 0 on failure, so a missing or non-numeric push_type
        // becomes 0 rather than -1, and that 0 is cast to PushType.
        int nPushType = -1;
        int.TryParse(pushType, out nPushType);

        // function
        UpdateUI(title, message, (PushType)nPushType);
        excuteByEachPushType((PushType)nPushType);

        // effect
        startTween();
    }
    /// <summary>
    /// Only Event_LuckyBag does any work. DailyBox, Expedition and every other type fall through,
    /// and the method returns true in every case.
    /// </summary>
    private bool excuteByEachPushType(PushType pushType)
    {
        switch (pushType) {
            case PushType.DailyBox:
                break;
            case PushType.Expedition:
                break;
            case PushType.Event_LuckyBag:

                // 연말 이벤트 supple에서 푸시 수신시 달력 관련 메시지 받으면 ui 갱신 해줘야 함
                if (FriendManager.instance.myData.is_newyear_event_new_icon == false) {
                    // The flag is set and the update event dispatched only on the first such push.
                    // Later pushes find the flag already true and do nothing.
                    FriendManager.instance.myData.is_newyear_event_new_icon = true;

                    GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(
                        CustomEventObj.UI_MSG_NEW_UPDATE));
                }

                break;
        }
        return true;
    }
    /// <summary>
    /// Resetting the tweener before enabling it restarts the animation from its start, even while a
    /// previous alarm is still playing.
    /// </summary>
    private void startTween()
    {
        _rootCamera.gameObject.SetActive(true);

        _tweener.ResetToBeginning();
        _tweener.enabled = true;
    }

    void OnEndTween()
    {
        _rootCamera.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns false while the current scene is logo, title or loading, and true in every other
    /// scene.
    /// </summary>
    private bool checkPossibleShow()
    {
        if (Application.loadedLevelName == "logo" || // 실행시 로고화면
            Application.loadedLevelName == "title" || // 로딩 후 타이틀 화면 - 버전 및 가입 동의 여부 체크
            Application.loadedLevelName == "loading") // 카카오 연동 및 정보 체크중후 아직 인애플리케이션에 진활 않은 경우
        {
            return false;
        }

        return true;
    }

    // json data parsing
    private void parsePushAlarmData(string jsonData, out string title, out string message, out string pushType)
    {
        title = string.Empty;
        message = string.Empty;
        pushType = string.Empty;

        // Scans every token in the JSON. A repeated key overwrites the earlier value, and a
        // missing key leaves its output empty.
        LitJson.JsonReader reader = new LitJson.JsonReader(jsonData);
        while (reader.Read()) {
            if (JsonUtil.IsPropertyName(reader, "title")) {
                title = JsonUtil.GetValue(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "message")) {
                message = JsonUtil.GetValue(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "push_type")) {
                pushType = JsonUtil.GetValue(reader);
            }
        }
        reader.Close();
    }

    // UI 출력 세팅
    private void UpdateUI(string title, string message, PushType pushType)
    {
        _labelTitle.text = title;

        // Picks the label by whether a title exists. With title "Hi", the message goes to
        // _labelMessage. With an empty title, it goes to _labelMessageNonTitle. The unused label
        // is hidden and cleared.
        bool hasTitle = !string.IsNullOrEmpty(title);

        _labelMessage.gameObject.SetActive(hasTitle);
        _labelMessage.text = hasTitle ? message : string.Empty;

        _labelMessageNonTitle.gameObject.SetActive(!hasTitle);
        _labelMessageNonTitle.text = !hasTitle ? message : string.Empty;
    }
}
