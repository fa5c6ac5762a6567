/*
 * Pairs a next animation name with a percent value; copying from a null source throws.
 */
using UnityEngine;

[System.Serializable]
public class OptionableNextAniData
{
    public OptionableNextAniData(OptionableNextAniData source)
    {
        this.name = source.name;
        this.percent = source.percent;
    }

    public string name;
    public int percent;
}
