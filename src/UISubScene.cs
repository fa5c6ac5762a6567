using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIScene  하위 스테이지
/// </summary>
public abstract class UISubScene : MonoBehaviour {

    /// <summary>
    /// 부모
    /// </summary>
    public UIScene scene;

    /// <summary>
    /// 내 씬 번호 ( 부모 UIScene에서 설정됨. )
    /// </summary>
    protected int sceneIndex;

    /// <summary>
    /// 객체 초기화
    /// </summary>
    protected virtual void Init() {
        // Falls back to the direct parent's UIScene only when no scene was assigned.
        if (scene == null && transform.parent != null) {
            scene = transform.parent.GetComponent<UIScene>();
        }
    }

    /// <summary>
    /// 해당하는 씬 개체들을 완전히 없앤다.
    /// </summary>
    public virtual void Destroy() {
    }

    /// <summary>
    /// 씬이 보여질때
    /// </summary>
    protected abstract void OnOpen();
    /// <summary>
    /// Returning false keeps this sub-scene open and makes the parent abandon the switch.
    /// </summary>
    protected abstract bool OnClose();
    protected abstract void OnAwake();
    protected abstract void OnStart();

    //////////////////////////////////////////////
    // 자기 스테이지 이름
    //////////////////////////////////////////////
    public string sceneName = string.Empty;

    //////////////////////////////////////////////
    // 개체초기화
    //////////////////////////////////////////////
    private void Awake() {
        //이름 초기화
        if (sceneName == string.Empty) {
            // An empty sceneName defaults to the GameObject's name.
            sceneName = gameObject.name;
        }

        OnAwake();
    }


    //////////////////////////////////////////////
    // 자신과 자식 호출
    //////////////////////////////////////////////
    private void Open() {
        // The object is activated before OnOpen, so OnOpen runs on an active object.
        gameObject.SetActive(true);
        OnOpen();
    }

    //////////////////////////////////////////////
    // 자신과 자식 호출
    //////////////////////////////////////////////
    private bool Close() {
        // The object is deactivated only when OnClose agrees.
        bool res = OnClose();
        if (res) { 
            gameObject.SetActive(false);
        }

        return res;
    }

    //////////////////////////////////////////////
    // Scene 변경 요청
    //////////////////////////////////////////////
    protected void Change() {
        // Asks the parent to switch to this sub-scene's own index. This does nothing without a
        // parent.
        if (scene != null) {
            scene.Change(sceneIndex);
        }
    }
}
