/*
 * Drives one gacha reward card in the shop. It binds to a loaded model (optionally to a named
 * bone), picks a card grade from the reward's data, restyles the model's material and mesh for
 * that grade, spawns grade effects and plays the open. OnAttachedModel has to run before the rest,
 * because it sets _parentTM and the sub-mesh renderers that SetCardData, LateUpdate and the effect
 * methods read. The open is either a scripted 180-degree yaw driven in LateUpdate (when
 * _useOpenAnimProperty is set) or an "open" clip on the sub-mesh, finished by notifies arriving in
 * OnAnimNotify. Each ending sets Opened and invokes the finish callback with the reward ID.
 */
using UnityEngine;
using System.Collections;

namespace ShopGachaPresentation
{
    [AddComponentMenu("Script/UI/newLobby/shop/UIShopGachaCard")]
    public class UIShopGachaCard : MonoBehaviour
    {
        /// <summary>
        /// Callback type for the end of the open; it receives the ID stored by SetCardData, which
        /// stays 0 if SetCardData never got a nonzero ID.
        /// </summary>
        public delegate void OnFinishOpenAnimationEventReciever(int rewardID);

        /// <summary>
        /// Name of the transform inside the attached model that the card follows; empty means the
        /// model root is followed.
        /// </summary>
        public string _boneNameToLink;
        private Transform _parentTM;

        /// <summary>
        /// Name of the child whose object gets the notify relay and whose renderers are restyled;
        /// empty means the model root is used.
        /// </summary>
        public string _subMeshObjectName;
        private GameObject _subMeshObject;
        private Animator _subMeshAnimator;
        private Animation _subMeshAnimation;
        private SkinnedMeshRenderer[] _subMeshRenderers;

        /// <summary>
        /// Indexed by (int)_cardGrade in ChangeCardGrade, so it needs an entry at every grade value
        /// that SetCardGrade can produce.
        /// </summary>
        public string[] _gradeMaterialPath = new string[10]; //; path name and must be same order in enum ShopGachaCardGrade

        //----------------------------------------------------모델 헤드 교체 할 수 있도록 추가 코드 시작
        public string _orientCardModelAssetPath; //; 오리엔트 카드
        /// <summary>
        /// These four meshes are read once in OnAttachedModel from the matching prefabs, and they
        /// are swapped into the renderers for the four class grades. Each one stays null when its
        /// path loads nothing, and the renderer then keeps its own mesh.
        /// </summary>
        Mesh _orientCardModelMesh;
        public string _destructionCardModelAssetPath; //; 파괴 카드
        Mesh _destructionCardModelMesh;
        public string _dimentionalCardModelAssetPath; //; 차원 카드
        Mesh _dimentionalCardModelMesh;
        public string _natureCardModelAssetPath; //; 네츄럴 카드
        Mesh _natureCardModelMesh;
        //----------------------------------------------------모델 헤드 교체 할 수 있도록 추가 코드 끝

        public Vector3 _positionOffset;
        /// <summary>
        /// Subtracted from the followed transform's yaw in FollowingParentTransfrom.
        /// </summary>
        public float _rotationOffset;

        /// <summary>
        /// True selects the scripted yaw flip in LateUpdate, and false hands the open to the
        /// sub-mesh's Animator or Animation. Only the true path replaces effects inside Open.
        /// </summary>
        public bool _useOpenAnimProperty = true;
        /// <summary>
        /// LateUpdate advances _delta by deltaTime / _speedToOpen, so 0.5 finishes the flip in half
        /// a second. Start also gives this value to the tweener as its duration.
        /// </summary>
        public float _speedToOpen = 0.5f; //; open duration
        /// <summary>
        /// Maps normalized time 0..1 to flip progress 0..1. The default runs from (0,0) to (1,1)
        /// with slope 1 at both ends, which is a straight line.
        /// </summary>
        public AnimationCurve _animCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f) });
        /// <summary>
        /// PlaySound waits this many seconds before playing _openSoundName, while the flip itself
        /// starts at once in Open.
        /// </summary>
        public float _openSoundPlayInterval; //; opening animation is started after this interval [sec]
        public string _openSoundName = string.Empty;

        /// <summary>
        /// Optional overlay that receives the reward ID and the chosen grade in SetCardData.
        /// </summary>
        public UIShopGachaCardImage _cardImage;
        /// <summary>
        /// Both arrays are indexed by (int)_cardGrade. Idle effects go under _parentTM, and open
        /// effects go under _effectRootTM.
        /// </summary>
        public string[] _gradeIdleEffectPrefabPath = new string[10]; //; path name and must be same order in enum ShopGachaCardGrade
        public string[] _gradeOpenEffectPrefabPath = new string[10];//; path name and must be same order in enum ShopGachaCardGrade

        /// <summary>
        /// Parent for spawned open effects, kept apart from _parentTM, which holds the idle effects
        /// that InActiveChildsEffect hides.
        /// </summary>
        public Transform _effectRootTM;
        /// <summary>
        /// Exposed to callers through nextInterval.
        /// </summary>
        public float _nextInterval = 0.15f;

        private bool _opened;
        private bool _isPlaying;
        /// <summary>
        /// True while LateUpdate is turning the card. Open also returns early while it is set, so a
        /// second call does not restart the flip.
        /// </summary>
        private bool _updateYaw;
        /// <summary>
        /// Normalized flip time: it starts at 0 and the flip ends at 1 or more.
        /// </summary>
        private float _delta;
        /// <summary>
        /// Set when "open" is requested on a legacy Animation, so LateUpdate waits for that request
        /// before treating a non-playing clip as finished.
        /// </summary>
        private bool _openAnimStarted;

        private OnFinishOpenAnimationEventReciever _onFinishOpenAnimationEvent;

        /// <summary>
        /// Captured from the followed transform when the flip starts; the yaw is added to its y
        /// angle.
        /// </summary>
        private Vector3 _startAngle = Vector3.zero;

        /// <summary>
        /// Chosen by SetCardGrade and used as the index into all three path arrays.
        /// </summary>
        private ShopGachaCardGrade _cardGrade;
        private int _rewardID;
        /// <summary>
        /// Only pet rewards assign this, and nothing here resets it. AttachOpenEffect skips the
        /// open effect when it equals NORMAL.
        /// </summary>
        private PET_RARE_GRADE _petRareGrade;

        /// <summary>
        /// First UITweener found among the children at Awake; it may be null.
        /// </summary>
        private UITweener _tweener;

        public float nextInterval
        {
            get
            {
                return _nextInterval;
            }
        }

        /// <summary>
        /// Setting this to true also clears IsPlaying, so a card that has finished opening is not
        /// reported as still playing.
        /// </summary>
        public bool Opened
        {
            get
            {
                return _opened;
            }
            set
            {
                _opened = value;
                
                if (_opened)
                    IsPlaying = false;
            }
        }

        public bool IsPlaying
        {
            get
            {
                return _isPlaying;
            }
            set
            {
                _isPlaying = value;
            }
        }

        public OnFinishOpenAnimationEventReciever OnFinishOpenAnimationEvent
        {
            set
            {
                _onFinishOpenAnimationEvent = value;
            }
        }

        /// <summary>
        /// Rewinds the tweener and disables it, so the next PlayTweener starts from the beginning.
        /// </summary>
        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
            if (_tweener != null)
            {
                _tweener.ResetToBeginning();
                _tweener.enabled = false;
            }
        }

        /// <summary>
        /// Same as Open(true).
        /// </summary>
        public void Open()
        {
            Open(true);
        }

        /// <summary>
        /// With doFlip set, the card is marked playing, then it either starts the scripted flip or
        /// plays the "open" clip. With doFlip false the clip path is always taken, and
        /// PlayAnimationSubModel ignores it in scripted mode. So Open(false) with
        /// _useOpenAnimProperty set only swaps effects and does not turn the card.
        /// </summary>
        public void Open(bool doFlip)
        {
            if (doFlip)
                IsPlaying = true;
            
            if (doFlip)
            {
                if (_useOpenAnimProperty)
                {
                    // A running flip or an already opened card returns here, before the effects
                    // below, so repeated calls do not stack effects.
                    if (_updateYaw || Opened)
                        return;

                    _delta = 0f;
                    // World angles are captured here because LateUpdate rebuilds the rotation from
                    // this base each frame rather than adding to the current rotation.
                    _startAngle = _parentTM.eulerAngles;
                    _updateYaw = true;

                    StartCoroutine(PlaySound(_openSoundPlayInterval));
                }
                else
                {
                    PlayAnimationSubModel("open");
                }
            }
            else
            {
                PlayAnimationSubModel("open");
            }

            // Only the scripted path swaps effects here. The clip path does it when an "effect"
            // notify reaches OnAnimNotify.
            if (_useOpenAnimProperty == true)
            {
                InActiveChildsEffect();
                AttachOpenEffect();
            }
        }

        /// <summary>
        /// A zero ID returns at once and keeps the previous card data. The grade is chosen first
        /// because both the image and ChangeCardGrade read _cardGrade.
        /// </summary>
        public void SetCardData(int rewardID, ShopGachaCardType cardType)
        {
            if (rewardID == 0)
                return;
            
            _rewardID = rewardID;
            SetCardGrade(rewardID, cardType);

            if (_cardImage != null)
            {
                _cardImage.SetData(rewardID, _cardGrade);
            }

            ChangeCardGrade(rewardID, cardType);
        }

        /// <summary>
        /// Plays the named animation on whichever of Animator or legacy Animation the sub-mesh has.
        /// The Animator gets the name without any check, while a legacy clip that does not exist is
        /// skipped. Does nothing in scripted-flip mode.
        /// </summary>
        public void PlayAnimationSubModel(string animationName)
        {
            if (_useOpenAnimProperty == true)
                return;
            
            if (_subMeshAnimator != null)
                _subMeshAnimator.Play(animationName);

            if (_subMeshAnimation != null)
            {
                // This flag is set before the clip lookup, so LateUpdate can still finish the card
                // when no "open" clip exists: IsPlaying("open") is then false on the next frame.
                if (animationName == "open")
                    _openAnimStarted = true;
                if (_subMeshAnimation.GetClip(animationName) != null)
                    _subMeshAnimation.Play(animationName);
            }
        }

        private void Awake()
        {
            _tweener = GetComponentInChildren<UITweener>();
        }

        void Start()
        {
            // Matches the tweener's duration to the flip's duration.
            if( _tweener != null )
                _tweener.duration = _speedToOpen;
        }

        /// <summary>
        /// Runs in LateUpdate so the card is placed after animation has moved the followed bone
        /// this frame.
        /// </summary>
        void LateUpdate()
        {
            if (_useOpenAnimProperty)
            {
                if (_updateYaw)
                {
                    // Example: with _speedToOpen at 0.5 and 60 fps, each frame adds 2 × 0.0167 ≈
                    // 0.033, so _delta reaches 1 after about 30 frames.
                    _delta += 1f / _speedToOpen * Time.deltaTime;
                    // Clamping keeps the curve input within 0..1 when the last frame overshoots.
                    // The final yaw is therefore 180 × curve(1), which is 180 degrees with the
                    // default curve.
                    float yaw = 180f * _animCurve.Evaluate(Mathf.Clamp01(_delta));

                    // The flip turns the followed transform itself; FollowingParentTransfrom below
                    // then copies that yaw onto this card.
                    _parentTM.rotation = Quaternion.Euler(_startAngle.x, _startAngle.y + yaw, _startAngle.z);

                    if (_delta >= 1f)
                    {
                        // Opened is set before the callback, so a handler already sees the card as
                        // finished with IsPlaying false.
                        _updateYaw = false;
                        Opened = true;
                        CallOnFinishOpenAnimationEventReciever();
                    }
                }

                FollowingParentTransfrom();
            }
            else
            {
                if (!Opened)
                {
                    if (_subMeshAnimator != null)
                    {
                        if (_subMeshAnimator.GetCurrentAnimatorStateInfo(0).IsName("finish"))
                        {
                        }
                    }
                    else if (_subMeshAnimation != null)
                    {
                        // With a legacy Animation, the card counts as opened on the first frame
                        // after "open" was started that it is not playing. Opened then stops this
                        // check, so the callback fires once.
                        if (_openAnimStarted && _subMeshAnimation.IsPlaying("open") == false)
                        {
                            Opened = true;
                            CallOnFinishOpenAnimationEventReciever();
                        }
                    }
                }

                FollowingParentTransfrom();
            }
        }

        /// <summary>
        /// Binds this card to a loaded model. It finds the follow transform and the sub-mesh object
        /// with its animation components, then reads the four class meshes. If a name is set but no
        /// transform matches, _parentTM or the sub-mesh keeps whatever value it had before.
        /// </summary>
        void OnAttachedModel(GameObject modelGameObject)
        {
            if (!string.IsNullOrEmpty(_boneNameToLink))
            {
                // The first transform in the returned order whose name matches exactly is taken.
                Transform[] transforms = modelGameObject.GetComponentsInChildren<Transform>();
                for (int i = 0; i < transforms.Length; ++i)
                {
                    if (transforms[i].name.Equals(_boneNameToLink))
                    {
                        _parentTM = transforms[i];
                        FollowingParentTransfrom();
                        break;
                    }
                }
            }
            else
            {
                _parentTM = modelGameObject.transform;
                FollowingParentTransfrom();
            }

            if (!string.IsNullOrEmpty(_subMeshObjectName))
            {
                Transform[] transforms = modelGameObject.GetComponentsInChildren<Transform>();
                for (int i = 0; i < transforms.Length; ++i)
                {
                    if (transforms[i].name.Equals(_subMeshObjectName))
                    {
                        AddAndCollectComponent(transforms[i].gameObject);
                        break;
                    }
                }
            }
            else
            {
                AddAndCollectComponent(modelGameObject);
            }

            // Both components are looked up because PlayAnimationSubModel and LateUpdate work with
            // whichever one is present.
            if (_subMeshObject != null)
            {
                _subMeshAnimator = _subMeshObject.GetComponent<Animator>();
                _subMeshAnimation = _subMeshObject.GetComponent<Animation>();
            }


            GameObject orientCardModel, destructionCardModel, dimentionalCardModel, natureCardModel;
            //----------------------------------------------------모델 헤드 교체 할 수 있도록 추가 코드 시작
            orientCardModel = AssetBundleLoader.Load<GameObject>(_orientCardModelAssetPath);
            if (orientCardModel != null)
            {
                // Each prefab is instantiated only to read the first skinned mesh found in it. The
                // sharedMesh reference is kept and the temporary instance is destroyed right away.
                GameObject container = Instantiate(orientCardModel) as GameObject;
                container.transform.parent = this.transform.parent;

                SkinnedMeshRenderer orientCardModelMesh = container.GetComponentInChildren<SkinnedMeshRenderer>();
                if (orientCardModelMesh != null)
                {
                    _orientCardModelMesh = orientCardModelMesh.sharedMesh;
                }

                Destroy(container);
            }

            destructionCardModel = AssetBundleLoader.Load<GameObject>(_destructionCardModelAssetPath);
            if (destructionCardModel != null)
            {
                GameObject container = Instantiate(destructionCardModel) as GameObject;
                container.transform.parent = this.transform.parent;

                SkinnedMeshRenderer destructionCardModelMesh = container.GetComponentInChildren<SkinnedMeshRenderer>();
                if (destructionCardModelMesh != null)
                {
                    _destructionCardModelMesh = destructionCardModelMesh.sharedMesh;
                }
                Destroy(container);
            }

            dimentionalCardModel = AssetBundleLoader.Load<GameObject>(_dimentionalCardModelAssetPath);
            if (dimentionalCardModel != null)
            {
                GameObject container = Instantiate(dimentionalCardModel) as GameObject;
                container.transform.parent = this.transform.parent;

                SkinnedMeshRenderer dimentionalCardModelMesh = container.GetComponentInChildren<SkinnedMeshRenderer>();
                if (dimentionalCardModelMesh != null)
                {
                    _dimentionalCardModelMesh = dimentionalCardModelMesh.sharedMesh;
                }
                Destroy(container);
            }

            natureCardModel = AssetBundleLoader.Load<GameObject>(_natureCardModelAssetPath);
            if (natureCardModel != null)
            {
                GameObject container = Instantiate(natureCardModel) as GameObject;
                container.transform.parent = this.transform.parent;

                SkinnedMeshRenderer natureCardModelMesh = container.GetComponentInChildren<SkinnedMeshRenderer>();
                if (natureCardModelMesh != null)
                {
                    _natureCardModelMesh = natureCardModelMesh.sharedMesh;
                }
                Destroy(container);
            }
            //----------------------------------------------------모델 헤드 교체 할 수 있도록 추가 코드 끝
        }

        /// <summary>
        /// Adds a DeliveryMessageTo whose target is this object, which matches the argument type of
        /// OnAnimNotify. It also collects the skinned renderers under the sub-mesh so
        /// ChangeCardGrade can restyle them.
        /// </summary>
        private void AddAndCollectComponent(GameObject sourceGameObj)
        {
            _subMeshObject = sourceGameObj;
            DeliveryMessageTo dm = _subMeshObject.AddComponent<DeliveryMessageTo>();
            dm.TargetToReceiver = gameObject;

            _subMeshRenderers = sourceGameObj.GetComponentsInChildren<SkinnedMeshRenderer>();
        }

        /// <summary>
        /// Each keyword is matched as a lowercase substring, so one param can trigger several
        /// actions. "disable" finishes the card and hides the sender. "sound" expects the clip name
        /// after the first comma, so "sound,cardOpen" plays cardOpen.
        /// </summary>
        void OnAnimNotify(DeliveryMessageTo.ArgumentType arg)
        {
            GameObject sender = arg.sender;
            string param = arg.param;

            if( param.ToLower().Contains("effect") ) {
                InActiveChildsEffect();
                AttachOpenEffect();
            }

            if (param.ToLower().Contains("tweener") ) {
                PlayTweener();
            }

            if (param.ToLower().Contains("disable")) {
                Opened = true;
                CallOnFinishOpenAnimationEventReciever();
               sender.SetActive(false);
            }

            if (param.ToLower().Contains("sound")) {
                string[] splitStr = param.Split(',');
                AudioManager.PlaySFX(splitStr[1]);
            }

        }

        /// <summary>
        /// Copies the followed transform's world position and only its yaw minus _rotationOffset;
        /// pitch and roll are dropped. Example: a yaw of 200 with an offset of 20 gives 180. The
        /// offset is added to localPosition after the position is set.
        /// </summary>
        private void FollowingParentTransfrom()
        {
            Transform tm = gameObject.transform;
            tm.position = _parentTM.position;
            tm.rotation = Quaternion.Euler(0, _parentTM.eulerAngles.y - _rotationOffset, 0);
            tm.localPosition += _positionOffset;
        }

        private void PlayTweener()
        {
            if (_tweener != null)
                _tweener.PlayForward();
        }

        /// <summary>
        /// Hides every NcEffectBehaviour below the followed transform, except one on the transform
        /// itself, clearing earlier idle effects before an open effect is attached.
        /// </summary>
        private void InActiveChildsEffect()
        {
            if (_parentTM != null)
            {
                NcEffectBehaviour[] childEffects = _parentTM.GetComponentsInChildren<NcEffectBehaviour>();
                for (int i = 0; i < childEffects.Length; i++)
                {
                    if (childEffects[i].transform != _parentTM)
                        childEffects[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Loads the grade material for each renderer and, for the four class grades, swaps in the
        /// class mesh when one was read. It returns early when there are no renderers or at the
        /// first null entry, and in both cases no idle effect is attached.
        /// </summary>
        private void ChangeCardGrade(int rewardID, ShopGachaCardType cardType)
        {
            if (_subMeshRenderers == null || _subMeshRenderers.Length <= 0)
                return;

            for (int i = 0; i < _subMeshRenderers.Length; ++i)
            {
                SkinnedMeshRenderer skinnedMeshRenderer = _subMeshRenderers[i];
                if (skinnedMeshRenderer == null)
                    return;

                Material gradeMaterial = AssetBundleLoader.Load<Material>(_gradeMaterialPath[(int)_cardGrade]);
                if (gradeMaterial != null)
                    skinnedMeshRenderer.material = gradeMaterial;

                //----------------------------------------------------모델 헤드 교체 할 수 있도록 추가 코드 시작
                if (_cardGrade == ShopGachaCardGrade.Orient && null != _orientCardModelMesh)
                {
                    skinnedMeshRenderer.sharedMesh = _orientCardModelMesh;
                }
                else if (_cardGrade == ShopGachaCardGrade.Destruction && null != _destructionCardModelMesh)
                {
                    skinnedMeshRenderer.sharedMesh = _destructionCardModelMesh;
                }
                else if (_cardGrade == ShopGachaCardGrade.Dimentional && null != _dimentionalCardModelMesh)
                {
                    skinnedMeshRenderer.sharedMesh = _dimentionalCardModelMesh;
                }
                else if (_cardGrade == ShopGachaCardGrade.Nature && null != _natureCardModelMesh)
                {
                    skinnedMeshRenderer.sharedMesh = _natureCardModelMesh;
                }

                //----------------------------------------------------모델 헤드 교체 할 수 있도록 추가 코드 끝
            }

            AttachIdleEffect();
        }

        /// <summary>
        /// Character class comes first: an oriental, destruction, dimentional or nature character
        /// gets its class grade at any star count. Other characters are Luxury at grade 7 or more
        /// or when they can evolve, and Normal otherwise. Items are Luxury when legendary or
        /// beyond. Soul stones are Luxury at grade 7 or more, and Normal when their data is
        /// missing. Any other type is Normal.
        /// </summary>
        private void SetCardGrade(int rewardID, ShopGachaCardType cardType)
        {
            if(cardType == ShopGachaCardType.Character) {
                var characterData = CharacterDataManager.GetCharacterData(rewardID);
                int skinIdx = CharacterDataManager.GetCharacterIDWithoutSkin(characterData.id);
                CHARACTER_CLASS charClass = CharacterDataManager.GetCharacterClass(skinIdx);
                //오리엔탈, 파괴, 차원, 자연 별 카드 등급
                if (charClass == CHARACTER_CLASS.ORIENTAL)
                {
                    _cardGrade = ShopGachaCardGrade.Orient;
                }
                else if (charClass == CHARACTER_CLASS.DESTRUCTION)
                {
                    _cardGrade = ShopGachaCardGrade.Destruction;
                }
                else if (charClass == CHARACTER_CLASS.DIMENTIONAL)
                {
                    _cardGrade = ShopGachaCardGrade.Dimentional;
                }
                else if (charClass == CHARACTER_CLASS.NATURE)
                {
                    _cardGrade = ShopGachaCardGrade.Nature;
                }
				//별 7개 캐릭터 또는 진화 캐릭터는 화려한 카드 등급.
				else if (characterData.grade >= 7 || CharacterDataManager.IsCharacterPossibleEvolve(rewardID)) {
                    _cardGrade = ShopGachaCardGrade.Luxury;
                }
                else {
                    _cardGrade = ShopGachaCardGrade.Normal;
                }                
            }
            else if(cardType == ShopGachaCardType.Item) {
                EquipData equipData = EquipDataManager.GetEquipData(rewardID);
                if(equipData.isLegendary || equipData.isBeyond) {
                    _cardGrade = ShopGachaCardGrade.Luxury;
                }
                else {
                    _cardGrade = ShopGachaCardGrade.Normal;
                }
            }
            else if(cardType == ShopGachaCardType.SoulStone) {
				// 별 개수에 따라 카드 변경
                SoulStoneData soulStoneData = SoulStoneDataManager.GetData(rewardID);
				if(soulStoneData != null && soulStoneData.grade >= 7) {
					_cardGrade = ShopGachaCardGrade.Luxury;
				} else {
					_cardGrade = ShopGachaCardGrade.Normal;
				}
            }
            else if( cardType == ShopGachaCardType.Pet  ) {
                sPetData petData = CharacterDataManager.GetPetData(rewardID);
                _petRareGrade = (PET_RARE_GRADE)petData.rare_grade;
                // Pet grades map onto consecutive enum values counted from PetGrade1: grade 1
                // gives PetGrade1 itself, and grade 2 gives the next value.
                _cardGrade = ShopGachaCardGrade.PetGrade1 + petData.grade - 1; // -1 for 'grade' starting from 1
            }
            else {
                _cardGrade = ShopGachaCardGrade.Normal;
            }
        }

        private void CallOnFinishOpenAnimationEventReciever()
        {
            if (_onFinishOpenAnimationEvent != null)
            {
                _onFinishOpenAnimationEvent(_rewardID);
            }
        }

        private void AttachIdleEffect()
        {
            // Parenting to _parentTM makes the idle effect move with the card and lets
            // InActiveChildsEffect hide it later. The prefab's own local pose is reapplied after
            // parenting, then shifted by _positionOffset.
            string prefab = _gradeIdleEffectPrefabPath[(int)_cardGrade];
            var resource = AssetBundleLoader.Load<GameObject>(prefab);
            if (resource != null)
            {
                GameObject container = Instantiate(resource) as GameObject;
                container.transform.parent = _parentTM;
                container.transform.localPosition = resource.transform.localPosition;
                container.transform.localRotation = resource.transform.localRotation;
                container.transform.localScale = resource.transform.localScale;

                container.transform.localPosition += _positionOffset;
            }
        }

        private void AttachOpenEffect()
        {
            // Pet grades 1 and 2, and any card while _petRareGrade is NORMAL, get no open effect.
            if (_cardGrade == ShopGachaCardGrade.PetGrade1 || 
                _cardGrade == ShopGachaCardGrade.PetGrade2 || 
                _petRareGrade == PET_RARE_GRADE.NORMAL )
                return;
            
            string prefab = _gradeOpenEffectPrefabPath[(int)_cardGrade];
            var resource = AssetBundleLoader.Load<GameObject>(prefab);
            if (resource != null)
            {
                GameObject container = Instantiate(resource) as GameObject;
                container.transform.parent = _effectRootTM;

                // parent to bone -> player could be change 
                if (_parentTM != null)
                {
                    // The effect is placed at the followed transform's world position plus the
                    // prefab's local offset, but it stays parented under _effectRootTM.
                    container.transform.position = _parentTM.position + resource.transform.localPosition;
                    container.transform.localRotation = resource.transform.localRotation;
                    container.transform.localScale = resource.transform.localScale;
                    container.transform.localPosition += _positionOffset;
                }
            }
        }

        /// <summary>
        /// Started from Open. WaitForSeconds uses scaled time, so the delay stretches with
        /// Time.timeScale.
        /// </summary>
        private IEnumerator PlaySound(float interval)
        {
            yield return new WaitForSeconds(interval);
            AudioManager.PlaySFX(_openSoundName);
        }
    }
}
