using UnityEngine;
using System.Text;

[AddComponentMenu("Script/UI/newLobby/shop/PackageItemInfoCell")]
public class PackageItemInfoCell : MonoBehaviour
{
	public RewardIcon m_rewardIcon;				// 아이콘
	public UILabel m_desc;						// 설명
	public GameObject m_bonusSprite;			// 보너스 스프라이트
	public GameObject m_disable;				// 보너스 아이템 1개 제한일때 표시용
	public UILabel m_remainCntLabel;			// 남은 보너스 개수
	
	public void SetData(PackageItemData data)
	{
		// Null data is logged, and the cell keeps its previous contents.
		if (data == null)
		{
			Debug.LogError("data has null.");
			return;
		}
		
		// 아이콘
		m_rewardIcon.ShowSpriteIconWithTooltipData( data.RewardType, data.itemValue, data.itemQty, TextAnchor.UpperLeft, false, null );

		// 설명
		string desc = CommonUtil.GetMissionRewardText(data.RewardType, data.itemValue, data.itemQty);
		StringBuilder sb = new StringBuilder();
		if (data.GiveType == ITEM_GIVE_TYPE.BONUS_MILEAGE)
		{
			sb.AppendFormat( Localization.Localize("ITEMGIVETYPEBONUSMILEAGE"), desc );
		}
		else if (data.GiveType != ITEM_GIVE_TYPE.ITEM)
		{
			// Other non-ITEM give types add a second line keyed by the number, e.g. giveType 3
			// reads ITEMGIVETYPE3.
			sb.AppendFormat("{0}\n{1}", desc, Localization.Localize("ITEMGIVETYPE"+data.giveType));
		}
		else
		{
			sb.Append(desc);
		}

		m_desc.text = sb.ToString();
		m_desc.width = data.isBonusCountItem ? 196 : 214;	// 위치에 따라 장식 표시 유무가 결정됨

		// 보너스 카운트에서 제외되는 아이템
		m_bonusSprite.SetActive( data.isBonusCountItem );

		// 보너스 한개 아이템
		m_disable.SetActive( data.isBonusCountItem );
		if ( data.isBonusCountItem)
		{
			// For bonus-count items this overrides the line above, so the cover shows only when
			// more than one unlock remains.
			bool isLastItem = ( data.remainUnlockCnt > 1 );
			m_disable.SetActive( isLastItem );

			// The label is written only when more than one unlock remains; otherwise it keeps its
			// earlier text.
			if( isLastItem )
			{
				m_remainCntLabel.text = string.Format( Localization.Localize("BILLINGPACKAGE09"), data.remainUnlockCnt ); // 남은 언락 횟수 처리 
			}
		}
	}
}
