/*
 * A character viewer: it loads a character by index (remembering the last one in PlayerPrefs),
 * turns off its skills, and lists its animation clips in a popup so the chosen clip can be played,
 * looped or paused. Update reads mouse and keyboard input into per-frame zoom and orbit deltas,
 * and rotates the character while the left button drags. LateUpdate then uses those deltas to
 * orbit the camera's parent around the unit and zeroes them, so each frame's input is applied
 * once. Pausing and the time-scale slider both write the global Time.timeScale.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Script/Level/EffectTest")]
public class EffectTest : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static EffectTest instance;
    public string characterName;
    public string animationName;
    /// <summary>
    /// When true, Update restarts the current clip each time it finishes; when false it falls back
    /// to the default animation.
    /// </summary>
    private bool isLoop = true;
    public UISlider sliderAniInfo;
    public UISlider sliderTimeScale;
    public Transform camTM;
	public GameObject unit;
    private GameObject targetObject;
	public UIPopupList animationList;
    /// <summary>
    /// Cleared when the application loses focus and set again 0.5 s after focus returns; while
    /// false, Update ignores mouse and keyboard input.
    /// </summary>
    bool foreground = true;
	
	private AnimationController _aniCtrl;
    private string curAniName;
	public AnimationController AniCtrl { get { return _aniCtrl; } }
	public string CurAniName { get { return curAniName; } }
	/// <summary>
	/// Set by OnClickPlay and cleared by OnClickStop; only while it is true does Update keep
	/// replaying the selected clip.
	/// </summary>
	private bool playing = false;
    private bool isPause = false;
    public UIInput characterInput;
    public UIInput characterInputEnchantLv;
	public float keyboardRotateSpeed = 1f;
    
	
	public GameObject _UIRoot;
    
    void Awake()
    {
        instance = this;
    }
	// Use this for initialization
    void Start()
    {
        // LoadCharacter writes this key, so the last loaded index comes back on the next run.
        // Convert.ToInt32 throws if the input text is not an integer.
        if ( string.IsNullOrEmpty(PlayerPrefs.GetString("EffectTestLoadCharacter")) )
        {
            characterInput.value = characterName;
        }
        else
        {
            characterInput.value = PlayerPrefs.GetString("EffectTestLoadCharacter");
        }

        LoadCharacter(Convert.ToInt32(characterInput.value));
        CalcVerticalRotation();
    }

	/// <summary>
	/// Pitch is measured from the world origin. Example: a camera at (0, 5, 5) has horizontal
	/// length 5 and atan2(5, 5) = 45°, stored as -45 because y &gt; 0; LateUpdate keeps this value
	/// within [-85, -5].
	/// </summary>
	void CalcVerticalRotation()
	{
		Vector3 dir2d = new Vector3(camTM.position.x, 0f, camTM.position.z);
		verticalRotation = Mathf.Atan2(camTM.position.y, dir2d.magnitude) * Mathf.Rad2Deg;
		if ( camTM.position.y > 0f )
			verticalRotation = -verticalRotation;
	}

	void DestroyCharacter()
	{
		_aniCtrl = null;
		DestroyImmediate(targetObject);
	}

	void OnClickCharacterLoad()
	{
	}

	void OnClickCharacterLoad_byClipBoard()
	{
		characterInput.value = NGUITools.clipboard;
		OnClickCharacterLoad();
	}
	/// <summary>
	/// Steps run in order: save index, remove old character, create the new one under unit, size
	/// its controller, preload animations, disable skills, add the event listener, cache the
	/// controller and rebuild the popup. Without an Animation component it returns before the last
	/// two, leaving AniCtrl null so the play methods do nothing.
	/// </summary>
	void LoadCharacter(int charIndex, int enchantLv = 0)
	{
        PlayerPrefs.SetString("EffectTestLoadCharacter", charIndex.ToString());

        DestroyCharacter();
		
		GameObject prefab = CharacterDataManager.GetCharacterPrefab( charIndex );
		if( prefab == null )
		{
			Debug.LogError( "[ERROR] " + charIndex + " doesn't exist!" );
		}
		
        targetObject = CharacterDataManager.CreateCharacterObject(charIndex, CommonConst.DefaultMaxCharacterLevel, enchantLv
            , Vector3.zero, Quaternion.identity, 0);
		targetObject.transform.parent = unit.transform;
		targetObject.transform.localRotation = Quaternion.identity;
		
		CharacterController characterController = CommonUtil.GetCharacterController( targetObject );
		// Height and radius both become half the model height. Example: GetHeight 2 gives height
		// 1, radius 1 and center y 1.
		characterController.height = characterController.radius = GetHeight(targetObject) * 0.5f;
		characterController.center = new Vector3(0, characterController.height, 0);
		
        // This local is separate from the _aniCtrl field, which is assigned further down only once
        // an Animation component is found.
        AnimationController _aniCtrl = characterController.GetComponentInChildren<AnimationController>();

        if(_aniCtrl != null)
        {
            _aniCtrl.PreloadAnimation();
        }

		InitTargetObject(ref targetObject);

        Animation animation = targetObject.GetComponentInChildren<Animation>();
        if (animation == null) return;
		// Unity delivers animation events to components on the GameObject that holds the
		// Animation, so the listener goes there.
		animation.gameObject.AddComponent<AnimationEventListener>();
		
		if( targetObject != null )
		{
			this._aniCtrl = targetObject.GetComponentInChildren<AnimationController>();
			this._aniCtrl.AttachAnimationSignal();
		}
		
		SetAnimationList();
	}

	private float verticalRotation = 0f;
	private bool dragInput = false;
    /// <summary>
    /// Invoked by name from OnApplicationFocus, so renaming it breaks the focus restore.
    /// </summary>
    void OnDelayFocusFlag()
    {
        foreground = true;
    }
    void OnApplicationFocus(bool focus)
    {
        if (focus == false)
        {
            dragInput = false;
            foreground = false;
        }
        else
        {
            Invoke("OnDelayFocusFlag", 0.5f);
        }
    }
	void Update()
	{
        // True only when the object pressed by the left button is _UIRoot itself, not a widget
        // under it.
        bool isOverUI = false;
        GameObject overUIObj1 = UICamera.GetMouse(0).pressed;
        isOverUI = _UIRoot == overUIObj1;

        if(foreground)
        {
            // Scroll and button presses are read only while the cursor is inside the screen;
            // outside, only releases are handled, so a drag still ends when the button is released
            // off-screen.
            if (Input.mousePosition.x >= 0f && Input.mousePosition.x < Screen.width )
            {
                if (Input.mousePosition.y >= 0f && Input.mousePosition.y < Screen.height )
                {
                    if (Input.GetAxis("Mouse ScrollWheel") > 0f)
                    {
                        zoomDelta += 1;
                    }
                    else if (Input.GetAxis("Mouse ScrollWheel") < 0f)
                    {
                        zoomDelta -= 1;
                    }

                    // LateUpdate treats a non-zero prevMousePoisition as an active right-button
                    // orbit, so release must reset it to zero.
                    if (Input.GetMouseButtonDown(1))
                    {
                        prevMousePoisition = Input.mousePosition;
                    }
                    else if (Input.GetMouseButtonUp(1))
                    {
                        prevMousePoisition = Vector3.zero;
                    }
                    
                    if (targetObject != null)
                    {
                        if (isOverUI && Input.GetMouseButtonDown(0) )
                        {
                            dragInput = true;
                        }
                        else if (Input.GetMouseButtonUp(0))
                        {
                            dragInput = false;
                        }
                    }
                    else
                    {
                        dragInput = false;
                    }
                }
                else
                {
                    if (Input.GetMouseButtonUp(1))
                    {
                        prevMousePoisition = Vector3.zero;
                    }
                    if (Input.GetMouseButtonUp(0))
                    {
                        dragInput = false;
                    }
                }
            }
            else
            {
                if (Input.GetMouseButtonUp(1))
                {
                    prevMousePoisition = Vector3.zero;
                }
                if (Input.GetMouseButtonUp(0))
                {
                    dragInput = false;
                }
            }

            // Keys are ignored while the character input field has focus, so typing an index
            // doesn't move the camera. Vertical steps are 0.6 against 1 for horizontal.
            if (!characterInput.isSelected)
            {
                if (Input.GetAxisRaw("Horizontal") > 0f)
                {
                    horizontalDelta = 1f;
                }
                else if (Input.GetAxisRaw("Horizontal") < 0f)
                {
                    horizontalDelta = -1f;
                }

                if (Input.GetAxisRaw("Vertical") > 0f)
                {
                    verticalDelta = 0.6f;
                }
                else if (Input.GetAxisRaw("Vertical") < 0f)
                {
                    verticalDelta = -0.6f;
                }

                // After the reset, the pitch is recomputed so the LateUpdate clamp matches the new
                // camera pose.
                if (Input.GetKeyDown(KeyCode.F))
                {
                    Debug.LogError("camera reset");
                    camTM.transform.localPosition = Vector3.zero;
                    camTM.transform.parent.localPosition = Vector3.zero;
                    camTM.transform.parent.localRotation = Quaternion.identity;
                    CalcVerticalRotation();
                }
            }
        }
				
		if( isOverUI && targetObject != null && Input.GetMouseButton(0) && dragInput)
		{
			// Mouse X movement is added up in rotateY and applied as an absolute yaw around local
			// up.
			rotateY -= Input.GetAxisRaw( "Mouse X" ) * keyboardRotateSpeed;
			targetObject.transform.localRotation = Quaternion.AngleAxis(rotateY, Vector3.up);
		}
		
		// Each frame: with no clip chosen it plays the default animation; when the chosen clip has
		// finished it replays it if looping, or goes back to the default.
		if(playing == true && AniCtrl != null)
		{
			if (string.IsNullOrEmpty(curAniName))
			{
				PlayDefaultAnimation();
			}
			else if (AniCtrl.IsPlaying(curAniName) == false)
			{
				if (isLoop == true)
				{
					PlayAnimation(curAniName);
				}
				else
				{
					PlayDefaultAnimation();
				}
			}
		}

	}

    /// <summary>
    /// The three deltas are written in Update and zeroed at the end of LateUpdate.
    /// </summary>
    float rotateY = 0;
    float zoomDelta = 0f;
    float horizontalDelta = 0f;
    float verticalDelta = 0f;
    Vector3 prevMousePoisition = Vector3.zero;

	void LateUpdate()
	{
        bool isOverUI = false;
        // Here the right button's pressed object decides whether a mouse orbit counts.
        GameObject overUIObj1 = UICamera.GetMouse(1).pressed;
        isOverUI = _UIRoot == overUIObj1;

        // Each frame with a positive wheel reading moves the camera one unit along its local z.
        camTM.SetLocalPositionZ(camTM.localPosition.z + zoomDelta);

		Vector3 delta = Vector3.zero;
		if( isOverUI && prevMousePoisition != Vector3.zero )
		{
			Vector3 prevPos = prevMousePoisition;
			Vector3 curPos = Input.mousePosition;
			delta = curPos - prevPos;
			prevMousePoisition = curPos;
		}
		
        // Keyboard deltas are negated and added to any mouse delta. Example: horizontalDelta 1
        // with speed 1 gives delta.x -1, a 1° orbit around world up through the unit.
        delta += new Vector3(-horizontalDelta * keyboardRotateSpeed, -verticalDelta * keyboardRotateSpeed, 0f);

        if (delta != Vector3.zero)
        {
            camTM.transform.parent.RotateAround(unit.transform.position, Vector3.up, delta.x);

            // Pitch is applied only if the result stays within [-85, -5]; otherwise this frame's
            // vertical part is dropped while yaw still applies. The axis is the horizontal
            // unit-to-camera direction turned 90°, so rotating about it tilts the camera over the
            // unit.
            if (verticalRotation + delta.y >= -85 && verticalRotation + delta.y <= -5f)
            {
                verticalRotation += delta.y;

                Vector3 unitToCam = camTM.transform.position - unit.transform.position;
                unitToCam.y = 0f;
                unitToCam.Normalize();
                Vector3 axis = Quaternion.AngleAxis(90.0f, Vector3.up) * unitToCam;
                camTM.transform.parent.RotateAround(unit.transform.position, axis, delta.y);
            }
        }

        horizontalDelta = verticalDelta = zoomDelta = 0f;

		if(AniCtrl != null && AniCtrl.CurAnimationState != null)
		{
			if(sliderAniInfo != null && isPause == false)
			{
				AnimationState animationState = AniCtrl.CurAnimationState;
				// Normalized clip progress. Example: time 3.5 and length 2 give 1.5 / 2 = 0.75. It
				// stays frozen while paused.
				sliderAniInfo.value = (animationState.time % animationState.length) / animationState.length;
			}
		}	
	}

	
	public void Play()
	{
		if(null == AniCtrl)
            return;
		if(AniCtrl.IsExist(animationName))
			AniCtrl.Play(animationName, false);
	}
	
	/// <summary>
	/// Returns the first root-level object, in FindObjectsOfType order, that has an Animation in
	/// its hierarchy, or null if there is none.
	/// </summary>
	private GameObject FindTargetObject()
	{
		GameObject[] gos = GameObject.FindObjectsOfType(typeof(GameObject)) as GameObject[];
		for(int i = 0; i < gos.Length; i++)
		{
			if(null == gos[i].transform.parent && null != gos[i].GetComponentInChildren<Animation>())
			{
				return gos[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Disabling SkillManager stops its update loop. The very large acceleration and angular speed
	/// make the agent reach full speed and facing almost at once.
	/// </summary>
	private void InitTargetObject(ref GameObject targetObject)
	{
		SkillManager skillManager = targetObject.GetComponentInChildren<SkillManager>();
		if(null != skillManager)
		{
			skillManager.enabled = false;
		}
		
		NavMeshAgent navMeshAgent = CommonUtil.GetNavMeshAgent( targetObject );
		if (null != navMeshAgent)
		{
			navMeshAgent.height = GetHeight(targetObject);
			navMeshAgent.acceleration = 10000000f;
			navMeshAgent.angularSpeed = 10000000f;
			navMeshAgent.avoidancePriority = 50;
		}
	}
	
	/// <summary>
	/// Uses the AI data height when it is positive; otherwise the tallest skinned mesh (extents.y
	/// 0.9 gives 1.8), or 1 when there are no meshes. obj must have a Unit component.
	/// </summary>
	public static float GetHeight(GameObject obj)
	{
		AI ai = obj.GetComponent<Unit>().AI;
		if (null != ai && ai.data.height > 0)
		{
			return ai.data.height;
		}
		else
		{
			float height = 0f;
			SkinnedMeshRenderer[] smrs = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach(SkinnedMeshRenderer smr in smrs)
			{
				height = Mathf.Max(height, smr.bounds.extents.y * 2f);
			}
			
			if (height <= 0)
			{
				return 1.0f;
			}
			
			return height;
		}
	}
	
	/// <summary>
	/// isKeepDropList is off while the list is closed and cleared, then back on before OnClick.
	/// Each AnimationState from the Animation enumerator adds its clip name, and "idle" is
	/// preselected when present.
	/// </summary>
	void SetAnimationList()
	{
        animationList.isKeepDropList = false;
        animationList.CloseSelf();
        animationList.items.Clear();
		
		Animation animation = targetObject.GetComponentInChildren<Animation>();
		if(animation != null)
		{
            IEnumerator etor = animation.GetEnumerator();
            while (etor.MoveNext())
            {
                AnimationState anistate = (AnimationState)etor.Current;
				animationList.items.Add(anistate.name);
			}
		}

		if(animationList.items.Contains("idle"))
			animationList.value = "idle";

        animationList.isKeepDropList = true;
        animationList.OnClick();
    }
	
	/// <summary>
	/// Reads the clip name from UIPopupList.current, the popup raising the event, not from the
	/// argument.
	/// </summary>
	public void OnSelectionChange(System.Object changeItem)
	{
		curAniName = UIPopupList.current.value;
		if(null != AniCtrl)
			AniCtrl.StopAllEffects();
		OnClickPlay();
	}
	
	/// <summary>
	/// Plays only a non-empty name that exists on the controller; setting playing lets Update keep
	/// it going.
	/// </summary>
	public void OnClickPlay()
	{
		if(null != AniCtrl)
		{
			if (string.IsNullOrEmpty(curAniName) == false && AniCtrl.IsExist(curAniName))
			{
				PlayAnimation(curAniName);
				playing = true;
			}
		}
	}
	
	/// <summary>
	/// playing is cleared first so Update won't restart the clip after it is stopped.
	/// </summary>
	public void OnClickStop()
	{
		playing = false;
		if(null != AniCtrl)
		{
            AniCtrl.Stop();
			AniCtrl.StopAllEffects();
			PlayDefaultAnimation();
		}
	}
	
	/// <summary>
	/// Prefers "idle" and uses "wait" only if idle is missing and wait exists; if neither exists,
	/// "idle" is still requested.
	/// </summary>
	private void PlayDefaultAnimation()
	{
		if(null != AniCtrl)
		{
			string aniName = "idle";
			if(AniCtrl.IsExist(aniName) == false && AniCtrl.IsExist("wait"))
			{
				aniName = "wait";
			}

			AniCtrl.Play(aniName, false);
		}
	}
	
	/// <summary>
	/// Effects stop on every call, but the clip is restarted only if it is not already playing, so
	/// repeated calls don't reset a running clip.
	/// </summary>
	private void PlayAnimation(string animationName)
	{
		AniCtrl.StopAllEffects();
		if(AniCtrl.IsPlaying(animationName) == false)
		{
            AniCtrl.Play(animationName, true, false);
		}
	}
	private void OnActivateLoop(bool bChecked)
	{
		isLoop = bChecked;
	}

    /// <summary>
    /// Pausing sets a time scale of 0; unpausing restores the slider value, or 1 when there is no
    /// slider. Time.timeScale is global to the whole game.
    /// </summary>
    private void OnActivatePause(bool bChecked)
    {
        isPause = bChecked;
        float timeScale = 1f;
        if (isPause == false)
        {
            timeScale = sliderTimeScale != null ? sliderTimeScale.value : 1f;
        }
        else
        {
            timeScale = 0f;
        }
        SetTimeScale(timeScale);

    }

    private void SetTimeScale(float t)
    {
        Time.timeScale = t;
    }

    /// <summary>
    /// While paused, the slider value is not applied here; OnActivatePause reads it when pausing
    /// ends.
    /// </summary>
    [NGUIEventHandler]
    void OnTimeScaleSliderChange()
    {
        if (!isPause)
        {
            SetTimeScale(sliderTimeScale.value);
        }
    }
}
