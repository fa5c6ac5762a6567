/*
 * Swaps a character's material and model in response to skill signals and restores them
 * afterwards. ChangeMaterial parses a "state,name" signal and records the material state. Unless a
 * model swap is active, it then restores the base material or applies the named SkillShaderData
 * material, with a suffix for nature-class characters from SetChangeMaterialName. ChangeModel
 * either hides the current model and instantiates a replacement, or destroys the replacement and
 * brings the original back, then calls CheckMaterialState to reapply the last skill material. The
 * ai setter must run first, since it also finds the SkillShaderData in this object's children.
 */
using System;
using UnityEngine;

/// <summary>
/// Shader 초기화를 컨트롤 한다.
/// state초기화에 따라
/// shader상태 및 model을 초기화 하는 구조
/// </summary>
[AddComponentMenu("Script/Animation/ShaderController")]
public class ShaderController : MonoBehaviour
{
    public enum eCM_MODELSTATE
    {
        eNone = 0,          //초기화
        eChangeModel,       //모델 변경
    }

    /// <summary>
    /// The numeric values match the first number of the signal string; for example, "101,xyz"
    /// selects eChangeMaterial.
    /// </summary>
    public enum eCM_MATERIALSTATE
    {
        eNone = 102,    //기본
        eChangeMaterial = 101, //쉐이더 변경
    }

    AI _ai;

    eCM_MODELSTATE _modelState = eCM_MODELSTATE.eNone;
    /// <summary>
    /// default gives 0, which matches neither named state, so CheckMaterialState restores the base
    /// material until a signal sets a state.
    /// </summary>
    eCM_MATERIALSTATE _materaiState = default(eCM_MATERIALSTATE);
    SkillShaderData _materialInfo = null;

    /// <summary>
    /// Last material name applied by ChangeMaterial, including any suffix; CheckMaterialState
    /// reuses it.
    /// </summary>
    string _prevMaterialName = String.Empty;

    public AI ai
    {
        get { return _ai; }
        set
        {
            _ai = value;
            // Each assignment refreshes _materialInfo from this object's children; if none is
            // found it stays null, and the material paths then skip applying skill materials.
            _materialInfo = this.gameObject.GetComponentInChildren<SkillShaderData>();
        }
    }
    /// <summary>
    /// 몬스터 사망시 체크.
    /// </summary>
    public void CheckMaterialState()
    {
        if (null != _ai._charMaterial)
        {
            // A stored skill material is reapplied only while the character is alive; death or any
            // other state restores the base material.
            if (_materaiState == eCM_MATERIALSTATE.eChangeMaterial)
            {
                if (_ai.IsDead())
                {
                    _ai._charMaterial.RestoreMaterial();
                }
                else
                {
                    Debug.Log("CheckMaterialState : " + _prevMaterialName);
                    SkillMaterialData skillMatData = null != _materialInfo ? _materialInfo.FindData(_prevMaterialName) : null;
                    if (skillMatData != null)
                    {
                        _ai._charMaterial.ChangeMaterial(skillMatData.Material);
                    }
                    else
                        _ai._charMaterial.RestoreMaterial();
                }
            }
            else
            {
                _ai._charMaterial.RestoreMaterial();
            }
        }
    }

    /// <summary>
    /// 스킬 사용시 스테이터스 변경 처리.
    /// </summary>
    /// <param name="a_signalParam"></param>
    public void ChangeMaterial(string a_signalParam)
    {

        if (null == _ai || _ai.summonType == SummonType.GuildShadow)
        {
            return;
        }

        // Example: "101,name" gives state 101 and material name "name"; a first token that is not
        // a number makes int.Parse throw.
        string[] signalPram = a_signalParam.Split(new char[] { ',' });
        if (signalPram.Length <= 0)
        {
            return;
        }

        int state = int.Parse(signalPram[0].Trim());
        string materialName = string.Empty;

        if (signalPram.Length > 1)
        {
            materialName = signalPram[1];
        }

        // The number is cast unchecked, so values other than 101 and 102 are stored but reach
        // neither branch below.
        _materaiState = (eCM_MATERIALSTATE)state;
        Debug.Log("ChangeMaterial : " + _materaiState.ToString());

        // While a swapped model is shown, the state is recorded but the material is left alone;
        // ChangeModel reapplies it when the original returns.
        if (_modelState == eCM_MODELSTATE.eChangeModel)
        {
            return;
        }

        if (_materaiState == eCM_MATERIALSTATE.eNone)
        {
            _ai._charMaterial.RestoreMaterial();
        }
        else if (_materaiState == eCM_MATERIALSTATE.eChangeMaterial && null != _materialInfo)
        {
            // The name is remembered only when a matching material exists.
            SetChangeMaterialName(ref materialName);
            SkillMaterialData skillMatData = _materialInfo.FindData(materialName);
            if (skillMatData != null)
            {
                _ai._charMaterial.ChangeMaterial(skillMatData.Material);
                _prevMaterialName = materialName;
            }
        }
    }

    /// <summary>
    /// 스킬사용시 모델을 변경 처리.
    /// </summary>
    public void ChangeModel(eCM_MODELSTATE a_state, int a_characterID, ref GameObject a_originModel, ref GameObject a_model, Transform a_tm, ref Transform a_modelTM, GameObject a_parentObj, ref Animation a_animation)
    {

        Debug.Log("ChamgeModel : " + a_state.ToString());

        _modelState = a_state;

        // A second swap request while one is active returns at once and keeps the first original.
        if (a_state == eCM_MODELSTATE.eChangeModel)
        {
            if (a_originModel != null)
            {
                return;
            }

            // The original is hidden, not destroyed, so the reverse call can reactivate it.
            a_originModel = a_model;
            a_model.SetActive(false);

            string resName = CharacterDataManager.GetCharacterPrefabFilePath(a_characterID);
            GameObject prefabObj = AssetBundleLoader.Load<GameObject>("monster/" + resName + ".prefab");
            if (null != prefabObj)
            {
                a_model = Instantiate(prefabObj) as GameObject;
                // The new model takes a_tm's parent and the prefab's own local transform.
                a_model.transform.parent = a_tm.parent;

                a_model.transform.localPosition = prefabObj.transform.localPosition;
                a_model.transform.localRotation = prefabObj.transform.localRotation;
                a_model.transform.localScale = prefabObj.transform.localScale;

                a_modelTM = a_model.transform;
                // The Animation is looked up again under a_parentObj, and an
                // AnimationEventListener is added to its object if one is missing.
                a_animation = a_parentObj.GetComponentInChildren<Animation>();

                if (null == a_animation.gameObject.GetComponent<AnimationEventListener>())
                {
                    a_animation.gameObject.AddComponent("AnimationEventListener");
                }
            }
            else
            {
                // When the prefab is missing, the original is shown again and the state is reset,
                // so the call has no lasting effect.
                Debug.Log(resName + " has not found.");
                a_model.SetActive(true);
                a_originModel = null;
                _modelState = eCM_MODELSTATE.eNone;
            }
        }
        else
        {
            // Restoring with no saved original does nothing.
            if (a_originModel == null)
            {
                return;
            }

            a_model.SetActive(false);
            Destroy(a_model);

            a_model = a_originModel;
            a_model.SetActive(true);

            a_modelTM = a_model.transform;
            a_animation = a_parentObj.GetComponentInChildren<Animation>();

            a_originModel = null;

            // Reapplies the skill material recorded while the swap was active.
            CheckMaterialState();
        }
    }

    /// <summary>
    /// 재생중인 스킬에 따라 머테리얼 이름을 battleChar의 체크한다.
    /// </summary>
    /// <param name="materialName_"></param>
    void SetChangeMaterialName(ref string materialName_)
    {
        // Only nature-class characters get a suffix. The level from CharTrainingDataManager.GetDan
        // is bucketed against three thresholds into 0 to 3; for example, a level at or above
        // T_E_SKILL_1 and below T_E_SKILL_2 turns name into name_1.
        CharacterData characterData = _ai.GetCharacterData();
        if (characterData != null && characterData.characterClass == CHARACTER_CLASS.NATURE)
        {

            int enchantBonus = CharTrainingDataManager.GetDan(characterData.character, characterData.enchant_lv);
            if (enchantBonus < CommonConst.T_E_SKILL_1)
            {
                enchantBonus = 0;
            }
            else if (enchantBonus < CommonConst.T_E_SKILL_2)
            {
                enchantBonus = 1;
            }
            else if (enchantBonus < CommonConst.T_E_SKILL_3)
            {
                enchantBonus = 2;
            }
            else
            {
                enchantBonus = 3;
            }

            materialName_ = string.Format("{0}_{1}", materialName_, enchantBonus.ToString());
        }
    }
}
