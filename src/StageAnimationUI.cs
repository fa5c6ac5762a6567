/*
 * Singleton overlay that plays a stage's scripted steps, stored as LevelAnimationData keyed by
 * step number; each step may show a character cut, dialogue text, a prefab and a skip button. Show
 * displays a step, and clicks or DelayRoutine call Next, which advances currentStep_ and reports
 * to eventListener_ by SendMessage. While a sub cut scene table is set, Next walks that table
 * instead and, when it ends, clears it and resumes SceneAnimationViewer. While the overlay is
 * shown, EnableCollision(false) turns off input on other UICameras and records them in
 * cameraList_, so that EnableCollision(true) re-enables exactly those cameras.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/game/StageAnimationUI")]
public class StageAnimationUI : MonoBehaviour
{
    public UICamera rootCamera;
    public GameObject textObject;
    public GameObject skipBtnObject;
    public GameObject prefabRoot;
    public GameObject characterCut;
    public InGameBossInfoUI bossInfoObj;
    public GameObject _grade;

    public BundleTexture characterTex;
    public UILabel textLabel;
    /// <summary>
    /// Indices into the active-flag arrays passed to HideDetail; Max is the array length.
    /// </summary>
    enum HideObject : int
    {
        Text,
        Skip,
        Prefab,
        BossInfo,
        CharacterCut,
        Max,
    }

    private List<UICamera> cameraList_ = new List<UICamera>();
    private Hashtable dataTable_ = new Hashtable();
    private Hashtable subDataTable_ = null;
    private int currentStep_ = 0;
    private int currentSubStep_ = 0;
    private GameObject eventListener_ = null;
    private GameObject prefabObject = null;
    /// <summary>
    /// When true, IsPlaying reports true even if the overlay is hidden or holds no cameras.
    /// </summary>
    private bool isNotCameraPalyingStep = false;
    private static StageAnimationUI instance_ = null;
    /// <summary>
    /// The first access loads and instantiates the prefab, so any static method that touches
    /// instance creates the overlay; IsVisible, IsPlaying and Hide check instance_ first to avoid
    /// that.
    /// </summary>
    public static StageAnimationUI instance
    {
        get
        {
            if (null == instance_)
            {
                GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/StageAnimationUI.prefab");
                GameObject go = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
                instance_ = go.GetComponent<StageAnimationUI>();
            }

            return instance_;
        }
    }

    public int currentStep
    {
        get
        {
            return currentStep_;
        }
    }

    void OnDestroy()
    {
        instance_ = null;
    }

    /// <summary>
    /// Hashtable.Add throws on a duplicate key, so the step numbers in the list must be distinct.
    /// </summary>
    public static void SetData(List<LevelAnimationData> list)
    {
        instance.dataTable_.Clear();

        for (int i = 0, cnt = list.Count; i < cnt; ++i)
        {
            instance.dataTable_.Add(list[i].step, list[i]);
        }
    }

    public static bool SetSubCutScene(List<LevelAnimationData> list)
    {
        if (list == null)
            return false;

        if (instance.subDataTable_ != null)
        {
            instance.subDataTable_.Clear();
        }
        else
        {
            instance.subDataTable_ = new Hashtable();
        }

        for (int i = 0, cnt = list.Count; i < cnt; ++i)
        {
            instance.subDataTable_.Add(list[i].step, list[i]);
        }

        // Sub cut scenes always start at step 1; if step 1 is missing, everything is cleaned up
        // and false is returned.
        instance.currentSubStep_ = 1;

        if (!instance.ShowSubCutScene())
        {
            instance.EndSubCutScene();
            return false;
        }

        return true;
    }

    /// <summary>
    /// Unlike Show, sub cut scene steps never load a prefab, and showing text also shows the skip
    /// button.
    /// </summary>
    public bool ShowSubCutScene()
    {
        LevelAnimationData data = (LevelAnimationData)instance.subDataTable_[instance.currentSubStep_];
        if (data == null)
        {
            Hide();
            return false;
        }

        instance.EnableCollision(true);

        bool[] actives = new bool[(int)HideObject.Max];
        instance.gameObject.SetActive(true);

        if (!string.IsNullOrEmpty(data.npc_image))
        {
            actives[(int)HideObject.CharacterCut] = true;
            instance.changeCharacterCut(data.npc_image);
        }

        if (!string.IsNullOrEmpty(data.text))
        {
            actives[(int)HideObject.Text] = true;
            instance.textLabel.text = CommonUtil.SetTutorialDescText(Localization.Localize(data.text));
            actives[(int)HideObject.Skip] = true;
        }
        else
        {
            // Hide deactivates the whole overlay before the parts are set; without text, the
            // overlay stays hidden.
            Hide();
            actives[(int)HideObject.Text] = false;
        }

        HideDetail(actives);

        if (data.delay > 0.0f)
        {
            // Started by name so that OnClick and OnSkip can cancel it with StopCoroutine by name.
            instance.StartCoroutine("DelayRoutine", data.delay);
        }

        return true;
    }

    public void OnBossInfo(int character)
    {
        instance.EnableCollision(false);
        instance.gameObject.SetActive(true);
        instance.prefabRoot.SetActive(false);

        // HideDetail deactivates the overlay and keeps the camera collision disabled just above, so
        // the overlay is activated again afterwards.
        HideDetail();
        instance.gameObject.SetActive(true);

        // Only the boss info part is filled in; prefabRoot was turned off above.
        bossInfoObj.SetData(character);
    }

    private void EndSubCutScene()
    {
        subDataTable_.Clear();
        // Setting the table to null switches Next back to walking the main step table.
        subDataTable_ = null;

        Hide();

        currentSubStep_ = 0;
        AbstractPopupUI<SceneAnimationViewer>.instance.OnPlay();
    }

    public void Next()
    {
        if (subDataTable_ == null)
        {
            currentStep_++;
            RemovePrefabObject();
            LevelAnimationData data = (LevelAnimationData)instance.dataTable_[currentStep_];
            // Passing the last step ends the sequence: the not-camera-playing flag is cleared, the
            // overlay is hidden and the listener gets OnAnimationEnd.
            if (data == null)
            {
                SetIsNotCameraPalyingStep(false);

                Hide();

                if (null != eventListener_)
                {
                    eventListener_.SendMessage("OnAnimationEnd", SendMessageOptions.DontRequireReceiver);
                }
            }
            else if (data.action.Contains(SamplingData.ANIMATION_ACTION_END))
            {
                if (null != eventListener_)
                {
                    eventListener_.SendMessage("OnAnimationStepEnd", data, SendMessageOptions.DontRequireReceiver);
                }

                Show(currentStep_, eventListener_);
            }
            else
            {
                // Other steps hide the overlay and give input back while the listener handles
                // OnAnimationStepEnd.
                EnableCollision(true);
                HideDetail();

                if (null != eventListener_)
                {
                    eventListener_.SendMessage("OnAnimationStepEnd", data, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        else
        {
            currentSubStep_++;
            RemovePrefabObject();
            LevelAnimationData data = (LevelAnimationData)instance.subDataTable_[currentSubStep_];
            if (data == null)
            {
                EndSubCutScene();
            }
            else
            {
                // In a sub cut scene only steps carrying the end marker are shown; other steps
                // leave the overlay as it is.
                if (data.action.Contains(SamplingData.ANIMATION_ACTION_END))
                {
                    if (!ShowSubCutScene())
                    {
                        EndSubCutScene();
                    }
                    return;
                }
            }
        }
    }

    public static bool IsVisible()
    {
        if (instance_ == null)
        {
            return false;
        }

        return instance.gameObject.activeSelf;
    }

    public static bool IsPlaying()
    {
        if (instance_ == null)
        {
            return false;
        }

        // The flag takes priority; otherwise the overlay must be visible and must have disabled at
        // least one other camera.
        if (instance.isNotCameraPalyingStep)
        {
            return true;
        }

        if (!instance.gameObject.activeSelf)
        {
            return false;
        }

        return (instance.cameraList_.Count == 0) ? false : true;
    }

    public static void SetIsNotCameraPalyingStep(bool isPlay)
    {
        instance.isNotCameraPalyingStep = isPlay;
    }

    public static void InputLock()
    {
        instance.EnableCollision(false);
    }

    public static void SetTextLabelFormat(params object[] args)
    {
        // The current step's entry is cast to TutorialData, so the table must hold that type at
        // this step.
        TutorialData data = (TutorialData)instance.dataTable_[instance.currentStep_];
        instance.textLabel.text = string.Format(Localization.Localize(data.text), args);
    }

    public static void Show(int step = 1, GameObject eventListener = null)
    {
        instance.currentStep_ = step;

        // The stored listener is replaced only when a new one is passed or none is stored, so Next
        // can call Show with the stored listener and keep it.
        if (instance.eventListener_ == null || eventListener != null)
        {
            instance.eventListener_ = eventListener;
        }

        LevelAnimationData data = (LevelAnimationData)instance.dataTable_[instance.currentStep_];
        if (data == null)
        {
            Hide();
            return;
        }

        instance.EnableCollision(true);

        bool[] actives = new bool[(int)HideObject.Max];
        instance.gameObject.SetActive(true);

        if (!string.IsNullOrEmpty(data.npc_image))
        {
            actives[(int)HideObject.CharacterCut] = true;
            instance.changeCharacterCut(data.npc_image);
        }

        if (!string.IsNullOrEmpty(data.prefab))
        {
            // A prefab named "arrow" is loaded from "ui/arrow.prefab"; the copy keeps the prefab's
            // own local position under prefabRoot.
            string target = string.Format("ui/{0}.prefab", data.prefab);
            GameObject prefab = AssetBundleLoader.Load<GameObject>(target);
            if (prefab != null)
            {
                instance.prefabObject = GameObject.Instantiate(prefab) as GameObject;
                if (instance.prefabObject != null)
                {
                    actives[(int)HideObject.Prefab] = true;

                    Vector3 localPosition = prefab.transform.localPosition;
                    instance.prefabObject.transform.parent = instance.prefabRoot.transform;
                    CommonUtil.ChangeLayer(instance.prefabObject, instance.prefabRoot.layer);
                    instance.prefabObject.transform.localScale = Vector3.one;
                    instance.prefabObject.transform.localRotation = Quaternion.identity;
                    instance.prefabObject.transform.localPosition = localPosition;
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
        }
        else
        {
            // OnAnimationStepStart and the auto-advance delay happen only for steps without a
            // prefab.
            if (null != instance.eventListener_)
            {
                instance.eventListener_.SendMessage("OnAnimationStepStart", data, SendMessageOptions.DontRequireReceiver);
            }
            if (data.delay > 0.0f)
            {
                instance.StartCoroutine("DelayRoutine", data.delay);
            }
        }

        if (!string.IsNullOrEmpty(data.text))
        {
            actives[(int)HideObject.Text] = true;
            instance.textLabel.text = CommonUtil.SetTutorialDescText(Localization.Localize(data.text));
        }

        HideDetail(actives);
    }

    /// <summary>
    /// 튜토리얼 이미지 지우기
    /// </summary>
    public static void SetTutorialEnd(TUTORIAL_STEP step, string text)
    {
        // After the overlay is destroyed, the next access to instance creates a new one.
        Hide();

        instance.DestroyPopup();
    }

    public static void Hide()
    {
        if (null == instance_)
        {
            return;
        }

        instance.EnableCollision(true);
        HideDetail();
    }

    public static void HideDesc()
    {
        if (null == instance_)
        {
            return;
        }

        instance.EnableCollision(true);
        HideDetail();
    }

    /// <summary>
    /// Turns off every part and the overlay itself; the character cut is left as it is.
    /// </summary>
    private static void HideDetail()
    {
        instance.textObject.SetActive(false);
        instance.prefabRoot.SetActive(false);
        instance.skipBtnObject.SetActive(false);
        instance.gameObject.SetActive(false);
        instance.bossInfoObj.ActiveObject(false);
    }

    /// <summary>
    /// Sets each part from its flag without changing the overlay's own active state; entries left
    /// false hide their part.
    /// </summary>
    private static void HideDetail(bool[] actives)
    {
        instance.textObject.SetActive(actives[(int)HideObject.Text]);
        instance.prefabRoot.SetActive(actives[(int)HideObject.Prefab]);
        instance.skipBtnObject.SetActive(actives[(int)HideObject.Skip]);
        instance.bossInfoObj.ActiveObject(actives[(int)HideObject.BossInfo]);
        instance.characterCut.SetActive(actives[(int)HideObject.CharacterCut]);
    }

    public static void SetPrefabObjPosition(GameObject target)
    {
        if (target != null)
        {
            // Converts the target from the layer-10 UI camera's viewport into rootCamera world
            // space with z set to 0; a prefab object must already exist.
            Camera uiCam = NGUITools.FindCameraForLayer(10);
            Vector3 player = uiCam.WorldToViewportPoint(target.transform.position);
            player = instance.rootCamera.cachedCamera.ViewportToWorldPoint(player);
            player.z = 0;
            instance.prefabObject.transform.position = player;
        }
        else
        {
            Debug.LogError("target has null.");
        }
    }

    private void changeCharacterCut(string a_filename)
    {
        if (null == characterTex)
            return;

        // A name such as "npc01" loads "ui/characterCut/npc01.png" together with
        // "ui/characterCut/npc01_alpha.png".
        characterTex.LoadTexture("ui/characterCut/" + a_filename + ".png", "ui/characterCut/" + a_filename + "_alpha.png");
        characterTex.MakePixelPerfact();
    }

    private void EnableCollision(bool enable)
    {
        if (!enable)
        {
            UICamera[] camList = FindObjectsOfType(typeof(UICamera)) as UICamera[];
            foreach (UICamera cam in camList)
            {
                if (null == cam)
                    continue;

                // rootCamera is skipped so that the overlay itself stays clickable.
                if (cam == rootCamera)
                    continue;

                // Only cameras that currently have collision on are recorded, so restoring does
                // not switch on cameras that were already off; a second disable call finds none of
                // them on and adds nothing.
                if (cam.IsCollisionEnabled())
                {
                    cam.EnableCollision(false);
                    cameraList_.Add(cam);
                }
            }
        }
        else
        {
            foreach (UICamera cam in cameraList_)
            {
                if (null == cam)
                    continue;

                cam.EnableCollision(true);
            }

            cameraList_.Clear();
        }
    }

    private void RemovePrefabObject()
    {
        if (instance.prefabObject != null)
        {
            Destroy(instance.prefabObject);
            instance.prefabObject = null;
        }
    }

    private void DestroyPopup()
    {
        Destroy(gameObject);
        instance_ = null;
    }

    private void OnClick()
    {
        // Cancels a pending auto-advance so that the step does not advance twice.
        StopCoroutine("DelayRoutine");
        Next();
        AudioManager.PlaySFX("click_01");
    }

    private void OnSkip()
    {
        if (LevelManager.instance != null)
        {
            LevelManager.instance.SetControlEnabled(false);
        }
        if (AbstractPopupUI<SceneAnimationViewer>.instance != null)
        {
            AbstractPopupUI<SceneAnimationViewer>.instance.OnAnimationEnd();
            StopCoroutine("DelayRoutine");
            // With the tables emptied, Next finds no data: in main mode it ends the sequence with
            // OnAnimationEnd, and in a sub cut scene it ends the sub cut scene.
            if (dataTable_ != null)
            {
                dataTable_.Clear();
            }
            if (subDataTable_ != null)
            {
                subDataTable_.Clear();
            }
            Next();
        }
    }

    private IEnumerator TextReadAction(UILabel label, string fullText)
    {
        // Reveals one more character after each wait, so "abc" shows "a", then "ab", then "abc".
        for (int i = 0; i < fullText.Length; i++)
        {
            label.text = fullText.Substring(0, i + 1);
            yield return new WaitForSeconds(0.001f);
        }
    }

    private IEnumerator DelayRoutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        Next();
    }

    public void ActiveGrade(AnimationEvent a_active)
    {
        // Animation event handler: a non-zero intParameter shows the grade object and zero hides
        // it.
        bool bActive = Convert.ToBoolean(a_active.intParameter);
        _grade.gameObject.SetActive(bActive);
    }
}
