/*
 * Shows the fusion wish list for the target and source characters chosen in EnchantMain. The list
 * of character IDs comes from PlayerPrefs under a key for the target's class, or, for training
 * characters, from fixed comma-separated tables for four classes; the target and source IDs are
 * removed from it. The pickup panel edits the list and calls back, and the slots then redraw and a
 * non-empty list is saved. The fusion button needs FUSION_PICKUP_COUNT entries, except for
 * training characters, which also get no pick button.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[AddComponentMenu("Script/UI/newLobby/enchant/FusionWishListMain")]
public class FusionWishListMain : MonoBehaviour {

    public CharacterSlotBase targetSlot;
    public CharacterSlotBase sourceSlot;

    public FusionPickupPanel pickupPanel_;
    public UIButton btnDofusion_;
    public List<FusionWishSlot> pickupGroupList = new List<FusionWishSlot>();

    public UILabel _labelDescMsg;
    public GameObject _objectPickButton;

    private List<int> wishList_ = new List<int>();
    public List<int> wishList { get { return wishList_; } }
    /// <summary>
    /// Fixed ID tables used instead of saved lists for training character fusion, chosen by class
    /// key.
    /// </summary>
    private readonly string _resultTableForOriental = "850,851,852,853";
    private readonly string _resultTableForDestruction = "855,856,857,858";
    private readonly string _resultTableforDimentional = "860,861,862,863";
    private readonly string _resultTableforNature = "865,866,867,868";
    /// <summary>
    /// Set from the target's isTrainingCharacter in OnEnable; when true it selects the fixed
    /// tables, hides the pick button and blocks picking and saving.
    /// </summary>
    private bool isTrainingCharacterFusion;

    void LoadWishList() {
        // The list is cleared first, so it stays empty when there is no target, no key for the
        // class or no stored value.
        wishList_.Clear();
        var wishListKey = string.Empty;
        if(EnchantMain.instance.targetCharacterData != null) {
            var characterID = CharacterDataManager.GetCharacterIDWithoutSkin(EnchantMain.instance.targetCharacterData.character);
            var cClass = CharacterDataManager.GetCharacterClass(characterID);
            wishListKey = GetWishKey(cClass);
            if (!string.IsNullOrEmpty(wishListKey)) {
                var resultTable = string.Empty;
                if (isTrainingCharacterFusion) {
                    resultTable = GetResultTableForSpiritualGuardians(wishListKey);
                } else {
                    if (PlayerPrefs.HasKey(wishListKey)) {
                        resultTable = PlayerPrefs.GetString(wishListKey);
                    }
                }
                if (!string.IsNullOrEmpty(resultTable)) {
                    var list = CommonUtil.ParseStrToIntList(",", resultTable);
                    var sourceID = 0;
                    if(EnchantMain.instance.sourceSlot.data != null) {
                        sourceID = CharacterDataManager.GetCharacterIDWithoutSkin(EnchantMain.instance.sourceSlot.data.character);
                    }
                    // Drops the target and source IDs; the source ID is 0 when no source is set.
                    CheckSameCharacter(characterID, sourceID, ref list);
                    wishList_.AddRange(list);
                }
            }
        }
    }

    void SaveWishList() {
        var wishListKey = string.Empty;
        if(targetSlot.data != null) {
            var characterID = CharacterDataManager.GetCharacterIDWithoutSkin(targetSlot.data.character);
            var cClass = CharacterDataManager.GetCharacterClass(characterID);
            wishListKey = GetWishKey(cClass);
            if (!string.IsNullOrEmpty(wishListKey)) {
                var wishList = CommonUtil.ParseListToString<int>(",", wishList_);
                // Saves only a non-empty serialized list, deleting the old key before writing the
                // new value.
                if (!string.IsNullOrEmpty(wishList)) {
                    if (PlayerPrefs.HasKey(wishListKey)) {
                        PlayerPrefs.DeleteKey(wishListKey);
                    }
                    PlayerPrefs.SetString(wishListKey, wishList);
                }
            }
        }
    }
    
    /// <summary>
    /// Classes without a case give an empty key, which makes loading and saving skip.
    /// </summary>
    string GetWishKey(CHARACTER_CLASS _class) {
        var key = string.Empty;

        if (_class == CHARACTER_CLASS.ADVENTURER) {
            key = CommonConst.WISH_LIST_ADVENTURER_KEY;
        }else if(_class == CHARACTER_CLASS.GUARDIAN) {
            key = CommonConst.WISH_LIST_GUARDIAN_KEY;
        }else if (_class == CHARACTER_CLASS.IMMORTAL) {
            key = CommonConst.WISH_LIST_IMMORTAL_KEY;
        }else if(_class == CHARACTER_CLASS.ORIENTAL) {
            key = CommonConst.WISH_LIST_ORIENTAL_KEY;
        }else if(_class == CHARACTER_CLASS.DESTRUCTION) {
            key = CommonConst.WISH_LIST_DESTRUCTION_KEY;
        }else if(_class == CHARACTER_CLASS.DIMENTIONAL) {
            key = CommonConst.WISH_LIST_DIMENTIONAL_KEY;
        }else if(_class == CHARACTER_CLASS.NATURE) {
            key = CommonConst.WISH_LIST_NATURE_KEY;
        }
        return key;
    }

    /// <summary>
    /// List.Remove drops only the first match of each ID.
    /// </summary>
    private void CheckSameCharacter(int target, int source, ref List<int> list) {
        if (list == null)
            return;
        if (list.Contains(target)) {
            list.Remove(target);
        }
        if (list.Contains(source)) {
            list.Remove(source);
        }
    }

    /// <summary>
    /// Only four class keys have tables; any other key yields an empty string, and so an empty
    /// list.
    /// </summary>
    string GetResultTableForSpiritualGuardians(string key) {
        if(CommonConst.WISH_LIST_ORIENTAL_KEY == key) {
            return _resultTableForOriental;
        }else if (CommonConst.WISH_LIST_DESTRUCTION_KEY == key) {
            return _resultTableForDestruction;
        }else if(CommonConst.WISH_LIST_DIMENTIONAL_KEY == key) {
            return _resultTableforDimentional;
        } else if(CommonConst.WISH_LIST_NATURE_KEY == key) {
            return _resultTableforNature;
        }
        return string.Empty;
    }

    /// <summary>
    /// Chooses the text by the isTrainingCharacterFusion field, which OnEnable sets before this
    /// call.
    /// </summary>
    void SetDescriptionLabel(bool isTrainingCharacter) {
        if(_labelDescMsg == null) {
            return;
        }
        if(isTrainingCharacterFusion) {
            _labelDescMsg.text = Localization.Localize("ENCHANT69_1");
        } else {
            _labelDescMsg.text = Localization.Localize("ENCHANT69");
        }
    }

    void OnEnable() {
        // Clearing first keeps slots and the list from a previous opening from carrying over; the
        // target slot must then hold data, since isTrainingCharacter is read from it.
        Clear();

        targetSlot.SetData(EnchantMain.instance.targetCharacterData);
        sourceSlot.SetData(EnchantMain.instance.sourceSlot.data);

        isTrainingCharacterFusion = false;
        isTrainingCharacterFusion = targetSlot.data.isTrainingCharacter;
        SetDescriptionLabel(isTrainingCharacterFusion);
        // Wish lists are loaded only while the wish list feature flag is on.
        if (CommonData.using_fusion_wishlist) {
            LoadWishList();
        }
        if (_objectPickButton != null) {
            if (isTrainingCharacterFusion) {
                _objectPickButton.SetActive(false);
            } else {
                _objectPickButton.SetActive(true);
            }
        }

        UpdateUI();
    }
    void UpdateUI() {
        if (!isTrainingCharacterFusion) {
            // Without a training character, fusion stays disabled until the list has
            // FUSION_PICKUP_COUNT entries.
            if (wishList_.Count < CommonConst.FUSION_PICKUP_COUNT) {
                btnDofusion_.isEnabled = false;
            } else {
                btnDofusion_.isEnabled = true;
            }
        } else {
            btnDofusion_.isEnabled = true;
        }

        pickupGroupList.ForEach(arg => {
            arg.Hide();
        });
        // Every slot is hidden first, then entries fill slots in order; entries beyond the slot
        // count are not shown.
        for (var i = 0; i < wishList_.Count; i++) {
            if(i < pickupGroupList.Count) {
                pickupGroupList[i].SetData(wishList_[i]);
            }
        }
    }

    void Clear() {
        targetSlot.RemoveData();
        sourceSlot.RemoveData();
        wishList_.Clear();

        isTrainingCharacterFusion = false;
    }

    void OnClickCancel() {
        // Cancelling hides the panel and empties both slots and the list.
        gameObject.SetActive(false);
        Clear();
    }

    void OnClickPickup() {
        if(targetSlot.data == null || sourceSlot.data == null) {
			return;
		}

        if (isTrainingCharacterFusion) {
            return;
        }
        
        // The panel receives the list by reference, and PickCompleteListener redraws from
        // wishList_ afterwards.
        pickupPanel_.Show(ref wishList_, targetSlot.data.character, sourceSlot.data.character, PickCompleteListener);
    }

    void PickCompleteListener() {
        UpdateUI();
        // Saves only with the feature on, a non-empty list and no training character.
        if (CommonData.using_fusion_wishlist && wishList_.Count > 0 && !isTrainingCharacterFusion) {
            SaveWishList();
        }
    }
}
