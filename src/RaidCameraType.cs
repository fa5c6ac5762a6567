/// <summary>The raid's two cameras: the usual one and the one that zooms in on the target.</summary>
public enum RaidCameraType
{
	eRCT_ORIGIN,
	eRCT_TARGETBASE
}
