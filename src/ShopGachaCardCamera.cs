/*
 * When OnAttachedModel gets a model, it parents this object to the first descendant transform, the
 * model root included, whose name equals _boneNameToAttach. It then zeroes the local position and
 * rotation and rotates by _offsetRotation in local space. An empty bone name or no matching
 * transform leaves the object where it is.
 */
using UnityEngine;
using System.Linq;		// for using LINQ 

[AddComponentMenu("Script/UI/newLobby/shop/ShopGachaCardCamera")]
public class ShopGachaCardCamera : MonoBehaviour
{
	public string _boneNameToAttach;
	public Vector3 _offsetRotation = Vector3.zero;
	
	private void OnAttachedModel(GameObject modelGameObject)
    {
        if (string.IsNullOrEmpty(_boneNameToAttach)) return;
		
		Transform[] transforms = modelGameObject.GetComponentsInChildren<Transform>();
		
		for (int i = 0; i < transforms.Length; ++i)
        {
            if (transforms[i].gameObject.name.Equals(_boneNameToAttach))
            {
                Transform boneToAttach = transforms[i].transform;
    
                transform.parent = boneToAttach;
                transform.localPosition = Vector3.zero;
                transform.localRotation = Quaternion.identity;
				transform.Rotate(_offsetRotation);
				break;
            }
        }
    }
}
