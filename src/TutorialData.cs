using UnityEngine;

/// <summary>
/// One step of a tutorial (a row of text/data/tutorial.txt). step is the step's number: its
/// hundreds name the tutorial (CommonUtil.GetTutorialIndex), next the step that follows (0 for
/// the last). What the step shows: a bubble, an image, a full-screen image, a prefab or a text
/// (a localization key) with an arrow at target; action is what the player does there.
/// </summary>
public class TutorialData
{
	public int step;
	public int next;
	public TUTORIAL_TYPE action;
	public string text;
	public string desc;
	public string bubble;
	public string image;
	public string fullimage;
	public string prefab;
	public string characterCutName;
	public string sceneAniName;
	public bool isSceneAniBgmOff;
	public float delay;
	public int reward;
	public bool showArrow;
	public bool showBoxArrow;
	public bool only_circle;
	public int arrowdepth;
	public Vector3 target;
	public bool is2DCoord;
	public Vector2 scale;
	public float textPosY;
	public float descPosY;
}
