/*
 * Popup that plays a scene animation prefab with fades and background music handling, then reports
 * back. The static Play forwards to the shared instance's PlayAnimation. PlayAnimation reports
 * START, saves and optionally stops the current music, spawns the prefab at a regen point or at
 * its own position, sets up its SceneAnimationPlayer, and starts a fade-in. When the player ends
 * or skip is pressed, OnAnimationEnd starts a fade-out that Update advances each frame. FadeToOut
 * then closes the popup, and OnClose reports END, restores the saved music if it was changed, and
 * hides the animation camera.
 */
using System;
using UnityEngine;

public class SceneAnimationViewer : AbstractPopupUI<SceneAnimationViewer>
{
    //Delegate

    public enum SCENE_ANI_STATUS { NONE, START, END }
    /// <summary>
    /// Called with START when playback begins and with END when the popup closes.
    /// </summary>
    public delegate void OnViewerEnd(SCENE_ANI_STATUS status);

    /// <summary>
    /// 에니메이션 연출 시작
    /// </summary>
    /// <param name="prefabName"> object가 들어있는 프리팹 이름(확장자 제작 필요) </param>
    /// <param name="call_back"></param>
    /// <param name="isBgmOff"></param>
    /// <param name="character">regenPoint 파라메터 값이 0보다 클 경우에는 이 값은 무시 된다. 현재는 보스 캐릭터.</param>
    /// <param name="regenPoint"> SceneAnimationPlayer의 Prefab의 Transfrom을 월드상의 regenPoint 위치로 변경후 Instantiate한다.</param>
    public static void Play(string prefabName, OnViewerEnd call_back, bool isBgmOff = false, int character = 0, int regenPoint = 0, float scale = 1.0f, bool isSkipBtn = true)
    {
        instance.PlayAnimation(prefabName, call_back, isBgmOff, character, regenPoint, scale, isSkipBtn);
    }

    /// <summary>
    /// 정지되기 전까지의 총 연출 시간
    /// </summary>
    public static float GetNowAnimationTotalSec()
    {
        return instance.GetNowAniTotalSec();
    }

    private enum FADE_STATUS { NONE, IN, OUT }

    public UISprite m_fadeSprite;
    public GameObject m_ObjSkipBtn;

    /// <summary>
    /// PlayAnimation always sets this, so the fade paths are the ones used; when it is false, the
    /// end closes the popup at once.
    /// </summary>
    private bool m_isFadeEffect = false;
    private FADE_STATUS m_fadeStatus = FADE_STATUS.NONE;
    /// <summary>
    /// Music that was playing before the animation; it is restored on close if the viewer or an
    /// event changed the music.
    /// </summary>
    private AudioClip m_prevAudioClip = null;
    private OnViewerEnd m_viewerEndCallBack = null;
    private SceneAnimationPlayer m_aniPlayer = null;
    private bool m_isBgmOff;

    /// <summary>
    /// Lerp rates per second, not durations; GetNowAniTotalSec still adds them as seconds.
    /// </summary>
    private readonly float m_fadeInSpeed = 1.0f;
    private readonly float m_fadeOutSpeed = 1.5f;
    private readonly string assetPath = "sceneani/";

    void Update()
    {
        if (m_isFadeEffect)
        {
            if (m_fadeStatus != FADE_STATUS.NONE)
            {
                if (m_fadeStatus == FADE_STATUS.IN)
                {
                    FadeToIn();
                }
                else if (m_fadeStatus == FADE_STATUS.OUT)
                {
                    FadeToOut();
                }
            }
        }
    }

    private void PlayAnimation(string prefabName, OnViewerEnd call_back, bool isBgmOff, int character, int regenPoint, float scale, bool isSkipBtn)
    {
        m_isBgmOff = isBgmOff;
        m_isFadeEffect = true;
        // A null callback is logged, but playback continues; OnClose logs again at the end.
        if (call_back != null)
        {
            m_viewerEndCallBack = call_back;
            m_viewerEndCallBack(SCENE_ANI_STATUS.START);
        }
        else
        {
            Debug.LogError("call_back has null.");
        }


        // Saved before StopBGM so the track can be restored in OnClose.
        m_prevAudioClip = AudioManager.GetNowPlayBGM();

        if (m_isBgmOff)
        {
            AudioManager.StopBGM();
        }


        if (m_ObjSkipBtn != null)
        {
            m_ObjSkipBtn.SetActive(isSkipBtn);
        }
        // 리소스 가져옴
        GameObject prefabObj = AssetBundleLoader.Load<GameObject>(string.Format("{0}{1}.prefab", assetPath, prefabName));

        if (prefabObj != null)
        {
            GameObject aniObj = Instantiate(prefabObj) as GameObject;

            if (aniObj != null)
            {
                // A positive regen point from LevelRoundData places the animation at that point's
                // world position and rotation; zero or below uses the prefab's own local position,
                // rotation and scale under this popup.
                if (regenPoint > 0)
                {
                    // 몬스터가 데려올 장소
                    GameObject regenPointObj = LevelRoundData.instance.GetRegenPoint(regenPoint);

                    aniObj.transform.parent = this.transform;
                    aniObj.transform.position = regenPointObj.transform.position;
                    aniObj.transform.localScale = Vector3.one;
                    aniObj.transform.localRotation = regenPointObj.transform.localRotation;
                    aniObj.transform.localEulerAngles = regenPointObj.transform.eulerAngles;

                }
                else
                {
                    Vector3 preObj = prefabObj.transform.localPosition;
                    aniObj.transform.parent = this.transform;
                    aniObj.transform.localPosition = preObj;
                    aniObj.transform.localScale = prefabObj.transform.localScale;
                    aniObj.transform.localRotation = prefabObj.transform.localRotation;
                }

                m_aniPlayer = aniObj.GetComponent<SceneAnimationPlayer>();
                if (m_aniPlayer != null)
                {
                    // Characters load here, so the player's Start skips loading them again.
                    m_aniPlayer.SetCharacters(character, scale);
                    m_aniPlayer.SetDelegate(OnAnimationEnd);
                }
                else
                {
                    Debug.LogError("m_aniPlayer has null.");
                }
            }
            else
            {
                Debug.LogError("obj has null.");
            }
        }
        else
        {
            Debug.LogError("prefab has null.");
        }

        // Each call starts the fade-in from the sprite's current color.
        if (m_isFadeEffect)
            m_fadeStatus = FADE_STATUS.IN;
    }

    protected override void OnClose()
    {
        if (m_viewerEndCallBack != null)
        {
            m_viewerEndCallBack(SCENE_ANI_STATUS.END);
        }
        else
        {
            Debug.LogError("call_back has null.");
        }

        if (m_prevAudioClip != null)
        {
            // Restores the track only when this viewer stopped the music or an animation event
            // changed it.
            if (m_isBgmOff || (m_aniPlayer != null && m_aniPlayer.GetIsBgmOff()))
            {
                Debug.Log("Prev PlayBGM =" + m_prevAudioClip.name);
                AudioManager.PlayBGM(m_prevAudioClip);
            }
        }

        if (null != m_aniPlayer && null != m_aniPlayer.AniCameraTM)
        {
            m_aniPlayer.AniCameraTM.gameObject.SetActive(false);
        }
        base.OnClose();
    }

    /// <summary>
    /// 나오기
    /// </summary>
    void FadeToIn()
    {
        // Lerps by 1 × deltaTime each frame: at 60 fps, alpha drops by about 1.7% of its current
        // value per frame, then snaps to clear at 0.05 or below.
        m_fadeSprite.color = Color.Lerp(m_fadeSprite.color, Color.clear, m_fadeInSpeed * Time.deltaTime);
        if (m_fadeSprite.color.a <= 0.05f)
        {
            m_fadeSprite.color = Color.clear;
            m_fadeStatus = FADE_STATUS.NONE;
        }
    }

    void FadeToOut()
    {
        // Moves toward black the same way at rate 1.5; at an alpha of 0.95 or more it ends the
        // fade and closes the popup.
        m_fadeSprite.color = Color.Lerp(m_fadeSprite.color, Color.black, m_fadeOutSpeed * Time.deltaTime);
        if (m_fadeSprite.color.a >= 0.95f)
        {
            m_fadeSprite.color = Color.white;
            m_fadeStatus = FADE_STATUS.NONE;
            OnClose();
        }
    }

    private float GetNowAniTotalSec()
    {
        float total_sec = 0f;

        if (m_isFadeEffect)
        {
            // Adds 1 + 1.5 = 2.5 for the two fades to the clip length.
            total_sec += (m_fadeInSpeed + m_fadeOutSpeed);
        }

        if (m_aniPlayer != null)
        {
            total_sec += m_aniPlayer.GetTotalPlaySec();
        }

        return total_sec;
    }

    public void OnAnimationEnd()
    {
        if (m_isFadeEffect)
        {
            if (null != m_aniPlayer && null != m_aniPlayer.AniCameraTM)
            {
                // Re-enables the animation camera that AnimationEnd just hid, so the scene stays
                // visible under the fade-out.
                m_aniPlayer.AniCameraTM.gameObject.SetActive(true);
            }
            m_fadeStatus = FADE_STATUS.OUT;
        }
        else
        {
            OnClose();
        }
    }
    #region Button Event

    /// <summary>
    /// 연출 건너 뛰기 버튼 이벤트.
    /// </summary>
    void OnSkip()
    {
        // Skip first hides the stage cut scene UI, then stops the player so its Update does not
        // call back, and then runs the end itself.
        if( StageAnimationUI.instance != null )
        {

            StageAnimationUI.Hide();
        }

        if (m_aniPlayer != null) m_aniPlayer.OnStop();
        OnAnimationEnd();
    }

    void OnStop()
    {
        m_aniPlayer.OnStop();
    }

    public void OnPlay()
    {
        if (m_aniPlayer)
        {
            m_aniPlayer.OnPlay();
        }
    }

    #endregion Button Event
}
