/// <summary>
/// Cutscene event kinds; None is 0, followed by five background, zoom and color actions.
/// </summary>
public enum CUTSCENE_EVENT_TYPE
{
	None,
	CHANGE_BACKGROUND,
	RETURN_BACKGROUND,
	ZOOM_IN,
	ZOOM_OUT,
	CHANGE_COLOR
}
