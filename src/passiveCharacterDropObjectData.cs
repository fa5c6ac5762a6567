/*
 * Pairs a drop object data name with a frame, and its copy constructor throws on a null source.
 */
using UnityEngine;

[System.Serializable]
public class passiveCharacterDropObjectData {
    public passiveCharacterDropObjectData(passiveCharacterDropObjectData source)
    {
        this.dropObjectDataName = source.dropObjectDataName;
        this.frame = source.frame;
    }

    public string dropObjectDataName;
    public int frame;
}
