/*
 * Base for singleton popups: the first read of instance loads a prefab named after T, instantiates
 * it and keeps its T component. OnShow activates the popup, turns off input collision on every
 * other active UICamera that had it on, and pushes the popup's own camera onto a static list.
 * HidePopup reverses both steps, and OnClose hides and destroys the object, clears the singleton
 * and sends the stored listener message. Because the statics live in a generic class, each popup
 * type T keeps its own instance and its own camera list.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class AbstractPopupUI<T> : MonoBehaviour, IControlScenePopup where T : Component
{
    public UICamera rootCamera_;
    protected GameObject eventListener_;
    private List<UICamera> cameraList_ = new List<UICamera>();
    protected string methodName_ = string.Empty;

    /// <summary>
    /// Set by the instance getter and cleared in OnClose and OnDestroy, so the next read after a
    /// close loads a fresh prefab.
    /// </summary>
    private static T instance_ = null;
    private static List<UICamera> rootCameraList = new List<UICamera>();

    /// <summary>
    /// Takes the most recently added root camera, turns its collision back on and drops it from the
    /// list; does nothing when the list is empty.
    /// </summary>
    private static void RestoreRootCamera()
    {
        if (rootCameraList.Count > 0)
        {
            int index = rootCameraList.Count - 1;
            rootCameraList[index].EnableCollision(true);
            rootCameraList.RemoveAt(index);
        }
    }

    private static void AddRootCamera(UICamera root)
    {
        if (null == root)
        {
            return;
        }

        // A camera that is already in the list is not added a second time.
        if (null != rootCameraList.Find(cam => cam == root))
        {
            return;
        }

        rootCameraList.Add(root);
    }

    private static void RemoveRootCamera(UICamera root)
    {
        if (null == root)
        {
            return;
        }

        rootCameraList.RemoveAll(cam => cam == root);
    }

    /// <summary>
    /// 現在画面に表示しているかどうか
    /// </summary>
    public static bool IsShow()
    {
        if (null == instance_)
        {
            return false;
        }

        if (null == instance_.gameObject)
        {
            return false;
        }

        // Reports only the popup's own active flag, not whether its parents are active.
        return instance_.gameObject.activeSelf;
    }

    /// <summary>
    /// 現在インスタンスを作成しているかどうか
    /// </summary>
    public static bool IsCreated()
    {
        return null == instance_ ? false : true;
    }

    public static T instance
    {
        get
        {
            if (null == instance_)
            {
                // For example, T = OrdealChangePopup loads ui/OrdealChangePopup.prefab; if the
                // prefab has no T component, instance_ stays null and the next read loads the
                // prefab again.
                string name = string.Format("ui/{0}.prefab", typeof(T).ToString());
                GameObject res = AssetBundleLoader.Load<GameObject>(name);
                GameObject resObj = Instantiate(res, Vector3.zero, Quaternion.identity) as GameObject;

                instance_ = resObj.GetComponent<T>();
            }

            return instance_;
        }
    }

    protected virtual void Awake()
    {
        if (null == rootCamera_)
        {
            // Looks for a UICamera on this object or its children when none is assigned in the
            // inspector; without one, EnableCollision and AddRootCamera do nothing.
            rootCamera_ = base.GetComponentInChildren<UICamera>();
            if (null == rootCamera_)
            {
                rootCamera_ = base.GetComponent<UICamera>();
            }
        }

        // Subclasses put their setup in OnAwake so that it runs after the camera lookup above.
        OnAwake();
    }

    /// <summary>
    /// Awake関数
    /// </summary>
    protected virtual void OnAwake()
    {
    }

    protected virtual void OnDestroy()
    {
        RemoveRootCamera(rootCamera_);
        instance_ = null;
    }

    public virtual void OnShow(GameObject eventListener = null, string methodName = "")
    {
        //アクティベートを最初に行う。
        gameObject.SetActive(true);
        // Overwrites any earlier listener; SetVisible and ShowPopup pass the stored values back in
        // to keep them.
        SetEventListener(eventListener, methodName);
        EnableCollision(false);
        AddRootCamera(rootCamera_);
        // The popup's camera takes the MainCamera tag while shown, and hiding does not change the
        // tag back.
        rootCamera_.tag = "MainCamera";
    }

    public void SetVisible(bool isVisible)
    {
        if (!isVisible)
        {
            HidePopup();
        }
        else
        {
            OnShow(eventListener_, methodName_);
        }
    }

    public void ShowPopup()
    {
        OnShow(eventListener_, methodName_);
    }

    public void DestroyPopup()
    {
        // The listener is cleared before OnClose, so DispatchEvent sends nothing when the popup is
        // closed this way.
        eventListener_ = null;
        methodName_ = string.Empty;
        OnClose();
    }

    /// <summary>
    /// OK, Cancelのイベントリスナーを設定する
    /// </summary>
    private void SetEventListener(GameObject eventListener, string methodName)
    {
        eventListener_ = eventListener;
        methodName_ = methodName;
    }

    /// <summary>
    /// 閉じるボタンが押されたときに呼び出される
    /// </summary>
    [NGUIEventHandler]
    protected virtual void OnClose()
    {
        HidePopup();
        // Unity's Destroy takes effect at the end of the frame, so the lines below still run on
        // this component.
        Destroy(gameObject);

        instance_ = null;

        DispatchEvent();
    }

    protected void HidePopup()
    {
        EnableCollision(true);
        RestoreRootCamera();
        gameObject.SetActive(false);
    }

    protected void DispatchEvent()
    {
        if (null != eventListener_ && !string.IsNullOrEmpty(methodName_))
        {
            // DontRequireReceiver means a method missing on the listener is ignored instead of
            // raising an error.
            eventListener_.SendMessage(methodName_, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void EnableCollision(bool enable)
    {
        if (null == rootCamera_)
        {
            return;
        }

        if (!enable)
        {
            // The list is not cleared here: a second show while shown finds the first show's
            // cameras already off, and they must still be turned back on at hide.
            // FindObjectsOfType returns only active objects, so inactive cameras are left
            // untouched.
            UICamera[] cams = FindObjectsOfType(typeof(UICamera)) as UICamera[];
            foreach (UICamera cam in cams)
            {
                if (null == cam)
                {
                    continue;
                }

                if (cam == rootCamera_)
                {
                    continue;
                }

                if (!cam.IsCollisionEnabled())
                {
                    continue;
                }

                cam.EnableCollision(false);

                cameraList_.Add(cam);
            }
        }
        else
        {
            foreach (UICamera cam in cameraList_)
            {
                if (null == cam)
                {
                    continue;
                }

                cam.EnableCollision(true);
            }

            // Cleared after the cameras are re-enabled, so the next show collects a fresh set.
            cameraList_.Clear();
        }
    }
}
