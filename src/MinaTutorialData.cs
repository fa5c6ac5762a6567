using UnityEngine;

/// <summary>
/// One step of Mina's guide (a row of text/data/minaTutorialData.txt, read by MinaTutorialUI). step is the
/// step's number and next the one that follows (step + 1 unless the row names it). What the step shows: a
/// bubble, Mina's return talk, a text (a localization key), a character picture, a description page, a
/// description, and an arrow at target (with a box of size scale); action is what the player does there.
/// </summary>
public class MinaTutorialData
{
	public int step;
	public int next;
	public TUTORIAL_TYPE action;
	public string text;
	public string desc;
	public string bubble;
	public string character;
	public string returnMina;
	public int dir;
	public float delay;
	public int reward;
	public bool showArrow;
	public bool showBoxArrow;
	public Vector3 target;
	public bool is2DCoord;
	public Vector2 scale;
	public float textPosY;
	/// <summary>Index of the description page to show; -1 shows none.</summary>
	public int descPage = -1;
}
