/*
 * Plays an intro clip on the attached Animation, shows a companion object and, for the intro only,
 * starts BGM when m_startBGM is set. While enabled, Update polls every frame, and once nothing is
 * playing (or SkipAni is called) AnimationEnd stops BGM, hides the object, plays the follow-up
 * clip, runs the callback stored by SetDelegate, disables the component and optionally moves it to
 * m_nextLayer. Awake stores the latest instance in the static field.
 */
using UnityEngine;

[AddComponentMenu("Script/Animation/CharacterIntroPlayer")]
public class CharacterIntroPlayer : MonoBehaviour
{
    public Animation    m_animation;
    public GameObject   m_enableObject;

    private SceneAnimationPlayer.OnAnimationEnd m_endCallBack = null;

    public string m_introAniName = "scene";
    public string m_nextAniName = "idle";

    public string m_startBGM = string.Empty;
    public string m_nextLayer = string.Empty;

    // Singleton Pattern.
    public static CharacterIntroPlayer instance = null;
    public static bool IsCreate { get { return null != instance; } }
    
    /// <summary>
    /// 인트로 애니메이션 실행
    /// PartyUI 에서 호출됨
    /// </summary>
    public void PlayIntroAni()
    {
        Play(m_introAniName);
        m_enableObject.SetActive(true);
    }

    /// <summary>
    /// 애니메이션 종료 후 실행할 CallBack 처리, PartyUI 에서 애니메이션 종료 후 호출할 이유.
    /// </summary>
    /// <param name="call_func"></param>
    public void SetDelegate(SceneAnimationPlayer.OnAnimationEnd call_func)
    {
        m_endCallBack = call_func;
    }


    /// <summary>
    /// 씬 연출을 스킵한다.
    /// </summary>
    public void SkipAni()
    {
        AnimationEnd();
    }

    /// <summary>
    /// Reports the component's enabled flag, which AnimationEnd clears.
    /// </summary>
    public bool IsPlay()
    {
        return enabled;
    }

    private void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (m_animation != null)
        {
            // Once no clip is playing, control falls through to AnimationEnd, including on a frame
            // where nothing was started.
            if (m_animation.isPlaying == true)
                return;
            AnimationEnd();
        }
    }

    void Play(string aniName)
    {
        NGUITools.SetLayer(gameObject, LayerMask.NameToLayer("SceneAniLayer"));
        // The clip plays only if it exists, while the layer switch always happens.
        if (CommonUtil.HasClip(ref m_animation, aniName))
            m_animation.Play(aniName);
        if (aniName == m_introAniName && string.IsNullOrEmpty(m_startBGM) == false)
            AudioManager.PlayBGM(m_startBGM);
    }

    void AnimationEnd()
    {
        AudioManager.StopBGM();
        m_enableObject.SetActive(false);
        Play(m_nextAniName);

        if (m_endCallBack != null)
            m_endCallBack();

        // Disabling stops Update from calling AnimationEnd again and makes IsPlay return false.
        enabled = false;

        if (string.IsNullOrEmpty(m_nextLayer) == false)
            NGUITools.SetLayer(gameObject, LayerMask.NameToLayer(m_nextLayer));
    }

    void OnPlaySound(string audioName)
    {
        AudioManager.PlaySFX(audioName);
    }
}
