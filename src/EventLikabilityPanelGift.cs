/*
 * Shows the player's counts of normal and special gifts from the main status. An icon with a count
 * of zero is greyed out and its collider disabled, so nothing can be dropped on it. Dropping an
 * item sends a gift request and dismisses the tutorial hints, which otherwise show while
 * gift_tutorial is 0. The quick links queue the GIFT panel in SharedData, so it reopens when the
 * event screen's next state reply arrives.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
/// <summary>
/// イベント：幼馴染好感度 プレゼントパネルクラス
/// </summary>
//-----------------------------------------------------------------------------
public class EventLikabilityPanelGift : EventLikabilityPanel
{
	//-------------------------------------------------------------------------
	public BoxCollider2D		m_colliderNormal = null;
	public BoxCollider2D		m_colliderSpecial = null;
	public UITexture			m_textureNormal = null;
	public UITexture			m_textureSpecial = null;
	public UILabel				m_labelCountNormal = null;
	public UILabel				m_labelCountSpecial = null;
	public GameObject			m_messageTutorial = null;
	public UISprite				m_spriteTutorial = null;
	public TweenPosition		m_tweenTutorial = null;

	//-------------------------------------------------------------------------
	public override void UpdateUI()
	{
		// プレゼントの所持数によってプレゼントアイコンを
		// 押せない状態にする
		base.UpdateUI();

		if( NGUITools.GetActive( gameObject ) )
		{
			if( null != EventLikabilityMain.instance )
			{
				if(0 < EventLikabilityMain.instance.status.gift_normal)
				{
					if( null != m_labelCountNormal )
					{
						// "#,###0" groups thousands, so 12345 shows as "x12,345".
						m_labelCountNormal.text = string.Format( "x{0:#,###0}", EventLikabilityMain.instance.status.gift_normal );
					}
					if( null != m_colliderNormal )
					{
						m_colliderNormal.enabled = true;
					}
					if( null != m_textureNormal )
					{
						m_textureNormal.color = Color.white;
					}
				}
				else
				{
					if( null != m_labelCountNormal )
					{
						m_labelCountNormal.text = "x0";
					}
					if( null != m_colliderNormal )
					{
						m_colliderNormal.enabled = false;
					}
					if( null != m_textureNormal )
					{
						// Half grey marks an icon that cannot be used.
						m_textureNormal.color = new Color(0.5f, 0.5f, 0.5f);
					}
				}

				if(0 < EventLikabilityMain.instance.status.gift_special)
				{
					if( null != m_labelCountSpecial )
					{
						m_labelCountSpecial.text = string.Format( "x{0:#,###0}", EventLikabilityMain.instance.status.gift_special );
					}
					if( null != m_colliderSpecial )
					{
						m_colliderSpecial.enabled = true;
					}
					if( null != m_textureSpecial )
					{
						m_textureSpecial.color = Color.white;
					}
				}
				else
				{
					if( null != m_labelCountSpecial )
					{
						m_labelCountSpecial.text = "x0";
					}
					if( null != m_colliderSpecial )
					{
						m_colliderSpecial.enabled = false;
					}
					if( null != m_textureSpecial )
					{
						m_textureSpecial.color = new Color(0.5f, 0.5f, 0.5f);
					}
				}
			}

			if( null != EventLikabilityMain.instance &&
				EventLikabilityMain.instance.status.gift_tutorial == 0 )
			{
				if( null != m_messageTutorial )
				{
					m_messageTutorial.gameObject.SetActive( true );
				}

				if( null != m_tweenTutorial &&
					null != m_textureSpecial )
				{
					// Moves the tween object onto the special gift icon in world space, then uses
					// the resulting local position as the tween's start.
					m_tweenTutorial.transform.position = m_textureSpecial.transform.position;
					m_tweenTutorial.from = m_tweenTutorial.transform.localPosition;
				}

				if( null != m_spriteTutorial )
				{
					m_spriteTutorial.gameObject.SetActive( true );
				}
			}
			else
			{
				if( null != m_messageTutorial )
				{
					m_messageTutorial.gameObject.SetActive( false );
				}

				if( null != m_spriteTutorial )
				{
					m_spriteTutorial.gameObject.SetActive( false );
				}
			}
		}
	}

	//-------------------------------------------------------------------------
	[NGUIEventHandler]
	private void OnDrop( GameObject dropped )
	{
		EventLikabilityDragDropItem item = dropped.GetComponent<EventLikabilityDragDropItem>();
		if( null != item &&
			null != EventLikabilityMain.instance )
		{
			// The item's type is sent as the gift index; RequestGift treats 1 as normal and 2 as
			// special.
			EventLikabilityMain.instance.RequestGift( (int)item.type );

			// 失敗しても立たせる
			EventLikabilityMain.instance.status.gift_tutorial = 1;
			
			if( null != m_messageTutorial )
			{
				m_messageTutorial.gameObject.SetActive( false );
			}

			if( null != m_spriteTutorial )
			{
				m_spriteTutorial.gameObject.SetActive( false );
			}
		}
	}

	//-------------------------------------------------------------------------
	// ミッション画面へジャンプ
	[NGUIEventHandler]
	private void OnClickGiftNormalQuickLink()
	{
		// The queued panel is opened and then reset by onSuccessState when the event screen is
		// shown again.
		SharedData.open_event_likability_panel = (int)EventLikabilityMain.SCENE_PANEL.GIFT;
        // Forces the mission screen to open on its event tab.
        SharedData.missionTabForce = MissionSpecialMain.TAB.EVENT;
		LobbySceneBase.instance.SwitchScene( LobbyScene.MissionSpecial, false );
	}
	//-------------------------------------------------------------------------
	// ショップへジャンプ
	[NGUIEventHandler]
	private void OnClickGiftSpecialQuickLink()
	{
		SharedData.open_event_likability_panel = (int)EventLikabilityMain.SCENE_PANEL.GIFT;
		CommonUtil.QuickLink( QUICK_LINK_TYPE.SHOP_ITEM, 10449 );
	}
}
