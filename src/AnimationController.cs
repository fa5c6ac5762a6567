/*
 * Drives the animation of a unit whose Unit component sits on this object's parent. In Awake it
 * collects the sibling effect, sound, skill, prop attack and character controllers from the parent
 * hierarchy. AttachModel loads and instantiates the model prefab when no Animation exists yet. The
 * Play methods then start clips, loading missing ones on demand from the AnimationLinker and
 * attaching the matching entries of SignalDataList as animation events first. Those events return
 * through OnAnimationEvent, where the SignalType held in intParameter picks which controller
 * receives stringParameter. Playback speed comes from the AI's per-animation speed table, scaled
 * by attack speed for skills.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class AnimationController : IComponentBase {

  /// <summary>
  /// Each entry ties one clip name to a frame list, a parameter and a signal type. It is read when
  /// signals are attached to clips, when the first signal frame is looked up, and when a previous
  /// clip's material change has to be undone.
  /// </summary>
  public List<AnimationSignalData> signalDataList;

  public List<AnimationSignalData> SignalDataList
  {
    get { return signalDataList; }
  }

  public AnimationState CurAnimationState { get { return _curState; } }
  private AI _ai = null;
  private Animation _animation = null;
  private AnimationLinker _animLinker = null;
  private AnimationState _curState = null;
  private EffectController _effectCtrl = null;
  private SoundController _soundCtrl = null;
  private SkillManager _skillMgr = null;
  private PropAttackManager _propAttackMgr = null;
  private ShaderController shaderCtrl = null;
  /// <summary>
  /// Set by the queued play methods; Update moves _curState to this clip once it actually starts
  /// and then clears the field.
  /// </summary>
  private string queuedAnimation = null;
  /// <summary>
  /// The clip last started through Play, which lets CheckEventSignalOff undo that clip's material
  /// change before the next one starts.
  /// </summary>
  private string prevAnimation = string.Empty;
  private CharacterController _charController = null;
  private GameObject _model = null;
  private GameObject _origModel = null;
  /// <summary>
  /// The agent's own radius and avoidance priority are saved only on the first avoid signal, so
  /// later signals restore these original values.
  /// </summary>
  private bool sourceAgentValueSave = false;
  private float sourceNevMeshAgentRadius = 0f;
  private int sourceNevMeshagentAvoidancePriority = 0;
  private GameObject _parentObj = null;

  /// <summary>
  /// Cached on first use; this object needs a parent transform.
  /// </summary>
  public GameObject parentObj
  {
    get
    {
      if (null == _parentObj)
      {
        _parentObj = this.transform.parent.gameObject;
      }
      return _parentObj;
    }
  }
  private Transform modelTransform_ = null;
  /// <summary>
  /// Filled lazily from _model, but AttachModel sets it directly and ChangeModel may replace it by
  /// reference.
  /// </summary>
  public Transform modelTransform
  {
    get
    {
      if (null == modelTransform_)
      {
        modelTransform_ = _model.transform;
      }
      return modelTransform_;
    }
  }

  /// <summary>
  /// Added to the parent object on first access. SetAI runs first so the new controller can be
  /// handed the unit's AI.
  /// </summary>
  public ShaderController ShaderCtrl
  {
    get
    {
      if (null == shaderCtrl)
      {
        SetAI();

        shaderCtrl = this.transform.parent.gameObject.AddComponent<ShaderController>();
        shaderCtrl.ai = _ai;
      }
      return shaderCtrl;
    }
  }

  public override void InitComponent()
  {
    ComponentOwner = this.transform.parent.GetComponent<Unit>();
    if (null != ComponentOwner)
    {
      ComponentOwner.SetCompoent<AnimationController>(this);
    }
  }
	
  /// <summary>
  /// InitComponent runs first so the owning Unit can find this controller. Cache only runs in game.
  /// </summary>
  void Awake () 
  {
    InitComponent();

    _effectCtrl = parentObj.GetComponentInChildren<EffectController>();
    _soundCtrl = parentObj.GetComponentInChildren<SoundController>();
    _skillMgr = parentObj.GetComponentInChildren<SkillManager>();
    _propAttackMgr = parentObj.GetComponentInChildren<PropAttackManager>();
    _charController = parentObj.GetComponent<CharacterController>();
    if (CommonUtil.IsInGame())
    {
      Cache();
    }
  }

  void OnDestroy()
  {
    if (null != _animLinker)
    {
      _animLinker.Clear();
    }
  }

  /// <summary>
  /// In the lobby the "_high" prefab is tried first, with the plain one as the fallback. For
  /// a_resName "x" that means "monster/x_high.prefab", then "monster/x.prefab". Outside the lobby
  /// only the plain path is tried. The method returns null if neither loads.
  /// </summary>
  GameObject LoadMonsterPrefab(string a_resName)
  {
    GameObject loadedObj = null;
    StringBuilder sb = new StringBuilder(100);
    if (CommonUtil.IsInLobby())
    {
      sb.Append("monster/").Append(a_resName).Append("_high").Append(".prefab");
      loadedObj = AssetBundleLoader.Load<GameObject>(sb.ToString());
    }
    if (null == loadedObj)
    {
      // Empties the builder so the fallback path does not get appended to the first one.
      sb.Remove(0, sb.Length);
      sb.Append("monster/").Append(a_resName).Append(".prefab");
      loadedObj = AssetBundleLoader.Load<GameObject>(sb.ToString());
    }
    return loadedObj;
  }

  /// <summary>
  /// Once _animation is set, later calls return at once. A new model is loaded only when no
  /// Animation exists anywhere under the parent. The instance is placed under the parent and takes
  /// the prefab's own local position, rotation and scale.
  /// </summary>
  public void AttachModel(string characterControllerObjectName, string skinPrefabFilePath, int layer)
  {
    if (_animation != null)
    {
      return;
    }

    _animLinker = parentObj.GetComponent<AnimationLinker>();
    _animation = parentObj.GetComponentInChildren<Animation>();
    if (_animation == null)
    {
      string path = string.Empty;
      // The skin path is used only when it is non-empty and differs, ignoring case, from
      // characterControllerObjectName. Otherwise the parent's name with "(Clone)" removed serves
      // as the resource name.
      if (string.IsNullOrEmpty(skinPrefabFilePath) == false
         && (string.Compare(characterControllerObjectName.ToLower(), skinPrefabFilePath.ToLower()) != 0))
      {
        path = skinPrefabFilePath;
      }
      else
      {
        path = parentObj.name.Replace("(Clone)", string.Empty);
      }
      GameObject res = LoadMonsterPrefab(path);
      if (res != null)
      {
        _model = Instantiate(res) as GameObject;
        _model.transform.parent = this.transform.parent;
        _model.transform.localPosition = res.transform.localPosition;
        _model.transform.localRotation = res.transform.localRotation;
        _model.transform.localScale = res.transform.localScale;

        // Passing -1 keeps the prefab's own layers.
        if (layer > -1)
        {
          CommonUtil.ChangeLayer(_model, layer);
        }

        modelTransform_ = _model.transform;

        // The lookups run again because the instantiated model now supplies the Animation and
        // linker.
        _animLinker = parentObj.GetComponentInChildren<AnimationLinker>();
        _animation = parentObj.GetComponentInChildren<Animation>();
      }
      else
      {
        Debug.LogError(@"Failed to load Asset. : monster/" + path + ".prefab");
        return;
      }
    }
  }

  /// <summary>
  /// Runs in two passes: every entry's signals are added to their clips first, and only then is
  /// SignalAdded called per entry. This way no clip is finalized before all of its signals are on
  /// it.
  /// </summary>
  public void AttachAnimationSignal()
  {
    //attach signal  
    for (int i = 0; i < SignalDataList.Count; i++)
    {
      AnimationClip clip = _animation.GetClip(SignalDataList[i].aniName);
      AnimationSignalUtil.instance.AddSignals(clip, SignalDataList[i]);
    }
    // signal added.
    for (int i = 0; i < SignalDataList.Count; i++)
    {
      AnimationClip clip = _animation.GetClip(SignalDataList[i].aniName);
      AnimationSignalUtil.instance.SignalAdded(clip);
    }
  }

  //애니메이션 플레이어 모델 변경
  public void ChangeModel(int characterID)
  {
    // The fields are passed by reference so ShaderController can swap the model, keep the
    // original, and refresh the transform and Animation this controller uses.
    ShaderCtrl.ChangeModel(ShaderController.eCM_MODELSTATE.eChangeModel, characterID, ref _origModel, ref _model, this.transform, ref modelTransform_, parentObj, ref _animation);
  }
  //원래 모델로 변경
  public void RestoreModel()
  {
    ShaderCtrl.ChangeModel(ShaderController.eCM_MODELSTATE.eNone, -1, ref _origModel, ref _model, this.transform, ref modelTransform_, parentObj, ref _animation);
  }

  /// <summary>
  /// intParameter holds the SignalType and stringParameter the signal argument. For skill signals,
  /// a floatParameter above zero marks the last hit. Unknown types are ignored.
  /// </summary>
  void OnAnimationEvent(AnimationEvent evt)
  {
    int onOffState = 0;
    float AniSpeed = 0.0f;
    switch ((SignalType)evt.intParameter)
    {
      case SignalType.Effect:
        // stringParameter = effect id
        SendEffectSignal(evt.stringParameter, 0f);
        break;
      case SignalType.Skill:
        // stringParameter = skillid
        SendSkillSignal(evt.stringParameter, evt.floatParameter > 0.0f);
        break;
      case SignalType.Sound:
        SendSoundSignal(evt.stringParameter);
        break;
      case SignalType.OnOff:
        // The argument must be an integer: "1" or higher turns the controller on, and "0" or less
        // turns it off. Text that does not parse is logged and changes nothing.
        if (false == int.TryParse(evt.stringParameter, out onOffState))
        {
          Debug.LogError("int parse fail. because stringParameter value has : " + evt.stringParameter);
        }
        else
        {
          SendControllerActiveSignal(onOffState > 0 ? true : false);
        }
        break;
      case SignalType.Avoid:
        if(false == int.TryParse(evt.stringParameter, out onOffState))
        {
         Debug.LogError("int parse fail. because stringParameter value has : " + evt.stringParameter);
        }
        else
        {
          SendControllerAvoidSignal(onOffState > 0 ? true : false);
        }
        break;
      case SignalType.AniSpeed:
      // Parsed with the invariant culture, so "1.5" reads the same whatever the device locale.
      if (false == float.TryParse(evt.stringParameter, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out AniSpeed))
      {
        Debug.LogError("float parse fail. because stringParameter value has : " + evt.stringParameter);
      }
      else
      {
        SendAniSpeedSignal(AniSpeed);
      }
        break;
      case SignalType.SaveTargetPos:
        SendSaveTargetPosSignal();
        break;
      case SignalType.SavePos:
        SendSavePosSignal(evt.stringParameter);
        break;
      // The three flags passed are follow, targeted and save target position, in that order; each
      // scale signal type picks one combination.
      case SignalType.ScaleEffect:
        SendScaleEffectSignal(evt.stringParameter , true , false , false);
        break;
      case SignalType.ScaleEffectPos:
        SendScaleEffectSignal(evt.stringParameter , false , false , false);
        break;
      case SignalType.ScelaEffectTarget:
        SendScaleEffectSignal(evt.stringParameter , true , true , false);
        break;
      case SignalType.ScaleEffectTargetPos:
        SendScaleEffectSignal(evt.stringParameter , false , true , false);
        break;
      case SignalType.ScaleEffectSaveTargetPos:
        SendScaleEffectSignal(evt.stringParameter , false , false , true);
        break;
      case SignalType.PropAttack:
        // Gives the prop attack the owner's current yaw so it can be oriented by facing.
        SendPropAttackSignal(evt.stringParameter, _ai.cachedRootTransform.eulerAngles.y);
        break;
      case SignalType.ShakeCamera:
        SendShakeCameraSignal();
        break;
      case SignalType.ChildPropOnOff:
        SendChildPropOnOff(evt.stringParameter);
        break;
      case SignalType.ChangeMaterial:
        SendShaderSignal(evt.stringParameter);
        break;
      case SignalType.BuffAction:
        SendBuffActionSignal(evt.stringParameter);
        break;
      case SignalType.WarpToSavePos:
        SendWarpToSavePos(evt.stringParameter);
        break;
      case SignalType.CutScene:
        SendCutScene(evt.stringParameter);
        break;
      default :
      break;
    }
  }

  /// <summary>
  /// In game it loads every clip the linker knows, asynchronously when CommonData.IsLoadAsyncAni is
  /// set. Otherwise clips load synchronously through LoadClip.
  /// </summary>
  public void PreloadAnimation()
  {
    /* animation loadling part */
    List<string> loadAnimationList = new List<string>();
    if (CommonUtil.IsInGame())
    {
      // 일단 모든 애니메이션을 로딩한다
      loadAnimationList.AddRange(_animLinker.GetAnimationNames());
    }
    else
    {
      // 로비인 경우는 대기 애니메이션만 로드 한다
      loadAnimationList.Add("idle");
      loadAnimationList.Add("wait");
    }

    for (int i = 0; i < loadAnimationList.Count; ++i)
    {
      if (CommonUtil.IsInGame() && CommonData.IsLoadAsyncAni)
      {
        string animation = loadAnimationList[i];
        // The loop value is copied into a local before the lambda uses it, so each async load gets
        // only the signals of its own clip.
        List<AnimationSignalData> signalData = SignalDataList.FindAll(d => d.aniName.Equals(animation));
        _animLinker.AsyncLoadClip(animation, signalData);
      }
      else
      {
        LoadClip(loadAnimationList[i]);
      }
    }
  }

  /// <summary>
  /// Returns true right away if the Animation already holds the clip. Otherwise it takes the clip
  /// from the linker, attaches every matching signal, finalizes them and adds the clip under the
  /// same name. It returns false when the linker lacks the clip or returns null.
  /// </summary>
  public bool LoadClip(string animation)
  {
    if (null != _animation[animation])
    {
      return true;
    }
    if (null != _animLinker && false != _animLinker.IsContain(animation))
    {
      AnimationClip newAniClip = _animLinker.GetClip(animation);
      if(null != newAniClip)
      { 
        List<AnimationSignalData> animSignalDataList = SignalDataList.FindAll(d => d.aniName.Equals(animation));
        for(int i=0; i<animSignalDataList.Count; ++i)
        { 
          AnimationSignalUtil.instance.AddSignals(newAniClip, animSignalDataList[i]);
        }
        AnimationSignalUtil.instance.SignalAdded(newAniClip);
        _animation.AddClip(_animLinker.GetClip(animation), animation);
        return true;
      }
    }

    return false;
  }

  public void ClearLinker()
  {
    if(null != _animLinker)
    {
      _animLinker.Clear();
    }
  }

  /// <summary>
  /// A clip that is already playing is left running and counts as success. A found clip is
  /// restarted from the beginning at its configured speed, multiplied by attack speed for skills
  /// unless isIgnoreAtkSpeed is set. For example, speed 1.2 with atk_speed 1.5 gives 1.8. A missing
  /// clip is loaded and played again through recursion. Only a skill whose clip cannot be loaded
  /// returns false; a non-skill returns true even then.
  /// </summary>
  public bool Play(string animation, bool isSkill = false, bool isIgnoreAtkSpeed = false)
  {
    if (_animation.IsPlaying(animation))
    {
      return true;
    }

    if (_skillMgr.enabled)
    {
      _skillMgr.CancelSkill(isSkill);
    }

    if (_animation.GetClip(animation) != null)
    {
        CheckEventSignalOff();

        _animation.Play(animation);
        _animation.Rewind();
        prevAnimation = animation;
        _curState = _animation[animation];

        float aniSpeed = GetAnimationSpeed(animation);
        if (null != _ai && null != _ai.status && isSkill && !isIgnoreAtkSpeed)
        {
            aniSpeed *= _ai.status.atk_speed;
        }
        if (null != _curState)
          _curState.speed = aniSpeed;
        
    }
    else
    {
      if (LoadClip(animation))
      {
        return Play(animation, isSkill, isIgnoreAtkSpeed);
      }
      Debug.LogError(animation + " Clip is Not Exist");
      if (isSkill)
      {
        return false;
      }
    }

    return true;
  }

  /// <summary>
  /// The clip starts after the current ones complete, and _curState follows only once Update sees
  /// it playing.
  /// </summary>
  public void PlayQueued(string animation, bool isSkill = false)
  {
    if (_animation.IsPlaying(animation))
    {
      return;
    }

    _skillMgr.CancelSkill(isSkill);

    if (LoadClip(animation))
    {
      _animation.PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopAll);
      queuedAnimation = animation;
    }
  }

  /// <summary>
  /// If the component or the current state loops, the clip plays at once, because a looping clip
  /// never completes and a CompleteOthers queue would wait on it. Otherwise the clip is queued like
  /// PlayQueued. Unlike Play, this path neither clears the previous clip's signals nor records
  /// prevAnimation.
  /// </summary>
  public void PlayWithCheckLoop(string animation, bool isSkill = false)
  {
    if (_animation.IsPlaying(animation))
    {
      return;
    }

    _skillMgr.CancelSkill(isSkill);

    if (_animation.wrapMode == WrapMode.Loop || (_curState != null && _curState.wrapMode == WrapMode.Loop))
    {
      if (LoadClip(animation))
      {
        _animation.Play(animation);
        _animation.Rewind();
        _curState = _animation[animation];
        float aniSpeed = GetAnimationSpeed(animation);
        if (null != _ai && null != _ai.status && isSkill)
        {
            aniSpeed *= _ai.status.atk_speed;
        }
        _curState.speed = aniSpeed;
      }
    }
    else
    {
      if (LoadClip(animation))
      {
        _animation.PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopAll);
        queuedAnimation = animation;
      }
    }
  }

  void Update()
  {
    if (queuedAnimation != null && IsPlaying(queuedAnimation))
    {
      _curState = _animation[queuedAnimation];
      queuedAnimation = null;
    }
  }

  public void Stop()
  {
    _animation.Stop();
    _skillMgr.CancelSkill(false);
  }

  /// <summary>
  /// With no name it reports whether any clip is playing, and it returns false before any Animation
  /// is attached.
  /// </summary>
  public bool IsPlaying(string animation = null)
  {
    if (null == _animation)
    {
      return false;
    }
    if (null == animation)
    {
      return _animation.isPlaying;
    }
    return _animation.IsPlaying(animation);
  }

  /// <summary>
  /// True when the linker can supply the clip or the Animation already holds it.
  /// </summary>
  public bool IsExist(string animation)
  {
    if (null != _animLinker && _animLinker.IsContain(animation))
    {
      return true;
    }
    return null != _animation[animation];
  }

  public void SendEffectSignal(string signalParam, Transform targetTM, float range = 0f)
  {
    _effectCtrl.OnSignal(signalParam, true, range, targetTM);
  }

  public void SendEffectSignal(string signalParam, float range = 0f)
  {
    if (null == _effectCtrl)
    {
      return;
    }
    _effectCtrl.OnSignal(signalParam, true, range, null);
  }

  public void SendEffectStopSignal(string signalParam)
  {
    if (null == _effectCtrl)
    {
      return;
    }
    _effectCtrl.OnSignal(signalParam, false, 0, null);
  }

  public void SendSkillSignal(string signalParam, bool isLastHit)
  {
    _skillMgr.OnSignal(signalParam, isLastHit);
  }

  public void SendSoundSignal(string signalParam)
  {
    if (null != _soundCtrl)
    {
      _soundCtrl.OnSignal(signalParam);
    }
  }

  public void SendShaderSignal(string signalParam)
  {
    SetAI();
    ShaderCtrl.ChangeMaterial(signalParam);
  }

  public void SendBuffActionSignal(string signalParam)
  {
    SetAI();
    if (null != _ai)
    {
      _ai.OnBuffActionSignal(signalParam);
    }
  }

  /// <summary>
  /// Turning avoidance on shrinks the agent to radius 0.1 and priority 0. Turning it off puts back
  /// the saved values.
  /// </summary>
  public void SendControllerAvoidSignal(bool bOnOff)
  {
    if(_charController != null)
    {
      NavMeshAgent agent = _charController.gameObject.GetComponent<NavMeshAgent>();
      if(null != agent)
      {
        if(sourceAgentValueSave == false)
        {
          sourceNevMeshAgentRadius = agent.radius;
          sourceNevMeshagentAvoidancePriority = agent.avoidancePriority;
          sourceAgentValueSave = true;
        }
        
        agent.radius = bOnOff ? 0.1f : sourceNevMeshAgentRadius;
        agent.avoidancePriority = bOnOff ? 0 : sourceNevMeshagentAvoidancePriority;
      }
    }
  }

  /// <summary>
  /// On sets the counter type to ATTACK, and off sets it to COUNTER; the same change reaches every
  /// attached object, together with its collider. Off also disables the CharacterController and
  /// adds a hidden system invincibility buff lasting 999, which on removes again. After that, every
  /// living opponent that targets this AI is sent OnTargetDead.
  /// </summary>
  public void SendControllerActiveSignal(bool bOnOff)
  {
    if(_charController != null)
    {
      if(null == _ai)
      {
        _ai = parentObj.GetComponent<Unit>().AI;
      }

      _ai.SetCounterType(bOnOff ? (int)AI.COUNTERTYPE.ATTACK : (int)AI.COUNTERTYPE.COUNTER);

      //turn on/off attach object(weapon, weapon trail, etc) 
      if(null != _ai.attachInfoList)
      {
        for(int i=0; i<_ai.attachInfoList.Length; ++i)
        {
          AttachInfo attachInfo = _ai.attachInfoList[i];
          if(null != attachInfo)
          {
            if (null != attachInfo.ai)
            {
              attachInfo.ai.SetCounterType(bOnOff ? (int)AI.COUNTERTYPE.ATTACK : (int)AI.COUNTERTYPE.COUNTER);
            }

            if (null != attachInfo.boxCollider)
            {
              attachInfo.boxCollider.enabled = bOnOff;
            }
          }
        }
      }

      _charController.enabled = bOnOff;

      if(!bOnOff)
      {
        BuffData invincibleSys = new BuffData();
        invincibleSys.type = BuffType.Invincible_Sys;
        invincibleSys.time = 999f;
        invincibleSys.grade = 2f;
        invincibleSys.maintainTag = true;
        invincibleSys.displayEff = false;
        invincibleSys.displayTxt = false;

        _ai._buffManager.AddBuff(invincibleSys, false);
      }
      else
      {
        _ai._buffManager.RemoveBuff(BuffType.Invincible_Sys);
      }

      System.Collections.Generic.List<AI> temp = null;
      // In PvP, a PvP player checks the enemy list, an enemy checks the PvP list, and any other
      // unit checks no list. Outside PvP, a player checks the monster list and every other unit
      // checks the player list.
      if (SharedData.IsPvPMode())
      {
        if (_ai.IsPvPPlayer())
        {
          temp = LevelManager.instance.GetEnemyAIList();
        }
        else if (_ai.IsEnemy())
        {
          temp = LevelManager.instance.GetPvPAIList();
        }
      }
      else
      {
        if (_ai.IsPlayer())
        {
          temp = LevelManager.instance.GetMonsterAIList();
        }
        else
        {
          temp = LevelManager.instance.GetPlayerAIList();
        }
      }

      for (int i = 0; null != temp && i < temp.Count; ++i)
      {
        AI target = temp[i];
        if (target != null && !target.IsDead() && target._targetAI == _ai)
        {
          target.SendMessage("OnTargetDead", SendMessageOptions.DontRequireReceiver);
        }
      }
    }
  }

  /// <summary>
  /// Expects "name,value", where a value above zero activates the named child prop. Fewer than two
  /// parts are ignored.
  /// </summary>
  public void SendChildPropOnOff(string signalParam)
  {
    string[] splitWord = new string[]{","};
    string[] propOnOffData = signalParam.Split(splitWord, System.StringSplitOptions.RemoveEmptyEntries);
    if(2 > propOnOffData.Length)
        return;
    _ai.SetChildPropActive(propOnOffData[0], int.Parse(propOnOffData[1]) > 0);
  }

  /// <summary>
  /// The new speed is the configured speed times attack speed times the signal's factor. For
  /// example, 1 × 1.2 × 0.5 gives 0.6. Without an AI status it stays at the configured speed.
  /// </summary>
  public void SendAniSpeedSignal(float aniSpeed)
  {
    float speed = GetAnimationSpeed(_curState.name);
    if (null != _ai && null != _ai.status)
    {
        speed *= _ai.status.atk_speed * aniSpeed;
    }
    _curState.speed = speed;
  }

  public void SendSaveTargetPosSignal()
  {
    _skillMgr.SendSaveTargetPosSignal();
  }

  /// <summary>
  /// Only the exact text "withRotation" makes the saved position include rotation.
  /// </summary>
  public void SendSavePosSignal(string param)
  {
    if(string.Equals("withRotation" , param))
      {
          _skillMgr.SendSavePosSignal(true);
      }
      else
      {
          _skillMgr.SendSavePosSignal(false);
      }
  }

  public void SendScaleEffectSignal(string signalParam , bool bFollow , bool bTargeted , bool bSaveTargetPos)
  {
      _effectCtrl.OnScaleSignal(signalParam , true , bFollow , bTargeted , bSaveTargetPos);
  }

  public void SendPropAttackSignal(string signalparam, float ownerRotateValue = 0.0f)
  {
      _propAttackMgr.PropAttackProcess(signalparam, ownerRotateValue);
  }

  public void SendPropAttackSignalByPassive(string signalparam, GameObject target, float ownerRotateValue, int passiveSkillIndex)
  {
    _propAttackMgr.PassivePropAttackProcess(signalparam, target, ownerRotateValue, passiveSkillIndex);
  }
    public void SendShakeCameraSignal()
    {
        if (PlayerTargetCamera.instance == null)
            return;

        PlayerTargetCamera.instance.ShakeCamera();
    }
    public void SendWarpToSavePos(string param)
    {
      if (string.Equals("withRotation", param))
      {
        _skillMgr.SendWarpToSavePos(true);
      }
      else
      {
        _skillMgr.SendWarpToSavePos(false);
      }
    }
    /// <summary>
    /// Only the first number of the comma list is used, and an empty list does nothing.
    /// </summary>
    public void SendCutScene(string signalParam)
    {
        List<int> args = CommonUtil.ParseStrToIntList(",", signalParam);
        if (args.Count > 0)
        {
            CutSceneController.Instance.OnSignal(args[0], _ai);
        }
        

    }

    public void AddBuffEffect(EffectData effData)
    {
        _effectCtrl.PreCaching_CommonEff(effData);
    }

	public void AddBuffEffect(string id_)
	{
		_effectCtrl.PreCaching_CommonEff(id_);
	}
	
  public void SetSpcialHitEffect(EffectData effData)
  {
    _effectCtrl.SetSpecialHitEffect(effData);
  }
  
  // 애니메이션 시작시간은 30 Frame/Second 기준으로 계산한다
  public float GetFirstSignalFrame(string animation,  SignalType signalType)
  {

        // Uses the first entry of the given type on that clip that has frames. "15,30" yields 15 /
        // 30 = 0.5 seconds. The method returns 0 when nothing matches.
        for(int i=0; i< SignalDataList.Count ; i++)
        {
            if( SignalDataList[i].signalFrames.Length == 0)
                continue;
            if(SignalDataList[i].signalType == signalType && animation == SignalDataList[i].aniName)
            {
                string[] splitFrames = new string[]{","};
                string[] frames = SignalDataList[i].signalFrames.Split(splitFrames, System.StringSplitOptions.RemoveEmptyEntries);
                return System.Convert.ToSingle(frames[0], System.Globalization.CultureInfo.InvariantCulture) / 30f;
                    // frames/30 단위로 분리된 Animation 사용 으로 30으로 나눈다
            }
        }

        return 0f;
  }

  /// <summary>
  /// Gives the playing length at the configured speed: a 2 second clip at speed 2 lasts 1 second. A
  /// missing clip returns 0.
  /// </summary>
  public float GetAnimationLength(string animation)
  {
    AnimationClip clip = _animation.GetClip(animation);
    if(null == clip)
    {
      return 0;
    }
    return clip.length / GetAnimationSpeed(animation);
  }

  /// <summary>
  /// The AI is fetched lazily from the parent's Unit. The first aniData entry with a matching name
  /// decides the speed, and the default is 1.
  /// </summary>
  public float GetAnimationSpeed(string animation)
  {
    if (null == _ai)
    {
      _ai = parentObj.GetComponent<Unit>().AI;
    }
    if(null == _ai)
    {
      return 1f;
    }
    for(int i=0; i < _ai.aniData.Length; ++i)
    {
      if(_ai.aniData[i].aniName == animation)
      {
        return _ai.aniData[i].speed;
      }
    }

    return 1f;
  }

  public void StopAllEffects()
  {
    _effectCtrl.StopAllEffects();
  }

  void Cache()
  {
    if(null != _skillMgr)
    {
        _skillMgr.Cache();
    }
  }

  public void SetAnimationCullingType(AnimationCullingType cullingType)
  {
    _animation.cullingType = cullingType;
  }
  /// <summary>
  /// Loads only the plain prefab path, with no "_high" variant, but divides by this unit's own
  /// speed table. Any missing piece returns 0.
  /// </summary>
  public float GetExportAnimationLength(string resName, string aniName)
  {
    GameObject obj = AssetBundleLoader.Load<GameObject>("monster/" + resName + ".prefab");
    if(null == obj)
    {
      Debug.Log("Not exist res : " + resName);
      return 0f;
    }
    Animation anim = obj.GetComponent<Animation>();
    if(null == anim)
    {
      Debug.Log("Not exist animation : " + resName);
      return 0f;
    }
    AnimationClip animClip = anim.GetClip(aniName);
    if(null == animClip)
    {
      Debug.Log("Not exist clip : " + aniName);
      return 0f;
    }
    return animClip.length / GetAnimationSpeed(aniName);
  }

  public void SetAI()
  {
    if(null == _ai)
    {
      _ai = parentObj.GetComponent<Unit>().AI;
    }

    if (null == _charController)
    {
      _charController = parentObj.GetComponent<CharacterController>();
    }
  }

  /// <summary>
  /// Called before a new clip starts in Play. It resets cut scene state for this AI and restores
  /// the material if the previous clip had a ChangeMaterial signal.
  /// </summary>
  void CheckEventSignalOff()
  {
    if(_ai != null)
    {
      CutSceneController.ResetWithAI(_ai);

      if (string.IsNullOrEmpty(prevAnimation) == false)
      {
        for (int i = 0; i < SignalDataList.Count; ++i)
        {
          if (SignalDataList[i].aniName.Equals(prevAnimation) && SignalDataList[i].signalType == SignalType.ChangeMaterial)
          {
            _ai._charMaterial.RestoreMaterial();
          }
        }
      }
    }
  }
}
