/*
 * Drives one lobby training slot for a character. It creates a child visual for the character's
 * class and sets the slot's state by comparing the slot's own level with the character's prepared
 * level. It plays path and completion effects whose bundle paths are built from the character id
 * and a level. UpdateData and AllUpdate both call SettingSlot first, which creates the
 * TrainingSlotBase child if none exists and routes its clicks back through OnSlotClick.
 * OnSlotClick passes level_ and this slot to the listener given to SetListener. DestroyEffect and
 * DestroySlot release the effects and the child, and the next update recreates the child.
 */
using UnityEngine;
using System;

[AddComponentMenu("Script/UI/newLobby/Training/TrainingSlot")]
public class TrainingSlot : MonoBehaviour
{
 /// <summary>
 /// Selects between the character and equipment rules for the effect path and for the level sprite
 /// shown by the child.
 /// </summary>
 public TRAINING_TYPE_CHAR_EQUIP trainingtype_ = TRAINING_TYPE_CHAR_EQUIP.CHAR_TRAINING;
 public TRAININGSLOT_TYPE slotType_ = TRAININGSLOT_TYPE.NONE;
 /// <summary>
 /// The level this slot stands for; it is compared with prepareLevel and handed to the click
 /// listener.
 /// </summary>
 public int level_ = 0;
 public CustomEffectComponent effCompletePath_ = null;
 public CustomEffectComponent effCompleteBoom_ = null;
 /// <summary>
 /// Set through SetListener; when null, clicks are ignored.
 /// </summary>
 private Action<int, TrainingSlot> clickListener_ = null;

 protected readonly string COMPLEATED_EFF_BASE
  = "effect_new/1 Project/Prefab09/ui_effect/training_effect/path/ui_effect_training_path";
 protected readonly string COMPLEATED_EFF_BASE_EQ
  = "effect_new/1 Project/Prefab09/ui_effect/training_effect/path/ui_effect_training_wp_path";
 protected readonly string SLOT_BASE_PREFAB_PATH = "ui/TrainingSlot/TrainingSlot_{0}.prefab";

 private TrainingSlotBase m_slotBase = null;

 private TRAININGSLOT_STATE state_ = TRAININGSLOT_STATE.NONE;

 private Transform _cachedTransform;

 //
 // Property
 //

 public TRAININGSLOT_TYPE Type { get { return slotType_; } }

 public TRAININGSLOT_STATE State { get { return state_; } }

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

 public int slotLevel { get { return level_; } }

 /// <summary>
 /// Only shows the path effect; it keeps whatever bundle path was last assigned.
 /// </summary>
 public void EnablePath(int charId = 0)
 {
  if (null != effCompletePath_)
  {
   effCompletePath_.gameObject.SetActive(true);
  }
 }

 public void DisablePath()
 {
  if (null != effCompletePath_)
  {
   effCompletePath_.gameObject.SetActive(false);
  }
 }

 /// <summary>
 /// The child is built only while m_slotBase is null, so characterClass matters only on that first
 /// call or after DestroySlot. Assigning the delegate on every call replaces the previous one
 /// instead of adding to it.
 /// </summary>
 private void SettingSlot(int characterClass)
 {
  if (null == m_slotBase)
  {
   m_slotBase = TrainingSlotBase.Create(cachedTransform, characterClass, slotType_);
  }

  if (null != m_slotBase)
  {
   m_slotBase.SetDelegate(OnSlotClick);
  }
 }

 /// <summary>
 /// With level_ 3: prepareLevel 3 gives PREPARED, 5 gives COMPLETE and plays the path effect, and 2
 /// gives UNPREPARED.
 /// </summary>
 public void UpdateData(int charId, int prepareLevel)
 {
  CHARACTER_CLASS classType = CharacterDataManager.GetCharacterClass(charId);

  SettingSlot((int)classType);

  state_ = TRAININGSLOT_STATE.UNPREPARED;
  if (prepareLevel == level_)
  {
   state_ = TRAININGSLOT_STATE.PREPARED;
  }
  else if (prepareLevel > level_)
  {
   // Equipment slots at level 0 skip the effect, because PlayPathEffect would read
   // trainingequipeffectnum at index -1.
   if (null != effCompletePath_ && (trainingtype_ != TRAINING_TYPE_CHAR_EQUIP.EQUIP_TRAINING || level_ > 0))
   {
    PlayPathEffect(charId);
   }

   state_ = TRAININGSLOT_STATE.COMPLETE;
  }

  if (null != m_slotBase)
  {
   m_slotBase.UpdateUI(charId, state_, true);

   if(trainingtype_ == TRAINING_TYPE_CHAR_EQUIP.EQUIP_TRAINING)
   {
    // Equipment levels map in pairs: levels 0 and 1 show 1, levels 2 and 3 show 2, and level 5
    // shows 3.
    m_slotBase.ApplyLevelEquip((level_ / 2) + 1);    
   }
   else
   {
    m_slotBase.ApplyLevel(charId, level_);
   }
  }
 }

 /// <summary>
 /// Forces the PREPARED look whatever level_ is, and replays the path effect for prepareLevel
 /// rather than level_. For equipment training, prepareLevel must be at least 1 because it indexes
 /// trainingequipeffectnum[prepareLevel-1].
 /// </summary>
 public void AllUpdate(int charId, int prepareLevel)
 {
  CHARACTER_CLASS classType = CharacterDataManager.GetCharacterClass(charId);

  SettingSlot((int)classType);

  // Clears both effects first so the new path is loaded fresh instead of reusing the previous
  // prefab.
  DestroyEffect();

  string path = string.Format("{0}_{1}_{2}.prefab", COMPLEATED_EFF_BASE, charId, prepareLevel);
  if(trainingtype_ == TRAINING_TYPE_CHAR_EQUIP.EQUIP_TRAINING)
  {
      path = string.Format("{0}_{1}_{2}.prefab", COMPLEATED_EFF_BASE_EQ, charId, CommonConst.trainingequipeffectnum[prepareLevel-1]);
  }

  if (null != effCompletePath_)
  {
   effCompletePath_.gameObject.SetActive(true);
   effCompletePath_.prefabBundlePath = path;
   effCompletePath_.Play();
  }

  if (null != m_slotBase)
  {
   m_slotBase.UpdateUI(charId, TRAININGSLOT_STATE.PREPARED, true);

   if (trainingtype_ == TRAINING_TYPE_CHAR_EQUIP.EQUIP_TRAINING)
   {
    m_slotBase.ApplyLevelEquip((level_ / 2) + 1);

   }
   else
   {
    m_slotBase.ApplyLevel(charId, level_);
   }
  }
 }

 public void SetListener(Action<int, TrainingSlot> listener)
 {
  clickListener_ = listener;
 }
    
 /// <summary>
 /// Callers must check effCompletePath_ for null first. The path uses level_, and equipment slots
 /// need level_ of at least 1.
 /// </summary>
 private void PlayPathEffect(int charId)
 {
  string path = string.Format("{0}_{1}_{2}.prefab", COMPLEATED_EFF_BASE, charId, level_);
  effCompletePath_.gameObject.SetActive(true);

  if(trainingtype_ == TRAINING_TYPE_CHAR_EQUIP.EQUIP_TRAINING)
  {
   path = string.Format("{0}_{1}_{2}.prefab", COMPLEATED_EFF_BASE_EQ, charId, CommonConst.trainingequipeffectnum[level_-1]);
  }
  effCompletePath_.prefabBundlePath = path;
  effCompletePath_.Play();
 }

 /// <summary>
 /// Destroys each effect's instance, drops its prefab reference and hides its object, so a later
 /// Play starts from prefabBundlePath.
 /// </summary>
 public void DestroyEffect()
 {
  if (null != effCompletePath_)
  {
   effCompletePath_.Destroy();
   effCompletePath_.prefab = null;
   effCompletePath_.gameObject.SetActive(false);
  }

  if (null != effCompleteBoom_)
  {
   effCompleteBoom_.Destroy();
   effCompleteBoom_.prefab = null;
   effCompleteBoom_.gameObject.SetActive(false);
  }
 }

 public void DestroySlot()
 {
  if (m_slotBase != null)
  {
   // Nulling the field lets the next SettingSlot build a new child.
   GameObject.DestroyImmediate(m_slotBase.gameObject);
   m_slotBase = null;
  }
 }

 /// <summary>
 /// Requires effCompleteBoom_ to be assigned, and plays whatever bundle path it already holds.
 /// </summary>
 public void PlayCompleteEffect()
 {
  effCompleteBoom_.gameObject.SetActive(true);
  effCompleteBoom_.Play();
 }

 //
 // Event Listener
 //

 [NGUIEventHandler]
 private void OnSlotClick()
 {
  // Reached through the delegate that SettingSlot gives the child.
  if (null != clickListener_)
  {
   clickListener_(level_, this);
  }
 }
}
