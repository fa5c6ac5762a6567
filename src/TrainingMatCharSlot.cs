/*
 * Shows one required material character for a training step: icon, grade, name, given versus
 * needed count and a ready marker. SetData fills the slot and remembers the data, the shortfall
 * and a click callback, which OnClickSelectMat calls with that data and the remaining count.
 */
using System;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/Training/TrainingMatCharSlot")]
public class TrainingMatCharSlot : MonoBehaviour {
    public UISprite sprCharIcon_;
    public UIImageGauge gradeGauge_;
    public UILabel labelName_;
    public UILabel labelCount_;
    public UILabel labelEnchantLv_;
    public GameObject objReady_;
    public UIButton btnSelect_;

    private Action<TrainingStepUpMatCharData, int> clickListener_;
    private TrainingStepUpMatCharData data_;
    private int selCharId_;
    private int needCount_;

    public void SetData(TrainingStepUpMatCharData data, int giveCount, bool btnEnable, Action<TrainingStepUpMatCharData, int> func) {
        // An id of 0 returns before anything is set, so the slot keeps its previous contents and
        // active state.
        if (data.id == 0) {
            return;
        }
        this.data_ = data;
        base.gameObject.SetActive(true);
        this.selCharId_ = data.id;
        this.clickListener_ = func;
        if (CharacterDataManager.IsTrainingCharacter(this.selCharId_)) {
            // Training characters show the icon for the enchant level their dan_lv maps to, and
            // every other character uses level 0.
            CommonUtil.SetCharacterIcon(this.sprCharIcon_, this.selCharId_, CharTrainingDataManager.GetEnchantLv(this.selCharId_, data.dan_lv));
        }
        else {
            CommonUtil.SetCharacterIcon(this.sprCharIcon_, this.selCharId_, 0);
        }
        this.gradeGauge_.SetCountForCharacterGrade(this.selCharId_, 1f);
        // The enchant label is only written for a positive dan_lv, so otherwise it keeps whatever
        // text it already had.
        if (data.dan_lv > 0) {
            this.labelEnchantLv_.text = string.Format(Localization.Localize("COMMON10"), data.dan_lv);
        }
        this.labelCount_.text = string.Format(Localization.Localize("LOBBY16"), giveCount, data.qty);
        this.labelName_.text = CharacterDataManager.GetCharacterName(this.selCharId_, 0);
        // When enough characters are given, the first UIButton found among the children is hidden
        // and the ready marker is shown instead.
        bool hasEnough = giveCount >= data.qty;
        UIButton button = base.transform.GetComponentInChildren<UIButton>();
        if (null != button) {
            button.gameObject.SetActive(!hasEnough);
        }
        this.objReady_.SetActive(hasEnough);
        // For example, a qty of 3 with 1 given leaves 2; once enough are given, this is zero or
        // negative.
        this.needCount_ = data.qty - giveCount;
        this.btnSelect_.isEnabled = btnEnable;
    }

    [NGUIEventHandler]
    private void OnClickSelectMat() {
        if (null != this.clickListener_) {
            this.clickListener_(this.data_, this.needCount_);
        }
    }
}
