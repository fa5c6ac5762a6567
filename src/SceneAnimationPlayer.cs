/*
 * Drives one scripted scene animation. Events in its Animation clip make characters play clips,
 * spawn effects, shake the camera, change music, pause, or show UI. SetCharacters loads the
 * characters, optionally overriding the first one's index and scale, and activates a named child
 * camera; if it was never called, Start loads each character with its inspector settings. Update
 * calls AnimationEnd on the first frame the clip has stopped without OnStop; AnimationEnd hides
 * the camera and calls the delegate from SetDelegate. isStop, shared by Update, OnStop and OnPlay,
 * separates a natural end from a stop and decides whether OnPlay restarts the clip.
 */
using System;
using UnityEngine;

[AddComponentMenu("Script/Animation/SceneAnimationPlayer")]
public class SceneAnimationPlayer : MonoBehaviour
{
    public delegate void OnAnimationEnd();

    /// <summary>
    /// Event handlers index this array with the event's intParameter; slot 0 is the one
    /// SetCharacters can override and OnBossInfomationUI reads.
    /// </summary>
    public SceneAniCharacter[] m_characters;
    public SceneAniEffect[] m_effects;

    /// <summary>
    /// Name of the child transform holding the animation camera; an empty name skips camera setup.
    /// </summary>
    public string m_stringAniCamera = string.Empty;
    public Camera RootCamera;

    private Animation m_animation = null;	//애니메이션 컴포넌트
    private Transform m_aniCameraTM = null;
    /// <summary>
    /// Called from AnimationEnd; SceneAnimationViewer passes its own OnAnimationEnd here.
    /// </summary>
    private OnAnimationEnd m_endCallBack = null;

    /// <summary>
    /// Set by SetCharacters so that Start does not load the characters a second time.
    /// </summary>
    private bool hasLoadCharacter = false;
    private bool isStop = false;
    /// <summary>
    /// Turns true once an event plays or stops music, which tells the viewer to restore the earlier
    /// track when it closes.
    /// </summary>
    private bool m_isBgmOff = false;

    public Transform AniCameraTM
    {
        get
        {
            return m_aniCameraTM;
        }
    }

    /// <summary>
    /// 에니메이션이 끝나면 호출될 함수 설정.
    /// </summary>
    public void SetDelegate(OnAnimationEnd call_func)
    {
        m_endCallBack = call_func;
    }

    /// <summary>
    /// 에니메이션 총 재생 시간
    /// </summary>
    public float GetTotalPlaySec()
    {
        // Returns the full clip length, not the time left, and 0 once the clip has stopped or when
        // there is none.
        if (m_animation != null && m_animation.isPlaying && m_animation.clip != null)
        {
            return m_animation.clip.length;
        }
        return 0f;
    }

    public void SetCharacters(int character, float scale)
    {
        for (int i = 0; i < m_characters.Length; i++)
        {
            // Only slot 0 takes the passed index and scale, and only when the index is above zero;
            // other slots, or slot 0 with 0, load their inspector settings.
            if (character > 0 && i == 0)
            {
                m_characters[0].SetData(character, string.Empty, scale);
            }
            else
            {
                m_characters[i].Load();
            }
        }

        if (!string.IsNullOrEmpty(m_stringAniCamera))
        {
            m_aniCameraTM = this.transform.FindChildren(m_stringAniCamera);
            if (null != m_aniCameraTM)
            {
                m_aniCameraTM.gameObject.SetActive(true);
                Camera[] cameras = m_aniCameraTM.GetComponentsInChildren<Camera>();
                if(null != cameras && 0 < cameras.Length)
                {
                    // 기존에 Current Camera가 Disable 되었을 때
                    // Animation Camera가 꺼질 때 Current Camera를 활성화 해주지 않는
                    // 문제로 Current Camera를 찾아서 셋팅해 주도록 한다.
                    cameras[0].cullingMask |= (1 << LayerMask.NameToLayer("SceneAniLayer"));
                    // The first camera found, now also rendering SceneAniLayer, becomes
                    // RootCamera, which OnShakeCamera reads.
                    RootCamera = cameras[0];
                }
            }
            else
            {
                Debug.LogError("not find anicamera : " + m_stringAniCamera);
            }
        }

        // Set even when the camera lookup fails, since the characters are already loaded.
        hasLoadCharacter = true;
    }

    public bool GetIsBgmOff()
    {
        return m_isBgmOff;
    }

    void OnEnable()
    {
        // The Animation is fetched and isStop cleared on every enable, so a re-enabled player
        // watches its clip afresh.
        m_animation = GetComponent<Animation>();
        isStop = false;
        if (m_animation == null)
        {
            Debug.LogError("m_animation has null.");
        }
    }

    void Start()
    {
        if (!hasLoadCharacter)
        {
            for (int i = 0; i < m_characters.Length; i++)
            {
                m_characters[i].Load();
            }
        }
    }

    void Update()
    {
        if (m_animation != null)
        {
            // The first frame where the Animation isn't playing runs AnimationEnd once, unless
            // OnStop stopped it. OnPause keeps isPlaying true by using speed 0.
            if (m_animation.isPlaying)
                return;
            if (!isStop)
                AnimationEnd();
        }
    }

    /// <summary>
    /// Leaves value at its default and logs when the token is not a number in invariant culture,
    /// for example "abc".
    /// </summary>
    void SetShakeValue(ref float value, string token)
    {
        try
        {
            value = System.Convert.ToSingle(token, System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
            Debug.LogError("ShakeValue setting error, value : " + token);
        }
    }
    #region Animation Call Func.

    /// <summary>
    /// 에니메이션 종료
    /// </summary>
    void AnimationEnd()
    {
        if (null != m_aniCameraTM)
        {
            m_aniCameraTM.gameObject.SetActive(false);
        }

        // Marks the end so that Update does not call back again on the next frame and OnPlay knows
        // to restart the clip.
        isStop = true;

        if (m_endCallBack != null)
        {
            m_endCallBack();
        }
    }

    /// <summary>
    /// 캐릭터 애니메이션 실행
    /// </summary>
    /// <param name="evt"></param>
    void OnObjectAction(AnimationEvent evt)
    {
        // eventParam : aniname, index : target object index
        string aniname = evt.stringParameter;
        // Out-of-range indexes, including negative ones, are logged and ignored.
        int characterIndex = evt.intParameter;
        if (!string.IsNullOrEmpty(aniname))
        {
            if (m_characters.Length > characterIndex && characterIndex >= 0)
            {
                m_characters[characterIndex].Play(aniname);
            }
            else
            {
                Debug.LogError("index error.");
            }
        }
        else
        {
            Debug.LogError("aniname has null");
        }
    }

    /// <summary>
    /// 이펙트 실행
    /// </summary>
    /// <param name="evt"></param>
    void OnObjectEffect(AnimationEvent evt)
    {
        // eventParam : object to call, delay, index to effectshow, index : target object index
        int effectIndex = evt.intParameter;
        float delay = evt.floatParameter;
        // A null or non-GameObject reference makes the effect fall back to its own m_prefab.
        GameObject prefab = evt.objectReferenceParameter as GameObject;
        if (m_effects.Length > effectIndex && effectIndex >= 0)
        {
            m_effects[effectIndex].Play(prefab, delay);
        }
        else
        {
            Debug.LogError("index error.");
        }
    }

    /// <summary>
    /// 화면 흔들기
    /// </summary>
    /// <param name="shakeValue"></param>
    void OnShakeCamera(string shakeValue)
    {
        // The defaults 50, 1 and 1 apply whenever the string does not split into exactly three
        // tokens. Example: "30,0.5,2" sets 30, 0.5 and 2. "30,,2" gives two tokens once empty
        // entries are removed, so the defaults apply and an error is logged.
        float frequency = 50f;
        float amplify = 1f;
        float length = 1f;
        string[] removeOption = { "," };
        // RootCamera must already be set, in the inspector or by SetCharacters, when this event
        // fires.
        ShakeCamera shakeCamera = RootCamera.GetComponent<ShakeCamera>();
        if (shakeCamera != null)
        {
            string[] valueTokens = shakeValue.Split(removeOption, StringSplitOptions.RemoveEmptyEntries);
            if (valueTokens.Length == 3)
            {
                SetShakeValue(ref frequency, valueTokens[0]);
                SetShakeValue(ref amplify, valueTokens[1]);
                SetShakeValue(ref length, valueTokens[2]);
            }
            else
            {
                Debug.LogError("check shakeValue : " + shakeValue);
            }

            shakeCamera._freqency = frequency;
            shakeCamera._amplify = amplify;
            shakeCamera._length = length;
            shakeCamera.DoShake();
        }

    }

    void OnPlaySound(string audioName)
    {
        AudioManager.PlaySFX(audioName);
    }

    void OnPlayBGM(string bgmName)
    {
        AudioManager.PlayBGM(bgmName);
        // Set by both music events so the viewer restores its saved track on close.
        m_isBgmOff = true;
    }

    void OnStopBGM()
    {
        AudioManager.StopBGM();
        m_isBgmOff = true;
    }

    void OnPause()
    {
        if (m_animation.isPlaying)
        {
            // OnPlay undoes this by setting the speed back to 1.
            m_animation.SetSpeed(0.0f);
        }
        else
        {
            Debug.LogWarning("Aleady pause.");
        }
    }

    public void OnStop()
    {
        if (m_animation.isPlaying)
        {
            // isStop is set before Stop so that Update, seeing the clip stopped, does not fire
            // AnimationEnd.
            isStop = true;
            m_animation.Stop();
        }
        else
        {
            Debug.LogWarning("Aleady Stop.");
        }
    }

    public void OnShowCutScene(AnimationEvent evt)
    {
        int level = evt.intParameter;

        // The clip freezes only when StageAnimationUI accepts this level's cut scene list; OnPlay
        // resumes it.
        if (StageAnimationUI.SetSubCutScene(LevelManager.instance.GetLevelAnimationList(level)))
        {
            this.m_animation.SetSpeed(0.0f);
        }
    }
    /// <summary>
    /// 애니메이션을 재생 시킴
    /// </summary>
    public void OnPlay()
    {
        // The clip restarts from the beginning only after OnStop or its end. After a pause, restoring speed 1
        // resumes it in place.
        if (isStop)
        {
            m_animation.Play();
        }
        else
        {
            Debug.LogWarning("Aleady Play.");
        }
        m_animation.SetSpeed(1.0f);
        isStop = false;
    }
    /// <summary>
    /// 보스 정보창 표기
    /// </summary>
    public void OnBossInfomationUI()
    {
        // Shows boss info for the character in slot 0.
        StageAnimationUI.instance.OnBossInfo(m_characters[0].GetCharacterIdx());
    }
    // 보스 연출
    public void OnBossInfomationUI_Arg(AnimationEvent a_evt)
    {
        int a_nBossId = a_evt.intParameter;

        // Ids of zero or below are ignored.
        if (a_nBossId > 0) {
            StageAnimationUI.instance.OnBossInfo(a_nBossId);
        }
    }
    #endregion Animation Call Func.
}
