/*
 * Keeps a sell button disabled while the shown character is locked, refreshing on each enable and
 * skipping the update when the character data or button is missing.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class ToggleCharacterSellButton : ToggleButton
{
	private void OnEnable()
	{
		this.UpdateState();
	}

	public override void UpdateState()
	{
		base.UpdateState();
		if (this._characterInfo.data == null || null == this._button)
		{
			return;
		}
		this._button.isEnabled = !this._characterInfo.data.locked;
		this.UpdateStateLinkedObject(!this._button.isEnabled && this._characterInfo.data.locked);
	}
}
