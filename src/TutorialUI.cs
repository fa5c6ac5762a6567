/*
 * Runs the tutorial overlay as one lazily created instance. Show loads a step's data and picks one
 * way to present it: a tooltip bubble, an image, a full-screen image, a prefab, or text with an
 * optional arrow and description. While a step is shown, input is blocked on the other UI cameras.
 * Next ends the current step; a click, a short rightward drag or a timed delay calls it. Tooltip
 * steps go on to the next step id, and other steps hide the overlay and restore input. Update
 * moves the arrows each frame from stored viewport positions. A listener object gets OnStepStart
 * and OnStepEnd messages, and the skip popup ends the tutorial through a server request and
 * SetTutorialEnd.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Monster;


[AddComponentMenu("Script/UI/newLobby/tutorial/TutorialUI")]
public class TutorialUI : MonoBehaviour, IEscapeListener
{
	/// <summary>
	/// The overlay's own UI camera. EnableCollision leaves it alone so the overlay keeps receiving
	/// input, and Update and SetPrefabObjPosition use its camera to turn viewport points into world
	/// positions.
	/// </summary>
	public UICamera			rootCamera;		

	public GameObject		textObject;
	
	public GameObject		imageObject;

	public GameObject		fullimageObject;

	public GameObject		customObject;

	public GameObject		descObject;

	public UISprite			fringerSprite;

	public UILabel			textLabel;	

	public UITexture		imageTexture;

	public UITexture		fullimageTexture;

	public ArrowUI			arrow;

	public UIButton			arrowButton;

	public ArrowUI			arrowSkill;

	public GameObject		characterCut;

	public GameObject		totalGoalGuideObj;

	public GameObject		practiceGuideObj;

	public GameObject		skipPopupUIObj;

	public UILabel			skipPopupLabel;

	public GameObject		skipBtnObject;
	
	public GameObject		prefabRoot;

	/// <summary>
	/// Backing field of the lazy instance property. OnDestroy and DestroyPopup clear it, so the
	/// next access loads and instantiates the prefab again.
	/// </summary>
	private static TutorialUI	instance_;
	
	/// <summary>
	/// Receives OnStepStart and OnStepEnd through SendMessage. Show keeps the existing listener
	/// when it is passed null.
	/// </summary>
	private GameObject			eventListener_;

	private GameObject			prefabObject;

	/// <summary>
	/// Viewport coordinates (0..1) that Update turns into the arrow's world position each frame,
	/// used only while no tracked object is set.
	/// </summary>
	private Vector3				arrowPosition_;

	private bool				arrowPositionAssigned_;

	/// <summary>
	/// When set, Update follows this object's current position every frame instead of using
	/// arrowPosition_.
	/// </summary>
	private GameObject			arrowPositionObject_;

	/// <summary>
	/// Set for bubble steps and for description-only steps. While it is set, HideDesc does nothing.
	/// </summary>
	private bool				isTooltip_;

	/// <summary>
	/// Holds the last positive reward from step data. A step with reward 0 leaves the old value in
	/// place.
	/// </summary>
	private int					rewardItem_;

	private Vector3				arrowSkillPosition_;

	private bool				arrowSkillPositionAssigned_;

	/// <summary>
	/// When true, IsPlaying returns true before any other check.
	/// </summary>
	private bool				isNotCameraPalyingStep;

	/// <summary>
	/// Static, so it outlives the overlay instance. It collects the serial numbers of the temporary
	/// characters added for the evolve step so RemoveTutorialCharacter can take them away.
	/// </summary>
	private static List<int> _tutorialCharacterCSN = new List<int>();

	/// <summary>
	/// Cameras whose collision this overlay turned off. EnableCollision(true) turns only these back
	/// on, and IsPlaying treats a non-empty list as a running step.
	/// </summary>
	private List<UICamera> cameraList_ = new List<UICamera>();    

	/// <summary>
	/// Seconds left for TutorialButtonPos to keep the arrow on _arrowParent.
	/// </summary>
	private float _delayTime = 3.0f;

	public GameObject arrowParent
    {
        get { return _arrowParent; }
        set { _arrowParent = value; }
    }

	private BundleTexture m_bundleTexture;

	//스킵버튼이 활성화되지 않아야할 상황을 체크하기 위한 변수
	private bool forceHideSkipBtn = false;

	//캐릭터컷 로컬포지션 원래 값
	private Vector3 m_originLocalPos;

	//캐릭터컷 사이즈 원래 값
	private Vector3 m_originSize;

    //튜토리얼 화살표 위치 지정
	private GameObject _arrowParent;

    #region IEscapeListener impl.
    /// <summary>
    /// Awake registers this object as an escape listener and OnDestroy removes it. It returns false
    /// for every escape press.
    /// </summary>
    public bool OnEscapeMessage()
	{
		return false;
	}
    #endregion

    /// <summary>
    /// Clearing instance_ here makes the next static call recreate the overlay instead of using a
    /// destroyed object.
    /// </summary>
    void OnDestroy()
    {
		LobbySceneBase.RemoveEscapeUI(this);
		instance_ = null;
    }
	
	/// <summary>
	/// Records the character cut's original local position and texture size so
	/// changeCharacterCutPos can put them back for STAGE steps.
	/// </summary>
	void Awake()
	{
		m_bundleTexture = characterCut.GetComponent<BundleTexture>();
		if(m_bundleTexture)
		{
			m_originLocalPos = m_bundleTexture.transform.localPosition;
			m_originSize = new Vector3(m_bundleTexture.uiTexture.width,m_bundleTexture.uiTexture.height);
		}
        LobbySceneBase.AddEscapeUI(this);
	}


	/// <summary>
	/// Both guides start hidden each time the overlay becomes active; ShowTotalGoalGuide and
	/// ShowPracticeGuide turn them on again.
	/// </summary>
	void OnEnable()
	{
		totalGoalGuideObj.SetActive(false);
		practiceGuideObj.SetActive(false);
	}
	
	/// <summary>
	/// A forced hide always yields false. Otherwise skipping is allowed only while SharedData
	/// reports a tutorial and no lobby scene is current. Reading instance creates the overlay if it
	/// does not exist yet.
	/// </summary>
	static bool IsTutorialSkipEnable()
	{
		if(instance.forceHideSkipBtn)
		{
			return !instance.forceHideSkipBtn;
		}

		return SharedData.IsTutorial() && LobbySceneBase.GetCurrentScene() == LobbyScene.None;
	}

	public static bool IsVisible()
	{
		if( instance_ == null )
		{
			return false;
		}
		
		return instance.gameObject.activeSelf;
	}

	/// <summary>
	/// The checks run in this order: the forced flag, then whether the overlay is active, then
	/// whether any cameras are blocked. An active overlay that found no other camera with collision
	/// enabled therefore reports false.
	/// </summary>
	public static bool IsPlaying()
	{
		if( instance_ == null )
		{
			return false;
		}

		if(instance.isNotCameraPalyingStep)
		{
			return true;
		}
		
		if( instance.gameObject.activeSelf == false )
		{
			return false;
		}
		
		if( instance.cameraList_.Count == 0 )
		{
			return false;
		}
		
		return true;
	}

	public static void SetIsNotCameraPalyingStep(bool isPlay)
	{
		instance.isNotCameraPalyingStep = isPlay;
	}
	
	public static void InputLock()
	{
		instance.EnableCollision(false);
	}

	/// <summary>
	/// STAGE steps put the cut at (180, 240) with its original size. Every other tutorial puts it
	/// at (150, 180) at 360x360. The original z is kept in both cases.
	/// </summary>
	public void changeCharacterCutPos( int a_step )
	{
		if(CommonUtil.GetTutorialIndex( a_step ) == TUTORIAL_STEP.STAGE)
		{
			m_bundleTexture.transform.localPosition = new Vector3(180f, 240f, m_originLocalPos.z);
			m_bundleTexture.uiTexture.width = Mathf.RoundToInt(m_originSize.x);
			m_bundleTexture.uiTexture.height = Mathf.RoundToInt(m_originSize.y);
		}
		else
		{
			m_bundleTexture.transform.localPosition = new Vector3 (150f, 180f, m_originLocalPos.z);
			m_bundleTexture.uiTexture.width = 360;
			m_bundleTexture.uiTexture.height = 360;
		}
	}

	/// <summary>
	/// Loads a colour texture and a separate alpha texture from ui/mainQuest/. For example, "guide"
	/// loads ui/mainQuest/guide.png and ui/mainQuest/guide_alpha.png. It does nothing when the cut
	/// has no BundleTexture.
	/// </summary>
	public void changeCharacterCut( string a_filename )
	{
		if( null == m_bundleTexture )
			return;
        
        m_bundleTexture.LoadTexture("ui/mainQuest/" + a_filename + ".png", "ui/mainQuest/" + a_filename + "_alpha.png" );
		m_bundleTexture.MakePixelPerfact();
    }

	/// <summary>
	/// Acts only when the receiver mask is 0, meaning the camera gets no events. It then copies the
	/// camera's culling mask so events reach the layers it renders.
	/// </summary>
	public static void RestoreReceiverMask()
	{
		if(0 == instance.rootCamera.eventReceiverMask)
		{
            instance.rootCamera.eventReceiverMask = (LayerMask)instance.rootCamera.cachedCamera.cullingMask;
        }
	}

    /// <summary>Starts the tutorial at its first step.</summary>
    public static void Show(TUTORIAL_STEP step, GameObject eventListener = null)
    {
        Show(CommonUtil.GetTutorialStepOfStart(step), eventListener);
    }

    /// <summary>
    /// Resets the overlay, then presents the first non-empty field in this order: bubble, image,
    /// fullimage, prefab. If all are empty it uses the text, arrow and description path. Collision
    /// is turned off before activation so only the overlay takes input. If no data exists for the
    /// id, it returns early: the overlay stays active with its parts hidden and no OnStepStart is
    /// sent.
    /// </summary>
    public static void Show(int id_, GameObject eventListener = null, GameObject a_arrowParent = null)
    {
		// The current step is set first so Next, OnSkip and SetTextLabelFormat read this step even
		// when its data is missing.
		TutorialDataManager.instance.currentStep = id_;
		
        if (instance.eventListener_ == null || eventListener != null)
        {
            instance.eventListener_ = eventListener;
        }        
       
        instance.EnableCollision(false);
        instance.gameObject.SetActive(true);
        instance.arrowPositionAssigned_ = false;
        instance.arrowPositionObject_ = null;
		instance.customObject.SetActive (false);        
        instance.descObject.SetActive(false);
        instance.prefabRoot.SetActive(false);
		instance.arrowParent = a_arrowParent;

        instance.isTooltip_ = false;

		TooltipUI.Hide();        
        
        // The skip button follows IsTutorialSkipEnable, which reads the forced-hide flag as it
        // stands before this step's SCENEANI check below.
        instance.skipBtnObject.SetActive(IsTutorialSkipEnable());
        instance.skipPopupUIObj.SetActive(false);        
		
		TutorialData data = TutorialDataManager.instance.GetData(id_);
        if (data == null)
        {            
            return;
        }

		if( string.IsNullOrEmpty( data.characterCutName ) == false )
		{
			instance.changeCharacterCut( data.characterCutName );
		}
		
		instance.changeCharacterCutPos( id_ );
        // SCENEANI steps hide the skip button and the virtual pad. Next undoes both when such a
        // step ends.
        if (data.action == TUTORIAL_TYPE.SCENEANI)
        {
            instance.SetForceHideSkipBtn(true);
            ControlUIManager.instance.ShowVirtualPad(false);
        }

        // A bubble step is marked as a tooltip so HideDesc leaves it alone. The bubble itself is
        // drawn by TooltipUI, not by this overlay.
        if (string.IsNullOrEmpty(data.bubble) == false)
        {
            instance.textObject.SetActive(false);
            instance.arrow.gameObject.SetActive(false);
            instance.isTooltip_ = true;
            TooltipUI.ShowBubble(data.bubble, Vector3.one);
        }
        else if (string.IsNullOrEmpty(data.image) == false)
        {
            instance.imageObject.SetActive(true);
            instance.fullimageObject.SetActive(false);
            instance.textObject.SetActive(false);
            instance.arrow.gameObject.SetActive(false);
			// Image names are paths relative to ui/localization/tutorial/.
			instance.imageTexture.mainTexture = AssetBundleLoader.Load<Texture>("ui/localization/tutorial/" + data.image);
        }
        else if (string.IsNullOrEmpty(data.fullimage) == false )
        {
            instance.imageObject.SetActive(false);
            instance.fullimageObject.SetActive(true);
            instance.textObject.SetActive(false);
            instance.arrow.gameObject.SetActive(false);
			instance.fullimageTexture.mainTexture = AssetBundleLoader.Load<Texture>("ui/localization/tutorial/" + data.fullimage);
        }        
        else if ( string.IsNullOrEmpty(data.prefab) == false )
        {
            instance.imageTexture.mainTexture = null;
            instance.fullimageTexture.mainTexture = null;
            instance.imageObject.SetActive(false);
            instance.fullimageObject.SetActive(false);
			instance.arrow.gameObject.SetActive(false);
            instance.prefabRoot.SetActive(true);
			
			// For example, data.prefab "tut/pop" loads "ui/tut/pop.prefab". The asset's local
			// position is read before instantiation and applied again after reparenting, so the
			// authored offset holds under prefabRoot. The layer change lets the overlay camera
			// render the copy. Next destroys it through RemovePrefabObject.
			string prefabPath =  string.Format ("ui/{0}.prefab", data.prefab);
            GameObject prefab = AssetBundleLoader.Load<GameObject>(prefabPath);
			
			if(prefab != null)
			{
				Vector3 pos = prefab.transform.localPosition;
				instance.prefabObject = GameObject.Instantiate(prefab) as GameObject;
				
				if(instance.prefabObject != null)
				{
					instance.prefabObject.transform.parent = instance.prefabRoot.transform;
					
                    CommonUtil.ChangeLayer(instance.prefabObject, instance.prefabRoot.layer);
					instance.prefabObject.transform.localScale = Vector3.one;
					instance.prefabObject.transform.localRotation = Quaternion.identity;
					instance.prefabObject.transform.localPosition = pos;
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
			
			if (string.IsNullOrEmpty(data.text) == false)
			{
				instance.textObject.SetActive(true);
				instance.arrow.gameObject.SetActive(false);
	            instance.textLabel.text = CommonUtil.SetTutorialDescText(data.text);
			}
			else
			{
				instance.textObject.SetActive(false);
			}
        }
        else
        {
            instance.imageTexture.mainTexture = null;
            instance.fullimageTexture.mainTexture = null;
            instance.imageObject.SetActive(false);
            instance.fullimageObject.SetActive(false);

			if (string.IsNullOrEmpty(data.text) == false)
			{
				instance.textObject.SetActive(true);
				instance.arrow.gameObject.SetActive(false);
	            instance.textLabel.text = CommonUtil.SetTutorialDescText(data.text);
	       	}
	       	else
	       	{
	       		instance.textObject.SetActive(false);
	       	}

            // The arrow's position comes from the first source available. A registered object from
            // TutorialPositionManager is tracked every frame. Otherwise data.target is a world
            // point taken through the main camera, or a local position when is2DCoord is set. In
            // the 2D case no position is assigned, so Update does not overwrite the local
            // position.
            if( data.showArrow  )
            {
				GameObject arrowPosObject = TutorialPositionManager.instance.Get(CommonUtil.GetTutorialIndex(data.step), data.step);

				if(null != arrowPosObject)
				{
					instance.arrowPositionAssigned_ = true;
					instance.arrowPositionObject_ = arrowPosObject;
				}
				else
				{
					if (!data.is2DCoord)
		            {
	                	Vector3 viewportPos = Camera.main.WorldToViewportPoint(data.target);
	                    SetArrowPosition(viewportPos);
		            }
		            else
		            {
		                instance.arrow.gameObject.transform.localPosition = data.target;
		            }
				}
	           
				
				// Without text, the arrow button can be clicked and the circle-only choice comes
				// from the data. With text, circle-only is forced, and the button is disabled
				// whenever the box arrow is shown.
				if( string.IsNullOrEmpty(data.text) )
				{
					instance.arrowButton.isEnabled = true;
					instance.arrow.Show (true, data.only_circle, false, data.arrowdepth);
				}
				else
				{
                    instance.arrow.Show(true, true, data.showBoxArrow, data.arrowdepth);
					instance.arrowButton.isEnabled = !data.showBoxArrow;
                    
					if (data.showBoxArrow)
						instance.arrow.SetBox(data.scale);
				}

                // When a parent is given, the arrow follows it for the next three seconds.
                if (null != a_arrowParent)
                {
                    instance.ProcessArrowPos();
                }
			}
			else
			{
				instance.arrow.gameObject.SetActive(false);
			}

            // The background is the printed text width plus 30, so 200 becomes 230. Without an
            // arrow, input is restored at once and the step counts as a tooltip, so HideDesc will
            // not close it.
            if (string.IsNullOrEmpty(data.desc) == false)
            {
                instance.descObject.SetActive(true);
				instance.descObject.transform.SetLocalPositionY(data.descPosY);
                
                UILabel descText = instance.descObject.GetComponentInChildren<UILabel>();
                descText.text = data.desc;
                UISprite descBack = instance.descObject.GetComponentInChildren<UISprite>();
                descBack.width = Mathf.RoundToInt(descText.printedSize.x + 30.0f);

                if(data.showArrow == false)
				{
					instance.EnableCollision(true);
					instance.isTooltip_ = true;
				}
            }

		}

        // OnStepStart is sent after every part of the presentation is set, with the step's data as
        // its argument.
        if (null != instance.eventListener_)
        {
            instance.eventListener_.SendMessage("OnStepStart", data, SendMessageOptions.DontRequireReceiver);
        }
        
        // The coroutine is started by name so OnClick and OnDrag can stop it by the same name
        // before calling Next themselves.
        if (data.delay > 0.0f)
        {
            instance.StartCoroutine("DelayRoutine", data.delay);
        }

        if (data.reward > 0)
        {
            instance.rewardItem_ = data.reward;
        }   

		// The text's y position is applied for every step, including ones where the text object is
		// hidden.
		if(instance.textObject != null)
		{
			instance.textObject.SetLocalPositionY(data.textPosY);
		}
	}

    //튜토리얼 시작시 특정 대상에게 따라다니기
	public void ProcessArrowPos()
	{
		_delayTime = 3.0f;
		StartCoroutine(TutorialButtonPos());
    }

	/// <summary>
	/// Each frame, the arrow's world position is copied from _arrowParent until the time runs out.
	/// Exceptions are logged so the loop keeps going.
	/// </summary>
	IEnumerator TutorialButtonPos()
	{
		while (_delayTime > 0.0f) 
		{
			try
			{
				_delayTime -= Time.deltaTime;

				if (null != _arrowParent)
                {
					Vector3 newPos = _arrowParent.transform.position;

					instance.arrow.transform.position = newPos;
    			}
			}
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
			}

			yield return null;
		}
		_delayTime = 0.0f;
    }

	/// <summary>
	/// Unlike HideDesc, this restores input and hides the overlay whatever is showing.
	/// </summary>
	public static void Hide()
	{
		if( null == instance_ )
		{
			return;
		}
		
		instance.EnableCollision (true);
		
		HideDetail();
	}

	/// <summary>
	/// Acts only when a description is visible and the step is not a tooltip.
	/// </summary>
	public static void HideDesc()
	{
		if( null == instance_ )
		{
			return;
		}
		
		// tooltip 을 출력중일 때는 duplicate 를 방지
		if( instance.isTooltip_ )
		{
			return;
		}
		
		if( instance.descObject.activeSelf == false )
		{
			return;
		}
		
		instance.EnableCollision (true);
		
		HideDetail();
	}
	
	/// <summary>
	/// When skipping is allowed, the overlay stays active with only the skip button showing.
	/// Otherwise the guides and the whole overlay are turned off.
	/// </summary>
	private static void HideDetail()
    {
        instance.imageObject.SetActive(false);
        instance.fullimageObject.SetActive(false);
        instance.textObject.SetActive(false);
        instance.arrow.gameObject.SetActive(false);
        instance.descObject.SetActive(false);
		instance.customObject.SetActive (false);     
        instance.prefabRoot.SetActive(false);

        if (IsTutorialSkipEnable())
        {
            instance.skipBtnObject.SetActive(true);
        }
        else
        {
			HideTotalGoalGuide();
			HidePracticeGuide();
            instance.skipBtnObject.SetActive(false);            
            instance.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Turns the target's position into viewport coordinates through the camera for its layer, then
	/// into world coordinates through the overlay camera. Setting z to 0 keeps the prefab on the UI
	/// plane. It needs a prefab instance from Show.
	/// </summary>
	public static void SetPrefabObjPosition(GameObject target)
	{
		if(target != null)
		{
			Camera c = NGUITools.FindCameraForLayer(target.layer);
			Vector3 pos = c.WorldToViewportPoint(target.transform.position);
            pos = instance.rootCamera.cachedCamera.ViewportToWorldPoint(pos);
			pos.z = 0;
			
			instance.prefabObject.transform.position = pos;
		}
		else
		{
			Debug.LogError("target has null.");
		}
	}

	/// <summary>
	/// Stores the target's viewport position once. The arrow does not follow the target afterwards,
	/// unlike a position object set through Show.
	/// </summary>
	public static void SetArrowPosition(GameObject target)
	{
		if(target != null)
		{
			Camera c = NGUITools.FindCameraForLayer(target.layer);
			Vector3 pos = c.WorldToViewportPoint(target.transform.position);
			SetArrowPosition(pos);
		}
		else
		{
			Debug.LogError("target has null.");
		}
	}

	/// <summary>
	/// Update applies this viewport position to the arrow every frame while it stays assigned.
	/// </summary>
	public static void SetArrowPosition(Vector3 viewportPos)
	{
		instance.arrowPositionAssigned_ = true;
		instance.arrowPosition_ = viewportPos;
	}

	public static void SetDragArrowPosition(Vector3 viewportPos)
	{
		instance.arrowPositionAssigned_ = true;
		instance.arrowPosition_ = viewportPos;
	}

	/// <summary>
	/// Shows only the arrow at a world point seen through the main camera. Its button is disabled,
	/// so the arrow only points and cannot be clicked. Input on other cameras is not blocked here.
	/// </summary>
	public static void ShowArrow(Vector3 pos)
	{
		instance.gameObject.SetActive(true);
		instance.imageObject.SetActive(false);
		instance.fullimageObject.SetActive(false);
		instance.textObject.SetActive(false);
		instance.arrow.gameObject.SetActive(true);
		instance.customObject.SetActive (false);     
		
		instance.skipBtnObject.SetActive(IsTutorialSkipEnable());

        UIButton uiButton = instance.arrow.gameObject.GetComponentInChildren<UIButton>();
        uiButton.isEnabled = false;

		Vector3 viewportPos = Camera.main.WorldToViewportPoint(pos);
        SetArrowPosition(viewportPos);
	}

	/// <summary>
	/// Update shows the skill arrow only while every other overlay part is hidden.
	/// </summary>
	public static void ShowSkillArrow(Vector3 viewportPos)
	{
		instance.gameObject.SetActive(true);
		
		instance.arrowSkill.gameObject.SetActive(true);
		instance.skipBtnObject.SetActive(IsTutorialSkipEnable());

		instance.arrowSkillPositionAssigned_ = true;
		instance.arrowSkillPosition_ = viewportPos;		
	}

	public static void CloseSkillArrow()
	{
		instance.arrowSkillPositionAssigned_ = false;
		instance.arrowSkill.gameObject.SetActive(false);
	}

	public static void ShowCustomPage()
	{
		instance.imageObject.SetActive(false);
		instance.fullimageObject.SetActive(false);
		instance.textObject.SetActive(false);
		instance.arrow.gameObject.SetActive(false);
		instance.customObject.SetActive (true);     
		
		instance.skipBtnObject.SetActive(IsTutorialSkipEnable());
	}

	/// <summary>
	/// Activates the overlay if needed. The title goes to the first UILabel under the guide.
	/// </summary>
	public static void ShowTotalGoalGuide(String title)
	{
		if(instance.totalGoalGuideObj == null)
			return;
		
		if(!instance.gameObject.activeSelf)
			instance.gameObject.SetActive(true);
		
		instance.totalGoalGuideObj.SetActive(true);
		
		UILabel label = instance.totalGoalGuideObj.GetComponentInChildren<UILabel>();
		label.text = title;
	}

	public static void HideTotalGoalGuide()
	{
		if(instance.totalGoalGuideObj == null)
		{
			return;
		}
		
		instance.totalGoalGuideObj.SetActive(false);
	}

	public static void ShowPracticeGuide(String msg)
	{
		if(instance.practiceGuideObj == null)
		{
			return;
		}
		
		if(!instance.gameObject.activeSelf)
		{
			instance.gameObject.SetActive(true);
		}
		
		instance.StartCoroutine("PracticeGuideDelayRoutine", msg);
	}

	/// <summary>
	/// If the guide is already visible, it first shrinks to zero width over 0.2 s. Then the text is
	/// set, the background is sized to the label plus (30, 5), so 120x40 becomes 150x45, and the
	/// guide grows from zero width back to scale 1 over 0.3 s.
	/// </summary>
	IEnumerator PracticeGuideDelayRoutine(String msg)
	{
		TweenScale tween = instance.practiceGuideObj.GetComponent<TweenScale>();
		if(instance.practiceGuideObj.activeSelf)
		{
			if(tween == null)
				tween = instance.practiceGuideObj.AddComponent<TweenScale>();
			
			tween.from = new Vector3(0f, 0f, instance.practiceGuideObj.transform.localScale.z);
			tween.to = new Vector3(0f, instance.practiceGuideObj.transform.localScale.y, instance.practiceGuideObj.transform.localScale.z);
			tween.duration = 0.2f;
			tween.ResetToBeginning();
			tween.Play(true);
		}
		
		yield return new WaitForSeconds(0.2f);
		
		instance.practiceGuideObj.SetActive(true);
		
		UILabel text = instance.practiceGuideObj.GetComponentInChildren<UILabel>();
		text.text = msg;
		UISprite back = instance.practiceGuideObj.GetComponentInChildren<UISprite>();
		int w = text.width + 30;
		int h = text.height + 5;
		back.width = CommonUtil.RoundToInt(w);
		back.height = CommonUtil.RoundToInt(h);
		
		if(tween == null)
			tween = instance.practiceGuideObj.AddComponent<TweenScale>();
		
		tween.from = new Vector3(0f, instance.practiceGuideObj.transform.localScale.y, instance.practiceGuideObj.transform.localScale.z);
		tween.to = new Vector3(1f, 1f, instance.practiceGuideObj.transform.localScale.z);
		tween.duration = 0.3f;
		tween.ResetToBeginning();
		tween.Play(true);		
	}
	
	public static void HidePracticeGuide()
	{
		if(instance.practiceGuideObj == null)
			return;
		
		instance.practiceGuideObj.SetActive(false);
	}

	/// <summary>
	/// Same as SetArrowPosition but uses the given camera instead of the main one.
	/// </summary>
	public static void MoveArrowToPos( Vector3 pos, Camera camera )
	{
		Vector3 dest = pos;
		dest = camera.WorldToViewportPoint(dest);		
		SetArrowPosition(dest);
	}
    
	#region private implementation

	/// <summary>
	/// Advances to the next step after the step's delay unless a click or drag stops it first.
	/// </summary>
	private IEnumerator DelayRoutine(float delay)
	{
		yield return new WaitForSeconds(delay);
		Next();
	}		

	/// <summary>
	/// Only for the evolve step. The main character gets the serial offset, and each material copy
	/// gets the next lower number. For example, offset N with counts [2, 1] gives N-1 and N-2 to
	/// the first material and N-3 to the second. The material and count arrays are read with the
	/// same index.
	/// </summary>
	public static void AddTutorialCharacter(TUTORIAL_STEP step)
	{
		if(step == TUTORIAL_STEP.EVOLVE)
		{
			int csn = CommonConst.ENCHANT_TUTORIAL_CSN_OFFSET;
			
			CharacterData mainData = new CharacterData();
			mainData.character = CommonConst.EvolveTutorialCharacterID;
			mainData.level = CommonConst.EvolveMaxLevel;
			mainData.enchant_lv = CommonConst.EvolveMaxEnchantLevel;
			mainData.csn = csn;
			
			FriendManager.instance.AddMyCharacter(mainData, false);
			_tutorialCharacterCSN.Add(csn);
			
			for(int i=0; i<CommonConst.EvolveTutorialMaterial.Length; i++)
			{
				int id = CommonConst.EvolveTutorialMaterial[i];
				int count = CommonConst.EvolveTutorialMaterialCount[i];
				
				for(int j=0; j<count; j++)
				{
					csn--;
					
					CharacterData materialData = new CharacterData();
					materialData.character = id;
					materialData.level = 1;
					materialData.enchant_lv = 0;
					materialData.csn = csn;
					
					FriendManager.instance.AddMyCharacter(materialData, false);
					_tutorialCharacterCSN.Add(csn);
				}
			}

			// 정렬카드에서 튜토리얼 카드가 보이지 않는 버그 수정
			GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_MYCHARLIST_REFRESH));
		}
	}

	/// <summary>
	/// Removes every serial number recorded by AddTutorialCharacter from the player's character
	/// list.
	/// </summary>
	public static void RemoveTutorialCharacter(TUTORIAL_STEP step)
	{
		if(step == TUTORIAL_STEP.EVOLVE)
		{
			for(int i=0; i<_tutorialCharacterCSN.Count; i++)
			{
				FriendManager.instance.RemoveMyCharacter( _tutorialCharacterCSN[i] );
			}
		}
	}

	/// <summary>
	/// A tracked object goes through its layer camera into viewport space and then into overlay
	/// world space. Otherwise the stored viewport point is used. Setting z to 0 keeps the arrow on
	/// the UI plane.
	/// </summary>
	private void Update()
	{
		// 화살표 이미지 (수동 위치 지정)
		if(arrowPositionAssigned_)
		{
			Vector3 pos = Vector3.zero;
			
			if(arrowPositionObject_ != null)
			{
				Camera c = NGUITools.FindCameraForLayer(arrowPositionObject_.layer);
				pos = rootCamera.cachedCamera.ViewportToWorldPoint(c.WorldToViewportPoint(arrowPositionObject_.transform.position));
			}
			else
			{
				pos = rootCamera.cachedCamera.ViewportToWorldPoint(arrowPosition_);
			}
			
			pos.z = 0;
			
			instance.arrow.gameObject.transform.position = pos;
		}

		// The skill arrow gives way to any other visible overlay part and comes back when all of
		// them are hidden.
		if(arrowSkillPositionAssigned_)
		{
			if(instance.imageObject.activeSelf ||
				instance.fullimageObject.activeSelf ||
				instance.textObject.activeSelf ||
				instance.arrow.gameObject.activeSelf ||
                instance.descObject.activeSelf ||
				instance.customObject.activeSelf ) 
			{
				instance.arrowSkill.gameObject.SetActive(false);
			}
			else
			{
				instance.arrowSkill.gameObject.SetActive(true);
				
				Vector3 pos = rootCamera.cachedCamera.ViewportToWorldPoint(arrowSkillPosition_);
				pos.z=0;
				instance.arrowSkill.gameObject.transform.position = pos;
			}
		}
	}

	/// <summary>
	/// Stopping the delayed advance first keeps a pending DelayRoutine from calling Next a second
	/// time.
	/// </summary>
	private void OnClick()
	{
		StopCoroutine("DelayRoutine");
		Next();
		AudioManager.PlaySFX("click_01", 0, false);
	}
	
	/// <summary>
	/// Only a short rightward drag advances: x between 0 and 20 and y between -5 and 5, both
	/// exclusive. A delta of (10, 2) advances, while (25, 0) or (-3, 0) does not, though any drag
	/// still cancels the delayed advance.
	/// </summary>
	private void OnDrag(Vector2 delta)
	{
		StopCoroutine("DelayRoutine");
		
		if(delta.x > 0.0f && delta.x < 20.0f && delta.y > -5.0f && delta.y < 5.0f)
		{
			Next();
			instance.arrow.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The popup text key is built from the tutorial index, so index 3 gives "TUTORIAL_TEXT3".
	/// Level controls are off while the popup is open, and OnPopupClose turns them back on.
	/// </summary>
	private void OnSkip()
	{
		skipPopupUIObj.SetActive(true);
		TutorialData curStep = TutorialDataManager.instance.CurrentStep();
		if(curStep != null)
		{
			int tutStep = (int)CommonUtil.GetTutorialIndex(curStep.step);
			skipPopupLabel.text = Localization.LocalizeStatic(string.Format("TUTORIAL_TEXT{0}", tutStep));		
		}
		
		if(LevelManager.instance != null)
			LevelManager.instance.SetControlEnabled(false);
	}

	private void OnPopupClose()
	{
		skipPopupUIObj.SetActive(false);
		
		if(LevelManager.instance != null)
			LevelManager.instance.SetControlEnabled(true);
	}

	/// <summary>
	/// Asks for the end of the STAGE tutorial. The reply comes back to OnSkipSuccess on this object
	/// by method name. An analytics event with the player id is also sent.
	/// </summary>
	private void OnSkipOk()
	{
		FriendManager.instance.SendTutorialEnd( TUTORIAL_STEP.STAGE, this.gameObject, "OnSkipSuccess" );
		
		SingularSDK.Event("tutorial_complete", new object[] {"user_id", FriendManager.instance.myData.pid});
	}

	/// <summary>
	/// The overlay is ended and destroyed first, then the reply goes to StartTutorialEnd, and the
	/// game exits.
	/// </summary>
	private void OnSkipSuccess(string data)
	{
		TutorialUI.SetTutorialEnd( TUTORIAL_STEP.STAGE );

		FriendManager.instance.StartTutorialEnd( data );

        LevelManager.instance.ExitGame();
    }

	/// <summary>
	/// Expects CurrentStep to return data. Any instantiated prefab is removed first. A TOOLTIP step
	/// sends OnStepEnd and then shows its next step, so input stays blocked. Other steps undo
	/// SCENEANI changes, restore input, hide the overlay and only then send OnStepEnd.
	/// </summary>
	public void Next()
	{
		RemovePrefabObject();

        TutorialData curStep = TutorialDataManager.instance.CurrentStep();        
		
		if(curStep.action == TUTORIAL_TYPE.TOOLTIP)
        {            
            if (null != instance.eventListener_)
            {
                instance.eventListener_.SendMessage("OnStepEnd", curStep, SendMessageOptions.DontRequireReceiver);
            }
			
			Show(curStep.next, instance.eventListener_);
        }
		else
		{				
			if(curStep.action == TUTORIAL_TYPE.SCENEANI)
			{
                instance.SetForceHideSkipBtn(false);
                ControlUIManager.instance.ShowVirtualPad(true);
            }            
            
            EnableCollision(true);			
			HideDetail();

            if (null != instance.eventListener_)
            {
                instance.eventListener_.SendMessage("OnStepEnd", curStep, SendMessageOptions.DontRequireReceiver);
            }
		}
	}

	/// <summary>
	/// After ending the step, it switches to the main lobby scene. If the current scene is then
	/// Ready, it goes back to the previous scene.
	/// </summary>
	private void MoveToLobby()
	{
		Next();

		LobbySceneBase.instance.SwitchScene(LobbyScene.Main);

		if(LobbySceneBase.IsCurrentScene(LobbyScene.Ready))
		{
			LobbySceneBase.instance.SwitchToPrevScene();
		}
	}

	/// <summary>
	/// After reaching the lobby, it sends the Battle button event as if that navigation button had
	/// been pressed.
	/// </summary>
	private void MoveToGameMode()
	{
		MoveToLobby();
		LobbySceneBase.instance.SwitchScene(LobbyScene.Main);

		Monster.EventManager.SendEvent(GlobalEvents.GNB_OnClickButton, true, GNB.GNBButtonType.Battle);
	}

	public int GetRewardItem()
	{
		return rewardItem_;
	}
    
    /// <summary>
    /// True makes IsTutorialSkipEnable return false whatever the tutorial state, so HideDetail
    /// turns off the whole overlay.
    /// </summary>
    private void SetForceHideSkipBtn(bool show)
    {
        forceHideSkipBtn = show;
    }

	/// <summary>
	/// Turning collision off finds every UICamera except rootCamera and disables only those that
	/// are on, remembering each one. Turning it on re-enables only the remembered cameras, so
	/// cameras disabled elsewhere stay off. Destroyed cameras fail the null check and are skipped.
	/// </summary>
	private void EnableCollision(bool enable)
	{
		if(enable == false)
		{			
			UICamera[] cameraArray = FindObjectsOfType(typeof(UICamera)) as UICamera[];
			foreach(UICamera c in cameraArray)
			{
				if(null == c)
					continue;
				
				if(c == rootCamera)
					continue;
				
				if(c.IsCollisionEnabled())
				{					
					c.EnableCollision(false);
					cameraList_.Add(c);
				}
			}
		}
		else
		{

			foreach(UICamera c in cameraList_)
			{
				if(null == c)
					continue;

				c.EnableCollision(true);
			}
			
			cameraList_.Clear();
		}
	}  	
	
	/// <summary>
	/// Destroyed immediately so a following Show can put a new prefab under prefabRoot in the same
	/// frame.
	/// </summary>
	private void RemovePrefabObject()
	{
		if(instance.prefabObject != null)
		{
			DestroyImmediate(instance.prefabObject);
			instance.prefabObject = null;
		}		
	}

	/// <summary>
	/// Clearing instance_ makes the next access load a new overlay.
	/// </summary>
	private void DestroyPopup()
	{
		DestroyImmediate(gameObject);
		instance_ = null;
	}


	/// <summary>
	/// Reveals one more character after each wait, so "abc" shows "a", then "ab", then "abc". The
	/// 0.001 s wait usually lasts one frame per step.
	/// </summary>
	private IEnumerator TextReadAction(UILabel label, string fullText)
	{
		int showNum = 0;		
		while(fullText.Length > showNum)
		{
			label.text = fullText.Substring(0, showNum + 1);
			yield return new WaitForSeconds(0.001f);
			showNum++;
		}
	}	
	#endregion

	#region public statics
	/// <summary>
	/// Creates the overlay from its prefab at the origin on first access, so any static method that
	/// reads instance brings the overlay into being. isCreateInstance checks for it without
	/// creating it.
	/// </summary>
	public static TutorialUI instance { 
		get { 
			if(null == instance_) {
                GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/TutorialUI.prefab");
                GameObject go = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
                instance_ = go.GetComponent<TutorialUI>();
			}
			return instance_; 
		} 
	}
	
	public static bool isCreateInstance {
		get { return (null != instance_); }
	}

	/// <summary>
	/// The current step's text is used as a format string. For example, "{0} left" with argument 3
	/// gives "3 left".
	/// </summary>
	public static void SetTextLabelFormat(params object[] args)
	{
		// 특정스텝 텍스트 동적으로 사용시) 튜토리얼 데이타 수정없이 수정 하고자 할때 사용
		TutorialData data = TutorialDataManager.instance.CurrentStep();
		instance.textLabel.text = string.Format (data.text, args);
	}

	/// <summary>
	/// Does nothing if the overlay was never created. Otherwise it hides and destroys the overlay
	/// and, when text is not empty, reads it as JSON.
	/// </summary>
	public static void SetTutorialEnd(TUTORIAL_STEP step, string text = "")
	{
        if (instance_ != null)
		{
			Hide();
			
			instance.DestroyPopup();
			
			if(string.Empty != text)
			{
				int addcoin = 0;
				bool messageBox = false;
				// "coin" sets the player's coin total, "addcoin" and "message_box" are kept for
				// the reward popup, and "mission_list" is handed to MissionManager.
				JsonReader reader = new JsonReader(text);
				while ( reader.Read() )
				{
					if(JsonUtil.IsPropertyName(reader, "coin"))
						FriendManager.instance.myData.coin = JsonUtil.GetValueInt(reader);  
					else if(JsonUtil.IsPropertyName(reader, "addcoin"))
						addcoin = JsonUtil.GetValueInt(reader);
					else if(JsonUtil.IsPropertyName(reader, "message_box"))
						messageBox = JsonUtil.GetValueBoolean(reader);
					else if(JsonUtil.IsPropertyName(reader, "mission_list"))
						MissionManager.UpdateMissionList(reader, true, true);
				}
				reader.Close();

				// The coin reward popup appears only for a positive addcoin. A UI update event is
				// sent either way once the reply has been read.
				if(addcoin > 0)
					TutorialRewardItemUI.Show(REWARD_TYPE.COIN, 0, addcoin, step, messageBox);

				GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE));
			}
		}
	}

	#endregion
}
