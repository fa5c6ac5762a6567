/*
 * Popup that lists the materials gained from a decomposition, with one DecomposeResultSlot per
 * entry, ordered by material id. It registers with the lobby's escape handling while enabled, and
 * escape closes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Equip_Soulstone_DecomposeResultPopup : AbstractPopupUI<Equip_Soulstone_DecomposeResultPopup>, IEscapeListener
{
    public UIScrollView panel_;
    public UICustomGrid grid_;
    public GameObject slotPrefab_;

    //=======================================================================
    // MonoBehaviour functions
    //=======================================================================

    void OnEnable()
    {
        LobbySceneBase.AddEscapeUI(this);
    }

    void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI(this);
    }

    public bool OnEscapeMessage()
    {
        OnClose();
        return true;
    }

    //=======================================================================
    // public functions
    //=======================================================================
    public static void Show(ref List<DecomposeResultData> dataList)
	{
        // Static entry point that forwards to the shared instance.
        instance.OnShow(ref dataList);
    }

    protected void OnShow(ref List<DecomposeResultData> dataList)
    {
        base.OnShow();
        // Sorts the caller's list in place by ascending matId before the grid is rebuilt from it.
        // For example, ids 30, 10, 20 become 10, 20, 30.
        dataList.Sort((arg1, arg2) => { return arg1.matId.CompareTo(arg2.matId); });
        grid_.Clear();
        grid_.SetDataList(slotPrefab_, CommonUtil.GetObjectList(dataList));
        grid_.Reposition();

        // Reset after the grid is repositioned, so the scroll view fits the rebuilt contents.
        panel_.ResetPosition();
    }

    protected override void OnClose()
    {
        base.OnClose();
    }
}
