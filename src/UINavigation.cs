/*
 * Builds a row or column of page-indicator toggles from a prefab and turns one of them on.
 * MakeToggleItem destroys the previous toggles, creates count new children, and spaces them gap_
 * apart, centred on zero along the chosen axis. SetToggleOn turns every toggle off and then turns
 * the chosen one on. The prefab must carry a UINavigationToggle component.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[AddComponentMenu("Script/UI/newLobby/common/UINavigation")]
public class UINavigation : MonoBehaviour 
{

	//==========================================================================
	//
	//  Insepector設定.
	//
	//==========================================================================

	//表示間隔
	public float gap_ = 5.0f;
	//移動方式
	public Arrangement arrangement_;
	//項目プレファブ
	public GameObject itemPrefab_;
	//項目描画Depth
	public int toggleDepth_;

	public enum	Arrangement
	{
		Horizontal,
		Vertical,
	}

	//==========================================================================
	//
	//  メンバー変数.
	//
	//==========================================================================

	//トグル項目群格納
	private List<UINavigationToggle> toggleList_ = new List<UINavigationToggle>();

	//==========================================================================
	//
	//  操作.
	//
	//==========================================================================
	void OnEnable()
	{

	}

	//トグルのゲームオブジェクトを作成.
	public void MakeToggleItem(int count)
	{
		//先にクリア処理.
		ClearToggleItem ();
		
		//生成し格納しておく.
		for (int i=0; i<count; ++i)
		{
			GameObject item = NGUITools.AddChild(gameObject, itemPrefab_);
			toggleList_.Add(item.GetComponent<UINavigationToggle>());
		}
		// 複数出す場合は位置も決める。
		if ( 1 < count )
		{
			// 偶数フラグ.
			bool isEven = ( count % 2 == 0 );
			// 開始位置
			float posStart = -gap_ * (count / 2);
			// count / 2 is integer division. For count 4 and gap 5, the start is −10 + 2.5 = −7.5,
			// giving −7.5, −2.5, 2.5 and 7.5. Count 3 gives −5, 0 and 5.
			if ( isEven )
			{
				posStart += gap_ * 0.5f;
			}
			// 設定
			for ( int i = 0; i < toggleList_.Count; i++ )
			{
				// A single toggle skips this block, so it keeps the prefab's position and depth.
				if ( Arrangement.Horizontal == arrangement_ )
				{
					toggleList_[i].InitWithX( posStart + gap_ * i, toggleDepth_ );
				}
				else
				{
					toggleList_[i].InitWithY( posStart + gap_ * i, toggleDepth_ );
				}
			}
		}
	}

	private void ClearToggleItem()
	{
		for (int i=0; i<toggleList_.Count;++i)
		{
			NGUITools.Destroy(toggleList_[i].gameObject);
		}
		// The list is cleared after the objects are destroyed, so its indices match only the new
		// items.
		toggleList_.Clear();
	}

	//スワイプ時等にトグルを操作する際に呼ぶ.
	public void SetToggleOn(int idx)
	{
		// An index at or past the count is ignored, and the current toggle states are left as they
		// are.
		if (idx < toggleList_.Count)
		{
			toggleList_.ForEach ( (UINavigationToggle arg) => { arg.Off(); } );
			toggleList_[idx].On();
		}
	}
}
