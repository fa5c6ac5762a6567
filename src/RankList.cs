/*
 * Checks a clipped list's scroll position every frame. It asks m_root through SendMessage for the
 * previous page when the list is pulled m_refreshCheckHeight past the top, and for the next page
 * when pulled that far past the bottom.
 */
using UnityEngine;

[AddComponentMenu("Script/Common/RankList")]
public class RankList : MonoBehaviour
{
	public UIPanel m_clipPanel;
	public GameObject m_root;
	public UICustomGrid m_grid;

	public float m_refreshCheckHeight = 80.0f;
	public int m_checkListCount = 50;
	float m_initialY;
	

	public void ScrollTo( float delta )
	{
		if( m_grid != null )
		{
			m_grid.ScrollTo( delta );
		}
		else
		{
			Debug.LogError("m_grid has null.");
		}
	}

	void Start ()
	{
		// The panel y at Start is the reference for both checks.
		m_initialY = m_clipPanel.cachedTransform.localPosition.y;
	}
	void Update ()
	{
		if (m_grid == null)
		{
			return;
		}

		if (m_root == null)
		{
			return;
		}
		int numChildren = m_grid.GetItemCount();

		if ( numChildren == 0 )
		{
			return;
		}
		if (m_initialY - m_refreshCheckHeight >= m_clipPanel.cachedTransform.localPosition.y)
		{
			m_root.SendMessage("SendRequestPrevPage", SendMessageOptions.DontRequireReceiver);
		}
		else if (m_initialY + m_grid.cellHeight * numChildren - m_clipPanel.baseClipRegion.w + m_refreshCheckHeight <= m_clipPanel.cachedTransform.localPosition.y)
		{
			// Example: with initialY 0, cellHeight 100, 50 items and clip height 600, the request
			// fires at y 4480; lists shorter than m_checkListCount never ask for more.
			if(numChildren < m_checkListCount)
			{
				return;
			}
			
			m_root.SendMessage("SendRequestNextPage", SendMessageOptions.DontRequireReceiver);
		}
	}
}
