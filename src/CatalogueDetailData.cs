/// <summary>
/// One costume as the catalogue and the costume ticket lists show it: the costume, the grade it
/// comes with, and whether (and at which grade) the player owns it. The character it dresses
/// follows from the costume.
/// </summary>
public class CatalogueDetailData
{
	public int costume_id;
	public int grade;
	public bool owned_yn;
	public int owned_grade;

	public int character_id
	{
		get { return CharacterDataManager.GetCharacterIDWithoutSkin(costume_id); }
	}
}
