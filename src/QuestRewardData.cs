/// <summary>A quest mission whose reward waits to be claimed (QuestData.GetRewardQueue).</summary>
public class QuestRewardData
{
	public MissionData m_mission;

	public QuestRewardData(MissionData mission)
	{
		m_mission = mission;
	}
}
