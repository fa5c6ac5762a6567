/// <summary>Which button of a hold-to-repeat stepper is held: raise or lower the value.</summary>
public enum eHoldCheckerDirect
{
	UP,
	DOWN,
}
