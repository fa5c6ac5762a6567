/*
 * Holds an inspector-editable list of EffectData; Start does nothing.
 */
using System.Collections.Generic;

using UnityEngine;


[AddComponentMenu("Script/Animation/CommonEffect")]
public class CommonEffect : MonoBehaviour
{
    public List<EffectData> effectList;

    void Start()
    {
    }
}
