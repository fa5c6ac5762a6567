/*
 * Drives a gacha card reveal. Create loads the prefab that matches the card type and instantiates
 * it. Awake hides the instance. Show registers it for escape handling, fills the card, turns off
 * input on the other UI cameras and activates it. Each frame the model's Animator state is polled
 * and each stage handler fires once, playing that stage's effect and sound. Finishing hides and
 * destroys the object, restores camera input and then calls the finish callback. Skipping calls
 * its callback first and then hides.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ShopGachaPresentation
{
	[AddComponentMenu("Script/UI/newLobby/shop/ShopGachaCardController")]
	public class ShopGachaCardController : MonoBehaviour, IEscapeListener
	{
		public delegate void OnEventWithVoid();
		
		// Variables
		public UIShopGachaCard _shopGachaCard;
		public UITweener _labelTweener;
		public GameObject _groupToggleUI;
		public UILabel _labelCurrentOpenCount;
		public CustomEffectComponent _appearEnvironmentEffect;
		public CustomEffectComponent _idleEnvironmentEffect;
		public CustomEffectComponent _openEnvironmentEffect;
		public string _appearAudioAssetName;
		public string _idleAudioAssetName;
		public string _openAudioAssetName;
		
		private Camera _uiCamera;
		private Animator _animator;
		private List<UICamera> _cameraList = new List<UICamera>();
		
		/// <summary>
		/// Each flag makes CheckAnimationState call its stage handler once, on the first frame the
		/// Animator is in that state.
		/// </summary>
		private bool _isCalledEventApear;
		private bool _isCalledEventIdle;
		private bool _isCalledEventOpen;
		private bool _isCalledEventFinish;
		
		private OnEventWithVoid _onFinishOpenEvent;
		private OnEventWithVoid _onSkipEvent;
		
		private ShopGachaCardType _cardType;
		/// <summary>
		/// Used only for PetPackage cards, to show how far the reveal has gone.
		/// </summary>
		private int _totalPackageItemCount;
		private int _currentPackageItemCount;
		
		// Properties
		public OnEventWithVoid OnFinishOpenEvent
		{
			set { _onFinishOpenEvent = value; }
		}
			
		public OnEventWithVoid OnSkipEvent
		{
			set { _onSkipEvent = value; }
		}
			
		// MonoBehaviours
		private void Awake()
		{
			// The instance stays hidden after Instantiate until Show activates it.
			gameObject.SetActive(false);
			_shopGachaCard.gameObject.SetActive(false);
			_labelTweener.gameObject.SetActive(false);
		}

		private void Update()
		{
			CheckAnimationState();
		}
		
		private void OnClickCard()
		{
			_labelTweener.gameObject.SetActive(false);
			_shopGachaCard.Open(false);
			
			// The first click starts the open animation. A click after Open is set finishes at
			// once and sets the finish flag, so polling does not run the finish handler again.
			if(_animator.GetBool("Open") == false)
			{
				PlayEffect(ShopGachaAnimationState.Open);
				_animator.SetBool("Open", true);
			}
			else if(_animator.GetBool("Open") == true)
			{
				OnAnimationStateFinishBegin();
				_isCalledEventFinish = true;
			}
		}
		
		// Methods
		public static ShopGachaCardController Create(ShopGachaCardType cardType)
		{
			ShopGachaCardController inst = null;
			
			GameObject resource = null;
			switch (cardType)
			{
			case ShopGachaCardType.Character:
				resource = AssetBundleLoader.Load<GameObject>("ui/ShopGacha/ShopGacha_1Card.prefab");
				break;
			case ShopGachaCardType.Item:
				resource = AssetBundleLoader.Load<GameObject>("ui/ShopGacha/ShopGacha_1Item.prefab");
				break;
			case ShopGachaCardType.SoulStone:
				resource = AssetBundleLoader.Load<GameObject>("ui/ShopGacha/ShopGacha_1SoulStone.prefab");
				break;
			case ShopGachaCardType.Pet:
			// Pet and PetPackage share one prefab; any other type leaves resource null, and Create
			// returns null.
			case ShopGachaCardType.PetPackage:
				resource = AssetBundleLoader.Load<GameObject>("ui/ShopGacha/ShopGacha_1Pet.prefab");
				break;
			}
			
			if(resource != null)
			{
				GameObject obj = Instantiate(resource) as GameObject;
				inst = obj.GetComponent<ShopGachaCardController>();
				inst._cardType = cardType;
			}
			
			return (inst);
		}
		
		public void ShowForPet()
		{
			Show(0);
		}
		
		public void ShowForPetPackage(int totalCount, int currentCount)
		{
			_totalPackageItemCount = totalCount;
			_currentPackageItemCount = currentCount;
			Show(0);
		}
		
		public void Show(int rewardID)
		{	
			LobbySceneBase.AddEscapeUI(this);
			
			SetCardData(rewardID);
			UpdateUI();
			// Input on the other UI cameras is turned off before activation, so clicks only reach
			// this reveal; Hide turns it back on.
			EnableCollision(false);
			gameObject.SetActive(true);
		}
		
		public bool OnEscapeMessage()
		{
			return false;
		}

		private void OnAttachedModel(GameObject modelGameObject)
        {
			// _animator is set only here, and CheckAnimationState reads it every Update, so this
			// must run before the activated object updates.
			_animator = modelGameObject.GetComponent<Animator>();
            DeliveryMessageTo dmt = modelGameObject.AddComponent<DeliveryMessageTo>();
			dmt.TargetToReceiver = gameObject;
            dmt.EventNameToReceiver = string.Empty;
			
			// Only the first child Camera is checked. It is kept as _uiCamera, and so spared by
			// EnableCollision, only if it carries a UICamera.
			Camera cam = gameObject.GetComponentInChildren<Camera>();
			if (cam.gameObject.GetComponent<UICamera>() != null)
			{
				_uiCamera = cam;
			}
			
		}
		
		[NGUIEventHandler]
		private void OnClickSkip()
		{
			if (_onSkipEvent != null)
			{
				_onSkipEvent();
			}
			Hide();
		}
		
		private void UpdateUI()
		{
			if(_groupToggleUI != null)
			{
				_groupToggleUI.SetActive(_cardType == ShopGachaCardType.PetPackage);
			}
			
			if(_cardType == ShopGachaCardType.PetPackage)
			{
				// _currentPackageItemCount is zero-based: current 0 of total 5 shows "1/5".
				_labelCurrentOpenCount.text = string.Format("{0}/{1}", _currentPackageItemCount + 1, _totalPackageItemCount);
			}
		}
		
		private void Hide()
		{
			LobbySceneBase.RemoveEscapeUI(this);
			EnableCollision(true);
			gameObject.SetActive(false);
			Destroy(gameObject);
		}
		
		private void EnableCollision(bool enable)
		{
			if(enable == false)
			{
				// Only cameras that had collision on are recorded, so the enable pass turns back
				// on exactly those and leaves cameras that were already off as they were.
				_cameraList.Clear();
			    foreach (UICamera cam in FindObjectsOfType(typeof(UICamera)) as UICamera[])
				{
			        if (null == cam || cam == _uiCamera)
			            continue;
					
					if (cam.IsCollisionEnabled())
			        {
			            cam.EnableCollision(false);
						_cameraList.Add(cam);
			        }
			    }
			}
			else
			{
				for(int i = 0; i < _cameraList.Count; ++i)
				{
					UICamera cam = _cameraList[i];
					if(cam != null)
					{
						cam.EnableCollision(true);
					}
				}
			}
		}
		
		private void PlayEffect(ShopGachaAnimationState state)
		{
			switch (state)
			{
			case ShopGachaAnimationState.Appear:
				if (_appearEnvironmentEffect != null)
				{
					_appearEnvironmentEffect.Play();
				}
				AudioManager.PlaySFX(_appearAudioAssetName);
				break;
			case ShopGachaAnimationState.Idle:
				if (_idleEnvironmentEffect != null)
				{
					_idleEnvironmentEffect.Play();
				}
				AudioManager.PlaySFX(_idleAudioAssetName);
				break;
			case ShopGachaAnimationState.Open:
				if (_openEnvironmentEffect != null)
				{
					_openEnvironmentEffect.Play();
				}
				AudioManager.PlaySFX(_openAudioAssetName);
				break;
			}
		}
		
		private void SetCardData(int rewardID)
		{
			_shopGachaCard.SetCardData(rewardID, _cardType);
		}
		
		private void CheckAnimationState()
		{
			AnimatorStateInfo currentAnimState = _animator.GetCurrentAnimatorStateInfo(0);
            if (currentAnimState.IsName("appear"))
			{
				if (!_isCalledEventApear)
				{
					OnAnimationStateAppearBegin();
					_isCalledEventApear = true;
				}
			}
            else if (currentAnimState.IsName("idle"))
			{
				if (!_isCalledEventIdle)
				{
					OnAnimationStateIdleBegin();
					_isCalledEventIdle = true;
				}
			}
            else if (currentAnimState.IsName("open"))
			{
				if (!_isCalledEventOpen)
				{
					OnAnimationStateOpenBegin();
					_isCalledEventOpen = true;
				}
			}
            else if (currentAnimState.IsName("finish"))
			{
				if (!_isCalledEventFinish)
				{
					OnAnimationStateFinishBegin();
					_isCalledEventFinish = true;
				}
			}
		}
		
		private void OnAnimationStateAppearBegin()
		{
			PlayEffect(ShopGachaAnimationState.Appear);
		}
		
		private void OnAnimationStateIdleBegin()
		{
			PlayEffect(ShopGachaAnimationState.Idle);
			
			if (_shopGachaCard != null && _shopGachaCard.gameObject.activeSelf == false)
			{
				_shopGachaCard.gameObject.SetActive(true);		
			}
			_labelTweener.gameObject.SetActive(true);
		}
		
		private void OnAnimationStateOpenBegin()
		{
		}
		
		private void OnAnimationStateFinishBegin()
		{
			if (_onFinishOpenEvent != null)
			{
				// With no finish callback set, nothing happens and the reveal stays shown. Hide
				// runs before the callback, so the callback runs after the reveal has left escape
				// handling and been deactivated.
				Hide();
				_onFinishOpenEvent();
			}
		}
		
		private void OnSkip()
		{
			if(_animator.GetBool("Open") == true)
			{
				OnAnimationStateFinishBegin();
				_isCalledEventFinish = true;
			}
		}
	}
	
	/// <summary>
	/// Marked serializable so Unity can store it in serialized fields; holds an animation name, a
	/// keyframe number and a parameter string.
	/// </summary>
	[System.Serializable]
	public class ShopGachaCardAnimNotifyData
	{
		public string aniName;
        public int notifyKeyframe;
        public string notifyParam;
	}
}
