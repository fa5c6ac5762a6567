/*
 * Gimmick kinds, numbered 0 to 8 by declaration order, and an x/z bounding rectangle.
 */
using UnityEngine;
using ClientCommon;

public enum GimmickType
{
    None = 0,
    Meteor,
    Waterspout,
    GiftBox,
    GoldBox,
	AwakeBox,
	BuffZone,
	MeteorBuff,
	WaterspoutBuff,
}

public struct GimmickCreateRange
{
    public float minX;
    public float minZ;
    public float maxX;
    public float maxZ;
}
