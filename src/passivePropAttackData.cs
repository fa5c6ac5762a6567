/*
 * Pairs a prop animation name with a frame, with a copy constructor for both values.
 */
using UnityEngine;

[System.Serializable]
public class passivePropAttackData {
    public passivePropAttackData(passivePropAttackData source)
    {
        this.propAniName = source.propAniName;
        this.frame = source.frame;
    }

    public string propAniName;
    public int frame;
}
