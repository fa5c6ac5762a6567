using UnityEngine;

/// <summary>
/// The pointer of the tutorial overlays (TutorialUI, MinaTutorialUI): a pointing arrow, a circle that
/// marks the spot and a box around the area to touch, which the overlay places at the step's target.
/// </summary>
public class ArrowUI : MonoBehaviour
{
	public GameObject arrowObject;
	public GameObject circleObject;
	public GameObject boxObject;
	/// <summary>The box's frame, sized by SetBox.</summary>
	public UIWidget boxWidget;
	/// <summary>The panel drawing the pointer; a step may raise it above the screen it points into.</summary>
	public UIPanel panel;

	private int mDefaultDepth = int.MinValue;

	/// <summary>
	/// Shows the pointer with the parts asked for. depth above 0 draws it at that panel depth, 0 at the
	/// prefab's own depth.
	/// </summary>
	public void Show(bool showArrow, bool showCircle, bool showBox, int depth = 0)
	{
		gameObject.SetActive(true);
		if (arrowObject != null)
			arrowObject.SetActive(showArrow);
		if (circleObject != null)
			circleObject.SetActive(showCircle);
		if (boxObject != null)
			boxObject.SetActive(showBox);

		if (panel != null)
		{
			if (mDefaultDepth == int.MinValue)
				mDefaultDepth = panel.depth;
			panel.depth = depth > 0 ? depth : mDefaultDepth;
		}
	}

	/// <summary>Sizes the box to the area to touch (width, height in UI pixels).</summary>
	public void SetBox(Vector2 scale)
	{
		if (boxWidget == null)
			return;
		boxWidget.width = Mathf.RoundToInt(scale.x);
		boxWidget.height = Mathf.RoundToInt(scale.y);
	}
}
