/*
 * Runs a popup where chance marbles are spent on one of three tabs: reviving a dead character,
 * recovering a damaged one, or buying a bless buff. OnActivateTab sets mNowTab, which picks the
 * grid and the character list that RefreshList fills, and it clears the selected character.
 * Clicking a slot stores its csn and re-evaluates the buttons. Each action button sends a request,
 * and each successful reply runs RefreshUI again, so labels, buttons and buff counts are reread
 * from ChanceLandDataManager after the server answers.
 */
using System.Collections.Generic;

using UnityEngine;

public class ChanceLandPopupChanceBead : MonoBehaviour {

	public ChanceLandWorldUI worldUI;

	public UILabel beadCount;
	public UILabel needBeadCountRevival;
	public UILabel needBeadCountRecovery;
	public UILabel needBeadCountBless;

	public UIButton revivalButton;
	public UIButton recoveryButton;
	public UIButton blessButton;

	public GameObject contentsRevival;
	public GameObject contentsRecover;
	public GameObject contentsBless;

	public UICustomGrid revivalGrid;
	public UICustomGrid recoverGrid;

	public GameObject characterPrefab;

	public UILabel[] buffCount;
	public Animation[] buffEffect;

	public enum CONTENTS
	{
		NONE = -1,
		REVIVAL = 0,
		RECOVER,
		BLESS,
	}

	/// <summary>
	/// Starts at NONE, so until a tab is checked no grid or list is chosen, and RefreshList and
	/// RefreshBuffIcon do nothing.
	/// </summary>
	private CONTENTS mNowTab = CONTENTS.NONE;

	/// <summary>
	/// csn of the character picked in the current grid. 0 means nothing is selected, which keeps
	/// the revival and recovery buttons disabled and their click handlers idle.
	/// </summary>
	private long mSelecectedCSN = 0L;

	///////////////////////////////////////////////////////////////////////////////////////////////
	//const
	private static readonly Color useableCountColor	= new Color(0.254f, 0.254f, 0.266f);
	private static readonly Color unUseableCountColor	= new Color(1, 0, 0);
	
	///////////////////////////////////////////////////////////////////////////////////////////////
	//system
	private UICustomGrid tempGrid
	{
		get
		{
			// Only the revival and recovery tabs have a grid. BLESS and NONE yield null, which
			// RefreshList treats as nothing to fill.
			switch( mNowTab )
			{
			case CONTENTS.REVIVAL: return this.revivalGrid;
			case CONTENTS.RECOVER: return this.recoverGrid;
			}
			return null;
		}
	}
	
	//프로퍼티.
	private List<CharacterData> characterTable
	{
		get
		{
			// Each access asks the data manager again, so the list matches the tab open at the
			// moment it is read.
			switch (mNowTab)
			{
			case CONTENTS.REVIVAL: 
				return ChanceLandDataManager.instance.GetDeadCharacterList();
			case CONTENTS.RECOVER: 
				return ChanceLandDataManager.instance.GetDamagedCharacterList();
			}
			return null;
		}
	}

	private void OnEnable()
	{
		// The selection is cleared on every enable, while the chosen tab survives closing and
		// reopening.
		mSelecectedCSN = 0L;
	}

	public void Show()
	{
		gameObject.SetActive(true);
		RefreshUI();
	}

	private void RefreshUI()
	{
		if (worldUI != null)
		{
			// The map behind the popup is redrawn whenever this popup refreshes.
			worldUI.RefreshUI();
		}
		
		RefreshList();
		RefreshLabelUI();
		RefreshButtonUI();
		RefreshBuffIcon();
	}
	
	private void RefreshLabelUI()
	{
		if (beadCount != null)
		{
			beadCount.text = string.Format("{0}", ChanceLandDataManager.instance.chanceMarbleCount);
		}
		if (needBeadCountRevival != null)
		{
			// The needed count turns red when the held marbles fall short; otherwise it uses
			// useableCountColor.
			needBeadCountRevival.color = ChanceLandDataManager.instance.isEnoughMarbleForRevival ? useableCountColor : unUseableCountColor;
			needBeadCountRevival.text = string.Format("{0}", ChanceLandDataManager.instance.needRevivalMarbleCount);
		}
		if (needBeadCountRecovery != null)
		{
			needBeadCountRecovery.color = ChanceLandDataManager.instance.isEnoughMarbleForRecovery ? useableCountColor : unUseableCountColor;
			needBeadCountRecovery.text = string.Format("{0}", ChanceLandDataManager.instance.needRecoveryMarbleCount);
		}
		if (needBeadCountBless != null)
		{
			needBeadCountBless.color = ChanceLandDataManager.instance.isEnoughMarbleForBless ? useableCountColor : unUseableCountColor;
			needBeadCountBless.text = string.Format("{0}", ChanceLandDataManager.instance.needBlessMarbleCount);
		}

	}// RefreshLabelUI()
	
	private void RefreshButtonUI()
	{
		if (revivalButton != null)
		{
			// Revival needs a selected character, enough marbles and at least one dead character.
			// Recovery below mirrors this for damaged characters, while bless needs only the
			// marbles.
			revivalButton.isEnabled = mSelecectedCSN != 0L && ChanceLandDataManager.instance.isEnoughMarbleForRevival && ChanceLandDataManager.instance.GetDeadCharacterCount() > 0;
		}
		if (recoveryButton != null)
		{
			recoveryButton.isEnabled = mSelecectedCSN != 0L && ChanceLandDataManager.instance.isEnoughMarbleForRecovery && ChanceLandDataManager.instance.GetDamageCharacterCount() > 0;
		}
		if (blessButton != null)
		{
			blessButton.isEnabled = ChanceLandDataManager.instance.isEnoughMarbleForBless;
		}
	}
	
	///////////////////////////////////////////////////////////////////////////////////////////////
	
	private void RefreshBuffIcon()
	{
		// Buff counts are written only while the bless tab is open, which is what PlayEffectUI
		// later compares against.
		if (mNowTab != CONTENTS.BLESS)
			return;
		
		// Index 0, 1 and 2 of buffCount and buffEffect stand for ATK, DEF and HP.
		RefreshBuffCountText(0, ChanceLandDataManager.instance.GetCountBuffATK());
		RefreshBuffCountText(1, ChanceLandDataManager.instance.GetCountBuffDEF());
		RefreshBuffCountText(2, ChanceLandDataManager.instance.GetCountBuffHP());
	}
	
	private void RefreshBuffCountText(int buffType, int count)
	{
		if (buffCount == null)
		{
			return;
		}
		
		if (buffCount.Length > buffType)
		{
			buffCount[buffType].text = string.Format("{0}", count);
		}
	}

	/// <summary>
	/// This must run before RefreshUI, because the labels still hold the counts from before the
	/// purchase. Any buff whose text no longer matches its new count plays its effect; for example,
	/// label "2" against a new ATK count of 3 plays effect 0.
	/// </summary>
	private void PlayEffectUI()
	{
		if( buffCount[0].text.Equals( ChanceLandDataManager.instance.GetCountBuffATK().ToString()) == false)
			PlayBuffEffect( 0 );

		if( buffCount[1].text.Equals( ChanceLandDataManager.instance.GetCountBuffDEF().ToString()) == false)
			PlayBuffEffect( 1 );

		if( buffCount[2].text.Equals( ChanceLandDataManager.instance.GetCountBuffHP().ToString()) == false)
			PlayBuffEffect( 2 );
	}

	void PlayBuffEffect(int buffType)
	{
		if(buffEffect.IsNullOrEmpty())
		{
			return;
		}

		Animation effect = buffEffect.SafeGet(buffType);
		if(effect != null)
		{
			// Stop and Rewind restart the clip from the beginning even when it is still playing
			// from an earlier purchase.
			effect.Stop();
			effect.Rewind();
			effect.Play();
		}
	}

	///////////////////////////////////////////////////////////////////////////////////////////////
	private void RefreshList()
	{
		if (tempGrid == null)
			return;
		
		tempGrid.Clear();

		List<object> objectList = new List<object>();
		// Null characters are skipped. Each slot gets OnClickToCharacterSlot as its click callback
		// and shows a selection marker.
		for (int i = 0; i < characterTable.Count; i++)
		{
			if (characterTable[i] == null)
				continue;
			
			CharacterSlotData data = new CharacterSlotData(characterTable[i], false, false, OnClickToCharacterSlot);
			if (data == null)
				continue;

			data.SetUseSelectObject(true);
			objectList.Add(data);
		}

		tempGrid.SetDataList(characterPrefab, objectList);
		tempGrid.repositionNow = true;
	}

	void OnActivateTab(bool isChecked)
	{
		// Unchecked events and repeated clicks on the open tab are ignored, so the selection and
		// list are not rebuilt for nothing.
		if (!isChecked || !UICustomCheckbox.current)
			return;
		
		if ((int)mNowTab == UICustomCheckbox.current.radioButtonID)
			return;

		// radioButtonID maps straight onto CONTENTS: 0 is revival, 1 is recover and 2 is bless.
		mNowTab = (CONTENTS)UICustomCheckbox.current.radioButtonID;

		if (this.contentsRevival != null) this.contentsRevival.SetActive(mNowTab == CONTENTS.REVIVAL);
		if (this.contentsRecover != null) this.contentsRecover.SetActive(mNowTab == CONTENTS.RECOVER);
		if (this.contentsBless != null) this.contentsBless.SetActive(mNowTab == CONTENTS.BLESS);
		
		// A csn from the previous tab's list does not belong to the new list, so it is dropped
		// before refreshing.
		mSelecectedCSN = 0L;
		RefreshUI();
	}

	[NGUIEventHandler]
	void OnClickToClose()
	{
		gameObject.SetActive(false);
	}

	///////////////////////////////////////////////////////////////////////////////////////////////
	
	private void OnClickToCharacterSlot(CharacterData data)
	{
		// Only the buttons depend on the selection, so the list is left as it is.
		mSelecectedCSN = data.csn;
		RefreshButtonUI();
	}
	
	///////////////////////////////////////////////////////////////////////////////////////////////
	//버튼.

	[NGUIEventHandler]
	void OnClickToRevival()
	{
		if(mSelecectedCSN == 0L)
		{
			return;
		}

		// The selected csn goes with the request; the bless request below carries no character.
		GenericPacket<NetChanceLandRevivalMarble>.SendPacket(ResponseNetChanceLandRevivalMarble, mSelecectedCSN);
	}// OnClickToRevival()

	[NGUIEventHandler]
	void OnClickToRecovery()
	{
		if(mSelecectedCSN == 0L)
		{
			return;
		}
		
		GenericPacket<NetChanceLandRecoverMarble>.SendPacket(ResponseNetChanceLandRecoveryMarble, mSelecectedCSN);
	}// OnClickToRecovery()

	[NGUIEventHandler]
	void OnClickToBless()
	{
		GenericPacket<NetChanceLandBuffMarble>.SendPacket(ResponseNetChanceLandBuffMable);
	}// OnClickToBless()


	///////////////////////////////////////////////////////////////////////////////////////////////
	//response.
	private void ResponseNetChanceLandRevivalMarble(object[] p)
	{
		// A null reply is logged and leaves the selection and UI untouched.
		if (p == null)
		{
			Debug.LogError("Res Data is Null");
			return;
		}

		// The selection is cleared so the rebuilt list starts with nothing picked and the buttons
		// disabled.
		mSelecectedCSN = 0L;
		RefreshUI();
	}// ResponseNetChanceLandRevivalMarble()

	private void ResponseNetChanceLandRecoveryMarble(object[] p)
	{
		if (p == null)
		{
			Debug.LogError("Res Data is Null");
			return;
		}

		mSelecectedCSN = 0L;
		RefreshUI();
	}// ResponseNetChanceLandRecoveryMarble()

	private void ResponseNetChanceLandBuffMable(object[] p)
	{
		if (p == null)
		{
			Debug.LogError("Res Data is Null");
			return;
		}

		PlayEffectUI();
		RefreshUI();
	}// ResponseNetChanceLandBuffMable()
}
