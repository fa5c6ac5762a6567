using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 히트 이펙트 주는 사람의 버프에 따른 이펙트 이름 변경 처리
/// </summary>
[Serializable]
public class ChangeHitEffectNameData
{
    public BuffType bufftype;
    public string changeeffectname;
}
[AddComponentMenu("Script/Animation/ChangeHitEffectName")]
public class ChangeHitEffectName : MonoBehaviour
{
    public List<ChangeHitEffectNameData> _list = new List<ChangeHitEffectNameData>();

    /// <summary>
    /// 버프에 따른 실제 이펙트 이름 변경
    /// </summary>
    /// <param name="type"></param>
    /// <param name="changename"></param>
    public void SetChangeHitEffectName(BuffType type, ref StringBuilder changename)
    {
        // Every entry is checked without stopping, so when several share a buff type the last one
        // wins. With no match, the builder keeps its text.
        for (int i = 0, count = _list.Count; i < count; ++i)
        {
            ChangeHitEffectNameData data = _list[i];
            if (data != null && data.bufftype == type)
            {
                changename.Remove(0, changename.Length);
                changename.Append(data.changeeffectname);
            }
        }
    }
}
