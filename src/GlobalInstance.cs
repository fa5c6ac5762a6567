/*
 * Lazily created singletons for Unity components: reading Instance when the cached reference is
 * null builds a new GameObject named after T, adds a T component and caches it in a static field,
 * one per closed generic type. The first class marks that object DontDestroyOnLoad so it survives
 * scene loads. The second leaves it in the scene. Both clear the cache in OnDestroy, so the next
 * Instance read creates a fresh object.
 */
using UnityEngine;

/// <summary>
/// 没内存泄漏， 永久存在的单例。
/// </summary>
public abstract class GlobalReferencingMonoBehaviour<T> : MonoBehaviour
        where T : Component
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null, so
            // this also recreates after destruction.
            if (null == _instance)
            {
                CreateGameObject();
            }
            return _instance;
        }
    }

    // create global object
    private static void CreateGameObject()
    {
        string typeStr = typeof(T).ToString();
        GameObject tempWrapper = new GameObject(typeStr);

        _instance = tempWrapper.AddComponent<T>();

        if (null != _instance)
        {
            DontDestroyOnLoad(tempWrapper);
        }
    }

    /// <summary>
    /// 检查单例是否已被创建
    /// </summary>
    public static bool IsCreated()
    {
        return (_instance != null);
    }

    void OnDestroy()
    {
        _instance = null;
    }
}



/// <summary>
/// 没内存泄漏， 可删除的单例
/// </summary>
public abstract class GlobalReferencingMonoBehaviour_Destroyable<T> : MonoBehaviour
        where T : Component
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            if (null == _instance)
            {
                CreateGameObject();
            }
            return _instance;
        }
    }

    // create global object
    private static void CreateGameObject()
    {
        string typeStr = typeof(T).ToString();
        GameObject tempWrapper = new GameObject(typeStr);

        // Without DontDestroyOnLoad this object is unloaded with its scene, and OnDestroy then
        // resets the cache.
        _instance = tempWrapper.AddComponent<T>();
    }

    /// <summary>
    /// 检查单例是否已被创建
    /// </summary>
    public static bool IsCreated()
    {
        return (_instance != null);
    }

    void OnDestroy()
    {
        _instance = null;
    }
}
