/*
 * Shows characters or dark stones in a fixed set of slots under this object. Each slot is an
 * EnchantCharacterViewData entry holding the spawned object, its id, Y rotation, local position
 * and shadow flag. The public LoadCharacter overloads destroy whatever the slot held, record the
 * new id, and hand off to the private LoadCharacter. That method instantiates the model, scales it
 * from its AI prefab data, and applies the layer, shadow removal, compose effect and billboard
 * camera before starting an animation. Start captures the camera's field of view once, and
 * OnEnable reuses it after every later enable.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/enchant/EnchantCharacterView")]
public class EnchantCharacterView : MonoBehaviour {
	public EnchantCharacterViewData[] dataList;
	public Camera mainCamera;
	public float scaleFactor = 1f;
	public float aspectRatio = 1f;
	public int layer = -1;
	public string composeEffectPath = string.Empty;

	/// <summary>
	/// Base field of view captured in Start; UpdateFOV always scales from this value, so repeated
	/// calls never compound.
	/// </summary>
	private float fov_;
	/// <summary>
	/// Unity calls OnEnable before Start, so this flag makes the first enable skip its work while
	/// fov_ is still unset.
	/// </summary>
	private bool isStarted_;

	// Use this for initialization
	void Start () {
		isStarted_ = true;
		if( null != mainCamera  )
		{
			fov_ = mainCamera.fieldOfView;

			// A camera rendering to a texture gets the configured aspect; a screen camera instead
			// has its FOV adapted to the screen shape.
			if( null != mainCamera.targetTexture )
			{
				mainCamera.aspect = aspectRatio;
			}
			else
			{
				UpdateFOV();
			}
		}
	}

	void OnEnable()
	{
		if( !isStarted_ )
		{
			return;
		}

		foreach(EnchantCharacterViewData viewData in dataList)
		{
			PlayAnimation(viewData.characterObj);
			if( null != viewData.characterObj )
			{
				// Reapplies each slot's stored yaw so the models keep their rotation across
				// disable and enable.
				viewData.characterObj.transform.localRotation = Quaternion.AngleAxis(viewData.rotateY, Vector3.up );
			}
		}
		UpdateFOV();
	}

	public void SetAspectRatio (float aspectRatio)
	{
		this.aspectRatio = aspectRatio;
		mainCamera.aspect = aspectRatio;
	}

	public void PlayAnimation(GameObject obj, string playAniName = "" )
	{
		// Clip choice falls back in order: the requested name, then "idle", then "wait"; if none
		// exists, nothing is played.
		if( null == obj ) return;

		Animation animation_ = obj.GetComponentInChildren<Animation>();
		if( null != animation_ )
		{
			if( !string.IsNullOrEmpty(playAniName) && CommonUtil.HasClip( ref animation_, playAniName ) )
			{
				animation_.Play(playAniName);
			}
			else if( CommonUtil.HasClip( ref animation_, "idle" ) && animation_["idle"] != null )
			{
				animation_.Play ("idle");				
			}
			else if( CommonUtil.HasClip( ref animation_, "wait" ) && animation_["wait"] != null )
			{
				animation_.Play ("wait");				
			}
		}
	}

	public void RotateDelta(int slot, float delta)
	{
		EnchantCharacterViewData viewData = dataList[slot];
		if( null == viewData.characterObj ) return;

		// The drag delta is halved and negated, so a delta of 10 turns the model by -5 degrees;
		// rotateY accumulates and is reused when the slot is reloaded.
		viewData.rotateY += -delta * 0.5f;
		viewData.characterObj.transform.localRotation = Quaternion.AngleAxis(viewData.rotateY, Vector3.up );
	}

	public GameObject LoadCharacter(int slot, int character, bool hideShadow, int skinIdx, int enchant_lv, string playAniName = "" )
	{
		EnchantCharacterViewData viewData = dataList[slot];
		if( null != viewData.characterObj )
		{
			Destroy( viewData.characterObj );
		}

		// The id and shadow flag are recorded even when character is 0 or negative, which leaves
		// the slot empty.
		viewData.currentId = character;
		viewData.hideShadow = hideShadow;

		if( character <= 0 )
		{
			return null;
		}

		return LoadCharacter(viewData, character, skinIdx, enchant_lv, playAniName);
	}

	public GameObject LoadCharacter(int slot, CharacterData characterData, bool hideShadow )
	{
		GameObject charObj = LoadCharacter(slot, characterData.character, hideShadow, characterData.skinIdx, characterData.enchant_lv, string.Empty );
		return charObj;		
	}

	public void LoadStone(int slot, int grade)
	{
		EnchantCharacterViewData viewData = dataList[slot];
		if( null != viewData.characterObj )
		{
			Destroy( viewData.characterObj );
		}

		viewData.currentId = grade;
		viewData.hideShadow = true;

		// Only grades 1 through MaxDarkStoneGrade spawn a stone, so grade 0 or MaxDarkStoneGrade +
		// 1 returns with the slot empty.
		if( (grade <= 0) ||( CommonConst.MaxDarkStoneGrade + 1 <= grade ) )
		{
			return;
		}
		
		GameObject prefab = AssetBundleLoader.Load<GameObject>("item/DarkStone.prefab");
		if( null == prefab )
		{
			Debug.LogError("[ERROR] " + this.name + " doesn't exist!");
			return;
		}
		
		viewData.characterObj = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
		viewData.characterObj.transform.parent = transform;
		
		float scale = scaleFactor;
		viewData.characterObj.transform.localScale = new Vector3(scale, scale, scale);
		viewData.characterObj.transform.localRotation = Quaternion.AngleAxis(viewData.rotateY, Vector3.up );
		viewData.characterObj.transform.localPosition = viewData.localPosition;
		if( layer != -1 )
		{
			CommonUtil.ChangeLayer( viewData.characterObj, layer );
		}
		PlayAnimation(viewData.characterObj);		
		// Show receives a zero-based grade, so grade 1 becomes 0; DontRequireReceiver lets a
		// prefab without Show load without error.
		viewData.characterObj.SendMessage("Show", grade - 1, SendMessageOptions.DontRequireReceiver);
	}

	public Animation GetAnimation(int slot)
	{
		EnchantCharacterViewData viewData = dataList[slot];
		if( null == viewData.characterObj )
		{
			return null;
		}

		return viewData.characterObj.GetComponentInChildren<Animation>();
	}

	public void PlayAnimation(int slot, string name)
	{
		Animation animation = GetAnimation(slot);
		if( null != animation && CommonUtil.HasClip(ref animation, name))
		{
			animation.Play( name );
		}	
	}

	public void RemoveCharacter(int slot)
	{
		// Indexes past the end of dataList are ignored.
		if( slot >= dataList.Length )
		{
			return;
		}

		if( dataList[slot].characterObj != null )
		{
			Destroy( dataList[slot].characterObj );
			dataList[slot].characterObj = null;
		}
	}

	public void RemoveAllCharacter()
	{
		foreach(EnchantCharacterViewData viewData in dataList)
		{
			if( viewData.characterObj != null )
			{
				Destroy( viewData.characterObj );
				viewData.characterObj = null;
			}
		}
	}

	private void UpdateFOV()
	{
		// Height divided by width: 1920x1080 gives 0.5625 and keeps the base FOV, while 1024x768
		// gives 0.75 and widens a 40 degree FOV to 50.
		float aspectRatio = (float)Screen.height / (float)Screen.width;
		
		if( aspectRatio >= 0.6f )
		{
			mainCamera.fieldOfView = fov_ * aspectRatio / 0.6f;
		}
		else
		{
			mainCamera.fieldOfView = fov_;
		}
	}

	private void HideShadow( GameObject obj )
	{
		MeshRenderer[] renders = obj.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer renderer in renders)
		{
			// Only the first renderer named shadow_plane is destroyed.
			if( renderer.gameObject.name == "shadow_plane")
			{
				Destroy( renderer.gameObject );
				break;
			}
		}		
	}

	private GameObject LoadCharacter(EnchantCharacterViewData viewData, int character, int skinIdx, int enchant_lv, string playAniName)
	{
		if( null != viewData.characterObj )
		{
			Destroy( viewData.characterObj );
		}
		
		// Every character is built at the default max level, with the requested enchant level and
		// skin.
		viewData.characterObj = CharacterDataManager.CreateCharacterObject( character, CommonConst.DefaultMaxCharacterLevel, enchant_lv, Vector3.zero, Quaternion.identity, skinIdx);
		viewData.characterObj.transform.parent = transform;

        string charName;

		// The skin prefab name is used only for a positive skinIdx that GetCharacterController
		// accepts; otherwise the base prefab name is used.
		if(skinIdx>0 && CharacterDataManager.GetCharacterController(skinIdx))
		{
			charName = CharacterDataManager.GetCharacterSkinPrefabName(character, skinIdx);
		}
		else
		{
			charName = CharacterDataManager.GetCharacterPrefabName(character);
		}

		GameObject ai_prefab = AssetBundleLoader.Load<GameObject>("ai/ai/" + charName + "_AI.prefab");

		if( ai_prefab == null)
		{
			// Characters without an _AI prefab fall back to the _PetAI prefab.
			ai_prefab = AssetBundleLoader.Load<GameObject>("ai/ai/" + charName + "_PetAI.prefab");
		}

		AI ai = ai_prefab.GetComponent<AI>();
		float dh = ai.data.height ;
		// When the AI data gives no positive height, the height is measured from the spawned
		// object.
		if( dh <= 0.0f )
		{
			dh = LevelLoader.GetHeight(viewData.characterObj);
		}
		
		// GetScale returns 1, so scale is ai.data.scale * 0.5 * scaleFactor; for example, a data
		// scale of 2 with scaleFactor 1 gives 1.
		float scale = ai.data.scale * 0.5f * scaleFactor * GetScale(ai.data.scale * dh);
		viewData.characterObj.transform.localScale = new Vector3(scale, scale, scale);
		viewData.characterObj.transform.localRotation = Quaternion.AngleAxis(viewData.rotateY, Vector3.up );
        viewData.characterObj.transform.localPosition = viewData.localPosition;
		if( layer != -1 )
		{
			CommonUtil.ChangeLayer( viewData.characterObj, layer );
		}
		if( viewData.hideShadow )
		{
			HideShadow(viewData.characterObj);
		}

		LoadComposeEffect(viewData.characterObj.transform, character);

		// Includes inactive billboards so that every one faces this view's camera rather than a
		// default camera.
		NcBillboard[] carriages = viewData.characterObj.GetComponentsInChildren<NcBillboard>(true);
		if (carriages != null && 0 < carriages.Length)
		{
			for (int i = 0; i < carriages.Length; ++i)
			{
				if (mainCamera != null)
				{
					carriages[i].mainCamera = mainCamera;
				}
			}
		}

		// An empty name falls through to the idle or wait clip.
		PlayAnimation(viewData.characterObj, playAniName);		
		return viewData.characterObj;
	}

	public void LoadComposeEffect(Transform parent, int character)
	{
		//중간 합성(combine) 이펙트 추가
		CHARACTER_CLASS charClass = CharacterDataManager.GetCharacterClass(character);
		// The effect is added only when a path is set and the character is a guardian or immortal.
		if (!string.IsNullOrEmpty(composeEffectPath) && 
		    (charClass == CHARACTER_CLASS.GUARDIAN || charClass == CHARACTER_CLASS.IMMORTAL)) 
		{	
			GameObject effectPrefab = AssetBundleLoader.Load<GameObject>(composeEffectPath);
			if(null != effectPrefab)
			{
				GameObject effect = Instantiate( effectPrefab, Vector3.zero, Quaternion.identity) as GameObject;
				if( layer != -1 )
				{
					CommonUtil.ChangeLayer(effect, layer);
				}
				effect.transform.parent = parent;
				// Reparenting keeps the world transform, so the prefab's local position and scale
				// are reapplied relative to the character.
				effect.transform.localPosition = effectPrefab.transform.localPosition;
				effect.transform.localScale = effectPrefab.transform.localScale;
			}
		}
	}

	private float GetScale( float height ) 
	{
		// Ignores height; every model gets factor 1.
		return 1.0f;
	}
}
