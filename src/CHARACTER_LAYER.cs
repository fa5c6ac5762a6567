/// <summary>Which of the UI character views a model is drawn in (each view renders its own layer).</summary>
public enum CHARACTER_LAYER
{
	UI_CHARACTER_LAYER_1 = 0,
	UI_CHARACTER_LAYER_2,
	UI_CHARACTER_LAYER_3,
}
