/*
 * Switches a character between a flat circle shadow and a real-time shadow built from a copy of
 * its skinned mesh. ChangeShadow toggles the child named "shadow_plane" and, in real-time mode,
 * replaces any child named "realShadow" with a new sibling of the character's first skinned mesh.
 * That copy draws the same mesh with its own instance of a shadow material, and its bones are
 * matched by name so it follows the same skeleton. The component publishes itself through a static
 * instance set in Awake.
 */
using UnityEngine;

[AddComponentMenu("Script/Manager/ShadowManager")]
public class ShadowManager : MonoBehaviour
{
    public static ShadowManager instance = null;
    
    public ShadowManager()
    {
        
    }

	private void Awake()
	{
        // Each Awake overwrites the static, so when there are several components the last one to
        // wake wins.
        instance = this;
	}

	private void Destroy()
	{
	}

    #region Shadow

    //shadow (circle or characer...)
    public void ChangeShadow(eShadowType a_shadowType, GameObject a_destObject)
    {
        switch(a_shadowType)
        {
            case eShadowType.eST_Circle:        //circle shadow (dynamic)
                // Circle mode reactivates the plane and removes any realShadow created earlier.
                ShowCicleShadow(true, a_destObject);
                RemoveRealShadow(a_destObject);
                break;
            case eShadowType.eST_RealTime:      //real shadow
                ShowCicleShadow(false, a_destObject);
                // Each real-time call replaces any existing realShadow object with a new one.
                RemoveRealShadow(a_destObject);
                CreateRealShadow(a_destObject);
                break;
        }
    }

    //circle shadow on & off
    private void ShowCicleShadow(bool a_active, GameObject a_destObject)
    {
        // Called without includeInactive, so the search covers active renderers only, and only the
        // first one named "shadow_plane" is switched.
        MeshRenderer[] tomsg = a_destObject.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < tomsg.Length; i++)
        {
            if (tomsg[i].gameObject.name == "shadow_plane")
            {
                tomsg[i].gameObject.SetActive(a_active);
                break;
            }
        }
    }

    //remove shadow character
    private void RemoveRealShadow(GameObject a_destObject)
    {
        // Includes inactive children and removes every match, not just the first.
        SkinnedMeshRenderer[] renderers = a_destObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i].gameObject.name == "realShadow")
            {
                // Destroy takes effect at the end of the frame, so deactivating first hides the
                // copy at once; the material destroyed is the per-shadow instance made in
                // CreateRealShadow.
                renderers[i].gameObject.SetActive(false);
                Destroy(renderers[i].sharedMaterial);
                Destroy(renderers[i].gameObject);
            }
        }
    }

    //create shadow character
    private void CreateRealShadow(GameObject a_destObject)
    {
        if (null == a_destObject)
        {
            return;
        }

        //sample material (shadow)!!  (Resources/ChangeMatrials/matCharShadow)
        //shadow color changable.. parameter : (float4 _ShadowColor)
        Material originalRealShadowMat = (Resources.Load("ChangeMatrials/matCharShadow", 
            typeof(Material)) as Material);
        if (null != originalRealShadowMat)
        {
            // Instantiating gives each shadow its own material, so changing its color affects one
            // character and destroying it leaves the loaded asset intact.
            Material shadowMat = Instantiate(originalRealShadowMat) as Material;

            // Only the first active skinned mesh is copied, and the new object becomes its sibling
            // with the same world position, rotation and local scale.
            SkinnedMeshRenderer destObjectSMR = a_destObject.GetComponentInChildren<SkinnedMeshRenderer>();
            Transform parentTransform = destObjectSMR.transform.parent;
            Transform childTransform = destObjectSMR.transform;

            GameObject newObject = new GameObject();
            newObject.name = "realShadow";
            newObject.transform.parent = parentTransform;
            newObject.transform.position = childTransform.position;
            newObject.transform.rotation = childTransform.rotation;
            newObject.transform.localScale = childTransform.localScale;

            CopySkinnedMeshRenderer(parentTransform, destObjectSMR, newObject, ref shadowMat);
        }
    }

    //copy skinnedmeshrenderer
    public void CopySkinnedMeshRenderer(Transform a_targetTM, SkinnedMeshRenderer a_source, 
        GameObject a_gameObject, ref Material a_destMaterial)
    {
        if (null == a_gameObject)
        {
            return;
        }

        SkinnedMeshRenderer gameObject = a_gameObject.AddComponent<SkinnedMeshRenderer>();

        Transform[] boneTMs = new Transform[a_source.bones.Length];
        for (int i = 0; i < a_source.bones.Length; ++i)
        {
            // Bones are looked up by name under the mesh's parent, so the copy is driven by the
            // same skeleton; a name with no match leaves a null entry.
            boneTMs[i] = FindChildByName(a_source.bones[i].name, a_targetTM);
        }

        gameObject.bones = boneTMs;
        gameObject.sharedMesh = a_source.sharedMesh;
        gameObject.rootBone = a_source.rootBone;
        gameObject.localBounds = a_source.localBounds;
        // a_destMaterial is only read, so passing it by ref does not change the caller's variable
        // here.
        gameObject.material = a_destMaterial;
    }

    //find child record by recursiveness!
    private Transform FindChildByName(string a_soruceName, Transform a_targetTM)
    {
        // Depth-first search that checks the node itself before its children and returns the first
        // match, or null when nothing in the subtree has that name.
        if (a_targetTM.name == a_soruceName)
        {
            return a_targetTM.transform;
        }

        Transform resultTM;
        foreach (Transform destTM in a_targetTM)
        {
            resultTM = FindChildByName(a_soruceName, destTM);
            if (null != resultTM)
            {
                return resultTM;
            }
        }

        return null;
    }
    #endregion
}
