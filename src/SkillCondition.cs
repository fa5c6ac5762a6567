/*
 * Equality comparers for the SkillCondition and BuffCancelConditon enums: two values are equal
 * when == holds, and the hash is the underlying integer, for use with Dictionary or HashSet keyed
 * by these enums.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SkillConditionComparer : IEqualityComparer<SkillCondition>
{
    bool IEqualityComparer<SkillCondition>.Equals(SkillCondition lhs, SkillCondition rhs)
	{
		return lhs == rhs;
    }
    
    int IEqualityComparer<SkillCondition>.GetHashCode(SkillCondition obj)
    {
        return (int)obj;
    }
};

public class BuffCancelConditionComparer : IEqualityComparer<BuffCancelConditon>
{
    bool IEqualityComparer<BuffCancelConditon>.Equals(BuffCancelConditon lhs, BuffCancelConditon rhs)
	{
		return lhs == rhs;
    }
    
    int IEqualityComparer<BuffCancelConditon>.GetHashCode(BuffCancelConditon obj)
    {
        return (int)obj;
    }
};
