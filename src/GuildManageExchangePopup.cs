/*
 * Lets the player choose how many times to trade guild ruby for guild points, then submits that
 * count. Show reads the guild-ruby exchange entry and works out the largest count the player's
 * ruby balance covers, then opens the popup. The +/- buttons and the slider all keep m_count
 * within 1..m_count_max and redraw through UpdateUIExchange. OnDisable clears the entry, so Show
 * must run again before a reopened popup can exchange.
 */
using System.Text;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildManageExchangePopup")]
public class GuildManageExchangePopup : MonoBehaviour, IEscapeListener
{
	public UILabel m_labelGuildRuby;

	public UILabel m_labelGuildPoint;

	public UILabel m_labelInput;

	public UISlider m_sliderInput;

	public UILabel m_labelOutput;

	private GuildExchangeData m_data;

	/// <summary>
	/// How many exchanges the current ruby balance covers; the buttons and slider never push
	/// m_count above it.
	/// </summary>
	private int m_count_max;

	private int m_count = 1;

	public bool OnEscapeMessage()
	{
		this.OnClickCancel();
		return true;
	}

	public void Show()
	{
		this.m_count = 1;
		this.m_count_max = 0;
		if (GuildMain.instance.guildData.exchanges.ContainsKey(REWARD_TYPE.GUILD_RUBY))
		{
			this.m_data = GuildMain.instance.guildData.exchanges[REWARD_TYPE.GUILD_RUBY];
		}
		if (this.m_data != null)
		{
			// Integer division counts whole exchanges only: 250 ruby at 100 per exchange gives 2.
			// A cost of zero or less yields 0 instead of dividing by zero.
			this.m_count_max =
				0 < this.m_data.input_qty
				? FriendManager.instance.myData.guildData.guild_ruby / this.m_data.input_qty
				: 0;
			// Without an exchange entry the popup stays hidden.
			base.gameObject.SetActive(true);
			this.UpdateUI();
		}
	}

	public void Close()
	{
		base.gameObject.SetActive(false);
	}

	private void OnEnable()
	{
		// Escape handling is registered only while the popup is active.
		LobbySceneBase.AddEscapeUI(this);
	}

	private void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI(this);
		this.m_data = null;
	}

	private void UpdateUI()
	{
		StringBuilder stringBuilder = new StringBuilder(0x80);
		if (null != this.m_labelGuildRuby)
		{
			stringBuilder.AppendFormat("{0:#,###0}", FriendManager.instance.myData.guildData.guild_ruby);
			this.m_labelGuildRuby.text = stringBuilder.ToString();
		}
		if (null != this.m_labelGuildPoint)
		{
			stringBuilder.Remove(0, stringBuilder.Length);
			stringBuilder.AppendFormat("{0:#,###0}", FriendManager.instance.myData.guildData.point);
			this.m_labelGuildPoint.text = stringBuilder.ToString();
		}
		this.UpdateUIExchange(false);
	}

	/// <summary>
	/// slider is true only when the slider itself changed the count; its value is then left alone
	/// so the redraw does not set it again.
	/// </summary>
	private void UpdateUIExchange(bool slider = false)
	{
		if (this.m_data != null)
		{
			StringBuilder stringBuilder = new StringBuilder(0x80);
			if (null != this.m_labelInput)
			{
				stringBuilder.AppendFormat("{0:#,###0}", this.m_data.input_qty * this.m_count);
				this.m_labelInput.text = stringBuilder.ToString();
			}
			if (null != this.m_labelOutput)
			{
				int outputQty = 0;
				if (this.m_data.outputs.ContainsKey(REWARD_TYPE.GUILD_POINT))
				{
					outputQty = this.m_data.outputs[REWARD_TYPE.GUILD_POINT];
				}
				stringBuilder.Remove(0, stringBuilder.Length);
				stringBuilder.AppendFormat("{0:#,###0}", outputQty * this.m_count);
				this.m_labelOutput.text = stringBuilder.ToString();
			}
		}
		if (!slider && null != this.m_sliderInput)
		{
			this.m_sliderInput.numberOfSteps = this.m_count_max;
			float val = 1f;
			if (1 < this.m_count_max)
			{
				// Maps counts 1..max onto 0..1: with max 5 and count 3, (3-1)/(5-1) gives 0.5.
				// With max 0 or 1 the slider sits at 1.
				val = (float)(this.m_count - 1) / (float)(this.m_count_max - 1);
			}
			this.m_sliderInput.value = val;
			if (null != this.m_sliderInput.thumb)
			{
				BoxCollider2D thumbCollider = this.m_sliderInput.thumb.gameObject.GetComponent<BoxCollider2D>();
				if (null != thumbCollider)
				{
					// The thumb can be dragged only when there are at least two counts to choose
					// from.
					thumbCollider.enabled = ((1 >= this.m_count_max) ? false : true);
				}
			}
		}
	}

	[NGUIEventHandler]
	private void OnClickCancel()
	{
		this.Close();
	}

	[NGUIEventHandler]
	private void OnClickExchange()
	{
		if (this.m_data != null)
		{
			// Sends the chosen count, not the ruby total, and closes without waiting for the
			// reply.
			GuildManageMain.instance.exchange.RequestExchange((int)this.m_data.input_type, this.m_count);
			this.Close();
		}
	}

	[NGUIEventHandler]
	private void OnClickIncreaseInput()
	{
		if (1 < this.m_count_max)
		{
			this.m_count = Mathf.Min(this.m_count + 1, this.m_count_max);
			this.UpdateUIExchange(false);
		}
	}

	[NGUIEventHandler]
	private void OnClickDecreaseInput()
	{
		if (1 < this.m_count_max)
		{
			this.m_count = Mathf.Max(this.m_count - 1, 1);
			this.UpdateUIExchange(false);
		}
	}

	[NGUIEventHandler]
	private void OnValueChangeInputSlider()
	{
		if (1 < this.m_count_max && null != this.m_sliderInput)
		{
			float value = this.m_sliderInput.value;
			// Reverses the mapping in UpdateUIExchange: value 0.5 with max 5 gives round(0.5*4)+1
			// = 3, and the clamp keeps rounding within 1..max.
			this.m_count = Mathf.Clamp(Mathf.RoundToInt(value * (float)(this.m_count_max - 1)) + 1, 1, this.m_count_max);
			this.UpdateUIExchange(true);
		}
	}
}
