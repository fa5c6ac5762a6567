/*
 * Holds an integer amount kept between a minimum and an optional maximum, shows it on a label, and
 * enables or disables the decrease, increase and max buttons to match. Every write to amount
 * clamps it, marks the UI as dirty and runs the onChange delegates. The label and buttons are
 * redrawn in the next Update rather than at once. A max of -1, the default, means there is no
 * upper limit. The click handlers step the amount by unit or jump it to max.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/common/UIAmount")]
public class UIAmount : MonoBehaviour
{
	// ラベル増減
	public UILabel m_labelAmount;							// ラベル.
	public int unit
	{
		get
		{
			return m_unit;
		}
		set
		{
			m_unit = value;
		}
	}

	// ボタンカラー
	public UIButton m_buttonDecrease;	// ボタン按下.
	public UIButton m_buttonIncrease;	// ボタン按上.
	public UIButton m_buttonMax;		// ボタン最大.

	// 最大値、最小値
	public int min
	{
		get
		{
			return m_min;
		}
		set
		{
			m_min = value;
			// Raising the minimum above the current amount pulls the amount up through its setter,
			// so onChange fires here too.
			if ( m_min > amount )
			{
				amount = m_min;
			}
		}
	}

	public int max
	{
		get
		{
			return m_max;
		}
		set
		{
			m_max = value;
			// A negative max means unbounded, so only a non-negative max clamps. For example,
			// setting max to 5 while the amount is 8 sets the amount to 5.
			if ( 0 <= m_max && m_max < amount )
			{
				amount = m_max;
			}
		}
	}

	private int m_unit = 1;
	private int m_min = 0;
	private int m_max = -1;

	// 増減クラス
	public int amount
	{
		get
		{
			return m_amount;
		}
		set
		{
			// The max is checked before the min, so if min is above a non-negative max, the max
			// wins. The redraw flag and onChange run even when the value did not change.
			if ( 0 <= m_max && m_max < value )
			{
				m_amount = m_max;
			}
			else if ( m_min > value )
			{
				m_amount = m_min;
			}
			else if ( m_amount != value )
			{
				m_amount = value;
			}
			// 再描画.
			SetNeedUpdate();
			// コール
			ExecuteOnChange();
		}
	}
	private int m_amount = 0;

	// フレームドリブンな動きの場合に使う
	bool m_isNeedUpdate = false;
	public void SetNeedUpdate()
	{
		m_isNeedUpdate = true;
	}

	// フレーム制御
	void	Update()
	{
		// However many times amount changed during a frame, the UI is rebuilt at most once.
		if ( m_isNeedUpdate )
		{
			m_isNeedUpdate = false;
			UpdateUI();
		}
	}

	// UI の更新
	void	UpdateUI()
	{
		// 増減値
		if ( null != m_labelAmount )
		{
			m_labelAmount.text = m_amount.ToString();
		}
		// 押せないパターンがあるので、無効化.
		if ( null != m_buttonDecrease )
		{
			m_buttonDecrease.enabled = ( m_amount > m_min ? true : false );
			m_buttonDecrease.SetState( m_buttonDecrease.enabled ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true );
		}
		// 押せないパターンがあるので、無効化.
		if ( null != m_buttonIncrease )
		{
			// A max of -1 is the no-limit value, so the increase button stays enabled for it.
			m_buttonIncrease.enabled = ( -1 == m_max || m_amount < m_max ? true : false );
			m_buttonIncrease.SetState( m_buttonIncrease.enabled ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true );
		}
		// 押せないパターンがあるので、無効化.
		if ( null != m_buttonMax )
		{
			// Needs a positive max. With no limit or with a max of 0, the max button stays
			// disabled.
			m_buttonMax.enabled = ( 0 < m_max && m_amount < m_max ? true : false );
			m_buttonMax.SetState( m_buttonMax.enabled ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true );
		}
	}

	public List<EventDelegate> onChange = new List<EventDelegate>();

	/// <summary>
	/// Call the callback function.
	/// </summary>

	void ExecuteOnChange ()
	{
		if (EventDelegate.IsValid(onChange))
		{
			EventDelegate.Execute(onChange);
		}
	}

	//	押下処理
	[NGUIEventHandler]
	private void	OnClickDecrease()
	{
		// The setter clamps the result. With unit 3, amount 1 and min 0, a decrease yields 0, not
		// -2.
		amount -= unit;
	}

	//	成長処理
	[NGUIEventHandler]
	private void	OnClickIncrease()
	{
		amount += unit;
	}

	//	最大処理
	[NGUIEventHandler]
	private void	OnClickMax()
	{
		// With no limit (-1), the setter receives -1 and clamps it up to min.
		amount = m_max;
	}
}
