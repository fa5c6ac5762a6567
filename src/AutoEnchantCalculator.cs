/// <summary>
/// Concrete calculator that answers the base class's usage checks by delegating to CommonUtil for
/// character, deck and arena use, and to SharedData for team PvP membership.
/// </summary>
public class AutoEnchantCalculator : IAutoEnchantCalculator
{
	protected override bool IsUsingCharacter(CharacterData data)
	{
		return CommonUtil.IsUsingCharacter(data);
	}
	
	protected override bool IsUsingDeckCharacter(CharacterData data)
	{
		return CommonUtil.IsUsingDeckCharacter(data);
	}

	protected override bool IsInTeamPvP(long csn)
	{
		return SharedData.IsInTeamPvP(csn);
	}

	protected override bool IsUsingArenaCharacter(CharacterData data) {
		return CommonUtil.IsUsingArenaCharacter(data);
	}
}
