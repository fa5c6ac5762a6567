/*
 * Runs the result screen for a multi-card shop draw. Create instantiates a character or pet
 * prefab, Awake indexes the child cards by click index and hides everything, and Show fills the
 * cards, blocks input on other UI cameras and activates the object, which plays the appear
 * animation. Update waits for appear to end, then switches to idle and lays out the cards. Each
 * opened card, whether clicked singly or opened by the open-all coroutine, reports back to
 * OnOpenedCard; once every card is open, the retry, OK, share and step-up UI appear. Retry or OK
 * hides and destroys the object before invoking the caller's callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace ShopGachaPresentation {

/// <summary>
/// ガチャパッケージ.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/shop/ShopGachaCardPackageController")]
public class ShopGachaCardPackageController : MonoBehaviour, IEscapeListener 
{
	/// <summary>
	/// 遷移先イベントデリゲート
	/// </summary>
	public delegate void OnClickEventReciever();
	
	/// <summary> UIカメラ </summary>
	public Camera _uiCamera;

	/// <summary> アニメーションコンポーネント </summary>
	public Animation _animation;

	/// <summary> 全開けボタン </summary>
	public GameObject _buttonOpenAll;

	/// <summary> リトライボタン </summary>
	public GameObject _buttonRetry;

	/// <summary> 戻るボタン </summary>
	public GameObject _buttonOK;

	/// <summary> タイトルラベルゲームオブジェクト </summary>
	public GameObject _labelTitle;

	/// <summary> シェアオブジェクト </summary>
	public GameObject _objectShowoff;

	/// <summary> シェアボタン </summary>
	public GuildBoardShowoffButton _buttonShowoff;

	/// <summary> リトライボタン プライス用ラベル </summary>
	public UILabel _labelRetryPrice;

	/// <summary> 出現時の環境エフェクト </summary>
	public CustomEffectComponent _appearEnvironmentEffect;

	/// <summary> 演出中の環境エフェクト </summary>
	public CustomEffectComponent _idleEnvironmentEffect;

	/// <summary> 開封時の環境エフェクト </summary>
	public CustomEffectComponent _openEnvironmentEffect;

	/// <summary> スキップ時の音声LOG </summary>
	public ShopGachaCardAnimNotifyData [] _animNotifyData;

	/// <summary>ステップアップガチャのツールチップ</summary>
	public GameObject _StepUpTooltip;

	/// <summary>ステップアップガチャのラベル</summary>
	public UILabel _StepUpLabel;

	/// <summary>ガチャBGテクスチャ</summary>
	public UITexture _textureBackground;

	/// <summary> シェアボタン表示判定 </summary>
	private bool _isShowButtonShowOff = false;
	
	/// <summary> 各カードの情報 </summary>
	private Dictionary<int, UIShopGachaCard > _shopGachaCards;
	
	/// <summary> appearアニメーション名 </summary>
	private readonly string _aniNameAppear = "appear";
	
	/// <summary> idleアニメーション名 </summary>
	private readonly string _aniNameIdle   = "idle";

	/// <summary> 現在のアニメーションステート </summary>
	private ShopGachaAnimationState _currentAnimationState = ShopGachaAnimationState.None;

	/// <summary> カメラリスト </summary>
	private List<UICamera> _cameraList = new List<UICamera>();

	/// <summary> 再剔りクリックイベント取得</summary>
	public OnClickEventReciever OnClickRetryEvent
	{
		// Write-only; the stored delegate is invoked by OnClickRetry after the object has been
		// hidden.
		set { _onClickRetryEvent = value; }
	}

	/// <summary> OKクリックイベント取得</summary>
	public OnClickEventReciever OnClickOKEvent
	{
		// Write-only; the stored delegate is invoked by OnClickOK after the object has been
		// hidden.
		set { _onClickOKEvent = value; }
	}

	/// <summary> ガチャパッケージタイプ </summary>
	public ShopGachaPackageType PackageType { get; private set; }

	/// <summary> 再剔りクリックイベント </summary>
	private OnClickEventReciever _onClickRetryEvent;

	/// <summary> OKクリックイベント </summary>
	private OnClickEventReciever _onClickOKEvent;

	/// <summary> ガチャアイテムデータ </summary>
	private ShopMasterData _itemData;

	/// <summary> ステップアップガチャのフィールド</summary>
	private int Stepup_reward_type;

	/// <summary> ステップアップガチャのフィールド</summary>
	private int Stepup_reward_itemid;

	/// <summary>
	/// 初期化処理.
	/// </summary>
	void Awake()
	{
		// Has to come first, because ActiveCardUI below enumerates the dictionary this call
		// builds.
		CollectCardsInChilds();

		// 見えなくてもいいもの
		_buttonOpenAll.SetActive(false);
		_buttonRetry.SetActive(false);
		_buttonOK.SetActive(false);
		if (_labelTitle != null){
			_labelTitle.SetActive(false);
		}
		_StepUpTooltip.SetActive(false);
		if (null != _objectShowoff) {
			_objectShowoff.SetActive(false);
		}
		_isShowButtonShowOff = false;
		
		//見えなくてもいいけどここまでやったらコライダーが反応しないっぽいのでずらしておく
		ActiveCardUI(false);//位置ずらす処理
		// The object stays inactive until Show calls SetActive(true), and that later activation is
		// what fires OnEnable and starts the appear animation.
		gameObject.SetActive(false);
		
		//背景もモノクロにしておく
		SetGrayScaleBackground(false);
	}
	
	void OnEnable()
	{
		// Both calls here dereference _animation, so it must already be set when the object is
		// enabled, either in the inspector or by OnAttachedModel.
		AddAnimNotify();

		PlayAnimation (_aniNameAppear);
	}
	
	void OnDisable()
	{
		// Stopped by name because OnClickOpenAll starts it by name; the string forms have to match
		// for this to take effect.
		StopCoroutine("CoroutineOpenAll");
	}
	
	/// <summary>
	/// 毎フレームの更新処理.
	/// </summary>
	void Update()
	{
		// Only the Appear state needs polling each frame; Idle and None are left alone until a
		// click or a new PlayAnimation call.
		if(_animation == null || _currentAnimationState == ShopGachaAnimationState.None || _currentAnimationState == ShopGachaAnimationState.Idle) {
			return;
		}

		// appearのとき
		if (_currentAnimationState == ShopGachaAnimationState.Appear) {

			// アニメーションが終わっていたらidleに移行
			if (!_animation.IsPlaying (_aniNameAppear)) {

				// 再生
				PlayAnimation (_aniNameIdle);

				// いくつかのUIを有効化
				_buttonOpenAll.SetActive(true);
				if (_labelTitle != null){
					_labelTitle.SetActive(true);
				}

				// カード配置
				ActiveCardUI(true);

				//背景をカラーに
				SetGrayScaleBackground(true);
			}
		}
	}
	
	/// <summary>
	/// 3dのガチャパッケージがないと再生が始まらない仕組みなので、3Dのガチャパッケージにくっついた瞬間にidlingに移行
	/// </summary>
	/// <param name="modelGameObject">Model game object.</param>
	void OnAttachedModel(GameObject modelGameObject)
	{
		//ここで設定しておく
		_animation = modelGameObject.GetComponent<Animation>();

		// 一部のサウンドを鳴らすためのコンポーネントをアタッチ
		DeliveryMessageTo messageTo = modelGameObject.AddComponent<DeliveryMessageTo>();
		// The added component is aimed at this object with an empty event name.
		messageTo.TargetToReceiver = this.gameObject;
		messageTo.EventNameToReceiver = string.Empty;
		
		// アニメーションパッケージが持っているカメラを取得して
		// UI用だったら登録しておく
		var camera = this.gameObject.GetComponentInChildren<Camera>();
		// A child camera is adopted only if it has a UICamera, which lets EnableCollision skip it
		// and keep this package clickable while other UI is blocked.
		if (camera.gameObject.GetComponent<UICamera>() != null) {
			_uiCamera = camera;
		}
	}

	/// <summary>
	/// アニメーションからのサウンド通知
	/// </summary>
	/// <param name="arg">DeliveryMessageTo.ArgumentType</param>
	void OnAnimNotify(DeliveryMessageTo.ArgumentType arg)
	{
		AudioManager.PlaySFX (arg.param);
	}
	
	/// <summary>
	/// カードをクリックした時の動作
	/// </summary>
	/// <param name="index">カードのID</param>
	void OnClickCard(int index)
	{
		// Clicks are ignored during appear, so cards cannot be opened before they are laid out.
		if( ShopGachaAnimationState.Idle != _currentAnimationState ) {
			return;
		}

		UIShopGachaCard card = null;
		// The index is the key from each card's ClickMessageToParentInt, as registered in
		// CollectCardsInChilds.
		if (_shopGachaCards.TryGetValue(index, out card)) {
			// クリックしたカードを開く
			if (!card.Opened && !card.IsPlaying) {
				PlayEffect(ShopGachaAnimationState.Open);
				// The card reports completion through OnFinishOpenAnimationEvent, which leads to
				// OnOpenedCard, where the all-open check happens.
				card.Open ();
			}
		} else {
			_currentAnimationState = ShopGachaAnimationState.Idle;
		}
	}
	
	/// <summary>
	/// 全開きボタンクリック
	/// </summary>
	[NGUIEventHandler]
	void OnClickOpenAll()
	{
		if( ShopGachaAnimationState.Idle != _currentAnimationState ) {
			return;
		}

		// すべて開く
		StartCoroutine("CoroutineOpenAll");
	}
	
	/// <summary>
	/// 再剔りボタンクリック
	/// </summary>
	[NGUIEventHandler]
	void OnClickRetry()
	{
		// Hide's Destroy is deferred to the end of the frame, so the callback below still runs
		// after it.
		Hide();

		if (_onClickRetryEvent != null) {
			_onClickRetryEvent();
		}
	}

	/// <summary>
	/// OKボタンクリック
	/// </summary>
	[NGUIEventHandler]
	void OnClickOK()
	{
		Hide();

		if (_onClickOKEvent != null) {
			_onClickOKEvent();
		}
	}

	/// <summary>
	/// 生成
	/// </summary>
	/// <param name="type">パッケージタイプ</param>
	public static ShopGachaCardPackageController Create(ShopGachaPackageType type)
	{
		// Stays null, and null is returned, when the type is neither Character nor Pet or when the
		// prefab fails to load.
		ShopGachaCardPackageController sgcc = null;

		GameObject prefab = null;
		{
			// パッケージタイプ毎にプレハブを割り振る
			switch (type) {
			case ShopGachaPackageType.Character:
				prefab = AssetBundleLoader.Load<GameObject> ("ui/ShopGacha/ShopGacha_11Card.prefab");
				break;
			case ShopGachaPackageType.Pet:
				prefab = AssetBundleLoader.Load<GameObject> ("ui/ShopGacha/ShopGacha_11Pet.prefab");
				break;
			default:
				break;
			}
		}
		if (prefab != null) {
			// 生成
			GameObject obj = Instantiate (prefab) as GameObject;
			sgcc = obj.GetComponent<ShopGachaCardPackageController> ();
			// Set after Instantiate, which means Awake cannot see it; SetCardData reads it later
			// in Show.
			sgcc.PackageType = type;
		}

		return sgcc;
	}

	/// <summary>
	/// 表示
	/// </summary>
	/// <param name="characterIDs">キャラクタID配列</param>
	/// <param name="itemData">アイテムデータ</param>
	public void Show(int[] characterIDs, ShopMasterData itemData, int stepup_reward_type, int stepup_reward_itemid)
	{
		LobbySceneBase.AddEscapeUI(this);


		// A null or empty array leaves the cards unconfigured; the share button still receives the
		// same array.
		if (characterIDs != null && characterIDs.Length > 0) { 
			SetCardData(characterIDs);
		}
		_itemData = itemData;

		_labelRetryPrice.text = _itemData == null ? string.Empty : _itemData.GetRePurchasePrice().ToString();
		
		if (null != _buttonShowoff) {
			_isShowButtonShowOff = _buttonShowoff.SetBoardShowoffFromCharacters(characterIDs);
			_buttonShowoff.gameObject.SetActive(_isShowButtonShowOff);
		}

		// 操作無効にする
		EnableCollision(false);
		
		// 有効にする
		gameObject.SetActive(true);
		// These are read only after cards are opened, so it is enough to set them after
		// activation.
		Stepup_reward_type = stepup_reward_type;
		Stepup_reward_itemid = stepup_reward_itemid;
	}

	/// <summary>
	/// 戻るキーのイベントメッセージを取得する
	/// </summary>
	/// <returns>Boolean</returns>
	public bool OnEscapeMessage()
	{
		// Returns false without acting on the key.
		return false;
	}

	/// <summary>
	/// 終了
	/// </summary>
	private void Hide()
	{
		LobbySceneBase.RemoveEscapeUI(this);
		
		// Must run before Destroy so the cameras blocked in Show become clickable again.
		EnableCollision(true);
		
		// Deactivating first fires OnDisable, which stops any open-all coroutine that is still
		// running.
		gameObject.SetActive(false);
		Destroy (gameObject);
	}

	/// <summary>
	/// アニメーションのイベント通知を追加
	/// </summary>
	private void AddAnimNotify()
	{
		if (_animNotifyData == null) {
			return;
		}
		
		for (int i = 0; i < _animNotifyData.Length; i++) {
			AnimationClip clip = _animation.GetClip(_animNotifyData[i].aniName);
			if (clip == null) {
				continue;
			}

			AnimationEvent evt = new AnimationEvent();
			evt.functionName = "OnAnimNotify";
			// notifyKeyframe is treated as a frame count at 30 per second, because
			// AnimationEvent.time is in seconds; keyframe 45 gives 1.5 s.
			evt.time = _animNotifyData[i].notifyKeyframe / 30.0f;
			evt.stringParameter = _animNotifyData[i].notifyParam;
			// Clips without a matching name are skipped above, so entries for clips the model
			// lacks have no effect.
			clip.AddEvent(evt);
		}
	}

	/// <summary>
	/// クリックの有効、無効の設定 
	/// </summary>
	private void EnableCollision(bool enable)
	{
		// Only cameras this call actually turns off are recorded, so re-enabling never touches
		// cameras that were already off.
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
				// A recorded camera may have been destroyed in the meantime, and Unity's null
				// check skips it.
				if (camera != null) {
					camera.EnableCollision (true);
				}
			}
		}
	}

	/// <summary>
	/// カードデータの設定
	/// </summary>
	/// <param name="characterIDs">キャラクターIDの配列</param>
	private void SetCardData(int[] characterIDs)
	{
		int index = 0;

		// Cards are filled in the dictionary's enumeration order, which is not sorted by key; the
		// n-th card enumerated gets characterIDs[n].
		foreach (var card in _shopGachaCards) {

			// ちゃんとデータがあるか
			int characterID = 0;
			// Cards beyond the array length get ID 0; for example, 11 cards with 10 IDs leave the
			// last card enumerated at 0.
			if (index < characterIDs.Length) {
				characterID = characterIDs[index];
			}

			index++;

			// 各タイプのパッケージでソレゾレ設定
			switch (PackageType) {
			case ShopGachaPackageType.Character:
				card.Value.SetCardData (characterID, ShopGachaCardType.Character);
				break;
			case ShopGachaPackageType.Pet:
				card.Value.SetCardData (characterID, ShopGachaCardType.Pet);
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// カードを開いた時に回すコード
	/// </summary>
	/// <param name="rewardCharacterID">報酬のキャラクターのID</param>
	private void OnOpenedCard(int rewardCharacterID)
	{
		// チャットのセットアップ
		bool isSendChat = false;
		string localizeKeyType = string.Empty;
		StringBuilder sendChatMessageBuilder = new StringBuilder();
		{
			sCharacterData characterData = CharacterDataManager.GetCharacterData(rewardCharacterID);
			CHARACTER_CLASS characterClass = characterData == null ? CHARACTER_CLASS.NONE : characterData.characterClass;
			if (characterClass == CHARACTER_CLASS.PET) {
				sPetData petData = CharacterDataManager.GetPetData (rewardCharacterID);
				if (petData != null) {
					// ペットならレアリティを見て流す
					isSendChat = petData.rare_grade >= (int)PetDataManager.PET_ENCHANT_BROADCAST_MIN_RARE;

					localizeKeyType = "PET_SHOP";

					// 生IDかグレード、名前表示かで判定をする
					if (CommonUtil.GetCharacterClassSendChatMsg (localizeKeyType)) {
						sendChatMessageBuilder.AppendFormat(Localization.Localize("CHAT_PARSER02"), petData.grade, petData.name);
					} else {
						sendChatMessageBuilder.Append(petData.id.ToString());
					}
				}
			} else {
				// A non-pet is broadcast if it passes either check; a missing character record
				// falls back to CHARACTER_CLASS.NONE.
				isSendChat = CharacterDataManager.CheckBeyondCharacter(rewardCharacterID) 
					      || CharacterDataManager.IsBrodcastCharacterClass(characterClass);

				localizeKeyType = "GACHA";
				sendChatMessageBuilder.AppendFormat(Localization.Localize("CHAT_PARSER02"), (int)characterClass, rewardCharacterID.ToString());
			}
		}

		// チャットに流す
		if (isSendChat) {
			VibrationManager.Vibrate();
			ChatUI.SendChat(localizeKeyType, sendChatMessageBuilder.ToString());
		}

		// 全開きが終わっているかチェック
		if( IsAllOpened() )
		{
			_buttonOpenAll.SetActive(false);
			// Retry appears only when shop event data exists and the item can still be bought; the
			// OK button moves to local x 67 beside it, otherwise it sits at 0.
			if (ShopManager.instance._shopEventData != null) {
				_buttonRetry.SetActive(_itemData == null ? false : _itemData.IsCanBuy());
				_buttonOK.transform.SetLocalPositionX(_itemData == null ? 0f : _itemData.IsCanBuy() ? 67f : 0f);
			}
			_buttonOK.SetActive(true);

			// シェアボタン表示
			if (null != _objectShowoff) {
				if (_isShowButtonShowOff) {
					_objectShowoff.SetActive(true);
				} else {
					_objectShowoff.SetActive(false);
				}
			}
			
			//背景をカラーに
			SetGrayScaleBackground(true);
			
			//ボーナス引いたら回数稼ぎ用のツールチップを出す
			ShopStepUpData stepdata = _itemData == null ? null : _itemData.GetStepUpData();
			// The tooltip needs both step-up data on the item and the user's purchase info for
			// that shop entry.
			if (stepdata != null)
			{
				ShopBuyUserInfo info = ShopManager.GetShopBuyUserInfo(stepdata.shop_sn);
				if (info != null)
				{
					_StepUpTooltip.SetActive(true);
					_StepUpLabel.text = string.Format(Localization.Localize("STEPUPGACH_COUNT"),
									CommonUtil.GetStepUpTotalCount(info.step_up_buy_count), CommonUtil.GetStepUpCount(info.step_up_buy_count) );
				}
			}

			//ステップアップガチャによるボーナスが出たならポップアップを出す
			if (Stepup_reward_type != 0)
			{
				StepUpGachPopupUI.Show (Stepup_reward_type,Stepup_reward_itemid);
			}
		}
	}

	/// <summary>
	/// カード全開きチェック
	/// </summary>
	/// <returns>開いたか</returns>
	private bool IsAllOpened()
	{
		// True for an empty dictionary, since the loop never runs.
		foreach (var card in _shopGachaCards) {
			if( !card.Value.Opened )
			{
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// 全開きコルーチン.
	/// </summary>
	private IEnumerator CoroutineOpenAll()
	{
		// 全開きボタン消す
		_buttonOpenAll.gameObject.SetActive(false);
		// すべて開く
		for( int i = 0; i < _shopGachaCards.Count; i++ ) {
			// Assumes the card keys are exactly 1 to Count; with 11 cards, i runs 0 to 10 and
			// reads keys 1 to 11.
			if( !_shopGachaCards[i + 1].Opened && !_shopGachaCards[i + 1].IsPlaying ) 
			{
				PlayEffect(ShopGachaAnimationState.Open);
				_shopGachaCards[i + 1].Open();
				// The wait follows only cards this loop opened; cards already open or still
				// animating are skipped with no delay.
				yield return new WaitForSeconds( _shopGachaCards[i + 1].nextInterval );
			}
		}
		
		// 全開きが終わっているかチェック
		if( IsAllOpened() )
		{
			_buttonOpenAll.SetActive(false);
			if (ShopManager.instance._shopEventData != null) {
				_buttonRetry.SetActive(_itemData == null ? false : _itemData.IsCanBuy());
				_buttonOK.transform.SetLocalPositionX(_itemData == null ? 0f : _itemData.IsCanBuy() ? 67f : 0f);
			}
			_buttonOK.SetActive(true);

			// シェアボタン表示
			if (null != _objectShowoff) {
				if (_isShowButtonShowOff) {
					_objectShowoff.SetActive(true);
				} else {
					_objectShowoff.SetActive(false);
				}
			}

			//背景をカラーに
			SetGrayScaleBackground(true);
			
			//ボーナス引いたら回数稼ぎ用のツールチップを出す
			ShopStepUpData stepdata = _itemData == null ? null : _itemData.GetStepUpData();
			if (stepdata != null)
			{
				ShopBuyUserInfo info = ShopManager.GetShopBuyUserInfo(stepdata.shop_sn);
				if (info != null)
				{
					_StepUpTooltip.SetActive(true);
					_StepUpLabel.text = string.Format(Localization.Localize("STEPUPGACH_COUNT"), 
									CommonUtil.GetStepUpTotalCount(info.step_up_buy_count), CommonUtil.GetStepUpCount(info.step_up_buy_count) );
				}			
			}
			
			//ステップアップガチャによるボーナスが出たならポップアップを出す
			if (Stepup_reward_type != 0)
			{
				StepUpGachPopupUI.Show (Stepup_reward_type,Stepup_reward_itemid);
			}
		}
	}
	
	/// <summary>
	/// 子オブジェクトから取得
	/// </summary>
	private void CollectCardsInChilds()
	{
		// 子オブジェクトから取得
		UIShopGachaCard [] cards = GetComponentsInChildren<UIShopGachaCard>();
		
		// 辞書に放り込む
		_shopGachaCards = new Dictionary<int, UIShopGachaCard>(cards.Length);
		for (int i = 0; i < cards.Length; i++) {
			// Each card must have a ClickMessageToParentInt, and its index becomes the dictionary
			// key used by OnClickCard and CoroutineOpenAll.
			ClickMessageToParentInt message = cards[i].gameObject.GetComponent<ClickMessageToParentInt>();
			
			// When two cards share an index only the first is stored, but the next line still
			// wires every card's callback.
			if (! _shopGachaCards.ContainsKey(message.index) ) {
				_shopGachaCards.Add (message.index, cards[i]);
			}

			cards[i].OnFinishOpenAnimationEvent = OnOpenedCard;
		}
	}

	/// <summary>
	/// パッケージアニメーションの再生
	/// </summary>
	/// <param name="aniName">アニメーションネーム</param>
	private void PlayAnimation(string aniName)
	{
		// appearアニメーション再生
		if (_aniNameAppear.Equals (aniName)) {
			PlayEffect(ShopGachaAnimationState.Appear);
			// The state changes even when the clip is missing; in that case Update sees appear as
			// not playing on its next run and moves straight to idle.
			if (_animation.GetClip(aniName) != null) {
				_animation.Play (aniName);
			}
			_currentAnimationState = ShopGachaAnimationState.Appear;
		}
		// idleアニメーション再生
		else if (_aniNameIdle.Equals (aniName)) {
			PlayEffect(ShopGachaAnimationState.Idle);
			if (_animation.GetClip(aniName) != null) {
				_animation.Play (aniName);
			}
			_currentAnimationState = ShopGachaAnimationState.Idle;
		}

		// サブモデル再生
		foreach (var card in _shopGachaCards) {
			// Every card is passed the name, including names that match neither branch above.
			card.Value.PlayAnimationSubModel (aniName);
		}
	}

	/// <summary>
	/// カードの表示のON、OFF
	/// </summary>
	/// <param name="active">アクティブフラグ</param>
	private void ActiveCardUI(bool active)
	{
		foreach (var card in _shopGachaCards) {
			card.Value.SetActive(active);
		}
	}

	/// <summary>
	/// エフェクト再生。アニメーションパッケージにエフェクトを張り付けて再生
	/// </summary>
	/// <param name="state">ShopGachaAnimationState.エフェクト種類</param>
	private void PlayEffect(ShopGachaAnimationState state)
	{
		// States other than Appear, Idle and Open play nothing.
		switch (state) {
		case ShopGachaAnimationState.Appear:
			if (_appearEnvironmentEffect != null) {
				_appearEnvironmentEffect.Play ();
			}
			break;
		case ShopGachaAnimationState.Idle:
			if (_idleEnvironmentEffect != null) {
				_idleEnvironmentEffect.Play ();
			}
			break;
		case ShopGachaAnimationState.Open:
			if (_openEnvironmentEffect != null) {
				_openEnvironmentEffect.Play ();
			}
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// 背景画像を色にしたりモノクロにしたり
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	private void SetGrayScaleBackground(bool value)
	{
		// Prefabs without a background texture skip the shader change entirely.
		if(_textureBackground == null) {
			return;
		}
		// false selects "GrayscaleLolTransparent" and true selects "Unlit/Texture". Awake passes
		// false; the switch to idle and the full open pass true.
		if(value == false) {
			_textureBackground.shader = (Shader.Find("GrayscaleLolTransparent"));
		}
		else {
			_textureBackground.shader = (Shader.Find("Unlit/Texture"));
		}
	}
}

}
