/*
 * On first enable, loads the character prefab from the asset bundle under "monster/" with
 * prefabPath_, attaches it under this object with its transform reset, and keeps its Animation.
 * Move and Wait play the "walk" and "wait" clips, and do nothing when no Animation was found.
 * Every enable ends in the wait pose.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/Event/DiceCharAnimator")]
public class DiceCharAnimator : MonoBehaviour
{
    public string prefabPath_ = string.Empty;

    private GameObject prefab_ = null;
    private Animation anim_ = null;

    void OnEnable()
    {
        if (null == prefab_)
        {
            GameObject go = AssetBundleLoader.Load<GameObject>("monster/" + prefabPath_ + ".prefab");
            if (null != go)
            {
                prefab_ = Instantiate(go) as GameObject;
                prefab_.transform.parent = transform;
                prefab_.transform.localPosition = Vector3.zero;
                prefab_.transform.localScale = Vector3.one;
                prefab_.transform.localRotation = Quaternion.identity;

                anim_ = prefab_.GetComponent<Animation>();
            }
        }

        Wait();
    }

    public void Move()
    {
        if (anim_ == null)
        {
            return;
        }

        anim_.Play("walk");
    }

    public void Wait()
    {
        if (anim_ == null)
        {
            return;
        }

        anim_.Play("wait");
    }
}
