/*
 * Watches the scroll panel's vertical offset each frame and, once the list holds at least five
 * rows, asks the main object for the previous or next board page when the panel passes either
 * edge.
 */
using UnityEngine;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/guild/FreeBoardList")]
public class FreeBoardList : MonoBehaviour {

    public GameObject main;

    public UICustomGrid _grid = null;

    UIPanel panel_;

    float initialY_;

	void Start ()	{
        panel_ = NGUITools.FindInParents<UIPanel>(gameObject);
        initialY_ = panel_.transform.localPosition.y;
	}

    void Update()
    {
        UICustomGrid grid = _grid;

        if (null == grid) return;

        int itemcount = grid.GetItemCount();
        if (itemcount < 5) return;

        if (initialY_ - 80 >= panel_.transform.localPosition.y)
        {
            main.SendMessage("SendRequestPrevPage", SendMessageOptions.DontRequireReceiver);
        }
        else if (initialY_ + (63 * itemcount) - 282 + 80 <= panel_.transform.localPosition.y)
        {
            if (itemcount < 50) return;
            main.SendMessage("SendRequestNextPage", SendMessageOptions.DontRequireReceiver);
        }
    }
	
    void ScrollTo(float delta)
    {
        GetComponent<UICustomGrid>().ScrollTo(delta);
    }

    void ClearList()
    {
        GetComponent<UICustomGrid>().Clear();
    }
}
