using UnityEngine;

/// <summary>
/// Keeps two widgets of a button side by side and centred as a pair: this object's widget (say a
/// price icon) and _pairWidget (say the price label), _offset apart. The pair is measured from what
/// is drawn, so a longer text moves both.
/// </summary>
[AddComponentMenu("Script/UI/Common/UIButtonLabelAlign")]
public class UIButtonLabelAlign : MonoBehaviour
{
	public UIWidget _pairWidget;
	/// <summary>Gap between the two widgets.</summary>
	public float _offset = 7f;

	/// <summary>
	/// Shows (and lines up again) or hides this widget; the pair widget is centred alone when this
	/// one is hidden.
	/// </summary>
	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
		Align();
	}

	private void OnEnable()
	{
		Align();
	}

	private static float Width(UIWidget widget)
	{
		UILabel label = widget as UILabel;
		return null != label ? label.printedSize.x : widget.width;
	}

	private void Align()
	{
		UIWidget mine = GetComponent<UIWidget>();
		if (null == mine || null == _pairWidget)
			return;

		bool showMine = gameObject.activeSelf;
		float myWidth = showMine ? Width(mine) : 0f;
		float gap = showMine ? _offset : 0f;
		float pairWidth = Width(_pairWidget);
		float left = -(myWidth + gap + pairWidth) * 0.5f;

		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(left + myWidth * 0.5f, pos.y, pos.z);

		Transform pair = _pairWidget.transform;
		Vector3 pairPos = pair.localPosition;
		pair.localPosition = new Vector3(left + myWidth + gap + pairWidth * 0.5f, pairPos.y, pairPos.z);
	}
}
