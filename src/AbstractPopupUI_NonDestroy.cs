/*
 * Popup base that calls OnEnable once more at the end of Awake, and closes by hiding the popup and
 * then dispatching its event.
 */
using UnityEngine;

public abstract class AbstractPopupUI_NonDestroy<T> : AbstractPopupUI<T> where T:Component
{
	protected AbstractPopupUI_NonDestroy() : base() {}

	protected override void Awake()
	{
		base.Awake();

		OnEnable();
	}
	
	protected virtual void OnEnable() {}

	protected override void OnClose()
	{
		this.HidePopup();
		this.DispatchEvent();
	}
}
