/*
 * Skill lock kinds: All = 0, also named Normal, then Buff to FirstSkill as 1 to 4.
 */
using table;
using PROTOCOL.GAME;
using Tutorial;
using ProtocolNetwork;
using DataAsset;
using ObjectMath;

public enum LockedSkillType 
{
    All = 0,
    /// <summary>The name SkillManager.GetSkillIdxList gives All.</summary>
    Normal = All,
    Buff,
    DeBuff,
    Optional,
    FirstSkill,
}
