/*
 * Shows the first two one-shot item check boxes in this panel and hides the third and any after
 * it.
 */
using UnityEngine;

public class MySurvivorItemPanel : MyItemPanel
{
    protected override void UpdateOneshotItems()
    {
        GameMode gameMode = SharedData.GetGameMode(-1);
        bool[] b = new bool[] { true, true, false };
        for (int i = 0; i < checkBoxes.Length; ++i)
        {
            if (checkBoxes[i] != null)
                checkBoxes[i].gameObject.SetActive(i < b.Length ? b[i] : false);
        }
    }
}
