/*
 * Class-specific visual for a training slot. Create loads the prefab named by the character class,
 * instantiates it under the given parent with the parent's layer, zero local position and unit
 * scale, and then calls Init. Init picks one TrainingSlotType from slotList_ by slot type.
 * UpdateUI and the ApplyLevel methods act only on that entry. Clicks are forwarded to the delegate
 * given through SetDelegate.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/Training/TrainingSlotBase")]
public class TrainingSlotBase : MonoBehaviour
{
    /// <summary>
    /// Indexed by the TRAININGSLOT_TYPE value passed to Init.
    /// </summary>
    public TrainingSlotType[] slotList_ = new TrainingSlotType[3];

    private CallbackVoidFunc mSlotClick;
    private UISprite sprLevel_ = null;

    private TRAININGSLOT_TYPE slotType_ = TRAININGSLOT_TYPE.NONE;
    private TrainingSlotType currentType_;

    private Transform _cachedTransform;

 public Transform cachedTransform
 {
  get
  {
   if (null == _cachedTransform)
   {
    _cachedTransform = transform;
   }

   return _cachedTransform;
  }
 }
 /// <summary>
 /// Returns null when the prefab does not load, the instance fails, or the instance has no
 /// TrainingSlotBase.
 /// </summary>
 public static TrainingSlotBase Create(Transform parent, int characterClass, TRAININGSLOT_TYPE slotType_)
 {
  TrainingSlotBase ret = null;

  GameObject temPrefab = AssetBundleLoader.Load<GameObject>
   (string.Format("ui/TrainingSlot/TrainingSlot_{0}.prefab", characterClass));

  if (null != temPrefab)
  {
   GameObject go = GameObject.Instantiate(temPrefab) as GameObject;

   if (null != go)
   {
    ret = go.GetComponent<TrainingSlotBase>();

    if (null != ret)
    {
     CommonUtil.ChangeLayer(ret.gameObject, parent.gameObject.layer);

     // Transform values are set after parenting, so they are relative to the parent.
     ret.cachedTransform.parent = parent;
     ret.cachedTransform.localPosition = Vector3.zero;
     ret.cachedTransform.localScale = Vector3.one;

     ret.Init(slotType_);
    }
   }
  }

  return ret;
 }

 public void ApplyLevel(int characterId, int level)
 {
  if ((null != currentType_) && (null != currentType_.sprLevel))
  {
   sprLevel_ = currentType_.sprLevel;
   // The sprite name is the base name plus the dan that GetDan derives from the character and the
   // level.
   sprLevel_.spriteName = SpriteDefine._ORIENTAL_LEVEL_BASE + CharTrainingDataManager.GetDan(characterId, level);
   sprLevel_.MakePixelPerfect();
   // MakePixelPerfect first sizes the sprite to its source, and the 0.7 scale then shrinks it.
   sprLevel_.transform.SetLocalScaleXY(0.7f, 0.7f);
  }
 }

 public void ApplyLevelEquip(int level)
 {
  if ((null != currentType_) && (null != currentType_.sprLevel))
  {
   sprLevel_ = currentType_.sprLevel;
   sprLevel_.spriteName = SpriteDefine._ORIENTAL_LEVEL_BASE + level;
   sprLevel_.MakePixelPerfect();
   sprLevel_.transform.SetLocalScaleXY(0.7f, 0.7f);
  }
 }

 public void SetDelegate(CallbackVoidFunc func)
 {
  mSlotClick = func;
 }

 /// <summary>
 /// For NONE, currentType_ stays null, so UpdateUI and both ApplyLevel methods do nothing.
 /// </summary>
 public void Init(TRAININGSLOT_TYPE type)
 {
  if (type != TRAININGSLOT_TYPE.NONE)
  {
   currentType_ = slotList_[(int)type];
   slotType_ = type;
  }
 }

 public void UpdateUI(int charId, TRAININGSLOT_STATE state, bool viewEff = false)
 {
  // Uses Unity's object truth test, which is false for a null or destroyed component.
  if (currentType_)
  {
   if (!currentType_.gameObject.activeInHierarchy)
   {
    currentType_.gameObject.SetActive(true);
   }

   currentType_.UpdateUI(slotType_, charId, state, viewEff);
  }
 }

 //
 // Event Listener
 //
 [NGUIEventHandler]
 private void OnSlotClick()
 {
  if (mSlotClick != null)
  {
   mSlotClick();
  }
 }
}
