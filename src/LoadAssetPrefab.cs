/*
 * When enabled, instantiates the prefab at m_path under this object; if m_isDestroy is set,
 * destroys it on disable so the next enable loads a fresh one.
 */
using UnityEngine;

[AddComponentMenu("Script/Common/LoadAssetPrefab")]
public class LoadAssetPrefab : MonoBehaviour {
    public bool m_isDestroy = false;
    public string m_path = string.Empty;

    private GameObject m_prefabObject = null;

    void OnEnable()
    {
        if (null == m_prefabObject)
        {
            Load();
        }
    }

    void OnDisable()
    {
        if (m_isDestroy)
        {
            UnityEngine.Object.Destroy(m_prefabObject);
            m_prefabObject = null;
        }
    }

    void Load()
    {
        // A missing asset returns without logging; m_prefabObject stays null and the next enable
        // tries again.
        GameObject orgObject = AssetBundleLoader.Load<GameObject>(m_path);
        if (orgObject != null)
        {
            m_prefabObject = UnityEngine.Object.Instantiate(orgObject) as GameObject;
            if (m_prefabObject != null)
            {
                // Reparenting keeps the world position, so the prefab's own local position is
                // saved and written back after scale and rotation are reset.
                Vector3 localPos = orgObject.transform.localPosition;

                m_prefabObject.transform.parent = transform;
                CommonUtil.ChangeLayer(m_prefabObject, gameObject.layer);
                m_prefabObject.transform.localScale = Vector3.one;
                m_prefabObject.transform.localRotation = Quaternion.identity;
                m_prefabObject.transform.localPosition = localPos;
            }
            else
            {
                Debug.LogError("obj has null.");
            }
        }
    }
}
