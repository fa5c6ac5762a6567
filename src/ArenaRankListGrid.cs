/*
 * Drives the ranking list grid and asks the owning page for more rows when the panel scrolls past
 * either end. Start caches the parent UIPanel, its starting y and the UICustomGrid. Update checks
 * the panel's y against bounds built from those values each frame and sends SendRequestPrevPage or
 * SendRequestNextPage to main. UpdateList, ScrollTo and ClearList are reached by SendMessage and
 * forward to the grid.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 그랜드 아레나의 랭킹 그리드
/// </summary>
[AddComponentMenu("Script/UI/newLobby/grandarena/ArenaRankListGrid")]
public class ArenaRankListGrid : MonoBehaviour
{
    /// <summary>
    /// 그리드에 표시할 슬롯 프리팹
    /// </summary>
	public GameObject prefab;

    /// <summary>
    /// 메인 UI
    /// </summary>
    public GameObject main;

    UIPanel panel_ = null;

    /// <summary>
    /// 스크롤 초기 위치
    /// </summary>
    float initialY_ = 0.0f;

    UICustomGrid grid_ = null;

    void Start()
    {
        panel_ = NGUITools.FindInParents<UIPanel>(gameObject);
        initialY_ = panel_.transform.localPosition.y;
        grid_ = GetComponent<UICustomGrid>();
    }

    void Update()
    {
        if (null == grid_) return;

        var count = grid_.GetItemCount();
        if (0 == count) return;

        // A panel y at or below initialY_ - 80 asks for the previous page. For the next page, 50
        // rows with initialY_ 0 give the bound 50 * 66 - 282 + 80 = 3098.
        if ((initialY_ - 80.0f) >= panel_.transform.localPosition.y)
        {
            main.SendMessage("SendRequestPrevPage", SendMessageOptions.DontRequireReceiver);
        }
        else if ((initialY_ + count * 66.0f - 282.0f + 80.0f) <= panel_.transform.localPosition.y)
        {
            // With fewer than 50 rows no next page is requested.
            if (count < 50) return;

            main.SendMessage("SendRequestNextPage", SendMessageOptions.DontRequireReceiver);
        }
    }

    //페이지 단위로 결과가 수정될때 사용
    void UpdateList(List<object> rankList)
    {
        // An empty list leaves the grid showing its current rows, which covers an empty page
        // reply.
        if (rankList.Count == 0) return;

        if (null != grid_)
        {
            grid_.SetDataList(prefab, rankList);
            grid_.repositionNow = true;
        }
    }

    void ScrollTo(float delta)
    {
        if (null != grid_)
            grid_.ScrollTo(delta);
    }

    void ClearList()
    {
        if (null != grid_)
            grid_.Clear();
    }
}
