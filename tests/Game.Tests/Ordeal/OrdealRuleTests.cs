using Xunit;

namespace Ordeal;

// How the ordeal screen reads a stage index: its kind from the thousands digit (0 normal, 1 honey
// bonus, 2 boss, others normal) and its island theme from the hundreds digit (none at or below
// 1310000).
public class OrdealRuleTests
{
	[Theory]
	[InlineData(1310101, STAGE_KIND.NORMAL, 1)]
	[InlineData(1311301, STAGE_KIND.HONEYBONUS, 3)]
	[InlineData(1312501, STAGE_KIND.BOSS, 5)]
	[InlineData(1313201, STAGE_KIND.NORMAL, 2)]
	[InlineData(1310000, STAGE_KIND.NORMAL, 0)]
	public void StageIndexGivesKindAndTheme(int stage, STAGE_KIND kind, int theme)
	{
		GameHost.ToLobby();
		Assert.Equal(kind, OrdealMain.Instance.GetKindOfStage(stage));
		Assert.Equal(theme, OrdealMain.Instance.GetStageTheme(stage));
	}
}
