/*
 * Pairs a drop object data name with a frame, and its copy constructor throws when given a null
 * source.
 */
using System;

[System.Serializable]
public class FrameCharacterDropObjectData {
    public FrameCharacterDropObjectData(FrameCharacterDropObjectData source)
    {
        this.dropObjectDataName = source.dropObjectDataName;
        this.frame = source.frame;
    }

    public string dropObjectDataName;
    public int frame;
}
