/// <summary>The grade of the costume a reward gives.</summary>
public class RewardSubDataCostume : RewardSubDataBase<RewardSubDataCostume>
{
	public int m_costume_grade;

	public RewardSubDataCostume()
	{
	}

	public RewardSubDataCostume(int costumeGrade)
	{
		m_costume_grade = costumeGrade;
	}
}
