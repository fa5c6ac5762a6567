using UnityEngine;

public class PassiveSkillData : SkillData
{
}
