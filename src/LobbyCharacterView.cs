/*
 * Shows lobby characters in view slots, where slot n maps to dataList[n - 1]. Loading a character
 * destroys the slot's previous object and creates a new one under this transform. It then disables
 * its navigation and controller, strips combat components, sizes it from an AI prefab, wires its
 * particle and billboard effects to the view's cameras and starts an idle or intro animation.
 * Start records the base field of view and each slot's initial Y rotation, which OnEnable and
 * InitRotate later restore. Update (pinch zoom) and RotateDelta (rotation and vertical pan) share
 * _firstOpen, _firstZoomOut, _camPos and initX on _charCamera and _character. cData caches
 * CharacterData for six slots so the click handlers can open info popups.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/lobby/LobbyCharacterView")]
public class LobbyCharacterView : MonoBehaviour
{
	/// <summary>The view slots (1-based) that the result screens load their character into.</summary>
	public static class STYLE
	{
		public const int DEFAULT = 1;
	}

	#region Property

    /// <summary>
    /// Per-slot view data; slot 0 or a slot past the array length throws IndexOutOfRangeException.
    /// Start iterates it without a null check, so it must be assigned.
    /// </summary>
    public CharacterViewData[] dataList;

	/// <summary>
	/// Start reads its field of view as the base for UpdateFOV, and SetAspectRatio uses it without
	/// a null check.
	/// </summary>
	public Camera mainCamera;
    public Camera subCamera;

    /// <summary>
    /// Optional; when set, LoadCharacter activates it and shows the effect for the loaded
    /// character's grade.
    /// </summary>
    public LobbyCharacterBackgroundFX characterBGFx;
    public UICamera uiCamera;
    
    /// <summary>
    /// Copied into uiCamera.eventReceiverMask once, in Start.
    /// </summary>
    public LayerMask uiCameraEventMask;

	/// <summary>
	/// Only permits the intro; LoadCharacter also requires the character to be a beyond, immortal,
	/// guild monster, high-grade pet or training character.
	/// </summary>
	public bool playIntroAni;
	/// <summary>
	/// When true, the private LoadCharacter multiplies the final scale by the character data's
	/// uiSizeRegulate.
	/// </summary>
	public bool bUISizeRegulate = false;
    
    /// <summary>
    /// When true, UpdateFOV does nothing and CalcLobbyCamera sets the field of view from the
    /// character's height and distance instead.
    /// </summary>
    public bool isCalFovByDistance;
	/// <summary>
	/// While locked, Update ignores pinches and RotateDelta still rotates but stops before panning.
	/// </summary>
	private bool _lock;
	public bool Lock { get { return _lock; } set { _lock = value; } }
	public CharacterViewData[] DataList { get { return dataList; } }
	public float ScaleFactor { get { return scaleFactor; } set { scaleFactor = value; } }

	/// <summary>
	/// Clamps _charCamera.orthographicSize in Update: x is the lower bound (0.5) and y the upper
	/// bound (1.5).
	/// </summary>
	[Tooltip("X : ZoomIn, Y : ZoomOut")]
	private Vector2 _minmaxSize = new Vector2(0.5f, 1.5f);
	private Vector2 _minmaxPos	 = new Vector2(-150, 150);
	
	/// <summary>
	/// Orthographic camera that pinch zoom and vertical panning act on. Billboards and the touch
	/// hit test prefer it over mainCamera.
	/// </summary>
	public Camera _charCamera = null;

	/// <summary>
	/// Object shifted horizontally by zoom: Update sets its local x to orthographicSize * initX.
	/// </summary>
	public GameObject _character = null;
	public float scaleFactor = 1.0f;
	/// <summary>
	/// Applied to mainCamera in Start only when the camera renders into a texture.
	/// </summary>
	public float aspectRatio = 1.0f;
	/// <summary>
	/// Char camera position captured at the first zoom-out frame; its y is the height that zooming
	/// out lerps from.
	/// </summary>
	private Vector3 _camPos = Vector3.zero;

	/// <summary>
	/// Set on enable and cleared by the first pinch that changes zoom; until then RotateDelta
	/// rotates without panning.
	/// </summary>
	private bool _firstOpen = true;
	
	/// <summary>
	/// Its local rectangle decides whether both touches of a pinch land on the character;
	/// InitCamera recenters it.
	/// </summary>
	public BoxCollider2D _boxCollider;
	private bool _firstZoomOut = false;

    /// <summary>
    /// Mirrors the cam_pivot x position across zero before placing mainCamera there.
    /// </summary>
    public bool isReversPivot;

	/// <summary>
	/// Base horizontal position of _character at orthographic size 1. Example: size 0.5 and initX
	/// -200 give x = -100.
	/// </summary>
	private float initX = -200f;

    /// <summary>
    /// -1 leaves the loaded character's layers alone; any other value moves the object to this
    /// layer.
    /// </summary>
    public int layer = -1;
	#endregion

	#region Start

    /// <summary>
    /// Set in Start. OnEnable and InitRotate do nothing while it is false, and CalcLobbyCamera
    /// captures the origin camera position only while it is false.
    /// </summary>
    private bool isStarted_ = false;
    /// <summary>
    /// Base field of view captured in Start, which UpdateFOV widens for tall screens.
    /// </summary>
    private float fov_;

    /// <summary>
    /// Only one is held for the whole view: each load overwrites it, and every HasClip call passes
    /// it whichever slot is playing.
    /// </summary>
    private AnimationController aniCtrl_;
    
    void Start()
    {
        isStarted_ = true;

		if(null != mainCamera) 
		{
			fov_ = mainCamera.fieldOfView;

			// A camera rendering to a texture takes the stored aspect ratio instead of the
			// screen-based field of view adjustment.
			if (null != mainCamera.targetTexture)
			{
                mainCamera.aspect = aspectRatio;
			}
			else
			{
            	UpdateFOV();
			}
		}

		foreach (var each in dataList)
		{
			// Recorded so InitRotate can later reset rotateY after RotateDelta has changed it.
			each.initialRotateY = each.rotateY;
		}

        if(null != uiCamera)
        {
            uiCamera.eventReceiverMask = uiCameraEventMask;
        }

		// Hook for subclasses, run after all the setup above.
		OnStart();
    }

	protected virtual void OnStart()
	{

	}

	void OnDestroy()
	{
		// loadCount is static, so destroying any instance restarts the ten-load collection count
		// for every instance.
		loadCount = 0;
	}

    /// <summary>
    /// Stored as well so that a Start which runs later, on a texture-backed camera, applies the
    /// same ratio; mainCamera must be assigned.
    /// </summary>
    public void SetAspectRatio(float aspectRatio)
    {
        this.aspectRatio = aspectRatio;
        mainCamera.aspect = aspectRatio;
    }
    
    void UpdateFOV()
    {
        if (isCalFovByDistance)
            return;

        // Height over width, so a screen 768 high and 1024 wide gives 0.75, above 0.6, and a base
        // field of view of 30 becomes 30 * 0.75 / 0.6 = 37.5. At 0.6 or below the base is kept.
        float cameraratio = (float)Screen.height / (float)Screen.width;

        if (cameraratio >= 0.6f)
            mainCamera.fieldOfView = (fov_ * cameraratio) / 0.6f;
        else
            mainCamera.fieldOfView = fov_;

        // Keeps the sub camera framing identical to the main camera.
        if (null != subCamera) subCamera.fieldOfView = this.mainCamera.fieldOfView;
    }

    void OnEnable()
    {
        // The first OnEnable runs before Start, when slots are not yet set up, so only re-enables
        // do this work.
        if (!isStarted_)
            return;
        
		foreach (var each in dataList)
		{
			PlayAnimation(each);
			InitRotate(each);
		}

		if(null != _character)
		{
			// Reads the current x, which Update has set to orthographicSize * initX, so it equals
			// the previous base only at size 1.
			initX = _character.transform.localPosition.x;
		}
		
		_firstOpen = true;
    }

    void InitRotate(CharacterViewData viewData)
    {
        if (!isStarted_)
            return;

        // Rotation restores only Y; X and Z come straight from the slot's stored values.
        viewData.rotateY = viewData.initialRotateY;
        if (null != viewData.characterObj_)
        {
            Quaternion rotation = new Quaternion();
            rotation.eulerAngles = new Vector3(viewData.rotateX, viewData.rotateY, viewData.rotateZ);
        	viewData.characterObj_.transform.localRotation = rotation;
        }

    }

    /// <summary>
    /// Resets pan and zoom. Size 1 makes Update's x = size * initX equal the given position.
    /// Requires _charCamera, _character and _boxCollider to be assigned.
    /// </summary>
    public void InitCamera(float a_charPosX = -200.0f)
    {
		Vector3 vec = _charCamera.transform.localPosition;
        vec.x = vec.y = 0f;
        _charCamera.transform.localPosition = vec;
        _charCamera.orthographicSize = 1f;

		Vector3 pos = _character.transform.localPosition;
		
		initX = a_charPosX;
		pos.x = initX;
		_character.transform.localPosition = pos;

		_boxCollider.center = Vector2.zero;
        _firstZoomOut = false;
    }
    

    public GameObject LoadBoss(int slot, int character, bool hideShadow, bool force = false)
    {
        // The id and shadow flag are recorded before the id check, so an id of 0 or below returns
        // null and leaves any existing object in place.
        var data = dataList[slot - 1];

        data.currentId_ = character;
        data.hideShadow = hideShadow;

        if (character <= 0)
        {
            return null;
        }

        LoadBoss(data, character);

		if(null != data.characterObj_)
		{
			// Pushes the root's layer down to every child so the whole model renders on the same
			// layer.
			TransformExtentions.LayerChildren(data.characterObj_.transform, data.characterObj_.layer);
		}

        return data.characterObj_;
    }

    /// <summary>
    /// Loads with skin 0 and enchant 0 and tries only the _AI and _MobAI prefabs. Scale is
    /// viewData.scale * scaleFactor when an AI is found, otherwise 1, without the AI's own scale.
    /// </summary>
    GameObject LoadBoss(CharacterViewData viewData, int character)
    {
        if (null != viewData.characterObj_)
        {
            // Destroyed immediately so the new object never coexists with the old one under this
            // transform.
            DestroyImmediate(viewData.characterObj_);
        }

        viewData.characterObj_ = 
            CharacterDataManager.CreateCharacterObject(character, CommonConst.DefaultMaxCharacterLevel, 0, Vector3.zero, Quaternion.identity, 0, null);
        viewData.characterObj_.transform.parent = transform;
        CommonUtil.GetUint(viewData.characterObj_);

        // Navigation and character control are disabled so the display model does not move by
        // itself.
        NavMeshAgent nav = viewData.characterObj_.GetComponent<NavMeshAgent>();
        if (nav != null)
            nav.enabled = false;

        CharacterController controller = viewData.characterObj_.GetComponent<CharacterController>();
        if (null != controller)
            controller.enabled = false;

        RemoveComponents(viewData.characterObj_);

        aniCtrl_ = viewData.characterObj_.GetComponentInChildren<AnimationController>();
        if (null == aniCtrl_)
        {
            Debug.LogWarning("AnimationController has null.");
        }

        string prefabName = CharacterDataManager.GetCharacterPrefabName(character);
        GameObject aiObj =
            AssetBundleLoader.Load<GameObject>("ai/ai/" + prefabName + "_AI.prefab");

        if (null == aiObj)
        {
            aiObj = AssetBundleLoader.Load<GameObject>("ai/ai/" + prefabName + "_MobAI.prefab");
        }

        AI ai = aiObj ? aiObj.GetComponent<AI>() : null;

        float height = 0;
        float scale = 1f;
        if (ai != null)
        {
            height = ai.data.height;
            scale = viewData.scale * scaleFactor;
        }

        if (height <= 0)
        {
            height = LevelLoader.GetHeight(viewData.characterObj_);
        }
		
		viewData.characterObj_.transform.localScale = new Vector3(scale, scale, scale);
        viewData.characterObj_.transform.localRotation = Quaternion.Euler(new Vector3(viewData.rotateX, viewData.rotateY, viewData.rotateZ));
		viewData.characterObj_.transform.localPosition = viewData.localPosition;
        
		// Particle factor is 1.5 times the scale; a scale of 2 multiplies start speed, size and
		// gravity by 3.
		float advScale = scale + scale / 2;
        ParticleSystem[] pss = viewData.characterObj_.GetComponentsInChildren<ParticleSystem>();
        foreach (var each in pss)
        {
            each.startSpeed = each.startSpeed * advScale;
            each.startSize = each.startSize * advScale;
            each.gravityModifier = each.gravityModifier * advScale;
        }

        NcParticleSystem[] ncPS = viewData.characterObj_.GetComponentsInChildren<NcParticleSystem>();
        if (ncPS != null && 0 < ncPS.Length)
        {
            // Registers the particles with every view camera that is assigned; null cameras are
            // skipped inside AddRenderEventCall.
            AddRenderEventCall(mainCamera, ncPS);
            AddRenderEventCall(subCamera, ncPS);
            AddRenderEventCall(_charCamera, ncPS);
        }

        NcBillboard[] ncBillboards = viewData.characterObj_.GetComponentsInChildren<NcBillboard>(true);
        if (ncBillboards != null && 0 < ncBillboards.Length)
        {
            for (int i = 0; i < ncBillboards.Length; i++)
            {
                // Billboards face the character camera when there is one, otherwise the main
                // camera.
                if (null != _charCamera)
                {
                    ncBillboards[i].mainCamera = _charCamera;
                }
                else if (null != mainCamera)
                {
                    ncBillboards[i].mainCamera = mainCamera;
                }
            }
        }

        RenderQueueModifier third = this.gameObject.GetComponent<RenderQueueModifier>();
        if (null != third)
        {
            // Flags the render queue component to refresh for the newly added renderers.
            third.m_needUpdate = true;
        }

		if(layer != -1)
			CommonUtil.ChangeLayer(viewData.characterObj_, layer);

        if (viewData.hideShadow)
        {
            HideShadow(viewData.characterObj_);
        }

        // Counts loads across every instance; on the tenth it unloads unused assets, forces a
        // collection of generation 0, waits for finalizers and restarts the count.
        if (++loadCount >= 10)
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect(0, System.GCCollectionMode.Forced);
            System.GC.WaitForPendingFinalizers();
            loadCount = 0;
        }
        
        PlayAnimation(viewData);

        return viewData.characterObj_;
    }

	/// <summary>
	/// Static, shared by all instances, and reset by OnDestroy and by each tenth load.
	/// </summary>
	private static int loadCount = 0;

	public GameObject LoadCharacter(int slot
			, int character
			, bool hideShadow
			, bool attachDarkEffect = false
			, int skinIdx = 0
			, bool force = false
            , int enchant_lv = 0)
    {
        // Returns null both when nothing changed and when the id does not exist, so callers cannot
        // tell a skipped reload from a failed one by the result alone.
        var data = dataList[slot - 1];

        if (!force &&
			data.currentId_ == character &&
			data.skinIdx_   == skinIdx &&
            data.enchantLv  == enchant_lv) return null;

		if (null != data.characterObj_)
		{
			Destroy(data.characterObj_);
		}

        // The new state is recorded before the existence check, so a nonexistent id still becomes
        // current and an identical repeat call is skipped.
        data.currentId_ = character;
		data.skinIdx_   = skinIdx;
        data.enchantLv  = enchant_lv;
		data.hideShadow = hideShadow;

        // By this point the old object has been destroyed, so an unknown id leaves the slot empty.
        if (false == CharacterDataManager.IsExistCharacterId(character))
        {
            return null;
        }
        
        LoadCharacter(data, character, skinIdx, enchant_lv);

        // 등급에 따른 배경 이펙트 교체
        int grade = CharacterDataManager.GetCharacterGrade(character);
        SetCharacterBackgroundImageByGrade(grade);

        // Must follow the load, because the camera is placed from the new object's height and
        // cam_pivot child.
        CalcLobbyCamera(data);

		if(null != data.characterObj_)
		{
			TransformExtentions.LayerChildren(data.characterObj_.transform, data.characterObj_.layer);
		}

        RenderQueueModifier render = this.gameObject.GetComponent<RenderQueueModifier>();
        if (null != render)
        {
            render.m_needUpdate = true;
        }

        return data.characterObj_;
    }

    /// <summary>
    /// Only acts with a perspective mainCamera and isCalFovByDistance set.
    /// </summary>
    void CalcLobbyCamera(CharacterViewData viewData)
    {
        //	하드코딩에 의해서 위치를 제어되는 캐릭터가 많지만 mainCamera에서 엔진이 붙임 처리.
        //	Fov를 항상 갱신해야 함.
        if (null != this.mainCamera && !this.mainCamera.isOrthoGraphic && isCalFovByDistance)
        {
            if (!this.isStarted_)
            {
                // Captured only before Start; if the first call comes after Start,
                // originMainCameraPos_ keeps its Vector3.zero default.
                this.originMainCameraPos_ = this.mainCamera.transform.position;
            }
            // Resets the character's facing first so the pivot position below is read from the
            // initial rotation.
            InitRotate(viewData);

            float height = LevelLoader.GetHeight(viewData.characterObj_);
            //	Engine mainCamera..
            Vector3 mainCameraPos = Vector3.zero;

            //	Engine가 붙이는 이름
            Transform camPivot = viewData.characterObj_.transform.FindByContanName("cam_pivot");
            if (null != camPivot)
            {
                //	Engine
                mainCameraPos = camPivot.position;
                if (isReversPivot)
                {
                    mainCameraPos.x *= -1f;
                }

                // The pivot's name is split on commas and its second part is parsed as the field
                // of view. A pivot named "cam_pivot,35" gives 35 and returns before the
                // height-based calculation; a part that is not a number makes float.Parse throw
                // FormatException.
                string[] splits = camPivot.name.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                if (splits.Length >= 2)
                {
                    float fov = float.Parse(splits[1], System.Globalization.CultureInfo.InvariantCulture);
                    this.mainCamera.fieldOfView = fov;
                    this.mainCamera.transform.position = mainCameraPos;
                    return;
                }
            }
            else
            {
                // Without a pivot the camera keeps its origin x and z and is raised to the top of
                // the character.
                mainCameraPos = this.originMainCameraPos_;
                mainCameraPos.y = (viewData.characterObj_.transform.position.y + height);
            }

            // Aims at the character's mid-height.
            Vector3 charPosition = viewData.characterObj_.transform.position + (Vector3.up * (height * 0.5f));
            Vector3 targetDir = charPosition - mainCameraPos;

            //	Forward 방향으로 날아가는 벡터 길이
            float timeToImpact = Vector3.Distance(mainCameraPos, charPosition);
            // The height-based angle is narrowed by 0.8, so 22.62 degrees becomes about 18.1.
            this.mainCamera.fieldOfView = (this.FOVForHeightAndDistance(height, timeToImpact) * 0.8f);
            this.mainCamera.transform.position = mainCameraPos;
        }
    }
    
    float FrustumHeightAtDistance(float distance)
    {
        // Inverse of FOVForHeightAndDistance; at 60 degrees and distance 10 it gives 2 * 10 *
        // tan(30) = 11.55.
        return 2.0f * distance * Mathf.Tan(this.mainCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
    }

    //Calculates FOV needed to have a specified height at a certain distance from the camera.
    float FOVForHeightAndDistance(float height, float distance)
    {
        // Example: height 2 at distance 5 gives 2 * atan(0.2) = 22.62 degrees.
        return 2.0f * Mathf.Atan(height * 0.5f / distance) * Mathf.Rad2Deg;
    }


    public GameObject LoadCharacter(int slot, CharacterData characterData, bool hideShadow)
    {
		// Stored before loading, including null. cData has six entries, so a slot above 6 throws
		// here.
		cData[slot - 1] = characterData;
		
        if (null != characterData)
        {
            return LoadCharacter(slot, characterData.character, hideShadow,
                        characterData.HasDarkEnchanted,
                        characterData.skinIdx,
                        false,
                        characterData.enchant_lv);
        }
        else
        {
            // Null data loads id 0 with skin 0 and enchant 0.
            return LoadCharacter(slot, 0, hideShadow, false, 0);
        }
        
    }

    /// <summary>Loads the character into the slot with its shadow shown.</summary>
    public GameObject LoadCharacter(int slot, CharacterData characterData)
    {
        return LoadCharacter(slot, characterData, false);
    }

    /// <summary>Loads the character (0 removes the slot's character) with its shadow shown.</summary>
    public GameObject LoadCharacter(int slot, int character)
    {
        // Uses force false, skin 0 and enchant 0, so repeating the current id with those values
        // returns null without reloading.
        return LoadCharacter(slot, character, false);
    }

    public void SetCharacterBackgroundImageByGrade(int grade)
    {
        if (null != characterBGFx)
        {
            // Activated on demand so a hidden effect object is shown for the new grade.
            if (!characterBGFx.gameObject.activeSelf)
            {
                characterBGFx.gameObject.SetActive(true);
            }

            characterBGFx.Show(grade);
        }
    }

    /// <summary>
    /// Unlike LoadBoss, this uses the skin and enchant level and also tries a _PetAI prefab. It
    /// multiplies in the AI's own scale, adds a scene-specific child resize and may play an intro.
    /// </summary>
    GameObject LoadCharacter(CharacterViewData viewData, int character, int skinIdx, int enchant_lv)
    {
        if (null != viewData.characterObj_)
        {
            DestroyImmediate(viewData.characterObj_);
        }

		viewData.characterObj_ = CharacterDataManager.CreateCharacterObject(character, CommonConst.DefaultMaxCharacterLevel, enchant_lv, Vector3.zero, Quaternion.identity, skinIdx, null);
		
		viewData.characterObj_.transform.parent = transform;
        CommonUtil.GetUint(viewData.characterObj_);

		NavMeshAgent nav = viewData.characterObj_.GetComponent<NavMeshAgent>();
		if (nav != null)
			nav.enabled = false;

		CharacterController controller = viewData.characterObj_.GetComponent<CharacterController>();
		if (null != controller)
			controller.enabled = false;


        RemoveComponents(viewData.characterObj_);

		aniCtrl_ = viewData.characterObj_.GetComponentInChildren<AnimationController>();
		if ( null == aniCtrl_ ) {
			Debug.LogWarning( "AnimationController has null." );
		}

        // ai로 부터 크기를 잡는다.

        string prefabName;

        // The skin prefab is used only for a positive skin index for which GetCharacterController
        // answers true.
        if (skinIdx > 0 && CharacterDataManager.GetCharacterController(skinIdx))
            prefabName = CharacterDataManager.GetCharacterSkinPrefabName(character, skinIdx);
        else
			prefabName = CharacterDataManager.GetCharacterPrefabName(character);

		// One builder is cleared and reused for the _AI, _MobAI and _PetAI paths, tried in that
		// order until one loads.
		System.Text.StringBuilder strBuilder = new System.Text.StringBuilder(128);
		strBuilder.AppendFormat("ai/ai/{0}_AI.prefab", prefabName);

		GameObject aiObj = AssetBundleLoader.Load<GameObject>(strBuilder.ToString());
		if ( null == aiObj ) {
			strBuilder.Remove(0, strBuilder.Length);
			strBuilder.AppendFormat("ai/ai/{0}_MobAI.prefab", prefabName);

			aiObj = AssetBundleLoader.Load<GameObject>(strBuilder.ToString());
			if ( null == aiObj ) {
				strBuilder.Remove(0, strBuilder.Length);
				strBuilder.AppendFormat("ai/ai/{0}_PetAI.prefab", prefabName);

				aiObj = AssetBundleLoader.Load<GameObject>(strBuilder.ToString());
			}
		}

		AI ai = aiObj != null ? aiObj.GetComponent<AI>() : null;

		float height = 0;
		float scale = 1f;
		if (ai != null) {
			height = ai.data.height;
			// Example: AI scale 1.2, slot scale 0.8 and scaleFactor 1 give 0.96, since GetScale
			// returns 1.
			scale = ai.data.scale * viewData.scale * scaleFactor * GetScale( ai.data.scale * height );
		}

		if (height <= 0) {
			height = LevelLoader.GetHeight( viewData.characterObj_ );
		}
		
		if (bUISizeRegulate)
        {            
            // Looks up the larger of the skin index and the character id, so a skin index of 0
            // uses the character's own data.
            sCharacterData charData = CharacterDataManager.GetCharacterData(skinIdx >= character ? skinIdx : character);
            if(charData != null)
            {
                scale *= charData.uiSizeRegulate;
            }
        }

		viewData.characterObj_.transform.localPosition = viewData.localPosition;
		viewData.characterObj_.transform.localRotation = Quaternion.Euler(new Vector3(viewData.rotateX, viewData.rotateY, viewData.rotateZ));
		viewData.characterObj_.transform.localScale = new Vector3(scale, scale, scale);

        // Particle factor is scale minus scale to the fifth over 4. Scale 1 gives 0.75, scale 0.8
        // gives about 0.718 and scale 1.2 about 0.578; above about 1.41 the factor turns negative.
        float advScale = scale - Mathf.Pow(scale, 5.0f) / 4;

		// Includes inactive particle objects so they are scaled before the next loop switches them
		// all on.
		ParticleSystem[] parts = viewData.characterObj_.GetComponentsInChildren<ParticleSystem>(true);
		for (int i = 0; i < parts.Length; i++)
		{
			ParticleSystem ps = parts[i];
			ps.startSpeed = ps.startSpeed * advScale;
			ps.startSize = ps.startSize * advScale;
			ps.gravityModifier = ps.gravityModifier * advScale;
		}
		for (int i = 0; i < parts.Length; i++)
            parts[i].gameObject.SetActive(true);

        NcParticleSystem[] ncPS = viewData.characterObj_.GetComponentsInChildren<NcParticleSystem>(true);
        if (ncPS != null && 0 < ncPS.Length)
        {
            AddRenderEventCall(mainCamera, ncPS);
            AddRenderEventCall(subCamera, ncPS);
            AddRenderEventCall(_charCamera, ncPS);
        }

        NcBillboard[] ncBillboards = viewData.characterObj_.GetComponentsInChildren<NcBillboard>(true);
        if (ncBillboards != null && 0 < ncBillboards.Length)
        {
            for (int i = 0; i < ncBillboards.Length; i++)
            {
                if (null != _charCamera)
                {
                    ncBillboards[i].mainCamera = _charCamera;
                }
                else if (null != mainCamera)
                {
                    ncBillboards[i].mainCamera = mainCamera;
                }
            }
        }

		if (layer != -1)
			CommonUtil.ChangeLayer(viewData.characterObj_, layer);

		// The slot's own layer is applied after the view-wide one, so it takes precedence.
		if(viewData.layer != -1)
			CommonUtil.ChangeLayer(viewData.characterObj_, viewData.layer);

        if (viewData.hideShadow)
        {
            HideShadow(viewData.characterObj_);
        }

        if (++loadCount >= 10)
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect(0, System.GCCollectionMode.Forced);
            System.GC.WaitForPendingFinalizers();
            loadCount = 0;
        }

        LobbyScene scene = LobbySceneBase.GetCurrentScene();
		
		if (scene == LobbyScene.UserInfo || scene == LobbyScene.Manage || scene == LobbyScene.CostumeShop)
		{
			// In these three scenes the child is shrunk against the AI scale. A local scale of 1
			// with AI scale 1.2 becomes 1 / 1.2 * 0.95, about 0.79.
			Transform cotactName = viewData.characterObj_.transform.FindChildren("monster_number_one_fix");

			if (null != cotactName)
			{
				float objScale = 1f;

				if (null != ai)
					objScale = ai.data.scale;

				float cotactScale = (cotactName.localScale.x / objScale) * 0.95f;
				cotactName.localScale = new Vector3(cotactScale, cotactScale, cotactScale);
			}
		}

		// Only the class checks below use the positive id; the object was already created with the
		// original value.
		if (character < 0)
		{
			character = character * (-1);
		}

        bool isBeyondCharacter = CharacterDataManager.CheckBeyondCharacter(character) || CharacterDataManager.CheckBeyondCharacter(skinIdx);
        bool isImmortalCharacter = CharacterDataManager.IsClassById(character, CHARACTER_CLASS.IMMORTAL) || CharacterDataManager.IsClassById(skinIdx, CHARACTER_CLASS.IMMORTAL);
        bool isGuildMonstorCharacter = CharacterDataManager.IsClassById(character, CHARACTER_CLASS.GUILD_MONSTER);
        bool isPetCharacter = CharacterDataManager.IsClassById(character, CHARACTER_CLASS.PET)
            && (CharacterDataManager.GetCharacterGrade(character) >= CommonConst.PET_INTRO_PLAY_MIN_GRADE);
		bool isTraining = CharacterDataManager.IsTrainingCharacter(character);
        // An intro plays only when the inspector allows it and the character matches one of the
        // special kinds.
        bool bPlayIntroAni = (true == playIntroAni) && (isBeyondCharacter || isImmortalCharacter || isGuildMonstorCharacter || isPetCharacter || isTraining);

		PlayAnimation(viewData, bPlayIntroAni);

		return viewData.characterObj_;
    }

    /// <summary>
    /// Adds an NsRenderManager to the camera if it has none and registers each non-null effect;
    /// each load registers its new effects again.
    /// </summary>
    private void AddRenderEventCall(Camera camera, NcParticleSystem[] ncParticles)
    {
        if (null != camera && ncParticles != null && 0 < ncParticles.Length)
        {
            NsRenderManager grid = camera.GetComponent<NsRenderManager>();
            if (grid == null)
                grid = camera.gameObject.AddComponent<NsRenderManager>();
            for (int i = 0; i < ncParticles.Length; i++)
            {
                if (null != ncParticles[i])
                {
                    grid.AddRenderEventCall(ncParticles[i]);
                }
            }
        }
    }

    public Animation GetAnimation(int slot)
    {
        // Returns the slot's characterAnim, but only while a character object is loaded.
        var data = dataList[slot - 1];
		if (null == data.characterObj_)
			return null;

        return data.characterAnim;
    }

    public void PlayAnimation(int slot, string name)
    {
		Animation anim = GetAnimation(slot);
		if (null == anim) return;
		
		// HasClip checks against aniCtrl_, which belongs to the most recently loaded character.
		if( CommonUtil.HasClip( ref anim, name, aniCtrl_ ) ) 
		{
			anim.Play(name);
		}
		else
		{
			Debug.LogWarning( ">>>>> Not exist animation : " + name );
		}
    }

    public void PlayAnimation(int slot, string firstAnimationName, string afterAnimationName)
    {
		Animation anim = GetAnimation(slot);
		if (null == anim) return;

        // In SliverStar PvP mode the requested names are ignored: wait plays and queues wait, or
        // else idle plays and queues wait.
        if (SharedData.pvpMode == PVP_Mode.SliverStar)
        {
			if( CommonUtil.HasClip( ref anim, "wait", aniCtrl_ ) ) 
			{
				anim.Play("wait");
				if( CommonUtil.HasClip( ref anim, "wait", aniCtrl_ ) ) 
				{
					anim.PlayQueued("wait");
				}
			}
			else if( CommonUtil.HasClip( ref anim, "idle", aniCtrl_ ) ) 
			{
				anim.Play("idle");
				if( CommonUtil.HasClip( ref anim, "wait", aniCtrl_ ) ) 
				{
					anim.PlayQueued("wait");
				}
			}
        }
        else
        {
			// The follow-up clip is queued only when the first clip exists; a missing first clip
			// only logs a warning.
			if( CommonUtil.HasClip( ref anim, firstAnimationName, aniCtrl_ ) ) 
			{
				anim.Play(firstAnimationName);
				if( CommonUtil.HasClip( ref anim, afterAnimationName, aniCtrl_ ) ) 
				{
					anim.PlayQueued(afterAnimationName);
				}
			}
			else
			{
				Debug.LogWarning( ">>>>> Not exist animation : " + firstAnimationName );
			}
        }
		
    } 

    void PlayAnimation(CharacterViewData viewData, bool playIntro = false)
    {
        PlayAnimation(viewData.characterObj_, playIntro);
    }

    /// <summary>
    /// Plays intro on the first Animation that has it, then plays idle, or wait when idle is
    /// missing, on the first Animation that has either. The second clip is queued behind the intro
    /// and the method stops after the first match.
    /// </summary>
    public void PlayAnimation(GameObject obj, bool playIntro = false)
    {
		if (null == obj)
			return;

        var anims = obj.GetComponentsInChildren<Animation>();
        if (anims == null)
            return;

        bool isPlayIntro = false;

		if (playIntro)
		{
			for (int i = 0; i < anims.Length; i++)
			{
				Animation anim = anims[i];
				if( CommonUtil.HasClip( ref anim, "intro", aniCtrl_ ) ) 
				{
				    anim.Play("intro");
				    isPlayIntro = true;
				    break;
				}
			}
		}

        for (int i = 0; i < anims.Length; i++)
        {
			Animation anim = anims[i];
			if( CommonUtil.HasClip( ref anim, "idle", aniCtrl_ ) ) 
			{
				if (isPlayIntro)
				{
				    anim.PlayQueued("idle");
				}
				else
				{
				    anim.Play("idle");
				}
				
				return;
			}
			else if( CommonUtil.HasClip( ref anim, "wait", aniCtrl_ ) ) 
			{
				if (isPlayIntro)
				{
				    anim.PlayQueued("wait");
				}
				else
				{
				    anim.Play("wait");
				}
				
				return;
			}
        }
    }

    float GetScale(float height)
    {
		// Returns 1 for any input, so it leaves the loaded scale unchanged.
		return 1.0f;
    }
    
    void HideShadow(GameObject characterObject)
    {
        // Includes inactive renderers and destroys only the first object named shadow_plane.
        var renders = characterObject.GetComponentsInChildren<MeshRenderer>(true);
        foreach (MeshRenderer renderer in renders)
        {
            if (renderer.gameObject.name == "shadow_plane")
            {
                Destroy(renderer.gameObject);
                break;
            }
        }
    }

    public void RotateDelta(int slot, Vector2 delta)
    {
		// Two touches that are both moving are a pinch, which Update handles, so rotation is
		// skipped.
		if (Input.touchCount == 2)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				if (Input.GetTouch(1).phase == TouchPhase.Moved)
				{
					return;
				}
			}
		}
		
        var data = dataList[slot - 1];
		if (null == data.characterObj_)
			return;

        // Half a degree per pixel: a drag with delta.x of 40 turns rotateY by -20. The rotation
        // set below is around Y only, dropping rotateX and rotateZ.
        data.rotateY += -delta.x * 0.5f;
		data.characterObj_.transform.localRotation = Quaternion.AngleAxis(data.rotateY, Vector3.up);
		
		if(Lock) return;
		
		if (_firstOpen)
			return;

		if (_charCamera)
		{
			// The pan range shrinks as the camera zooms out, because Lerp clamps its factor to
			// 0..1. Size 0.5 allows ±150, size 1 allows ±50 and size 1.5 allows none.
			float value = 1.5f - _charCamera.orthographicSize;

			float lerpY = 0.0f;
			if (_charCamera.orthographicSize < 1f)
			{
				lerpY = Mathf.Lerp(0, 150, value);
			}
			else
			{
				lerpY = Mathf.Lerp(0, 100, value);
			}

			var pos = _charCamera.transform.localPosition;

			pos.y += -delta.y * 0.5f;
			pos.y = Mathf.Clamp(pos.y, -lerpY, lerpY);
			_charCamera.transform.localPosition = pos;
		}
		
    }

	public bool CheckBoxColliderInTouch(Vector3 a_touchPosition)
	{
		if(null == _boxCollider) return false;
		
		var localPos = _boxCollider.transform.localPosition;
		
		var colliderSize = _boxCollider.size / 2;
		
		// The Rect holds left, top, right and bottom in its x, y, width and height slots. Collider
		// size (200, 300) at the origin gives Rect(-100, 150, 100, -150).
		Rect rect = new Rect(localPos.x - colliderSize.x, localPos.y + colliderSize.y, localPos.x + colliderSize.x, localPos.y - colliderSize.y);
		
		Camera refCamera = _charCamera;
		if(null == refCamera)
		{
			refCamera = Camera.main;
		}
		
		// The touch is brought into the reference camera's local space and compared with the
		// collider's local position.
		Vector3 currentTouchPos = refCamera.ScreenToWorldPoint(a_touchPosition);
		Vector3 touchPos = refCamera.transform.InverseTransformPoint(currentTouchPos);
		
		// Reading the slots as left, top, right and bottom, this tests left < x < right and bottom
		// < y < top.
		if(rect.xMin < touchPos.x && rect.yMin > touchPos.y && rect.width > touchPos.x && rect.height < touchPos.y)
		{
			return true;
		}
		
		return false;
	}

	void Update()
	{
		if(Lock) return;
		
		// Handles a pinch only when both touches move and both land inside the box collider.
		if (Input.touchCount == 2)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				if (Input.GetTouch(1).phase == TouchPhase.Moved)
				{
					Touch t1 = Input.GetTouch(0);
					Touch t2 = Input.GetTouch(1);

					if(!CheckBoxColliderInTouch(t1.position) || !CheckBoxColliderInTouch(t2.position)) return;

					Vector2 previousPos1 = t1.position - t1.deltaPosition;
					Vector2 previousPos2 = t2.position - t2.deltaPosition;

					float prevTouchDeltaMag = (previousPos1 - previousPos2).magnitude;
					float deltaMagnitudeDiff = (t1.position - t2.position).magnitude;
					// Current finger spacing minus previous spacing: fingers going from 200 to 250
					// apart give 50, which shrinks the orthographic size and zooms in.
					float zoom = (prevTouchDeltaMag - deltaMagnitudeDiff) * -1f;

					float orthographicSizeChange = _charCamera.orthographicSize;

					var pos = _character.transform.localPosition;
					
					float changeSizeVal = orthographicSizeChange - zoom * CommonConst._zoomOutSpeed;
					_charCamera.orthographicSize = Mathf.Clamp(changeSizeVal, _minmaxSize.x, _minmaxSize.y);

					// Keeps the character's horizontal offset proportional to the zoom.
					pos.x = _charCamera.orthographicSize * initX;
					_character.transform.localPosition = pos;

					if (0 > zoom) //zoom Out
					{
						if (false == _firstZoomOut)
						{
							_firstZoomOut = true;
							// Captured once per zoom-out run and cleared by any zoom-in, so the
							// lerp below always eases from the height the camera had when zooming
							// out began.
							_camPos = _charCamera.transform.localPosition;
						}

						Vector2 value = Vector2.zero;
						value.x = 1.5f - _charCamera.orthographicSize;

						// The factor is 1.5 minus size: size 0.5 keeps the saved height, size 1
						// halves it and size 1.5 brings the camera to y 0.
						float lerpVal = Mathf.Lerp(0, _camPos.y, value.x);

						Vector3 chamPos = _charCamera.transform.localPosition;
						chamPos.y = lerpVal;
						_charCamera.transform.localPosition = chamPos; 
						_firstOpen = false;
					}
					else if( 0 < zoom )
					{
						_firstZoomOut = false;
						_firstOpen = false;
					}
				}
			}
		}
	}

    public void ClickVoice(int slot)
    {
        // Any playing sound is stopped first, even when no voice follows.
        NGUITools.StopSound();

        var data = dataList[slot - 1];
        int character = data.currentId_;

        int grade = CharacterDataManager.GetCharacterGrade(character);

        var petData = CharacterDataManager.GetPetData(character);

        // Only pets or grade 6 and above speak. Non-pets get a suffix _01 to _03, since
        // Random.Range with ints excludes its upper bound.
        if (petData != null || grade >= 6)
        {
            string voiceName = CharacterDataManager.GetCharacterVoice(character);
            if (petData == null)
                voiceName += string.Format("_0{0}", UnityEngine.Random.Range(1, 4));
            AudioManager.PlayVoice(voiceName);
        }

    }

    private void RemoveComponents(GameObject characterObject)
    {
        // Only the first component of each kind found among the children is removed.
        EffectController effect = characterObject.GetComponentInChildren<EffectController>();
        if (null != effect)
        {
            Destroy(effect);
        }

        ProjectileManager projMan = characterObject.GetComponentInChildren<ProjectileManager>();
        if (null != projMan)
        {
            Destroy(projMan);
        }

        SkillManager skillMan = characterObject.GetComponentInChildren<SkillManager>();
        if (null != skillMan)
        {
            Destroy(skillMan);
        }
    }

	/// <summary>
	/// Cameras untagged by CameraUntagged(true) and retagged by CameraUntagged(false).
	/// </summary>
	private List<Camera> cameraList_ = new List<Camera>();
	/// <summary>
	/// True untags every other camera tagged MainCamera, so only mainCamera can answer Camera.main
	/// if it carries the tag. Calls must alternate: a second true clears the list, and the cameras
	/// already untagged are no longer found, so they are never retagged.
	/// </summary>
	public void CameraUntagged(bool enable)
	{
		if (enable)
		{
			cameraList_.Clear();

			// FindObjectsOfType returns only active cameras, so inactive ones keep their tags.
			Camera[] cameras = FindObjectsOfType(typeof(Camera)) as Camera[];
			foreach (Camera camera in cameras)
			{
				if (null == camera)
					continue;
				else if (camera == mainCamera)
					continue;
				
				if (camera.CompareTag("MainCamera"))
				{
					cameraList_.Add(camera);
				}
			}
			
			if (0 == cameraList_.Count)
			{
				return;
			}

			foreach (Camera camera in cameraList_)
			{
				if (null == camera)
				{
				}
				else
				{
					camera.tag = "Untagged";
				}
			}
		}
		else
		{
			foreach (Camera camera in cameraList_)
			{
				if (null == camera)
				{
				}
				else
				{
					camera.tag = "MainCamera";
				}
			}
			
			cameraList_.Clear();
		}
	}

	/// <summary>
	/// Written only by LoadCharacter(slot, CharacterData, bool), and read by the click handlers and
	/// GetCSNBySlot.
	/// </summary>
	private CharacterData[] cData = new CharacterData[6];

    /// <summary>
    /// Acts on slot 1 only. GameObject.Find searches the whole scene for an active object with that
    /// name, not just this character.
    /// </summary>
    public void SetDungeonWorld()
    {
        var data = dataList[0];

		if (null == data.characterObj_) return;

        CharacterController controller = data.characterObj_.GetComponentInChildren<CharacterController>();
        if (null != controller)
            controller.enabled = false;

        GameObject tn = GameObject.Find("monster_number_one_fix");
        if (null != tn)
            tn.SetActive(false);
    }

    private Vector3 originMainCameraPos_ = Vector3.zero;
	public void ClickInfo(int slot, CharacterInfoManage.AccessType accessType)
	{
		var data = dataList[slot - 1];

        // Opens info only while the cached data still matches the displayed id and is not a pet.
        // The data shown is fetched again by csn.
        if (cData[slot - 1] != null && data.currentId_ == cData[slot - 1].character && cData[slot - 1].characterClass != CHARACTER_CLASS.PET)
        {
            CharacterData charData = FriendManager.instance.GetMyCharacterData(cData[slot - 1].csn);
            CharacterInfoManage.instance.ShowCharacterInfo(charData, accessType);
        }

	}

	public void ClickCharacterInfo(int slot, CharacterInfoManage.AccessType accessType)
	{
		var data = dataList[slot - 1];

		// Same check as ClickInfo, but shows the cached data directly.
		if (cData[slot - 1] != null && data.currentId_ == cData[slot - 1].character && cData[slot-1].characterClass != CHARACTER_CLASS.PET)
		{
			UserCharacterInfoPopup.Show(cData[slot - 1]);
			UserCharacterInfoPopup.instance.SetAccessType(accessType);
		}
	}

	public long GetCSNBySlot(int slot)
	{
		CharacterData data = cData[slot - 1];
		// -1 means the slot has no cached data.
		if (data != null)
			return data.csn;

		return -1;
	}

	#endregion
}
