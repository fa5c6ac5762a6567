/*
 * Shows a tooltip with one localized line per strategy type, sizes its background to fit the
 * labels, and places it at a given point by an anchor. It then pushes the tooltip back inside the
 * camera's pixel rect. Show fills the labels, stores the point and anchor, and starts the optional
 * timeout coroutine and the click-watch coroutine. Update re-runs the placement every frame while
 * the tip is visible. With no timeout, a left click closes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AttackTargetTooltipUI : AbstractPopupUI<AttackTargetTooltipUI> {
	public GameObject objTip;
	public UISprite backSprite;
	public UILabel[] labelDescList;
	public UISprite[] sprDescList;

	float _x, _y;
	TextAnchor alignment_;

	/// <summary>
	/// Seconds passed to Show. While this is above zero, mouse clicks are ignored and only
	/// TimeoutRoutine closes the tip.
	/// </summary>
	float timeout_ = 0f;

	public static void Show(float x, float y, TextAnchor alignment, float timeout = 0f)
	{
		AttackTargetTooltipUI.instance.OnShow(x, y, alignment, timeout);
	}
	void OnShow(float x, float y, TextAnchor alignment, float timeout)
	{
		base.OnShow(null, string.Empty);

		// Label i gets the text for the StrategyType whose value is i, so the array order must
		// follow that enum.
		for (int i = 0; i < labelDescList.Length; i++)
			labelDescList[i].text = GetTextFromAtkType((StrategyType)i);

		timeout_ = timeout;
		alignment_ = alignment;
		_x = x;
		_y = y;

		this.UpdatePosition(x, y, alignment);
		if(timeout > 0f) {
			// Both coroutines are started by name so OnClose can stop them with the same strings.
			base.StartCoroutine("TimeoutRoutine", timeout);
		}
		base.StartCoroutine("MouseDown");
	}

	protected override void OnClose()
	{
		StopCoroutine("TimeoutRoutine");
		StopCoroutine("MouseDown");

		base.OnClose();
	}

	void UpdatePosition(float x, float y, TextAnchor alignment)
	{
		float maxWidth = 0f;
		float maxHeight = 0f;

		List<Vector2> list = new List<Vector2>(4);

		for (int i = 0; i < labelDescList.Length; i++) {
			Vector2 printedSize = Vector2.zero;

			if(!string.IsNullOrEmpty(labelDescList[i].text)) {
				printedSize = labelDescList[i].printedSize;
				list.Add(printedSize);
				if(maxWidth < printedSize.x) {
					maxWidth = printedSize.x;
				}
				if(maxHeight < printedSize.y) {
					maxHeight = printedSize.y;
				}
			}
		}

		// The width is the first icon sprite's width plus the widest label with a 13% margin. For
		// example, an icon of 30 and a widest label of 100 give 143.
		maxWidth = sprDescList[0].width + maxWidth * 1.13f;
		// Each non-empty label gets 1.8 times the tallest label's height. For example, three
		// labels of height 20 give 108.
		maxHeight = maxHeight * 1.8f * list.Count;

		backSprite.width = CommonUtil.RoundToInt(maxWidth);
		backSprite.height = CommonUtil.RoundToInt(maxHeight);

		// The tip is first moved to the world point, then shifted in local space by the anchor, so
		// that (x, y) becomes that corner or edge of the box.
		Vector3 target_position = objTip.transform.position;
		target_position.x = x;
		target_position.y = y;

		objTip.transform.position = target_position;

		Vector3 offset = objTip.transform.localPosition;

		// UpperLeft leaves the point at the top-left. Other anchors move the tip left by half or
		// all of its width and up by half or all of its height.
		switch(alignment) {
		case TextAnchor.UpperLeft:
			break;
		case TextAnchor.UpperCenter:
			offset.x -= maxWidth * 0.5f;
			break;
		case TextAnchor.UpperRight:
			offset.x -= maxWidth;
			break;
		case TextAnchor.MiddleLeft:
			offset.y += maxHeight * 0.5f;
			break;
		case TextAnchor.MiddleCenter:
			offset.x -= maxWidth * 0.5f;
			offset.y += maxHeight * 0.5f;
			break;
		case TextAnchor.MiddleRight:
			offset.x -= maxWidth;
			offset.y += maxHeight * 0.5f;
			break;
		case TextAnchor.LowerLeft:
			offset.y += maxHeight;
			break;
		case TextAnchor.LowerCenter:
			offset.x -= maxWidth * 0.5f;
			offset.y += maxHeight;
			break;
		case TextAnchor.LowerRight:
			offset.x -= maxWidth;
			offset.y += maxHeight;
			break;
		}

		if (objTip.transform.localPosition != offset) {
			objTip.transform.localPosition = offset;
		}

		// The clamp works in screen pixels, treating the transform as the top-left corner: the
		// right edge is x + maxWidth and the bottom edge is y - maxHeight.
		Vector3 screen_position = rootCamera_.camera.WorldToScreenPoint(objTip.transform.position);
		Rect pixelRect = rootCamera_.camera.pixelRect;

		bool update = false;
		if(screen_position.x < pixelRect.xMin) {
			screen_position.x = pixelRect.xMin;
			update = true;
		}

		if(screen_position.x + maxWidth > pixelRect.xMax) {
			screen_position.x = pixelRect.xMax - maxWidth;
			update = true;
		}

		if(screen_position.y > pixelRect.yMax) {
			screen_position.y = pixelRect.yMax;
			update = true;
		}

		if(screen_position.y - maxHeight < pixelRect.yMin) {
			screen_position.y = pixelRect.yMin + maxHeight;
			update = true;
		}

		if(update) {
			// The position is converted back to world space only when a clamp actually changed it.
			objTip.transform.position = rootCamera_.camera.ScreenToWorldPoint(screen_position);
		}
	}

	IEnumerator TimeoutRoutine(float timeout)
	{
		yield return new WaitForSeconds(timeout);
		OnClose();
	}

	IEnumerator MouseDown()
	{
		WaitForSeconds delay = new WaitForSeconds(0.1f);

		// Polls every 0.1 s until the object is deactivated. Clicks count only when Show was given
		// no timeout.
		while (this.gameObject.activeSelf == true) {
			if(timeout_ <= 0f && Input.GetMouseButton(0)) {
				timeout_ = 0f;

				OnClose();
				yield return null;
			}

			yield return delay;
		}
	}

	static string GetTextFromAtkType(StrategyType type)
	{
		switch(type) {
			case StrategyType.ATTACK_MIN:
				return Localization.Localize("LOBBY14");

			case StrategyType.DEFENSE_MAX:
				return Localization.Localize("LOBBY15");

			case StrategyType.DEFENSE_MIN:
				return Localization.Localize("LOBBY89");

			// Any value not listed above, including out-of-range ones, uses LOBBY13.
			default:
				return Localization.Localize("LOBBY13");
		}
	}

	void Update() 
	{
		if(this.gameObject.activeSelf && AttackTargetTooltipUI.instance.objTip.activeSelf) {
			this.UpdatePosition(_x, _y, alignment_);

			// A click here hides the tip through HidePopup directly, not through OnClose.
			if (timeout_ <= 0f && Input.GetMouseButtonDown(0)) {
				this.HidePopup();
			}
		}
	}
}
