/*
 * Fills one reward slot from a RewardData: the slot is activated, the icon shows the type, id and
 * quantity with tooltip data, and the count label shows the quantity through the LOBBY95 localized
 * format. An icon or label reference that is not set is skipped.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/ordeal/OrdealRewardSlot")]
public class MuchRewardSlot : MonoBehaviour
{

    public RewardIcon    _icon  ;
    public UILabel       _count ;


    public void SetData( RewardData data_ ) {
        gameObject.SetActive( true );

        if ( null != _icon ) {
            _icon.ShowSpriteIconWithTooltipData
                ( data_.type, data_.id, data_.qty, TextAnchor.UpperRight, false, CommonUtil.GetRewardSubDataWithType( (int)data_.type, string.Empty ) );
        }

        if ( null != _count ) {
                _count.text = string.Format(Localization.Localize( "LOBBY95" ), data_.qty );
        }
    }
}
