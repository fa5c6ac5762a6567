/// <summary>
/// Camera depth check modes: the lobby scene check is 0, the maximum-depth check 1.
/// </summary>
public enum CameraDepthCheckType
{
	CHECK_LOBBYSCENE,
	CHECK_MAX_DEPTH
}
