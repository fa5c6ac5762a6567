/*
 * Shows the lucky-box opening sequence as a single instance that is reached through the static
 * Show and Hide. Show loads and instantiates the prefab, whose Awake hides it; it then stores the
 * finish callback, maps the reward to a box reward type, blocks other UI cameras and loads the box
 * model and its animator. Each frame, Update reads the animator's current state and runs a begin
 * handler once per named state. Idle enables the click collider and the tap label, a click sets
 * the animator's "Open" flag, and finish plays the reward effect and calls the callback after an
 * optional delay.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ShopGachaPresentation {

/// <summary>
/// ラッキーボックスコントローラー
/// </summary>
[AddComponentMenu("Script/UI/newLobby/shop/ShopGachaLuckyBoxController")]
public class ShopGachaLuckyBoxController: MonoBehaviour, IEscapeListener 
{
	/// <summary> 終了演出後のイベントデリゲート </summary>
	public delegate void OnOpenFinishEventReciever();

	/// <summary>
	/// Holds the live instance; while it is non-null, further Show calls do nothing until Hide
	/// clears it.
	/// </summary>
	static ShopGachaLuckyBoxController _controller = null;
	public static void Show(ITEM_TYPE_INDEX itemTypeIndex, REWARD_TYPE type, int value, OnOpenFinishEventReciever onOpenFinishEvent) {
		if (_controller != null) {
			return;
		}

		GameObject prefab = AssetBundleLoader.Load<GameObject> ("ui/ShopGacha/ShopGacha_LuckyBox.prefab");
		if( prefab != null ) {
			GameObject obj = Instantiate(prefab) as GameObject;
			_controller = obj.GetComponent<ShopGachaLuckyBoxController>();
			_controller.OnFinishOpenEvent = onOpenFinishEvent;
			// Runs after the callback is stored, so the finish event always has the caller's
			// delegate.
			_controller.show(itemTypeIndex, type, value);
		}
	}

	public static void Hide() 
	{
		if (_controller != null) {
			_controller.hide();
			// Cleared here, so the instance's own hide alone would not let Show open another box.
			_controller = null;
		}
	}

	/// <summary> 箱モデル位置調整用のボーン名 </summary>
	public string _boxModelCameraBoneName;

	/// <summary> ボックスモデル用ローカルのスケール </summary>
	public Vector3 _boxModelLocalScale = Vector3.zero;

	/// <summary> UIカメラ </summary>
	public Camera _uiCamera;

	/// <summary> ガチャボックスクリック用コライダー </summary>
	public Collider2D _shopGachaBoxCollider;

	/// <summary> 演出終了後にタップしてください表示用オブジェ </summary>
	public UITweener _labelTweener;

	/// <summary> デルゲートコールの前のディレイタイム </summary>
	public float _delayTimeToInvokeDelegator;
	
	/// <summary> 出現時の環境エフェクト </summary>
	public CustomEffectComponent _appearEnvironmentEffect;
	
	/// <summary> 演出中の環境エフェクト </summary>
	public CustomEffectComponent _idleEnvironmentEffect;
	
	/// <summary> 開封ボタンをクリックした時の環境エフェクト </summary>
	public CustomEffectComponent _openEnvironmentEffect;
	
	/// <summary> 開封後の環境エフェクト </summary>
	public CustomEffectComponent _finishEnvironmentEffect;

	/// <summary> 出現時のオーディオ資産名 </summary>
	public string _appearAudioAssetName;
	
	/// <summary> 演出中のオーディオ資産名 </summary>
	public string _idleAudioAssetName;
	
	/// <summary> 開封ボタンをクリックした時のオーディオ資産名 </summary>
	public string _openAudioAssetName;
	
	/// <summary> 開封後のオーディオ資産名 </summary>
	public string _finishAudioAssetName;

	/// <summary> 演出終了後の報酬エフェクト </summary>
	public CustomEffectComponent[] _rewardEnvironmentEffect = new CustomEffectComponent[4];

	/// <summary> ボックスアニメータ </summary>
	private Animator _animator;

	/// <summary> appear開始イベント呼び出し済みフラグ </summary>
	private bool _isCalledEventApear = false;
	
	/// <summary> idle開始イベント呼び出し済みフラグ </summary>
	private bool _isCalledEventIdle = false;
	
	/// <summary> open開始イベント呼び出し済みフラグ </summary>
	private bool _isCalledEventOpen = false;
	
	/// <summary> finish開始イベント呼び出し済みフラグ </summary>
	private bool _isCalledEventFinish = false;

	/// <summary> カメラリスト </summary>
	private List<UICamera> _cameraList = new List<UICamera>();

	/// <summary> 開封演出終了後イベント </summary>
	private OnOpenFinishEventReciever _onFinishOpenEvent;

	/// <summary> ボックス報酬タイプ </summary>
	public enum BoxRewardType : int {
		/// <summary>
		/// Character is 0 and the later members count up from it, so Dust is 1 and SoulStonePiece
		/// is 6; these values index _rewardEnvironmentEffect.
		/// </summary>
		None = -1,
		Character = 0,
		Dust,
		Essence,
		Feather,
		ImmortalEssenceDark,
		ImmortalEssenceHoly,
		SoulStonePiece
	}
	private BoxRewardType _boxRewardType;
	
	/// <summary> 開封演出終了後イベントセット</summary>
	public OnOpenFinishEventReciever OnFinishOpenEvent
	{
		set { _onFinishOpenEvent = value; }
	}

	/// <summary> ボックス報酬タイプセット</summary>
	public BoxRewardType boxRewardType
	{
		set { _boxRewardType = value; }
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		// Stays hidden until show activates it after the escape, collision and reward-type setup.
		gameObject.SetActive(false);

		// The collider is enabled only when the idle state begins, so the box cannot be opened
		// during appear.
		_shopGachaBoxCollider.enabled = false;
		_labelTweener.gameObject.SetActive(false);
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		// アニメーションステートをチェック
		CheckAnimationState();
	}

	/// <summary>
	/// ボックスをクリックしたら
	/// </summary>
	void OnClickBox()
	{
		_labelTweener.gameObject.SetActive(false);
		// The animator's "Open" flag presumably moves it to the open state, which
		// CheckAnimationState then detects.
		_animator.SetBool("Open", true);
	}

	/// <summary>
	/// 戻るキーイベント
	/// </summary>
	/// <returns>Boolean</returns>
	public bool OnEscapeMessage()
	{
		return false;
	}

	/// <summary>
	/// 表示
	/// </summary>
	void show(ITEM_TYPE_INDEX itemTypeIndex, REWARD_TYPE type, int value)
	{
		LobbySceneBase.AddEscapeUI(this);

		// Disables clicks on every other UI camera except _uiCamera, recording which ones it
		// changed.
		EnableCollision(false);

		// 報酬タイプ
		_boxRewardType = GetBoxRewardType(type, value);

		// Activating here lets Update start polling from the next frame, by which time LoadAssets
		// below has set _animator.
		gameObject.SetActive(true);

		// ボックス読み込み
		LoadAssets(itemTypeIndex);
	}
	
	/// <summary>
	/// リソース読み込み
	/// </summary>
	/// <param name="itemTypeIndex">アイテムタイプ</param>
	private void LoadAssets(ITEM_TYPE_INDEX itemTypeIndex)
	{
		// ボックスモデル読み込み
		string assetName = string.Empty;
		if (itemTypeIndex == ITEM_TYPE_INDEX.Beyond_LuckyBox) {
			assetName = "monster/Etc/shop_luckybox01.prefab";
		} else if (itemTypeIndex == ITEM_TYPE_INDEX.Friend_LuckyBox) {
			assetName = "monster/Etc/shop_fgacha.prefab";
		}
		
		// Returns without a model or animator when the load fails.
		UnityEngine.Object obj = AssetBundleLoader.Load<UnityEngine.Object>(assetName);
		if (obj == null) {
			return;
		}
		
		GameObject boxGameObj = Instantiate (obj) as GameObject;

		boxGameObj.transform.parent = gameObject.transform;
		boxGameObj.transform.localPosition = Vector3.zero;
		boxGameObj.transform.localRotation = Quaternion.identity;
		// The scale comes from the inspector field, whose default is zero.
		boxGameObj.transform.localScale = _boxModelLocalScale;
		
		// カメラを位置調整
		Transform tbl = boxGameObj.transform.FindChild (_boxModelCameraBoneName);
		if (tbl != null) {
			// The UI camera is reparented onto the named bone of the model at zero local offset
			// and unit scale, so it follows that bone; its local rotation is left unchanged.
			_uiCamera.transform.parent = tbl;
			_uiCamera.transform.localPosition = Vector3.zero;
			_uiCamera.transform.localScale = Vector3.one;
		}

		// アニメーター
		_animator = boxGameObj.GetComponent<Animator> ();
	}

	/// <summary>
	/// ボックス報酬タイプ判別
	/// </summary>
	/// <param name="type">REWARD_TYPE</param>
	/// <param name="value">報酬値</param>
	private BoxRewardType GetBoxRewardType(REWARD_TYPE type, int value)
	{
		BoxRewardType rt = BoxRewardType.None;

		// All three character reward types map to Character, for example REWARD_TYPE.CHARACTER
		// gives 0.
		if (type == REWARD_TYPE.CHARACTER
		    || type == REWARD_TYPE.CHARACTER_GACHA6
		    || type == REWARD_TYPE.CHARACTER_GACHA7) {
			rt = BoxRewardType.Character;
		} else if (type == REWARD_TYPE.ENCHANT_MATERIAL) {
			// For enchant materials the material's main type, and for immortal essence also its
			// sub type, picks the box type.
			MaterialData data = EnchantMaterialDataManager.instance.GetEnchantMaterialData (value);
			switch (data.MainType) {
			case EnchantMaterialMainType.eMMT_ENCHANT_ESSENCE :
				rt = BoxRewardType.Essence;
				break;
			case EnchantMaterialMainType.eMMT_BEYOND_FEATHER :
				rt = BoxRewardType.Feather;
				break;
			case EnchantMaterialMainType.eMMT_ENCHANT_DUST :
				rt = BoxRewardType.Dust;
				break;
			case EnchantMaterialMainType.eMMT_CHARACTER_IMMORTAL_ESSENCE :
				// Immortal essence with any other sub type stays None.
				if (data.SubType == EnchantMaterialSubType.eMST_CHARACTER_IMMORTAL_DARK) {
					rt = BoxRewardType.ImmortalEssenceDark;
				} else if (data.SubType == EnchantMaterialSubType.eMST_CHARACTER_IMMORTAL_HOLY) {
					rt = BoxRewardType.ImmortalEssenceHoly;
				}
				break;
			case EnchantMaterialMainType.eMMT_SOUL_STONE_PIECE :
				rt = BoxRewardType.SoulStonePiece;
				break;
			// Crack stone shares SoulStonePiece with soul stone pieces.
			case EnchantMaterialMainType.eMMT_CRACK_STONE:
				rt = BoxRewardType.SoulStonePiece;
				break;
			default :
				break;
			}
		}
		
		return rt;
	}

	/// <summary>
	/// 終了
	/// </summary>
	private void hide()
	{
		LobbySceneBase.RemoveEscapeUI(this);
		
		EnableCollision(true);
		
		gameObject.SetActive(false);
		Destroy (gameObject);
	}

	/// <summary>
	/// クリックの有効、無効の設定 
	/// </summary>
	private void EnableCollision(bool enable)
	{
		// Only cameras that had collision enabled are recorded, so restoring leaves cameras that
		// were off unchanged.
		if (enable == false) {
			_cameraList.Clear ();
			foreach (var camera in FindObjectsOfType(typeof(UICamera)) as UICamera[]) {
				if (null == camera) {
					continue;
				}
				if (camera == _uiCamera) {
					continue;
				}
				
				if (camera.IsCollisionEnabled()) {
					camera.EnableCollision (false);
					_cameraList.Add (camera);
				}
			}
		} else {
			// 戻す
			for (int i = 0; i < _cameraList.Count; i++) {
				UICamera camera = _cameraList [i];
				if (camera != null) {
					camera.EnableCollision (true);
				}
			}
		}
	}

	/// <summary>
	/// エフェクト再生。アニメーションパッケージにエフェクトを張り付けて再生
	/// </summary>
	/// <param name="state">ShopGachaAnimationState.エフェクト種類</param>
	private void PlayEffect(ShopGachaAnimationState state)
	{
		switch (state) {
		case ShopGachaAnimationState.Appear:
			if (_appearEnvironmentEffect != null) {
				_appearEnvironmentEffect.Play ();
			}
			AudioManager.PlaySFX (_appearAudioAssetName);
			break;
		case ShopGachaAnimationState.Idle:
			if (_idleEnvironmentEffect != null) {
				_idleEnvironmentEffect.Play ();
			}
			AudioManager.PlaySFX (_idleAudioAssetName);
			break;
		case ShopGachaAnimationState.Open:
			if (_openEnvironmentEffect != null) {
				_openEnvironmentEffect.Play ();
			}
			AudioManager.PlaySFX (_openAudioAssetName);
			break;
		case ShopGachaAnimationState.Finish:
			if (_finishEnvironmentEffect != null) {
				_finishEnvironmentEffect.Play ();
			}
			// Requires exactly four entries, so only Character, Dust, Essence and Feather (0 to 3)
			// have reward effects; None, both immortal essences and SoulStonePiece play none.
			if (_rewardEnvironmentEffect != null && _rewardEnvironmentEffect.Length == 4
			    && (int)_boxRewardType >= 0 && (int)_boxRewardType < _rewardEnvironmentEffect.Length
			    && _rewardEnvironmentEffect[(int)_boxRewardType] != null) {
				_rewardEnvironmentEffect[(int)_boxRewardType].Play ();
			}
			AudioManager.PlaySFX (_finishAudioAssetName);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// アニメーションステートをチェック
	/// </summary>
	private void CheckAnimationState()
	{
		// Reads layer 0 only; state names are checked each frame, and the flags below make each
		// handler run once for the life of the instance.
		AnimatorStateInfo state = _animator.GetCurrentAnimatorStateInfo (0);
		if (state.IsName ("appear")) {
			if (!_isCalledEventApear) {
				OnAnimationStateAppearBegin();
				_isCalledEventApear = true;
			}
		} else if (state.IsName ("idle")) {
			if (!_isCalledEventIdle) {
				OnAnimationStateIdleBegin();
				_isCalledEventIdle = true;
			}
		} else if (state.IsName ("open")) {
			if (!_isCalledEventOpen) {
				OnAnimationStateOpenBegin();
				_isCalledEventOpen = true;
			}
		} else if (state.IsName ("finish")) {
			if (!_isCalledEventFinish) {
				OnAnimationStateFinishBegin();
				_isCalledEventFinish = true;
			}
		}
	}
	
	/// <summary>
	/// Appear開始イベント
	/// </summary>
	private void OnAnimationStateAppearBegin()
	{
		PlayEffect(ShopGachaAnimationState.Appear);
		// Plays a fixed clip in addition to _appearAudioAssetName, which PlayEffect has already
		// played.
		AudioManager.PlaySFX ("ui_store_box_01");
	}
	
	/// <summary>
	/// Idle開始イベント
	/// </summary>
	private void OnAnimationStateIdleBegin()
	{
		PlayEffect(ShopGachaAnimationState.Idle);

		// クリックボタンとポップアップ表示
		if (_shopGachaBoxCollider != null && !_shopGachaBoxCollider.enabled) {
			_shopGachaBoxCollider.enabled = true;
		}
		_labelTweener.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Open開始イベント
	/// </summary>
	private void OnAnimationStateOpenBegin()
	{
		PlayEffect(ShopGachaAnimationState.Open);
	}
	
	/// <summary>
	/// Finish開始イベント
	/// </summary>
	private void OnAnimationStateFinishBegin()
	{
		PlayEffect(ShopGachaAnimationState.Finish);
		// The callback is delayed through a coroutine so the finish effects can play first.
		StartCoroutine(DelayInvokeDelegator());
	}
	
	/// <summary>
	/// 遅延デリゲートコール
	/// </summary>
	private IEnumerator DelayInvokeDelegator()
	{
		// With a delay of zero or less there is no yield, and the callback runs within the
		// StartCoroutine call itself.
		if (_delayTimeToInvokeDelegator > 0.0f) {
			yield return new WaitForSeconds (_delayTimeToInvokeDelegator);
		}
		
		// イベント発行
		if (_onFinishOpenEvent != null) {
			_onFinishOpenEvent ();
		}
	}
}

}
