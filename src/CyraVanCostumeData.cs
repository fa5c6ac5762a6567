/// <summary>One costume in a costume log entry (CyraVan): its id, its grade before, and after.</summary>
public class CyraVanCostumeData
{
	public int _id;
	public int _preGrade;
	public int _grade;

	public CyraVanCostumeData(int id, int preGrade, int grade)
	{
		_id = id;
		_preGrade = preGrade;
		_grade = grade;
	}
}
