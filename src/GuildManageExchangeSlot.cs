/*
 * Shows one gold- or crystal-for-ruby exchange offer with its price, rewards and daily usage, and
 * sends exchange requests. SetData stores the offer and redraws, and a null offer hides the slot.
 * When the day's limit is used up, both exchange buttons are disabled and TimerRoutine counts down
 * the guild's trade timer on their labels. Each exchange click first asks for confirmation. It
 * then checks the player's coin or cash balance and either offers a shop or calls the guild
 * exchange request.
 */
using System.Collections;
using System.Text;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/guild/New/GuildManageExchangeSlot")]
public class GuildManageExchangeSlot : MonoBehaviour
{
	public UILabel m_labelTitle;

	public UILabel m_labelCount;

	public UISprite m_spritePrice;

	public UILabel m_labelPrice;

	public UILabel m_labelRuby;

	public UILabel m_labelGuildRuby;

	public UILabel m_labelContribution;

	public UIButton m_buttonExchange;

	public UISprite m_spriteButtonExchange;

	public UILabel m_labelButtonExchange;

	public UILabel m_labelEventCount;

	public UIButton m_buttonExchangeAll;

	public UILabel m_labelButtonExchangeAll;

	public REWARD_TYPE input_type;

	public Color32 m_labelButtonColorNomal;

	public Color32 m_labelButtonColorChange;

	private GuildExchangeData m_data;

	/// <summary>
	/// The daily limit including the active guild event bonus, which is computed from the entry's
	/// base limit; 0 when there is no entry.
	/// </summary>
	private int daily_trade_cnt
	{
		get
		{
			if (this.m_data != null)
			{
				return this.m_data.daily_trade_cnt + SharedData.GetGuildEventBonusValue(GuildEventKey.EXCHAGE_RUBY_COUNTUP, this.m_data.daily_trade_cnt);
			}
			return 0;
		}
	}

	/// <summary>
	/// Exchanges left today: the limit with its bonus minus those already made. A limit of 5 with a
	/// bonus of 2 and 4 used leaves 3.
	/// </summary>
	private int remain_cnt
	{
		get
		{
			if (this.m_data != null)
			{
				return this.daily_trade_cnt - this.m_data.count;
			}
			return 0;
		}
	}

	/// <summary>
	/// Passing null hides the slot.
	/// </summary>
	public void SetData(GuildExchangeData data)
	{
		this.m_data = data;
		this.UpdateUI();
	}

	private void OnEnable()
	{
		this.UpdateUI();
	}

	private void OnDisable()
	{
		// The countdown matters only while the slot is visible. Enabling it again runs UpdateUI,
		// which restarts the countdown if the limit is still reached.
		base.StopCoroutine("TimerRoutine");
	}

	private void UpdateUI()
	{
		// Stopped first so that repeated redraws never leave two countdowns writing to the same
		// labels.
		base.StopCoroutine("TimerRoutine");
		if (this.m_data != null)
		{
			base.gameObject.SetActive(true);
			StringBuilder stringBuilder = new StringBuilder(128);
			if (null != this.m_labelTitle)
			{
				// Only gold and crystal offers get a title; any other input type leaves the title
				// empty.
				if (this.m_data.input_type == REWARD_TYPE.COIN)
				{
					stringBuilder.Append(Localization.Localize("GUILD_MANAGE_EXCHANGE_GOLD"));
				}
				else if (this.m_data.input_type == REWARD_TYPE.CASH)
				{
					stringBuilder.Append(Localization.Localize("GUILD_MANAGE_EXCHANGE_CASH"));
				}
				this.m_labelTitle.text = stringBuilder.ToString();
			}
			// During the count-up event the usage goes on the event label and its parent is shown.
			// Otherwise that parent is hidden and the plain count label is used instead.
			if (null != this.m_labelEventCount && SharedData.IsActiveGuildEvnet(GuildEventKey.EXCHAGE_RUBY_COUNTUP))
			{
				stringBuilder.Remove(0, stringBuilder.Length);
				stringBuilder.AppendFormat(Localization.Localize("GUILD_MANAGE_EXCHANGE_COUNT"), this.m_data.count, this.daily_trade_cnt);
				this.m_labelEventCount.transform.parent.gameObject.SetActive(true);
				this.m_labelEventCount.text = stringBuilder.ToString();
			}
			else
			{
				if (null != this.m_labelEventCount)
				{
					this.m_labelEventCount.transform.parent.gameObject.SetActive(false);
				}
				if (null != this.m_labelCount)
				{
					stringBuilder.Remove(0, stringBuilder.Length);
					stringBuilder.AppendFormat(Localization.Localize("GUILD_MANAGE_EXCHANGE_COUNT"), this.m_data.count, this.daily_trade_cnt);
					this.m_labelCount.text = stringBuilder.ToString();
				}
			}
			// The price icon follows the currency; for other input types the sprite is left as it
			// was.
			if (null != this.m_spritePrice)
			{
				if (this.m_data.input_type == REWARD_TYPE.COIN)
				{
					CommonUtil.SetSprite(this.m_spritePrice, "ico_gold", 30);
				}
				else if (this.m_data.input_type == REWARD_TYPE.CASH)
				{
					CommonUtil.SetSprite(this.m_spritePrice, "ico_Crystal", 30);
				}
			}
			if (null != this.m_labelPrice)
			{
				stringBuilder.Remove(0, stringBuilder.Length);
				stringBuilder.AppendFormat("{0:#,###0}", this.m_data.input_qty);
				this.m_labelPrice.text = stringBuilder.ToString();
			}
			if (null != this.m_labelRuby)
			{
				int rubyCount = 0;
				// A reward type missing from outputs shows as 0; the same holds for the two labels
				// below.
				if (this.m_data.outputs.ContainsKey(REWARD_TYPE.RUBY))
				{
					rubyCount = this.m_data.outputs[REWARD_TYPE.RUBY];
				}
				stringBuilder.Remove(0, stringBuilder.Length);
				stringBuilder.AppendFormat("{0:#,###0}", rubyCount);
				this.m_labelRuby.text = stringBuilder.ToString();
			}
			if (null != this.m_labelGuildRuby)
			{
				int guildRubyCount = 0;
				if (this.m_data.outputs.ContainsKey(REWARD_TYPE.GUILD_RUBY))
				{
					guildRubyCount = this.m_data.outputs[REWARD_TYPE.GUILD_RUBY];
				}
				stringBuilder.Remove(0, stringBuilder.Length);
				stringBuilder.AppendFormat("{0:#,###0}", guildRubyCount);
				this.m_labelGuildRuby.text = stringBuilder.ToString();
			}
			if (null != this.m_labelContribution)
			{
				int memberPoint = 0;
				if (this.m_data.outputs.ContainsKey(REWARD_TYPE.GUILD_MEMBER_POINT))
				{
					memberPoint = this.m_data.outputs[REWARD_TYPE.GUILD_MEMBER_POINT];
				}
				stringBuilder.Remove(0, stringBuilder.Length);
				stringBuilder.AppendFormat(Localization.Localize("GUILD_MANAGE_EXCHANGE_CONTRIBUTION"), memberPoint);
				this.m_labelContribution.text = stringBuilder.ToString();
			}
			// A limit of 0 keeps the buttons enabled. Otherwise they stay enabled until the used
			// count reaches the limit.
			if (this.daily_trade_cnt == 0 || this.m_data.count < this.daily_trade_cnt)
			{
				if (null != this.m_buttonExchange)
				{
					this.m_buttonExchange.enabled = true;
					this.m_buttonExchange.SetState(UIButtonColor.State.Normal, true);
				}
				if (null != this.m_buttonExchangeAll)
				{
					this.m_buttonExchangeAll.enabled = true;
					this.m_buttonExchangeAll.SetState(UIButtonColor.State.Normal, true);
				}
				if (null != this.m_spriteButtonExchange)
				{
					CommonUtil.SetSprite(this.m_spriteButtonExchange, "ico_btn_OK1", 1f);
				}
				if (null != this.m_labelButtonExchange)
				{
					this.m_labelButtonExchange.text = Localization.Localize("GUILD_MANAGE_EXCHANGE_OK");
					this.m_labelButtonExchange.color = this.m_labelButtonColorNomal;
				}
				if (null != this.m_labelButtonExchangeAll)
				{
					this.m_labelButtonExchangeAll.text = Localization.Localize("GUILD_MANAGE_EXCHANGE_OK2");
					this.m_labelButtonExchangeAll.color = this.m_labelButtonColorNomal;
				}
			}
			else
			{
				if (null != this.m_buttonExchange)
				{
					this.m_buttonExchange.enabled = false;
					this.m_buttonExchange.SetState(UIButtonColor.State.Disabled, true);
				}
				if (null != this.m_buttonExchangeAll)
				{
					this.m_buttonExchangeAll.enabled = false;
					this.m_buttonExchangeAll.SetState(UIButtonColor.State.Disabled, true);
				}
				if (null != this.m_spriteButtonExchange)
				{
					CommonUtil.SetSprite(this.m_spriteButtonExchange, "ico_7", 1f);
				}
				// Button labels are not reset in this branch because TimerRoutine overwrites them
				// with the remaining time.
				base.StartCoroutine("TimerRoutine");
			}
		}
		else
		{
			base.gameObject.SetActive(false);
		}
	}

	private IEnumerator TimerRoutine()
	{
		// Advances the shared guild trade timer and shows its remaining time once a second. The
		// loop ends when the time reaches zero, and the last text written stays on the labels.
		while (true)
		{
			GuildMain.instance.guildData.trade_end_timer.Elapse();
			// A negative remainder is clamped to zero, which ends the loop.
			float remainTime = Mathf.Max(GuildMain.instance.guildData.trade_end_timer.remainTime, 0f);
			if (remainTime <= 0f)
			{
				break;
			}
			if (null != this.m_labelButtonExchange)
			{
				this.m_labelButtonExchange.text = TimerManager.GetKoreanTimeString(remainTime);
				this.m_labelButtonExchange.color = this.m_labelButtonColorChange;
			}
			if (null != this.m_labelButtonExchangeAll)
			{
				this.m_labelButtonExchangeAll.text = TimerManager.GetKoreanTimeString(remainTime);
				this.m_labelButtonExchangeAll.color = this.m_labelButtonColorChange;
			}
			yield return new WaitForSeconds(1f);
		}
		yield break;
	}

	[NGUIEventHandler]
	private void OnClickExchange()
	{
		StringBuilder stringBuilder = new StringBuilder(128);
		if (this.m_data != null)
		{
			if (this.m_data.input_type == REWARD_TYPE.COIN)
			{
				stringBuilder.AppendFormat(Localization.Localize("GUILD_MANAGE_EXCHANGE_MSG_GOLD"), this.m_data.input_qty);
			}
			else if (this.m_data.input_type == REWARD_TYPE.CASH)
			{
				stringBuilder.AppendFormat(Localization.Localize("GUILD_MANAGE_EXCHANGE_MSG_CASH"), this.m_data.input_qty);
			}
			// Offers with other input types build no message, so no confirmation is shown for
			// them.
			if (!string.IsNullOrEmpty(stringBuilder.ToString()))
			{
				// The popup is given this object and the name of the private RequestExchange
				// method, which carries out the trade.
				PopupUI.instance.ShowOkCancel(stringBuilder.ToString(), base.gameObject, "RequestExchange", string.Empty);
			}
		}
	}

	[NGUIEventHandler]
	private void OnClickExchangeAll()
	{
		StringBuilder stringBuilder = new StringBuilder(128);
		if (this.m_data != null)
		{
			if (this.m_data.input_type == REWARD_TYPE.COIN)
			{
				// Quotes the cost of every remaining exchange: 1,000 per exchange with 3 left
				// quotes 3,000.
				stringBuilder.AppendFormat(Localization.Localize("GUILD_MANAGE_EXCHANGE_MSG_GOLD"), this.m_data.input_qty * this.remain_cnt);
			}
			else if (this.m_data.input_type == REWARD_TYPE.CASH)
			{
				stringBuilder.AppendFormat(Localization.Localize("GUILD_MANAGE_EXCHANGE_MSG_CASH"), this.m_data.input_qty * this.remain_cnt);
			}
			if (!string.IsNullOrEmpty(stringBuilder.ToString()))
			{
				PopupUI.instance.ShowOkCancel(stringBuilder.ToString(), base.gameObject, "RequestExchangeAll", string.Empty);
			}
		}
	}

	private void RequestExchange()
	{
		if (this.m_data != null)
		{
			// If the player cannot pay for one exchange, the matching shop is offered instead of
			// sending the request.
			if (this.m_data.input_type == REWARD_TYPE.COIN && FriendManager.instance.myData.coin < this.m_data.input_qty)
			{
				PopupUI.instance.ShowOkCancel(Localization.instance.Get("SHOP1"), base.gameObject, "MoveToCoinShop", string.Empty);
			}
			else if (this.m_data.input_type == REWARD_TYPE.CASH && FriendManager.instance.myData.cash < this.m_data.input_qty)
			{
				PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP3"), base.gameObject, "MoveToCashShop", string.Empty);
			}
			else
			{
				// The single-exchange price is passed as the amount.
				GuildManageMain.instance.exchange.RequestExchange((int)this.m_data.input_type, this.m_data.input_qty);
			}
		}
	}

	private void RequestExchangeAll()
	{
		if (this.m_data != null)
		{
			// The same total that the confirmation quoted.
			int totalCost = this.m_data.input_qty * this.remain_cnt;
			if (this.m_data.input_type == REWARD_TYPE.COIN && FriendManager.instance.myData.coin < totalCost)
			{
				PopupUI.instance.ShowOkCancel(Localization.instance.Get("SHOP1"), base.gameObject, "MoveToCoinShop", string.Empty);
			}
			else if (this.m_data.input_type == REWARD_TYPE.CASH && FriendManager.instance.myData.cash < totalCost)
			{
				PopupUI.instance.ShowOkCancel(Localization.Localize("SHOP3"), base.gameObject, "MoveToCashShop", string.Empty);
			}
			else
			{
				// Passes the full cost of all remaining exchanges.
				GuildManageMain.instance.exchange.RequestExchange((int)this.m_data.input_type, totalCost);
			}
		}
	}
}
