using UnityEngine;

/// <summary>
/// 무기 스케일
/// </summary>
[AddComponentMenu("Script/Util/WeaponScaler")]
public class WeaponScaler : MonoBehaviour
{
	/// <summary>
	/// 무기 스케일
	/// </summary>
	public float scale = 1.5f;
	
	/// <summary>
	/// 로컬 스케일
	/// </summary>
	Vector3 localScale_;
	
	/// <summary>
	/// 루트 본
	/// </summary>
	Transform rootBone_;

	//========================================================
	// implements MonoBehaviour
	//========================================================
	
	/// <summary>
	/// 초기화
	/// </summary>
	void Start ()
	{
		SkinnedMeshRenderer[] smRenderer = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		for (int i = 0; i < smRenderer.Length; i++)
		{
			// Only the first skinned renderer whose root bone name contains "Prop" is used. With
			// none, LateUpdate does nothing.
			if (smRenderer[i].rootBone.name.Contains("Prop"))
			{
				rootBone_ = smRenderer[i].rootBone;
                // scale is read only here, so later changes to it have no effect.
                localScale_ = new Vector3(scale, scale, scale);
                break;
			}
		}
	}

    /// <summary>
	/// 갱신
	/// </summary>
	void LateUpdate()
	{
        if (null == rootBone_)
        {
            return;
        }

        // LateUpdate runs after animation, so this overrides any scale the animation sets on the
        // bone.
        rootBone_.localScale = localScale_;
	}
}
