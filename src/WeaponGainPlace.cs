/*
 * Popup that lists where a piece of equipment can be obtained and writes a one-line summary notice
 * under the list. OnShow resolves the item to its parent entry, fills the grid with quick-link and
 * stage entries, and records flags for four quick-link values; _processNotice then reads those
 * flags and the item's own properties to build the notice. GotoStage and GotoQuickLink navigate
 * away, run the optional close callback and close the popup, whose grid is cleared on close.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class WeaponGainPlace : AbstractPopupUI<WeaponGainPlace>, IEscapeListener
{
    public GameObject _prefab;
    public UICustomGrid _grid;
    public UILabel _noneGainPlace; //획득처가 없을 경우
    public UILabel _notice;
    private EquipData _equipData;
    /// <summary>
    /// These four flags are reset at the start of each OnShow and set while scanning quick links,
    /// so they describe only the item shown last.
    /// </summary>
    private bool _isGainMileageShop; //마일리지샵에서 획득 가능한지
    private bool _isRaid; // 레이드에서 획득가능한지
    private bool _isDaily;
    private bool _isAwRaid;//고대 레이드에서 획득 가능한지
    private System.Action _onCloseListener = null;
    public void OnShow(EquipData a_equipData, System.Action onCloseListener = null)
    {
        base.OnShow();
        _grid.Clear();
        _onCloseListener = onCloseListener;
        _isGainMileageShop = false;
        _isRaid = false;
        _isDaily = false;
        _isAwRaid = false;
        List<object> list = new List<object>();

        // Derived items are shown with their parent's gain places; if the parent id has no data,
        // _equipData is null and nothing below runs, leaving the grid empty.
        if (a_equipData.id != a_equipData.parentID)
            _equipData = EquipDataManager.GetEquipData(a_equipData.parentID);
        else
            _equipData = a_equipData;

        if (_equipData != null)
        {
            bool haveGainPlace = false;
            _noneGainPlace.gameObject.SetActive(false);
            int[] quickLink = _equipData.quicklinktype;

            if (quickLink != null)
            {
                for (int i = 0; i < quickLink.Length; ++i)
                {
                    list.Add(GetKey(eWeaponGainType.QUICK_LINK_TYPE, quickLink[i]));
                    haveGainPlace = true;

                    //마일리지상점에서 획득 가능한지
                    if (quickLink[i] == 65)
                    {
                        _isGainMileageShop = true;
                    }
                    else if (quickLink[i] == 2)
                    {
                        _isDaily = true;
                    }
                    else if (quickLink[i] == 3)
                    {
                        _isRaid = true;
                    }
                    else if (quickLink[i] == 82)
                    {
                        _isAwRaid = true;
                    }
                }
            }

            if (_equipData.gainStage != null)
            {
                List<int> stageList = _equipData.gainStage;
                for (int i = 0; i < stageList.Count; ++i )
                {
                    //스테이지 테마가 일일도전이 아닌것만 보여준다.
                    StageTheme stageTheme = CommonUtil.GetStageTheme(stageList[i]);
                    // Stages themed None, Daily or Raid get no grid entry, and such stages alone
                    // do not count as a gain place.
                    if (stageTheme != StageTheme.None &&
                        stageTheme != StageTheme.Daily &&
                        stageTheme != StageTheme.Raid)
                    {
                        list.Add(GetKey(eWeaponGainType.STAGE_TYPE, stageList[i]));
                        haveGainPlace = true;
                    }
                }
            }
            
            _grid.SetDataList(_prefab, list);
            // Both branches call _processNotice, which sets the notice's visibility from its own
            // content after the empty-state label is handled.
            if (!haveGainPlace)
            {
                _noneGainPlace.gameObject.SetActive(true);
                _notice.gameObject.SetActive(false);
                this._processNotice();
            }
            else
            {
                this._processNotice();
            }
        }
    }

    public bool OnEscapeMessage()
    {
        OnClose();
        return true;
    }

    void OnEnable()
    {
        LobbySceneBase.AddEscapeUI(this);
    }

    void OnDisable()
    {
        LobbySceneBase.RemoveEscapeUI(this);
    }

    protected override void OnClose()
    {
        base.OnClose();
        _grid.Clear();
    }

    /// <summary>
    /// Each grid row's data object is a pair of gain type and the raw quick-link or stage value.
    /// </summary>
    KeyValuePair<eWeaponGainType, int> GetKey(eWeaponGainType type, int value)
    {
        return new KeyValuePair<eWeaponGainType, int>(type, value);
    }

    /// <summary>
    /// Returns true when a_theme is not yet in the list, so a region name is added only once
    /// however many stages share it.
    /// </summary>
    bool _isValidCheck(string a_theme, ref List<string> a_regionList)
    {
        for (int i = 0; i < a_regionList.Count; ++i)
        {
            string tgtStr = a_regionList[i];
            if (tgtStr.Equals(a_theme))
            {
                return false;
            }
        }
        return true;
    }

    private void _processNotice()
    {
        if (_equipData == null)
        {
            return;
        }

        StringBuilder strBuilder = new StringBuilder(100);

        List<string> noticeList = new List<string>();
        if (_equipData.gainStage != null)
        {
            List<int> stageList = _equipData.gainStage;
            for (int i = 0; i < stageList.Count; ++i)
            {
                int stageIndex = stageList[i];
                StageTheme stageTheme = CommonUtil.GetStageTheme(stageIndex);

                // This filter differs from the one in OnShow: Daily-themed stages get no grid
                // entry but still add a region name here, while NCTalkingIsland stages are left
                // out of the notice.
                if (stageTheme != StageTheme.None && stageTheme != StageTheme.NCTalkingIsland && stageTheme != StageTheme.Raid)
                {
                    string _regionName = CommonUtil.GetRegionName(stageTheme);
                    if (this._isValidCheck(_regionName, ref noticeList))
                    {
                        noticeList.Add(_regionName);
                    }
                }
            }
        }

        if( _isDaily )
        {
            noticeList.Add(Localization.Localize("WEAPON_HISTORY_COMMON22")); //일일도전
        }

        //무기 장비 레어/전설 등급 알림
        if ( _equipData.isRaidEquipments == false && _equipData.isOrb == false)
        {
            if (_equipData.grade == EquipGrade.E_EG_HIGH || _equipData.grade == EquipGrade.E_EG_LEGENDARY || _equipData.grade == EquipGrade.E_EG_RARE)
            {
                noticeList.Add(Localization.Localize("ENCHANT24")); //인챈트 강화 최대 확률 상승
            }
        }
        else if( _equipData.grade == EquipGrade.E_EG_LEGENDARY )
        {
            noticeList.Add(Localization.Localize("ENCHANT24")); //인챈트 강화 최대 확률 상승
        }
        if (_equipData.grade == EquipGrade.E_EG_LEGENDARY_BEYOND)
        {
            noticeList.Add(Localization.Localize("ENCHANT21"));
        }
        
        if( _isGainMileageShop ) //마일리지샵에서 얻기
        {
            noticeList.Add(Localization.Localize("WEAPON_HISTORY_COMMON14"));
        }
        if (_equipData.isRaidCharacterEquipment || _isRaid || _isAwRaid)
        {
            // _isRaid takes priority, so an item with both raid flags set shows only the COMMON15
            // text.
            if (_isRaid)
            {
                noticeList.Add(Localization.Localize("WEAPON_HISTORY_COMMON15"));
            }
            else
            {
                noticeList.Add(Localization.Localize("WEAPON_HISTORY_COMMON28"));
            }
        }

        if (_equipData.isEventEquipments)
        {
            noticeList.Add(Localization.Localize("WEAPON_HISTORY_COMMON16")); //얻는 방법 아래 참조
        }

		if (_equipData.isImmortalBeyondEquipment)
        {
            noticeList.Add(Localization.Localize("WEAPON_HISTORY_COMMON27")); //불멸 차원상자
        }

        // Entries are joined with commas: two entries A and B give "A, B" followed by the COMMON17
        // text.
        for (int i = 0; i < noticeList.Count; ++i)
        {
            strBuilder.Append(noticeList[i]);

            if (i < noticeList.Count - 1)
            {
                strBuilder.Append(", ");
            }
        }
        
        // Visibility is decided before the COMMON17 suffix is appended, so the suffix alone never
        // shows the notice.
        _notice.gameObject.SetActive( strBuilder.Length > 0 );
        strBuilder.Append( Localization.Localize("WEAPON_HISTORY_COMMON17"));
        _notice.text = strBuilder.ToString();
    }

    // 스테이지 보내기
    public void GotoStage(int a_stage)
    {
        CommonUtil.QuickLink(QUICK_LINK_TYPE.STAGE_NORMAL, a_stage);
        // The callback runs before OnClose, while the popup is still active.
        if( _onCloseListener != null)
            _onCloseListener();
        OnClose();
    }

    // 퀵링크 보내기
    public void GotoQuickLink(QUICK_LINK_TYPE a_link, int a_option = 0)
    {
        CommonUtil.QuickLink(a_link, a_option);
        if (_onCloseListener != null)
            _onCloseListener();
        OnClose();
    }    
}
