/// <summary>
/// The targeted state of an AI that carries an AIComponent: it fights as Attack does, but the
/// skill it goes for comes from the component's pattern, one after another.
/// </summary>
public class CustomAttack : Attack
{
	AIComponent component_;

	public void Init(AIComponent component, AI ai)
	{
		component_ = component;
		Init(ai);
	}

	protected override int ChooseSkill()
	{
		if (pendingSkill_ >= 0 || component_ == null)
			return base.ChooseSkill();
		return component_.GetSkill();
	}

	protected override void Update()
	{
		bool wasUsing = _ai != null && _ai._skillManager.IsUsingSkill();
		base.Update();
		if (!wasUsing && component_ != null && _ai != null && _ai._skillManager.IsUsingSkill())
			component_.NextSkill();
	}
}
