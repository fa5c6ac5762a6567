/*
 * Fills each exchange slot with the exchange event entry whose key matches the slot's own key,
 * each time the object is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/lobby/LobbyExchangeMain")]
public class LobbyExchangeMain : MonoBehaviour
{
	public ExchangeSlot[]	exChangeSlot;

	void OnEnable()
	{
		List<EventMenu.EventMenuData> _menudata = EventMenu.EventMenuDataList.instance.GetDataList(EventMenu.EVENT_RECOMMEND_TYPE.EVENT_EXCHANGE);
		// 슬롯을 보여준다?!
		if( 0 < _menudata.Count && null != exChangeSlot ) {
			// 삽입 순서를 추천 순서로 뒤짚어준다.
			_menudata.Sort( (EventMenu.EventMenuData d1, EventMenu.EventMenuData d2) => {
				return d1.recommend.CompareTo(d2.recommend);
			} );

			for( int slotIdx = 0, maxSlotIdx=exChangeSlot.Length; slotIdx < maxSlotIdx; ++slotIdx ) {
				for( int dataIdx = 0, maxDataIdx=_menudata.Count; dataIdx < maxDataIdx; ++dataIdx ) {
					// If several entries share a slot's key, SetData runs once per match, so the
					// entry sorted last (highest recommend) is the one left set.
					if( exChangeSlot[slotIdx].stEventKeyValue_ == _menudata[dataIdx].eventKeyValue ) {
						exChangeSlot[slotIdx].SetData( _menudata[dataIdx] );
					}
				}
			}
		}
	}
}
