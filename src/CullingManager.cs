/*
 * A scene-wide instance, set in Awake, that answers two queries: whether a layer index names one
 * of four UI layers from CommonConst, and which Camera sits nearest a transform, searching up
 * through its parents.
 */
using UnityEngine;

[AddComponentMenu("Script/Util/CullingManager")]
public class CullingManager : MonoBehaviour 
{
	public static CullingManager instance = null;
	void Awake()
	{
		// The last CullingManager to wake wins, and instance stays null until one does.
		CullingManager.instance = this;
	}

	public bool FilterRootLayerName(int a_layer)
	{
		string layerString = LayerMask.LayerToName(a_layer);

		if(CommonConst.LAYER_NAME_UI == layerString ||
		   CommonConst.LAYER_NAME_UI_FADE == layerString ||
		   CommonConst.LAYER_NAME_UI_BACK == layerString ||
		   CommonConst.LAYER_NAME_UI_NEW == layerString )
		   return true;
		return false;
	}

	/// <summary>
	/// 트랜스폼에서 부모 방향으로 올라가며 카메라를 찾는다.
	/// </summary>
	public Camera RecursiveFindParentCamera(Transform a_transForm)
	{
		// Checks the transform itself first, then recurses up the parents; null input or reaching
		// the root without a Camera returns null.
		if(null != a_transForm)
		{
			Camera tempCam = a_transForm.GetComponent<Camera>();

			if (null != tempCam)
				return tempCam;
			else
			{
				if(null != a_transForm.parent)
				{
					tempCam = RecursiveFindParentCamera(a_transForm.parent.transform);

					if(null != tempCam) 
						return tempCam;
				}	
			}
		}
		return null;
	}
}
