/*
 * Enumerates effect kinds; members take implicit values zero through eleven, in order.
 */
using UnityEngine;

public enum F3DFXType
{
	Vulcan,
	SoloGun,
	Sniper,
	ShotGun,
	Seeker,
	RailGun,
	PlasmaGun,
	PlasmaBeam,
	PlasmaBeamHeavy,
	LightningGun,
	FlameRed,
	LaserImpulse,
}
