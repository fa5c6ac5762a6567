/*
 * Controls one point on the chance land board. SetData stores the server point and its kind, and
 * UpdateUI shows the matching spot marker, stage number, warp label and any action button that
 * applies. Buttons appear only when ChanceLandDataManager.curStagePosition equals this point's
 * position, and point.status decides whether an action is still pending. The *Visiable methods
 * return a flag that RewardPopupCloseCallBack passes to worldUI.DiceColliderONOFF, where false
 * keeps the dice collider off. Opening a reward box goes through the open animation,
 * OnAnimationEvent, a server request and a reward popup whose close callback re-evaluates the
 * buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChanceLandStageButton : StageButtonBase
{

    /// <summary>
    /// Kind code from KindOfStageButton, compared against CHANCELAND_KIND_OF_STAGE values
    /// throughout.
    /// </summary>
    private int kindOfStage = 0;
    private WWWPacket.ChanceLandPoint point;
    private int historyIndex = 0;

	public GameObject[] rewardBox; //0:close, 1:before open, 2:after open
    public UILabel warfLabel;
    public GameObject warfButton;
    public GameObject rewardOpenButton;

    public GameObject bonusDiceButton;
    public GameObject endBonusRootObj;
    /// <summary>
    /// Created from endBonusPrefab on the first bonus roll and reused after that.
    /// </summary>
    private GameObject endBonusObject = null;
    public GameObject endBonusPrefab;

    public delegate void MoveCharContinueAtWorldUI(int repeatCount);
	public delegate void JoinBattleAtWorldUI();
	public GameObject battleJoinButton;
	public MoveCharContinueAtWorldUI MoveCharContinue = null;
	public JoinBattleAtWorldUI JoinBattle = null;
    public ChanceLandWorldUI worldUI;

	public GameObject[] spot;
	public UILabel stageNum;

	public CustomEffectComponent tpEffect;
	public AnimationEventListener animEvent;

	public Animation openAnimation;

	public void SetData(WWWPacket.ChanceLandPoint userData, ChanceLandWorldUI worldUI = null)
    {
		point = userData;

        // The kind is cached here, so a new point needs SetData again before UpdateUI.
        kindOfStage = this.point.KindOfStageButton();

        // A null worldUI keeps the existing reference, which lets RcvOpenReward call SetData with
        // only the new point.
        if (worldUI != null)
        {
            this.worldUI = worldUI;
        }

		animEvent.SetEventTarget(gameObject);
    }


    public void UpdateUI()
    {
        SetStageSpotUI();

        SetWarfLabel();
		SetStageNum();
    }

    private void SetStageSpotUI()
    {
        if (spot != null)
        {
            ResetStageSpot();
            // Only the spot whose index equals kindOfStage is switched on; a kind beyond the array
            // shows none.
            for (int i = 0; i < spot.Length; ++i)
            {
                if (spot.Length >= kindOfStage)
                {

                    if (i == kindOfStage)
                    {
                        spot[i].SetActive(true);
                    }
                    
                }
            }

			ResetRewardBox();
			if(kindOfStage == (int)CHANCELAND_KIND_OF_STAGE.REWARD || kindOfStage == (int)CHANCELAND_KIND_OF_STAGE.ARRIVE)
			{
				// status picks the box, clamped to the last entry: with three boxes, status 1
				// shows the before-open box and status 5 shows box 2.
				rewardBox[Mathf.Min(point.status, rewardBox.Length - 1)].SetActive(true);

				// Setting time to the clip length, then calling Play and Sample, poses the box at
				// its final opened frame at once instead of animating it.
				AnimationState state = openAnimation["ChanceLand_TresureBox_Open"];
				state.time = state.length;
				openAnimation.Play();
				openAnimation.Sample();
				RewardOpenButtonVisiable();
			}



			if (kindOfStage == (int)CHANCELAND_KIND_OF_STAGE.WARP)
            {
                WarfButtonVisiable();
            }

			if(kindOfStage == (int)CHANCELAND_KIND_OF_STAGE.BATTLE)
			{
				// Passing false means a point already at status 2 hides the join button; passing
				// true shows it even then.
				BattleJoinVisiable(false);
			}

			if(kindOfStage == (int)CHANCELAND_KIND_OF_STAGE.ARRIVE)
			{
				BonusDiceButtonVisiable();
			}
        }


    }

    #region TouchStageEvent

    public void OnClickOpenReward()
    {
        // Swaps the box from before-open to opened and hides the button so it cannot be clicked
        // twice.
        rewardBox[1].SetActive(false);
        rewardBox[2].SetActive(true);
        rewardOpenButton.SetActive(false);

		openAnimation.Stop();
		openAnimation.Rewind();
		// An inactive animation object would not play its clip, so the request is sent directly
		// instead.
		if(animEvent.gameObject.activeInHierarchy)
			openAnimation.Play();
		else
			OnAnimationEvent();
    }

	private void RcvOpenReward(object[] p)
	{
		if (p == null)
		{
			Debug.LogError("Res Data is null");
			return;
		}

		var packet = p.SafeGet(0) as NetChanceLandOpenRewardBox.ResChanceLandOpenRewardBox;

		if (packet != null && packet.detail != null)
		{
			// The reply's point replaces the stored one, so UpdateUI redraws the box and buttons
			// from the new status.
			SetData(packet.detail.point);
			UpdateUI();
			
			List<RewardData> rewardDataList = ChanceLandDataManager.instance.RewardInfoToRewardData(packet.detail.rewardInfoList);
			// Several rewards use the list popup and a single one uses the simple popup. Both name
			// RewardPopupCloseCallBack as a string on this object, so that string must match the
			// method name.
			if (rewardDataList.Count > 1)
			{
				FullPopupUI.instance.ShowRewardPopupMuch(rewardDataList, gameObject, "RewardPopupCloseCallBack");
			}
			else
			{
				FullPopupUI.instance.ShowRewardPopup(rewardDataList[0].type, rewardDataList[0].qty, rewardDataList[0].id, gameObject, "RewardPopupCloseCallBack");
			}
		}
	}


    public void OnClickBonusDiceButton() //d6 눌렀을때
    {
        Debug.Log("BonusDiceActive");
        // The dice collider is enabled before the info popup opens; confirming the popup runs
        // BonusDiceNumberVisiable.
        worldUI.DiceColliderONOFF(true);
        PopupUI.instance.ShowOk(Localization.Localize("CHANCELAND_BONUSDICEINFO"), BonusDiceNumberVisiable);
    }

    public void OnClickMoveButton()
    {
           Debug.Log("TouchMoveButton");
		warfButton.gameObject.SetActive(false);
		MoveEffect();

		// Receives the historyIndex stored together with the callback in WarfButtonVisiable.
		if (MoveCharContinue != null)
            MoveCharContinue(historyIndex);


    }


	public void MoveEffect()
	{
		tpEffect.Play();
	}

	public void OnClickJoinBattle()
	{
		if(JoinBattle != null)
		{
			JoinBattle();
		}
	}

	public void SetJoinBattle(JoinBattleAtWorldUI method)
	{
		// A null method leaves the current handler in place.
		if(method != null)
			JoinBattle = method;
	}

    private bool BonusDiceButtonVisiable() //보스에 있고 보상이 아직 남아있을때
    {
        // At the finish point where the player stands with status 2, the button shows only while
        // worldUI reports a reward left. In both of the first two branches the dice collider is
        // turned off and false is returned.
        if ((kindOfStage == (int)CHANCELAND_KIND_OF_STAGE.ARRIVE) && point.position == ChanceLandDataManager.instance.curStagePosition && point.status == 2)
        {
            if (worldUI != null && worldUI.IsRemainGetReward())
            {
                bonusDiceButton.SetActive(true);
                worldUI.DiceColliderONOFF(false);
                return false;
            }
            else if (worldUI != null && worldUI.IsRemainGetReward() == false)
            {
                bonusDiceButton.SetActive(false);
                worldUI.DiceColliderONOFF(false);
                return false;
            }
            else
            {
                bonusDiceButton.SetActive(false);
                worldUI.DiceColliderONOFF(true);
                return true;
            }

        }
        else if ((kindOfStage == (int)CHANCELAND_KIND_OF_STAGE.ARRIVE) && point.position == ChanceLandDataManager.instance.curStagePosition && point.status == 3)
        {
            bonusDiceButton.SetActive(false);
            worldUI.DiceColliderONOFF(false);
            return false;
        }
        else
        {
            bonusDiceButton.SetActive(false);
            worldUI.DiceColliderONOFF(true);
            return true;
        }
    }

    private void BonusDiceNumberVisiable() //Active
    {
        if (kindOfStage == (int)CHANCELAND_KIND_OF_STAGE.ARRIVE)
        {
            // Random.Range with integer arguments excludes the upper bound, so the roll is 1 to 6;
            // it is kept in the data manager.
            ChanceLandDataManager.instance.lastPointBonusDiceNum = Random.Range(1, 7);
            if (endBonusObject == null)
            {
                endBonusObject = Instantiate(endBonusPrefab) as GameObject;
                // false keeps the prefab's local layout under endBonusRootObj instead of its world
                // position.
                endBonusObject.transform.SetParent(endBonusRootObj.transform, false);
            }
            endBonusObject.GetComponent<ChanceLandEndBonus>().SetNumber(ChanceLandDataManager.instance.lastPointBonusDiceNum);
            BonusNumberObjectVisible(true);
            bonusDiceButton.SetActive(false);
            worldUI.DiceColliderONOFF(true);
        }

    }

    private void RewardPopupCloseCallBack()
    {
        // Only a point whose refreshed status is 2 re-evaluates. The finish point checks its bonus
        // dice button, other points check the reward open button, and the result drives the dice
        // collider.
        if (point.status == 2)
        {
            bool rtn = false;
            if (kindOfStage == (int)CHANCELAND_KIND_OF_STAGE.ARRIVE)
            {
                rtn = BonusDiceButtonVisiable();
            }
            else
            {
                rtn = RewardOpenButtonVisiable();
            }

            worldUI.DiceColliderONOFF(rtn);
        }
    }

    public bool RewardOpenButtonVisiable() //상자 버튼 visible
    {
        if (point.position == ChanceLandDataManager.instance.curStagePosition)
        {
            // Status 2 and 3 hide the button and allow the dice. Any other status at the player's
            // point shows the button and holds the dice back.
            if (point.status != 2 && point.status != 3) //atcive == true, collier == false
            {
                rewardOpenButton.SetActive(true);
                return false;
            }
            else //atcive == false, collier = true
            {
                rewardOpenButton.SetActive(false);
                return true;
            }
        }
        else
        {
            rewardOpenButton.SetActive(false);
            return true;
        }

    }

    public bool BattleJoinVisiable(bool isReplay = false)
    {
        if (point.position == ChanceLandDataManager.instance.curStagePosition)
        {
            if (point.status != 2 || isReplay)
            {
                battleJoinButton.SetActive(true);
                return false;
            }
            else
            {
                battleJoinButton.SetActive(false);
                return true;
            }

        }
        else
        {
            battleJoinButton.SetActive(false);
            return true;
        }
    }

    public bool WarfButtonVisiable(MoveCharContinueAtWorldUI method = null, int historyIndex = 0)
    {
        bool rtn = true;

        // The label is shown on every call, but the button only on a warp point where the player
        // stands.
        warfLabel.gameObject.SetActive(true);

        if (point.position == ChanceLandDataManager.instance.curStagePosition)
        {
            if (kindOfStage == (int)CHANCELAND_KIND_OF_STAGE.WARP)
            {
                warfButton.SetActive(true);
                rtn = false;
            }
            else
            {
                warfButton.SetActive(false);
                rtn = true;
            }
        }
        else
        {
            warfButton.SetActive(false);
            rtn = true;
        }
        // A null method keeps the previous callback and historyIndex.
        if (method != null)
        {
            MoveCharContinue = method;
            this.historyIndex = historyIndex;
        }

        return rtn;
    }
    #endregion
    public void BonusNumberObjectVisible(bool sw)
    {
        if (endBonusObject != null)
        {
            endBonusObject.SetActive(sw);
        }
    }
    private void ResetStageSpot()
    {
        for (int i = 0; i < spot.Length; ++i)
        {
            this.spot[i].SetActive(false);
        }
    }

	private void ResetRewardBox()
	{
		for (int i = 0; i < rewardBox.Length; ++i)
		{
			this.rewardBox[i].SetActive(false);
		}
	}
    private void SetWarfLabel()
    {
        if(kindOfStage==(int)CHANCELAND_KIND_OF_STAGE.WARP)
        {
			int moveCount = Monster.GenericData<ChanceLandData>.instance.GetStageDataWithID(point.id).move_point;
			// move_point gets the same +1 that SetStageNum adds to positions; for example,
			// move_point 4 is shown as 5.
			warfLabel.text = Localization.Localize("CHANCELAND_GOTOSTAGE", moveCount + 1);
        }
    }

	private void SetStageNum()
	{
		if(stageNum != null)
		{
			if (kindOfStage == (int)CHANCELAND_KIND_OF_STAGE.START)
			{
				stageNum.text = Localization.Localize("CHANCELAND_LABEL_START");
			}
			else if (kindOfStage == (int)CHANCELAND_KIND_OF_STAGE.ARRIVE)
			{
				stageNum.text = Localization.Localize("CHANCELANC_LABEL_FINISH");
			}
			else
			{
				// Positions are zero-based, so position 0 is labelled 1.
				stageNum.text = (point.position + 1).ToString();
			}
		}
	}

    public WWWPacket.ChanceLandPoint GetStagePointData()
    {
        return this.point;
    }
    public int GetKindOfStage()
    {
        return kindOfStage;
    }

	public void OnClickStageButton()
	{
		// Tooltips appear only for points other than the player's current one, and only for
		// battle, reward and warp kinds. Other kinds leave the title empty.
		if(point != null && ChanceLandDataManager.instance.curStagePosition != point.position)
		{
			//opsbattle,opstreasure,opsmove
			string stageTitle = string.Empty;
			switch (kindOfStage)
			{
				case (int)CHANCELAND_KIND_OF_STAGE.BATTLE:
				stageTitle = Localization.Localize("CHANCELAND_BATTLESTAGE");
				break;
				
				case (int)CHANCELAND_KIND_OF_STAGE.REWARD:
				stageTitle = Localization.Localize("CHANCELAND_REWARDSTAGE");
				break;
				
				case (int)CHANCELAND_KIND_OF_STAGE.WARP:
				stageTitle = Localization.Localize("CHANCELAND_MOVESTAGE");
				break;
			}

			if(!string.IsNullOrEmpty(stageTitle))
				TooltipUI.Show(stageTitle, string.Empty,
			               stageNum.transform.position.x, stageNum.transform.position.y,
			               0, TextAnchor.MiddleCenter, 0f, true, true);
		}
	}

	private void OnAnimationEvent()
	{
		// Sends the open request without arguments; the reply goes to RcvOpenReward.
		GenericPacket<NetChanceLandOpenRewardBox>.SendPacket(RcvOpenReward);
	}

}
