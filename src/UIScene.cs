using System;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 로비의 메인씬 : 콘솔ui , 캐릭터정보, 메인메뉴등 각 씬 객체이다.
/// </summary>
public abstract class UIScene : MonoBehaviour {

    /// <summary>
    /// 이 씬의 타입
    /// </summary>
    public LobbyScene scene;

    /// <summary>
    /// Guards Start so the opening Change and OnStart run only once for this object.
    /// </summary>
    private bool initStart = false;

    /// <summary>
    /// 시작시 보여질 씬의 인덱스
    /// </summary>
    /// <remarks>
    /// 체인지함수: subScenes을 관리하는 info_root에 의해서 변경되어짐</remarks>
    protected int startSceneIndex = 0;

    /// <summary>
    /// 에디터상에서 기본적으로 활성화된 인덱스
    /// </summary>
    public bool initActiveInEditor = false;

    public List<UISubScene> subScenes = new List<UISubScene>();

    /// <summary>
    /// 초기화 씬 없음 = -1
    /// </summary>
    private int sceneIndex = -1;

    public int SceneIndex {
        get { return sceneIndex; }
    }

    /// <summary>
    /// 개체 초기화
    /// </summary>
    private void Awake() {
        OnAwake();

        // Each sub-scene is hidden, given its position in subScenes as its index, and then
        // initialised. Null entries are skipped but still use up an index, so indices always match
        // list positions.
        for (int i = 0; i < subScenes.Count; i++) {
            UISubScene sub = subScenes[i];

            if (sub != null) {
                sub.gameObject.SetActive(false);

                // sceneIndex and Init are non-public in UISubScene and are reached by name through
                // reflection. Renaming either makes GetField or GetMethod return null, and this
                // throws at runtime.
                Type subType = typeof(UISubScene);
                FieldInfo info = subType.GetField("sceneIndex", BindingFlags.NonPublic | BindingFlags.Instance);
                info.SetValue(sub, i);

                MethodInfo method = subType.GetMethod("Init", BindingFlags.NonPublic | BindingFlags.Instance);
                method.Invoke(sub, null); 
            }
        }   

        //LobbyScene는 항상 존재한다. LobbySceneBase.Instance() 
        if (null != LobbySceneBase.instance) {
            LobbySceneBase.instance.AddUI(scene, this.gameObject);
        }

        //default는 비활성화
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 로비씬이 활성화 된후, 씬이 호출된다.
    /// </summary>
    private void Start() {

        // The starting sub-scene is opened before OnStart, so derived code sees sceneIndex already
        // set.
        if (!initStart) {
            Change(startSceneIndex);
            
            OnStart();            
            initStart = true;
        }
    }

    private void OnEnable() {

    }

    private void OnDisable() {

    }

    public void Close() {
        OnClose();
    }

    /// <summary>
    /// 이게 UIScene부터 LobbySceneBase의 모든 것을 파괴하는 함수인데,
    /// 로비에서 처럼 다른 UIScene, Component에서도 참조를 하고 있으면,
    /// 자기 혼자서만 파괴되므로, 파괴하기 전에 꼭 다른 곳에서 참조중인 것은 전부 제거 해주자.
    /// </summary>
    public void Destroy() {        
        // Nothing happens, not even destroying the sub-scenes, when there is no LobbySceneBase
        // instance.
        if (null != LobbySceneBase.instance) {            

            for (int i = 0; i < subScenes.Count; i++) {             
                if (null != subScenes[i]) {
                    subScenes[i].Destroy();
                }
            }

            DestroyImmediate(this.gameObject);
            LobbySceneBase.instance.DetroyUI(scene);

            // 레이드 화면 나갈 때 출금하기 버튼 가림 판넬 가려졌다가 돌아오는 문제 해결
            UIPopupManager.OnShow(false);
        }
    }

    /// <summary>
    /// 지정된 인덱스로 바꾼다.
    /// </summary>
    /// <param name="idx"></param>
    public void Change(int idx) {
        // Open and Close are private in UISubScene and are reached by name, as in Awake.
        Type subType = typeof(UISubScene);
        MethodInfo open = subType.GetMethod("Open", BindingFlags.NonPublic | BindingFlags.Instance);
        MethodInfo close = subType.GetMethod("Close", BindingFlags.NonPublic | BindingFlags.Instance);
        UISubScene none_acitveSubScene = null;

        // An idx at or beyond the list size changes nothing, but the two TopUI events below still
        // fire with the current sceneIndex.
        if (subScenes.Count > idx) {

            //자기 자신은 스킵 (연속으로 눌려질때)
            if (sceneIndex == idx) { 

                //코스튬 메인(MyCostM) 씬만 특예로 다른 씬에서 scroll의 이펙을 내기 위해 비활성화 되어 있는 것을
                //활성화 시키길 원함.
                if (subScenes[this.sceneIndex] != null && !subScenes[this.sceneIndex].gameObject.activeInHierarchy) {
                    // Reselecting the current index only reopens it when it is inactive. Otherwise
                    // the call returns before the TopUI events.
                    open.Invoke( subScenes[this.sceneIndex], null);
                }
                
                return;
            }


            //닫기 
            if (sceneIndex != -1) {
                none_acitveSubScene = subScenes[sceneIndex];
            }

            if (none_acitveSubScene != null) {
                // A sub-scene whose OnClose returns false vetoes the switch. sceneIndex stays
                // unchanged and no events are sent.
                bool res = (bool)close.Invoke(none_acitveSubScene, null);
                //close에서 닫히지 않으면 아무것도 안한다.
                if (res == false)
                return;
            }

            //////////////////////////////////////////////////////////////////////////////////
            //체인지
            sceneIndex = idx;

            //열기
            none_acitveSubScene = subScenes[idx];

            if (none_acitveSubScene != null) {
                open.Invoke(none_acitveSubScene, null);
            }
        }

        // SubScene 이 바뀌면 TopUI에 도움 말 버튼을 Active 시키기위해.
        // Scene 번호가 0이면 항상 켜준다.

        CustomEventObj evnt = new CustomEventObj(CustomEventObj.TOPUI_HELP);
        // The help button is shown only for sub-scene 0. For example, a switch to index 2 sends
        // show = false.
        evnt.arguments.Add("show", sceneIndex == 0 );
        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(evnt);

        // subScene이 변경되면  해당 Scene에서 재정의 될 때만 탑UI, 하단 기지 버튼 영역이 바뀜
        GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.TOPUI_CHANGE_BASEGROUP));
    }

    //////////////////////////////////////////////
    // 자식 호출용
    //////////////////////////////////////////////
    protected abstract void OnStart();
    protected abstract void OnAwake();
    protected abstract void OnClose();
}
