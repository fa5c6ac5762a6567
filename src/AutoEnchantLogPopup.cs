using System.Text;

/// <summary>
/// The summary of the automatic enchanting the server ran for the player (the management screen
/// opens it after its auto enchant history request): coins spent and saved, and for the grade 5
/// and 6 targets how many reached enchant level 5 and the materials used.
/// </summary>
public class AutoEnchantLogPopup : AbstractPopupUI<AutoEnchantLogPopup>, IEscapeListener
{
	public UILabel coinLabel_;
	public UILabel discountLabel_;
	public UILabel grade5Label_;
	public UILabel grade6Label_;

	void OnEnable() { LobbySceneBase.AddEscapeUI(this); }
	void OnDisable() { LobbySceneBase.RemoveEscapeUI(this); }

	public bool OnEscapeMessage()
	{
		OnClose();
		return true;
	}

	public static void Show(ref WWWPacket.AutoEnchantCharHistory.Detail detail)
	{
		instance.Open(detail);
	}

	private void Open(WWWPacket.AutoEnchantCharHistory.Detail detail)
	{
		OnShow();
		WWWPacket.AutoEnchantCharHistory.EnchantHistory info = detail.info;
		if (info == null)
		{
			coinLabel_.text = discountLabel_.text = grade5Label_.text = grade6Label_.text = string.Empty;
			return;
		}
		coinLabel_.text = string.Format("{0:#,###0}", info.use_coin);
		discountLabel_.text = string.Format("{0:#,###0}", info.discount_coin);
		grade5Label_.text = GradeText(info.grade_5);
		grade6Label_.text = GradeText(info.grade_6);
	}

	/// <summary>"successes (materials 1 / materials 2)"; empty for a grade the run did not touch.</summary>
	private static string GradeText(WWWPacket.AutoEnchantCharHistory.GradeInfo grade)
	{
		if (grade == null)
			return string.Empty;
		return new StringBuilder().Append(grade.enchant_lv_5_success).Append(" (").Append(grade.mat1).Append(" / ").Append(grade.mat2).Append(")").ToString();
	}
}
