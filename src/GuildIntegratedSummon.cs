/*
 * On click, summons the character for _subIndex and stores 98 plus that index as the selected
 * slot; OnResize fixes the scale.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guildbattle_new/GuildIntegratedSummon")]
public class GuildIntegratedSummon : MonoBehaviour
{
    public int _subIndex;

    private void OnClick()
    {
        LevelManager.instance.SummonCharacter(this._subIndex);
        // For example, _subIndex 1 stores 99.
        SharedData.selectedSummonSlotIndex = 98 + this._subIndex;
    }

    public void OnResize()
    {
        // The two-argument Vector3 leaves z at 0.
        base.transform.localScale = new Vector3(0.8f, 0.8f);
    }
}
