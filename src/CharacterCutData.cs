/// <summary>
/// One row of the character cut table (text/data/characterCut.txt): the guide character's picture
/// or prefab, its name and speech, and whether a guide button opens a guide page.
/// </summary>
public class CharacterCutData
{
	public int id;
	public string npcImage = string.Empty;
	public string name = string.Empty;
	public string text = string.Empty;
	public string prefab = string.Empty;
	public bool useGuideButton;
	public int guidePageNum;
}
