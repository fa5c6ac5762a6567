/*
 * Shows the ranking reward view when passed true and the play reward view when passed false, so
 * exactly one of the two is active.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/pvp/PVPRewardPanel")]
public class PVPRewardPanel : MonoBehaviour 
{
    public GameObject rankingReward;
    public GameObject playReward;

    void OnActivate(bool bActivate)
    {
        rankingReward.SetActive(bActivate);
        playReward.SetActive(!bActivate);
    }
}
