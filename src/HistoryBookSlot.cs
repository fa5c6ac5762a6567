/*
 * Displays one history-book entry for a character class. SetData stores a HistoryBookData, and
 * UpdateUI fills the cover texture, the localized title, the collected count and a new-content
 * marker from it. The marker is on when any character of the class is flagged new in history, or
 * when a collection reward exists for the class. Clicking the slot asks the HistoryMain_New
 * singleton to show the panel for that class. UpdateUI reads m_data without a null check, so
 * SetData has to run first.
 */
using System.Text;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/history/HistoryBookSlot")]
public class HistoryBookSlot : MonoBehaviour
{
    public UITexture m_texture;
    public UILabel m_labelTitle;
    public UILabel m_labelCount;
    public UISprite m_spriteNew;

    private HistoryBookData m_data;

    public HistoryBookData data
    {
        get
        {
            return m_data;
        }
    }

    /// <summary>
    /// Only changes the stored count; the count label keeps its old text until UpdateUI runs again.
    /// </summary>
    public void UpdateCount(int a_count)
    {
        m_data.count = a_count;
    }

    /// <summary>
    /// Sets this slot's UIWidget height to the nearest parent UIPanel's height, truncated to int;
    /// nothing changes if either component is missing.
    /// </summary>
    public void Start()
    {
        UIWidget widget = gameObject.GetComponent<UIWidget>();

        if (null != widget)
        {
            UIPanel uiPanel = NGUITools.FindInParents<UIPanel>(gameObject);

            if (null != uiPanel)
            {
                widget.height = (int)uiPanel.height;
            }
        }
    }

    public void SetData(HistoryBookData _data)
    {
        m_data = _data;

        UpdateUI();
    }

    public void UpdateUI()
    {
        if (null != m_texture)
        {
            string _path = GetTexturePath(m_data.characterClass);
            m_texture.mainTexture = AssetBundleLoader.Load<Texture>(_path);
        }

        StringBuilder _builder = new StringBuilder(256);

        if (null != m_labelTitle)
        {
            // The localization key is the prefix followed by the enum's integer value, so a class
            // whose value is 3 looks up CHARACTER_CLASS_3.
            _builder.Append("CHARACTER_CLASS_").Append((int)m_data.characterClass);

            m_labelTitle.text = Localization.Localize(_builder.ToString());
        }

        // The same builder is reused, so it is emptied here to keep the title key out of the count
        // text.
        _builder.Remove(0, _builder.Length);

        if (null != m_labelCount)
        {
            // For example, count 4 and maxCount 10 show as (4/10).
            _builder.AppendFormat("({0}/{1})", m_data.count, m_data.maxCount);

            m_labelCount.text = _builder.ToString();
        }

        if (null != m_spriteNew)
        {
            m_spriteNew.gameObject.SetActive(IsNewCharacterExist());
        }
    }

    /// <summary>
    /// Builds the asset path for the cover image by appending a per-class file name to the folder
    /// prefix.
    /// </summary>
    private string GetTexturePath(CHARACTER_CLASS _characterClass)
    {
        StringBuilder _builder = new StringBuilder(256);
        _builder.Append("ui/historybook/");

        switch (m_data.characterClass)
        {
            case CHARACTER_CLASS.IMMORTAL:
                _builder.Append("card_book01.PNG");
                break;
            case CHARACTER_CLASS.GUARDIAN:
                _builder.Append("card_book02.PNG");
                break;
            case CHARACTER_CLASS.ADVENTURER:
                _builder.Append("card_book03.PNG");
                break;
            case CHARACTER_CLASS.LAND_ADVENTURE:
                _builder.Append("card_book05.PNG");
                break;
            case CHARACTER_CLASS.LAND_HEAVEN:
                _builder.Append("card_book08.PNG");
                break;
            case CHARACTER_CLASS.LAND_DESPAIR:
                _builder.Append("card_book04.PNG");
                break;
            case CHARACTER_CLASS.LAND_GROWTH:
                _builder.Append("card_book06.PNG");
                break;
            case CHARACTER_CLASS.LAND_BORDERLINE:
                _builder.Append("card_book12.PNG");
                break;
            case CHARACTER_CLASS.ETC:
                _builder.Append("card_book07.PNG");
                break;
            case CHARACTER_CLASS.LAND_EAST:
                _builder.Append("card_book09.PNG");
                break;
            case CHARACTER_CLASS.ORIENTAL:
                _builder.Append("card_book10.PNG");
                break;
            case CHARACTER_CLASS.DESTRUCTION:
                _builder.Append("card_book11.PNG");
                break;
            case CHARACTER_CLASS.DIMENTIONAL:
                _builder.Append("card_book13.PNG");
                break;
            case CHARACTER_CLASS.LAND_CHAOS:
                _builder.Append("card_book14.PNG");
                break;
            case CHARACTER_CLASS.NATURE:
                _builder.Append("card_book15.PNG");
                break;
            default:
                // Any unlisted class, NONE included, also clears the prefix, so the method returns
                // an empty path rather than a bare folder.
                _builder.Remove(0, _builder.Length);
                break;
        }

        return _builder.ToString();
    }
    
    private bool IsNewCharacterExist()
    {
        // NONE has no characters or rewards to check, so it always yields false.
        if (m_data.characterClass != CHARACTER_CLASS.NONE)
        {
            System.Collections.Generic.List<int> CharacterIDList = CharacterDataManager.GetCharacterListByCategory(m_data.characterClass, CHARACTER_GROUP.NONE, CHARACTER_CATEGORY.NONE);

            // Returns as soon as the first new entry is found; the reward lookup runs only when
            // none of the class's characters is new.
            for (int i = 0; i < CharacterIDList.Count; i++)
            {
                // 등록된 캐릭터 중에 New 도감이 1개라도 존재한다면 true
                if (CharacterDataManager.IsHistoryNew(CharacterIDList[i]) == true)
                {
                    return true;
                }
            }

            // 도감을 보상을 받을 수 있느지
            if (CharacterHistoryDataManager.instance.IsCollectionRewardExist(m_data.characterClass) == true)
            {
                return true;
            }
        }

        return false;
    }
    private void OnClick()
    {
        // NGUI delivers OnClick to this component; nothing happens when the history main screen
        // instance does not exist.
        if (HistoryMain_New.instance)
            HistoryMain_New.instance.UpdateHistoryPanel(m_data.characterClass, CHARACTER_GROUP.NONE, 0, 0, 1);
    }
    
}
