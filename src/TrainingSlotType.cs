/*
 * Shows the look for one slot state. Only the state object indexed by the state stays active. When
 * asked, it reloads that state's effect from a per-character path chosen by slot type. It then
 * lets any TrainingSlotChangeList on the state object switch its sprites to the character id.
 */
using UnityEngine;
using System;

[Serializable]
[AddComponentMenu("Script/UI/newLobby/Training/TrainingSlotType")]
public class TrainingSlotType : MonoBehaviour
{
 public UISprite sprlevel_;
 /// <summary>
 /// Indexed by TRAININGSLOT_STATE and paired by index with statesEff_.
 /// </summary>
 public GameObject[] states_ = new GameObject[3];
 public CustomEffectComponent[] statesEff_ = new CustomEffectComponent[3];

 protected readonly string LEVEL_PREPARE_EFF_BASE
  = "effect_new/1 Project/Prefab09/ui_effect/training_effect/icon/ui_effect_training_icon_main";

 protected readonly string SKILL_PREPARE_EFF_BASE
  = "effect_new/1 Project/Prefab09/ui_effect/training_effect/icon/ui_effect_training_icon_sub";

 public UISprite sprLevel { get { return sprlevel_; } }

 public void SetActive(bool value)
 {
  gameObject.SetActive(value);

  // Hides every state object whatever value is passed.
  Array.ForEach(states_, (arg) => { arg.SetActive(false); });
 }

 public void UpdateUI(TRAININGSLOT_TYPE slotType, int charId, TRAININGSLOT_STATE state, bool viewEff = false)
 {
  // NONE returns before anything is hidden, so the previous state stays visible.
  if (state == TRAININGSLOT_STATE.NONE)
   return;

  Array.ForEach(states_, (arg) => { arg.SetActive(false); });

  GameObject go = states_[(int)state];
  go.SetActive(true);

  if (viewEff)
  {
   CustomEffectComponent eff = statesEff_[(int)state];
   if (null != eff)
   {
    // An already loaded effect is destroyed so that the new character's path is loaded instead.
    if (null != eff.prefab)
    {
     eff.Destroy();
     eff.prefab = null;
    }

    string path = string.Empty;

    // SKILL slots use the sub icon effect; every other slot type uses the main one.
    if (slotType == TRAININGSLOT_TYPE.SKILL)
    {
     path = string.Format("{0}_{1}.prefab", SKILL_PREPARE_EFF_BASE, charId);
    }
    else
    {
     path = string.Format("{0}_{1}.prefab", LEVEL_PREPARE_EFF_BASE, charId);
    }

    eff.prefabBundlePath = path;
    eff.Play();
   }
  }

  TrainingSlotChangeList changeList = go.GetComponent<TrainingSlotChangeList>();
  if (null != changeList)
  {
   changeList.Change(charId);
  }
 }
}
