/*
 * Base for scene animation parts: subclasses load content; destroying clears children.
 */
using UnityEngine;

public abstract class SceneAniObject : MonoBehaviour
{
    public abstract void Load();

    public virtual void DestroyObject()
    {
        CommonUtil.DestroyAllChildren(gameObject);
    }
}
