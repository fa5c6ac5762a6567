using UnityEngine;

/// <summary>
/// The recommended team popup of a failed stage's result: the stage's advice (MobListData) for its
/// characters, equipment, soul stones and pet. Label i gets guide type i, so m_guideLabel follows
/// DUNGEONINFO_GUIDE_TYPE's order. The result panel closes it.
/// </summary>
public class DungeonRecommendPopup : MonoBehaviour
{
	public UILabel[] m_guideLabel;

	public void ShowPopup(int stageIndex)
	{
		gameObject.SetActive(true);
		MobListData data = StageDataManager.Instance.GetStageMobListData(stageIndex);
		for (int i = 0; null != m_guideLabel && i < m_guideLabel.Length; ++i)
		{
			if (null != m_guideLabel[i])
				m_guideLabel[i].text = null != data ? data.GetToolTipWithType((DUNGEONINFO_GUIDE_TYPE)i) : string.Empty;
		}
	}
}
