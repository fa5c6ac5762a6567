/*
 * Places a copy of a prefab under the HUD root that follows this object's transform on screen,
 * exposes the copy's first UITexture and UISprite, and destroys the copy when this component is
 * destroyed.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/game/ProfileImage")]
public class ProfileImage : MonoBehaviour
{
    public UITexture uiTexture
    {
        get
        {
            return _mTexture;
        }
    }

    public UISprite uiSprite
    {
        get
        {
            return _mSprite;
        }
    }

    private UITexture _mTexture;
    private UISprite _mSprite;
    private GameObject _uiObject;

    /// <summary>
    /// The properties return nothing until Init has run; without a HUD root the component destroys
    /// itself.
    /// </summary>
    public void Init(GameObject prefab)
    {
        if (HUDRoot.go == null)
        {
            Destroy(this);
            return;
        }

        _uiObject = NGUITools.AddChild(HUDRoot.go, prefab);
        _mTexture = _uiObject.GetComponentInChildren<UITexture>();
        _mSprite = _uiObject.GetComponentInChildren<UISprite>();

        var follow = _uiObject.AddComponent<UIFollowTarget>();
        follow.target = this.transform;
    }

    private void OnDestroy()
    {
        if (null != _uiObject)
        {
            Destroy(_uiObject);
        }
    }
}
