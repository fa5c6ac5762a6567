/*
 * Shared pet slot view that holds the PetData and draws name, grade gauge, texture, icon, enchant
 * level, lock marker and attack-type icons, each only when its widget is assigned. SetData stores
 * the pet, activates the object and redraws; Clear drops the pet and redraws the empty state.
 * Subclasses override UpdateUI and call this version for the common widgets.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/manage/Pet/PetSlotBase")]
public class PetSlotBase : MonoBehaviour
{		
	public UILabel m_labelName;
	public UILabel m_labelEnchant;
	public UITexture m_texture;
	public UISprite m_sprite;
	public UIImageGauge m_gradeGauge;
	public UIAtkTypeIcons m_atkTypeIcons;
	
	public GameObject m_spriteLocker;
	
	protected bool mStarted = false;
	protected PetData mData = null;
	
	public PetData data
	{
		get
		{
			return mData;
		}
	}
	
	
	public delegate void OnClickListener(PetData data);
	
	public virtual void SetData(PetData data)
	{
		mData = data;
		
		this.gameObject.SetActive(true);
		
		UpdateUI();
	}
	
	/// <summary>
	/// Only clears the reference; the caller must redraw, as Clear does.
	/// </summary>
	public virtual void RemoveData()
	{
		mData = null;
	}
	
	protected virtual void UpdateUI()
	{
		// The empty branch hides widgets and blanks labels so that a reused slot shows no stale
		// pet.
		if( mData == null )
		{
			if(null != m_labelName)
				m_labelName.text = string.Empty;
			
			if(null != m_gradeGauge)
				m_gradeGauge.gameObject.SetActive(false);
			
			if(null != m_texture)
				m_texture.gameObject.SetActive(false);
			
			if(null != m_sprite)
				m_sprite.gameObject.SetActive(false);
			
			if(null != m_labelEnchant)
				m_labelEnchant.text = string.Empty;
			
			if(null != m_spriteLocker)
				m_spriteLocker.SetActive(false);
			
			if( m_atkTypeIcons != null )
				m_atkTypeIcons.gameObject.SetActive(false);
		}
		else
		{
			if(null != m_labelName)
				m_labelName.text = mData.name;
			
			if(null != m_gradeGauge)
			{
				m_gradeGauge.gameObject.SetActive(true);
				m_gradeGauge.SetCountForCharacterGrade(mData.character, 1.0f);
			}
			
			if(null != m_texture)
			{
				m_texture.gameObject.SetActive(true);
				CommonUtil.SetCharacterTexture(m_texture, mData.character, 0, false);
			}
			
			if(null != m_sprite)
			{
				m_sprite.gameObject.SetActive(true);
				CommonUtil.SetCharacterIcon(m_sprite, mData.character);
			}
			
			if(null != m_labelEnchant)
			{
				// Enchant level 3 shows "+3"; level 0 or below shows nothing.
				if( mData.enchant_lv > 0 )
					m_labelEnchant.text = "+" + mData.enchant_lv;
				else
					m_labelEnchant.text = string.Empty;
			}
			
			if(null != m_spriteLocker)
				m_spriteLocker.SetActive(data.locked);
			
			if( m_atkTypeIcons != null )
				m_atkTypeIcons.petAttackType = data.petAttackType;
		}
	}
	
	public virtual void Clear()
	{
		RemoveData();
		UpdateUI();
	}
}
