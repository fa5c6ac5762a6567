/*
 * Spawns a character model from an asset bundle under this object, plays its animations, and adds
 * a dust particle effect and per-animation sound effects. SetData, or Load directly, loads the
 * prefab chosen by CharacterIdx. It parents and scales the model, fetches its Animation, attaches
 * a copy of DustEffect, and fills a sound table from a matching "ai/" prefab. Play runs
 * PlayWithOptions as a coroutine, which waits for a non-looping clip to finish and then calls a
 * callback that by default returns to DefaultAni. Update keeps one CheckDustEffect coroutine
 * running at a time through m_isViewDust, so while the last clip is walk or dash the dust and its
 * sound repeat every half second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneAniCharacter : SceneAniObject
{
    //Delegate
    public delegate void OnAnimationEnd(SceneAniCharacter obj);

    /// <summary>
    /// Only values above zero load anything; both Load overloads log an error and skip the load for
    /// zero or below.
    /// </summary>
    public int CharacterIdx = 0;
    public string DefaultAni = "idle";
    public GameObject DustEffect;

    //Component	
    private GameObject m_character = null;
    /// <summary>
    /// Copy of DustEffect parented to the loaded model; it stays null when no model was loaded or
    /// DustEffect is unset, and ShowDustEffect then does nothing.
    /// </summary>
    private GameObject m_dustEffect = null;
    private Animation m_animation = null;
    private AnimationLinker m_animLinker = null;
    /// <summary>
    /// Name of the clip most recently started through PlayAnimation; CheckDustEffect compares it
    /// with walk and dash.
    /// </summary>
    private string m_lastPlayAniName = string.Empty;
    /// <summary>
    /// Gate for Update: true means no CheckDustEffect coroutine is running, so a new one may start;
    /// the coroutine sets it back to true when it finishes.
    /// </summary>
    private bool m_isViewDust = true;

    /// <summary>
    /// Maps an animation name to the audio name played when that animation starts; LoadSoundEffecs
    /// fills it and keeps the first entry for any duplicate id.
    /// </summary>
    private Dictionary<string, string> m_soundList = new Dictionary<string, string>();
    /// <summary>
    /// Seconds between dust and sound repeats while walking or dashing.
    /// </summary>
    private readonly float dustEffectDelay = 0.5f;

    public Animation Animation { get { return m_animation; } }

    /// <summary>
    /// 캐릭터 데이터 셋팅
    /// </summary>
    /// <param name="character">Character index.</param>
    /// <param name="aniName">Ani name.</param>
	/// <param name="scale">캐릭터 스케일 값</param>
    public void SetData(int character, string aniName, float scale = 1.0f)
    {
        // A zero or negative index and a null or empty name keep the current values, so SetData(0,
        // "", 2f) reloads the current character at double scale.
        if (character > 0)
            CharacterIdx = character;
        if (!string.IsNullOrEmpty(aniName))
            DefaultAni = aniName;

        Load(scale);
    }

    public int GetCharacterIdx()
    {
        return CharacterIdx;
    }

    /// <summary>
    /// Loads at the prefab's own scale; unlike the private overload, it places the dust effect
    /// using DustEffect's world position as its local position.
    /// </summary>
    public override void Load()
    {
        if (CharacterIdx > 0)
        {
            string prefabFilePath = CharacterDataManager.GetCharacterPrefabFilePath(CharacterIdx);
            GameObject prefabObj = AssetBundleLoader.Load<GameObject>("monster/" + prefabFilePath + ".prefab");
            if (prefabObj != null)
            {
                // 복제 전 부모 스케일값 초기화
                Vector3 orgPrefabScale = Vector3.one;

                // 캐릭터 리소스를 로드하여 셋팅한다.
                m_character = Instantiate(prefabObj) as GameObject;

                // Scaling by Vector3.one leaves the value unchanged; the prefab scale is captured
                // before reparenting and written back afterwards, because assigning
                // transform.parent keeps the world scale and would otherwise alter the local one.
                orgPrefabScale = Vector3.Scale(m_character.transform.localScale, Vector3.one);

                m_character.transform.parent = base.transform;
                m_character.transform.LayerChildren(base.gameObject.layer);
                m_character.transform.localPosition = Vector3.zero;
                m_character.transform.localRotation = Quaternion.identity;
                m_character.transform.localScale = orgPrefabScale;

                m_animation = m_character.GetComponent<Animation>();
                m_animLinker = m_character.GetComponent<AnimationLinker>();

                PlayAnimation(DefaultAni);
            }

            // The effect needs a loaded model to be parented to.
            if (DustEffect != null && m_character != null)
            {
                m_dustEffect = Instantiate(DustEffect, Vector3.zero, Quaternion.identity) as GameObject;
                m_dustEffect.transform.parent = m_character.transform;
                m_dustEffect.transform.localPosition = DustEffect.transform.position;
                m_dustEffect.transform.localRotation = DustEffect.transform.rotation;
                m_dustEffect.transform.localScale = DustEffect.transform.localScale;
                m_dustEffect.transform.LayerChildren(base.gameObject.layer);
                m_dustEffect.SetActive(true);
            }

            // Sounds come from a prefab with the same path name as the model, under "ai/" instead
            // of "monster/".
            LoadSoundEffecs(prefabFilePath);
        }
        else
        {
            Debug.LogError("CharacterIdx has 0.");
        }
    }

    /// <summary>
    /// 캐릭터 로드
    /// </summary>
	/// <param name="scaleFactor">캐릭터 스케일 값</param>
    private void Load(float scaleFactor = 1.0f)
    {
        if (CharacterIdx > 0)
        {
            string prefabFilePath = CharacterDataManager.GetCharacterPrefabFilePath(CharacterIdx);
            GameObject prefabObj = AssetBundleLoader.Load<GameObject>("monster/" + prefabFilePath + ".prefab");
            if (prefabObj != null)
            {
                // 복제 전 부모 스케일값 초기화
                Vector3 orgPrefabScale = Vector3.one;

                // 캐릭터 리소스를 로드하여 셋팅한다.
                m_character = Instantiate(prefabObj) as GameObject;

                // Example: a prefab localScale of (2,2,2) with scaleFactor 1.5 gives (3,3,3); at
                // exactly 1 the prefab scale is kept as is.
                if (!scaleFactor.Equals(1.0f))
                    orgPrefabScale = Vector3.Scale(m_character.transform.localScale, Vector3.one) * scaleFactor;
                else
                    orgPrefabScale = Vector3.Scale(m_character.transform.localScale, Vector3.one);

                m_character.transform.parent = base.transform;
                m_character.transform.LayerChildren(base.gameObject.layer);
                m_character.transform.localPosition = Vector3.zero;
                m_character.transform.localRotation = Quaternion.identity;
                m_character.transform.localScale = orgPrefabScale;

                m_animation = m_character.GetComponent<Animation>();
                m_animLinker = m_character.GetComponent<AnimationLinker>();

                PlayAnimation(DefaultAni);
            }

            if (DustEffect != null && m_character != null)
            {
                m_dustEffect = Instantiate(DustEffect, Vector3.zero, Quaternion.identity) as GameObject;
                m_dustEffect.transform.parent = m_character.transform;
                // Dust sits half a unit above the model's origin, in the model's local space.
                m_dustEffect.transform.localPosition = new Vector3(0f, 0.5f, 0f);
                m_dustEffect.transform.localRotation = DustEffect.transform.rotation;
                m_dustEffect.transform.localScale = DustEffect.transform.localScale;
                m_dustEffect.transform.LayerChildren(base.gameObject.layer);
                m_dustEffect.SetActive(true);
            }

            LoadSoundEffecs(prefabFilePath);
        }
        else
        {
            Debug.LogError("CharacterIdx has 0.");
        }
    }

    /// <summary>
    /// 캐릭터 애니메이션 시작 
    /// </summary>
    public void Play(OnAnimationEnd endFunc = null)
    {
        // Without a callback, the character returns to DefaultAni after a non-looping clip ends.
        if (endFunc == null)
            endFunc = new OnAnimationEnd(OnAnimationEndFunc);

        StartCoroutine(PlayWithOptions(m_animation, DefaultAni, endFunc));
    }

    /// <summary>
    /// 캐릭터 애니메이션 시작
    /// </summary>
    public void Play(string aniname, OnAnimationEnd endFunc = null)
    {
        if (endFunc == null)
            endFunc = new OnAnimationEnd(OnAnimationEndFunc);

        StartCoroutine(PlayWithOptions(m_animation, aniname, endFunc));
    }

    void Update()
    {
        if (m_isViewDust)
        {
            m_isViewDust = false;
            StartCoroutine(CheckDustEffect());
        }
    }

    /// <summary>
    /// 이펙트 체크 
    /// </summary>
    /// <returns>The dust effect.</returns>
    private IEnumerator CheckDustEffect()
    {
        // Any other animation ends the coroutine at once, so Update starts a fresh check every
        // frame until walk or dash plays.
        if (m_lastPlayAniName.Equals("walk") || m_lastPlayAniName.Equals("dash"))
        {
            ShowDustEffect();

            // The sound repeats on every cycle here, in addition to the one PlayAnimation plays
            // when the clip starts.
            if (m_soundList.ContainsKey(m_lastPlayAniName))
                AudioManager.PlaySFX(m_soundList[m_lastPlayAniName]);

            yield return new WaitForSeconds(dustEffectDelay);

            m_isViewDust = true;
        }
        else
        {
            m_isViewDust = true;
        }
    }

    /// <summary>
    /// Returns false and logs when CommonUtil.HasClip reports no such clip; otherwise it records
    /// the name, plays the clip and its mapped sound, and returns Animation.Play's result.
    /// </summary>
    bool PlayAnimation(string aniname)
    {
        bool isPlay = false;
        if (CommonUtil.HasClip(ref m_animation, aniname, null))
        {
            m_lastPlayAniName = aniname;
            isPlay = m_animation.Play(aniname);

            if (m_soundList.ContainsKey(aniname))
                AudioManager.PlaySFX(m_soundList[aniname]);
        }
        else
        {
            Debug.LogError("m_animation has null.");
        }
        return isPlay;
    }

    /// <summary>
    /// 캐릭터 애니메이션 끝까지 플레이
    /// </summary>
    /// <returns>The with options.</returns>
    /// <param name="animation">Animation.</param>
    /// <param name="animName">Animator name.</param>
    /// <param name="onComplete">On complet.</param>
    private IEnumerator PlayWithOptions(Animation animation, string animName, OnAnimationEnd onComplete)
    {
        // A null Animation ends the coroutine without playing anything or calling back.
        if (animation != null)
        {
            bool isPlay = PlayAnimation(animName);
            if (isPlay)
            {
                AnimationClip clip = animation.GetClip(animName);
                if (clip != null)
                {
                    // A looping clip never stops on its own, so the callback runs only for clips
                    // with another wrap mode, once isPlaying turns false.
                    if (clip.wrapMode != WrapMode.Loop)
                    {
                        // Polls once per frame; any clip playing on the same Animation keeps this
                        // wait going, so a newer Play can delay the callback.
                        while (animation.isPlaying)
                            yield return null;

                        onComplete(this);
                    }
                }
                else
                {
                    Debug.LogError(animName + " get clip fail.");
                }
            }
            else
            {
                Debug.LogError(animName + " play fail.");
            }
        }
    }

    /// <summary>
    /// Shows the dust effect.
    /// </summary>
    private void ShowDustEffect()
    {
        if (m_dustEffect != null)
        {
            ParticleSystem ps = m_dustEffect.GetComponent<ParticleSystem>();
            // Skips Play while particles are still emitting, so calls every half second do not
            // restart the effect.
            if (ps != null && !ps.isPlaying)
                ps.Play();
        }
    }

    /// <summary>
    /// 사운드 파일 리소스 셋팅 
    /// </summary>
    /// <param name="resName">Res name.</param>
    private void LoadSoundEffecs(string resName)
    {
        // A missing prefab leaves the sound table unchanged.
        GameObject aiPrefab = AssetBundleLoader.Load<GameObject>("ai/" + resName + ".prefab");
        if (aiPrefab != null)
        {
            SoundController[] soundControllers = aiPrefab.GetComponentsInChildren<SoundController>(true);
            if (soundControllers.Length > 0)
            {
                // Only the first SoundController found, including those on inactive children,
                // supplies sounds.
                SoundController soundController = soundControllers[0];
                if (soundController != null)
                {
                    List<SoundData> soundList = soundController.SoundList;
                    for (int i = 0, max = soundList.Count; i < max; ++i)
                    {
                        if (!m_soundList.ContainsKey(soundList[i].id))
                            m_soundList.Add(soundList[i].id, soundList[i].audioName);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Default end callback: goes back to DefaultAni, which also replays that clip's mapped sound.
    /// </summary>
    public void OnAnimationEndFunc(SceneAniCharacter obj)
    {
        PlayAnimation(DefaultAni);
    }
}
