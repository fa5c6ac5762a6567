/*
 * Clickable character name in a chat line. SetCharacter builds a colored label of grade name and
 * character name, sizes the underline and the 2D collider to the rendered text, and returns the
 * text width. A click in the lobby opens the history character info for the stored character and
 * enchant level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

[AddComponentMenu("Script/UI/chat/ChatCharacter")]
public class ChatCharacter : MonoBehaviour {
	public UILabel _label;
	public BoxCollider2D _collider;
	public UISprite _underline;

    //Slot정보 눌러서 캐릭터정보를 연결해주기 위해
	private int			character_;
    private int         enchant_lv_;

	void Awake()
	{
	}

	void OnClick()
    {
		// Clicks outside the lobby do nothing.
		if( false == CommonUtil.IsInLobby() )
		{
			return;
		}

        HistoryCharacterInfo.Show(character_, HistoryCharacterInfoUI.OPEN_TYPE.NONE, enchant_lv_);
	}
	
	public float SetCharacter(int character, int enchant_lv)
    {
        character_ = character;
        enchant_lv_ = enchant_lv;

		string characterName = CharacterDataManager.GetCharacterName(character, 0);
		int grade = CharacterDataManager.GetCharacterGrade(character);
		
		StringBuilder text = new StringBuilder(100);
        {
			// The grade name and character name sit inside one color tag, which [-] closes.
			text.Append("[FFE400]").Append(CommonUtil.GetCharacterGradeName(grade)).Append(characterName).Append("[-]");
        }

        _label.text = text.ToString();
		_underline.width = _label.width;
        CommonUtil.ConvertHexToDec(_label.text, ref _underline);
		
		// Bounds include child widgets (true); centering the collider at half the width makes it
		// span from the label's origin to the end of the text.
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(_label.transform, true);
		_collider.size = new Vector2(b.size.x, b.size.y);
		_collider.center = new Vector2(b.size.x / 2, 0.0f);
		
		// The returned value is the rendered text width, not the label's set width.
		return b.size.x;
	}
	
	public string GetGradeText(int grade)
    {
		string gradeColor = string.Empty;
		
		switch (grade)
        {
		case 1:	gradeColor = "[FFFFFF]"; break;
		case 2:	gradeColor = "[91D723]"; break;
		case 3:	gradeColor = "[73CCFF]"; break;
		case 4:	gradeColor = "[D565FF]"; break;
		case 5:	gradeColor = "[FF5959]"; break;
		case 6:	gradeColor = "[FF9600]"; break;
		case 7:	gradeColor = "[57F1DF]"; break;
		}
		
		// Grades outside 1 to 7 get no color tag; grade 3, for example, returns its tag followed
		// by "x3".
		return gradeColor +"x"+ grade;
	}
}
