/*
 * Shows one pet in a grand-arena slot by switching between the base, hidden and empty sub-objects
 * and filling the texture, grade gauge and enchant label from a PetData. Both SetData overloads
 * send null data, or a pet whose character is 0, to EmptySlot. Otherwise they store the data and
 * call UpdateUI to redraw, and the two-argument overload also stores a clone and records the
 * viewInfo flag. What a click does depends on ArenaMain.instance._state. On the attack or defence
 * edit pages the slot's idx is sent with a pet-list event and the slot is marked selected, and on
 * other pages a filled slot opens the pet info popup.
 */
using UnityEngine;

/// <summary>
/// 그랜드아레나 탭 선택용 Pet 슬롯 클래스
/// </summary>
[AddComponentMenu("Script/UI/newLobby/grandarena/ArenaPetSlot")]
public class ArenaPetSlot : MonoBehaviour
{
    #region properties
    [Tooltip("강화 수치 표시 라벨")]
	public UILabel enchantLabel = null;

    [Tooltip("캐릭터 이미지 텍스쳐")]
	public UITexture _texture = null;

    [Tooltip("캐릭터 등급 표시")]
	public UIImageGauge gradeGauge = null;

    [Tooltip("기본 이미지 표시 창")]
    public GameObject baseSlot = null;

    [Tooltip("빈슬롯 표시 창")]
    public GameObject emptySlot = null;

    [Tooltip("숨김 슬롯 표시 창")]
    public GameObject hideSlot = null;

    [Tooltip("편성 버튼 표시 창")]
    public GameObject addBtn = null;

    [Tooltip("선택 표시 창")]
    public GameObject selectObj = null;

    [Tooltip("편성버튼 및 삭제버튼 표시창")]
    public GameObject editModeObj = null;

    [Tooltip("")]
    bool _viewInfo = false;
    
	/// <summary>
	/// 슬롯의 데이터
	/// </summary>
	protected PetData data_ = null;
	/// <summary>
	/// Writes go through SetData, so assigning null or a pet with character 0 empties the slot
	/// instead of storing it.
	/// </summary>
	new
	public PetData data
	{
		get { return data_; }
		set { SetData(value); }
	}

    /// <summary>
    /// This index is sent with the pet-list event on click, and the value -1 makes OnClick ignore
    /// clicks on the edit pages.
    /// </summary>
    public int idx = -1;
    #endregion

    #region functions
    public void SetData(PetData data)
    {
        // The add button is hidden first, and only EmptySlot turns it back on, and only on the
        // attack or defence pages.
        if (null != addBtn)
            addBtn.SetActive(false);

        if (data == null)
        {
            EmptySlot();
            return;
        }

        // A pet whose character is 0 counts as no pet and is handled the same as null.
        if (data.character == 0)
        {
            EmptySlot();
            return;
        }

        // Stores the caller's own instance, while the two-argument overload stores the result of
        // Clone.
        data_ = data;

        if (null != baseSlot) baseSlot.SetActive(true);
        if (null != hideSlot) hideSlot.SetActive(false);
        if (null != emptySlot) emptySlot.SetActive(false);

        CommonUtil.SetCharacterTexture(_texture, data_.character, 0, false);

        UpdateUI();
    }

    public void SetData(PetData data,bool viewInfo)
    {
        if (null != addBtn)
            addBtn.SetActive(false);

        if (data == null)
        {
            EmptySlot();
            return;
        }

        if (data.character == 0)
        {
            EmptySlot();
            return;
        }

        // Keeps the result of Clone rather than the caller's object, and the as-cast yields null
        // if Clone returns something that is not a PetData.
        data_ = data.Clone() as PetData;
        _viewInfo = viewInfo;
        if (null != baseSlot) baseSlot.SetActive(true);
        if (null != hideSlot) hideSlot.SetActive(false);
        if (null != emptySlot) emptySlot.SetActive(false);

        // The gauge is first set from the whole PetData, scaled to 0.7 and moved to x = -11.75
        // with its y kept, and UpdateUI then sets its count again from the character id.
        if (null != gradeGauge)
        {
            gradeGauge.SetCountForCharacterGrade(data_, 1.0f);
            gradeGauge.transform.localScale = new Vector2(0.7f, 0.7f);
            gradeGauge.transform.localPosition = new Vector2(-11.75f, gradeGauge.transform.localPosition.y);
        }
        
        UpdateUI();
    }

	/// <summary>
	/// 슬롯 초기화
	/// </summary>
	public void EmptySlot()
	{
		// Clearing the data makes csn return -1 and makes OnEdit hide the edit controls.
		data_ = null;
        // The add button appears only while ArenaMain is on the attack or defence page, the same
        // pages on which OnClick opens the pet list.
        if (null != addBtn && (ArenaMain.instance._state == ArenaMain.ArenaPage.AttackPage || ArenaMain.instance._state == ArenaMain.ArenaPage.DefencePage))
            addBtn.SetActive(true);

        if (null != baseSlot) baseSlot.SetActive(false);
        if (null != hideSlot) hideSlot.SetActive(false);
        if (null != emptySlot) emptySlot.SetActive(true);
	}

    /// <summary>
    /// Empties the slot the same way EmptySlot does, but leaves the add button as it is.
    /// </summary>
    public void RemoveData()
    {
        data_ = null;

        if (null != baseSlot) baseSlot.SetActive(false);
        if (null != hideSlot) hideSlot.SetActive(false);
        if (null != emptySlot) emptySlot.SetActive(true);
    }

    /// <summary>
    /// Shows the hidden cover without clearing data_, so csn, OnEdit and OnClick still see the
    /// stored pet.
    /// </summary>
    public void HideData()
    {
        if (null != baseSlot) baseSlot.SetActive(false);
        if (null != hideSlot) hideSlot.SetActive(true);
        if (null != emptySlot) emptySlot.SetActive(false);
    }

	/// <summary>
	/// Does nothing while no pet is stored. An enchant level of 3 shows "+3", and a level of 0 or
	/// less clears the label.
	/// </summary>
	protected void UpdateUI()
	{
		if (data_ != null)
		{
			if(gradeGauge != null)
			{
				gradeGauge.SetCountForCharacterGrade(data_.character, 1.0f);
				gradeGauge.ResetColor();
			}

			if (null != _texture)
			{
				CommonUtil.SetCharacterTexture(_texture, data_.character, 0, false);
			}

			if (enchantLabel != null)
			{
				if (0 < data_.enchant_lv)
				{
					enchantLabel.text = "+" + data_.enchant_lv;
				}
				else
				{
					enchantLabel.text = string.Empty;
				}
			}
		}
	}

    #endregion

	/// <summary>
	/// 슬롯 선택 이벤트
	/// </summary>
	[NGUIEventHandler]
    void OnClick()
    {
        // On the edit pages a click opens the pet list for this slot index even when the slot is
        // empty.
        if(ArenaMain.instance._state == ArenaMain.ArenaPage.AttackPage || ArenaMain.instance._state == ArenaMain.ArenaPage.DefencePage)
        {
            if (idx == -1)
                return;

            Monster.EventManager.SendEvent(GlobalEvents.Event_GrandArena_OpenPetListSlot, true, new object[] { idx });
            OnSelect(true);
        }
        else
        {
            // On the other pages an empty slot ignores clicks.
            if (data == null)
                return;

            if (ArenaMain.instance._state == ArenaMain.ArenaPage.DefenceList)
            {
                AbstractPopupUI<PetInfoManage>.instance.Show(data, PetInfoManage.PETINFO_VIEW_MASK.NONE);
            }
            else
            {
                if (_viewInfo)
                {
                    AbstractPopupUI<PetInfoManage>.instance.Show(data, PetInfoManage.PETINFO_VIEW_MASK.NONE);
                }
                else if (!_viewInfo)
                {
                    AbstractPopupUI<PetInfoManage>.instance.Show(data, PetInfoManage.PETINFO_VIEW_MASK.NONE);
                }
            }
        }
    }

    public void OnSelect(bool enable)
    {
        if (selectObj)
            selectObj.SetActive(enable);
    }

    /// <summary>
    /// An empty slot always hides the edit controls, whatever enable says.
    /// </summary>
    public void OnEdit(bool enable)
    {
        if (data == null)
        {
            editModeObj.SetActive(false);
            return;
        }
        
        editModeObj.SetActive(enable);
    }

    public long csn
    {
        get
        {
            // Returns -1 when the slot holds no pet.
            if (data_ == null) return -1;
            else return data_.csn;
        }
    }
}
