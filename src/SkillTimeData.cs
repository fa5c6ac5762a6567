using UnityEngine;

public class SkillTimeData
{
}
