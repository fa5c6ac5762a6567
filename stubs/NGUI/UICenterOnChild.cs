// Replaces NGUI (the Unity UI library, no registry serves it): UICenterOnChild, which springs the
// scroll view so a chosen child sits at the centre of the visible region.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public float springStrength = 8f;
	public OnCenterCallback onCenter;

	/// <summary>Scrolls so the target is centred and reports it through onCenter.</summary>
	public void CenterOn(Transform target)
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv == null || target == null) return;
		UIPanel panel = sv.panel;
		if (panel == null) return;
		Transform pt = panel.cachedTransform;
		Vector4 clip = panel.finalClipRegion;
		Vector3 at = pt.InverseTransformPoint(target.position);
		Vector3 offset = new Vector3(clip.x - at.x, clip.y - at.y, 0f);
		if (!sv.canMoveHorizontally) offset.x = 0f;
		if (!sv.canMoveVertically) offset.y = 0f;
		SpringPanel.Begin(panel.cachedGameObject, pt.localPosition + offset, springStrength);
		if (onCenter != null) onCenter(target.gameObject);
	}
}
