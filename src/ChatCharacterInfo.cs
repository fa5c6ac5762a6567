/*
 * Character info panel used from chat. ClickCharacter takes the CharacterData carried by an event
 * and redraws the panel. UpdateStatus shows hp, attack and defense with enchant bonuses applied.
 * Enabling and disabling toggle the view camera's tag, and disabling also clears the data and
 * loads a default character.
 */
using UnityEngine;

public class ChatCharacterInfo : MyCharacterInfo {

	void ClickCharacter(CustomEventObj evt)
    {
		// The event must carry a CharacterData under "data"; otherwise the cast throws.
		data = (CharacterData)evt.arguments["data"];
		
		UpdateUI();
	}
	
	protected override void UpdateStatus()
    {
		sStatusData sdata = CharacterDataManager.GetStatusData( -1, data_.character, data_.level, CharacterType.Player, false, 0, true);
		// Enchant bonuses are applied to the base status before it is shown.
		CharacterDataManager.ApplyEnchantStatus(data_.character, data_.enchant_lv, ref sdata);

        hpLabel.text = sdata.hp.ToString();
        atkLabel.text = sdata.atk.ToString();
        defLabel.text = sdata.def.ToString();
	}
	
	/// <summary>
	/// The empty override keeps the base Update from running.
	/// </summary>
	protected override void Update()
    {
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		
		if (characterView != null)
		{
			characterView.CameraUntagged(true);
		}
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();

		data = null;
		
		if (characterView != null)
		{
			characterView.CameraUntagged(false);
		}
		
		characterView.LoadCharacter(1, 0, false, false, 0, false, 0);
	}
	
	void OnClickClose()
    {
        ChatUI.instance.HideCharacterInfo();
		characterView.LoadCharacter(1, 0, false, false, 0, false, 0);
	}
}
