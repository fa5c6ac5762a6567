/*
 * Asks the server to start a guild raid battle for the chosen character types. On success, it
 * either reports that another member holds the raid lock or records the boss HP and switches to
 * the battle scene. On failure, the failure callback receives null.
 */
using LitJson;
using Monster;
using NetworkResult = Monster.NetworkResult;
using System.Collections.Generic;
using System.Text;

public class NetGuildRaidBattleStart : GenericPacket<NetGuildRaidBattleStart>
{
    protected override string mPacketName
    {
        get
        {
            return "GuildRaid/BattleStart";
        }
    }

    protected override StringBuilder MakePacketData(params object[] p)
    {
        var sbuilder = base.MakePacketData(p);

        // A list [3, 7, 12] becomes "&ctypes=3.7.12"; an empty list leaves "&ctypes=" with no
        // values, and a null list throws at ctypes.Count.
        var ctypes = (List<int>)p.SafeGet(0);
        sbuilder.Append("&ctypes=");
        for (int i = 0; i < ctypes.Count; i++)
        {
            sbuilder.Append(ctypes[i]);
            if (i < ctypes.Count - 1)
            {
                sbuilder.Append(".");
            }
        }
        return sbuilder;
    }

    protected override void ResponseSuccess(string text)
    {
        base.ResponseSuccess(text);
        var result = JsonMapper.ToObject<ResGuildRaidBattleStart>(text);

        // Reset on every reply, whether or not the battle is entered.
        GuildRaidDataManager.instance.decimalPointScore = 0;
        // A present lock owner means the raid is held by someone else; remainTime is read only
        // here, because it dereferences lockOwner.
        if (result.detail.lockOwner != null)
        {
            if (result.remainTime > 0) // 실전투중
            {
                PopupUI.instance.ShowOk(
                    Localization.Localize("GUILD_RAID_ERROR1"
                    , result.detail.lockOwner.nick
                    , TimerManager.GetVeryShortKoreanTimeString(result.remainTime))
                    , null);
            }
            else
            {
                UnityEngine.Debug.Log("lockOwner is exist but remainTime < 0");
            }
        }
        else // 정상 스테이지 진입
        {
            // Boss HP is stored before GameStart and the scene change, so the battle scene can
            // read it.
            GuildRaidDataManager.instance.startBossHP = result.detail.bossHP;
            CyraVan.GameStart();
            SceneManager.ChangeScene("sceneBase", true);
        }
    }

    protected override void ResponseFail(string text)
    {
        base.ResponseFail(text);
        if (this.mFailedCallbackFunc != null)
            this.mFailedCallbackFunc(null);
    }

    public class ResGuildRaidBattleStart : NetworkResult.NetworkResult
    {
        public Detail detail;

        [NonJsonMember]
        public long remainTime
        {
            get
            {
                // Seconds of lock left, measured against the inherited now; e.g. expireAt 1000 and
                // now 940 give 60, and 0 or less falls into the log branch.
                return this.detail.lockOwner.expireAt - this.now;
            }
        }
        public class Detail
        {
            public WWWPacket.LockOwner lockOwner;
            public WWWPacket.GuildRaidMemberDailyRank myDailyRank;
            public double bossHP;
        }
    }

}
