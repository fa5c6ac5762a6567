/*
 * Fills two lobby banner labels each time the object is enabled. The first shows the latest
 * dungeon stage as a localized theme name, a region number and a stage digit, and is hidden when
 * there is no stage index above zero. The second shows cleared dungeons over total dungeons.
 */
using Monster;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/lobby/Banner/LobbyBannerController")]
public class LobbyBannerController : MonoBehaviour, IEventListener
{
	public UILabel _uiLabelStageClearedState;
	public UILabel _uiLabelLatestStage;

	private void OnEnable()
	{
		UpdateUI();
	}

	private void UpdateUI()
	{
		UpdateUIStageClearedState();
	}

	private void UpdateUIStageClearedState()
	{
		int curDungeonStageIndex = SharedData.curDungeonStageIndex;
		if (curDungeonStageIndex > 0)
		{
			// The stage number is the last decimal digit of the index; 1234 shows as 4.
			int stageNumber = curDungeonStageIndex % 10;
			StageRegion region = CommonUtil.GetRegion(curDungeonStageIndex);
			StageTheme theme = CommonUtil.GetStageTheme(curDungeonStageIndex);

			switch (theme)
			{
			case StageTheme.Despair:
				_uiLabelLatestStage.text = string.Format("{0} {1}-{2}", Localization.Localize("WORLD_REGION_DESPAIR"), CommonUtil.GetRegionNumber(region), stageNumber);
				break;
			case StageTheme.Heaven:
				_uiLabelLatestStage.text = string.Format("{0} {1}-{2}", Localization.Localize("WORLD_REGION_HEAVEN"), CommonUtil.GetRegionNumber(region), stageNumber);
				break;
			case StageTheme.Orient:
				_uiLabelLatestStage.text = string.Format("{0} {1}-{2}", Localization.Localize("WORLD_REGION_ORIENT"), CommonUtil.GetRegionNumber(region), stageNumber);
				break;
            case StageTheme.Borderline:
            {
                    // Borderline shows "?" in place of the stage number.
                    _uiLabelLatestStage.text = string.Format("{0} {1}-?", Localization.Localize("WORLD_REGION_BORDERLINE"), CommonUtil.GetRegionNumber(region));
                }
                    break;
                case StageTheme.Chaos:
                {
                    _uiLabelLatestStage.text = string.Format("{0} {1}-{2}", Localization.Localize("WORLD_REGION_CHAOS"), CommonUtil.GetRegionNumber(region), stageNumber);
                }
                break;
            default:
				// Any theme not listed above is labelled with the adventure region name.
				_uiLabelLatestStage.text = string.Format("{0} {1}-{2}", Localization.Localize("WORLD_REGION_ADVENTURE"), CommonUtil.GetRegionNumber(region), stageNumber);
				break;
			}

			_uiLabelLatestStage.gameObject.SetActive(true);
		}
		else
		{
			_uiLabelLatestStage.gameObject.SetActive(false);
		}

		// Shows cleared over total, such as "12/40", whether or not the stage label is visible.
		_uiLabelStageClearedState.text = string.Format("{0}/{1}", CommonUtil.GetClearedDungeonCount(), CommonUtil.GetTotalDungeonCount());
	}
}
