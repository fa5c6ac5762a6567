/*
 * Reward popup that puts the first four rewards into its grid at once and appends the rest in
 * Update once the grid panel's animation has stopped. touchBlock blocks input until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RewardItemListGameUI : AbstractPopupUI<RewardItemListGameUI>
{
    /// <summary>
    /// Number of rewards placed in the grid before the intro animation finishes.
    /// </summary>
    private static int MAX_SHOW_CELLCOUNT = 4;
    public UICustomGrid grid;
    public GameObject prefab;
    public GameObject touchBlock;
    public CustomEffectComponent introEffect;

    private List<object> _viewList = new List<object>();
    private Animation _gridPanelAnimation;
    private bool _animationEndMoment;

    protected override void Awake()
    {
        base.Awake();
        _gridPanelAnimation = grid.transform.parent.GetComponentInChildren<Animation>();
    }

    public static void Show(List<RewardData> rewardList, GameObject eventListener = null, string methodName = "")
    {
        AbstractPopupUI<RewardItemListGameUI>.instance.ShowList(rewardList, eventListener, methodName);
    }

    private void ShowList(List<RewardData> rewardList, GameObject eventListener = null, string methodName = "")
    {
        // An empty reward list closes the popup without showing it.
        if (rewardList.Count == 0)
        {
            base.OnClose();
            return;
        }

        base.OnShow(eventListener, methodName);

        UpdateItemList(rewardList);

        if (introEffect != null)
        {
            introEffect.Play();
        }
        AudioManager.PlaySFX("item_lottery");
    }

    private void UpdateItemList(List<RewardData> rewardList)
    {
        _viewList.Clear();
        // With 6 rewards, only indices 0 to 3 go into the grid here.
        for (int i = 0; i < (rewardList.Count > MAX_SHOW_CELLCOUNT ? MAX_SHOW_CELLCOUNT : rewardList.Count); i++)
        {
            _viewList.Add(rewardList[i]);
        }

        if (grid != null)
        {
            grid.Clear();
            grid.SetDataList(prefab, _viewList);
        }

        // The remaining rewards stay in _viewList for Update to append.
        if (rewardList.Count > MAX_SHOW_CELLCOUNT)
        {
            for (int i = MAX_SHOW_CELLCOUNT; i < rewardList.Count; i++)
            {
                _viewList.Add(rewardList[i]);
            }
        }

        touchBlock.SetActive(true);
        _animationEndMoment = false;
    }

    private void Update()
    {
        // The grid is filled only once after each UpdateItemList, because _animationEndMoment is
        // reset there and set here.
        if (!_animationEndMoment && !_gridPanelAnimation.isPlaying && grid != null)
        {
            // Starts from the grid's current count so only missing items are added: with 4 in the
            // grid and 6 in the list, indices 4 and 5 are added.
            for (int i = grid.GetItemCount(); i < _viewList.Count; i++)
            {
                grid.Add(prefab, _viewList[i]);
            }

            touchBlock.SetActive(false);
            _animationEndMoment = true;
        }
    }
}
