/// <summary>Which of the UI character views a model is drawn in: the view's slot.</summary>
public static class CHARACTER_LAYER
{
	public const int UI_CHARACTER_LAYER_2 = 1;
}
