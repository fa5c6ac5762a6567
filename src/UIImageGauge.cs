/*
 * Lays out a row of child sprites as a star-style gauge that shows a count, with centre, left or
 * right alignment and a gap of offset between icons. On first use it collects the child sprites,
 * sorts them by name and skips any whose name contains "disable". If any sprite name contains
 * "ico_", the gauge is treated as a grade gauge. For grade gauges above the seventh tier, only the
 * icon at index 2 is shown, with a tier-specific sprite and atlas. Otherwise the first count icons
 * are shown, placed from a computed starting point.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/common/UIImageGauge")]
public class UIImageGauge : MonoBehaviour
{
	public bool centerAlign;
	public bool leftAlign;
	public bool rightAlign;
	public float offset;
	public UILabel legendaryLabel;

	private List<UISprite> enabledList_ = new List<UISprite> ();

	// 画像のカウント設定中.
	private int     count_;
	private bool    isGrade_	= false;
	private bool    isEvolve_	= false;
	//アタッチしているもとのX座標
	private float	originX;

	public UIAtlas enchantEastUI_Atlas_1;
	public UIAtlas enchantEastUI_Atlas_2;

	void Awake()
	{
		// On a fresh component the list is still empty here. originX picks up the first sprite's x
		// only if Collect has already run before Awake.
		if(enabledList_.Count >0)
		{
			originX = enabledList_[ 0 ].gameObject.transform.localPosition.x;
		}
		Collect ();
	}

	void Collect()
	{
		// This guard makes collection happen once, so later calls reuse the same sprite list.
		if (enabledList_.Count > 0)
		{
			return;
		}

		UISprite[] sprites = GetComponentsInChildren<UISprite> (true);
		// Sorting by object name fixes the icon order, so children must be named to sort in
		// display order.
		Array.Sort( sprites , (spr1,spr2) => spr1.name.CompareTo(spr2.name) );

		for (int i=0;i < sprites.Length;i++)
		{
			if(sprites[i].spriteName.Contains("ico_"))
			{
				isGrade_ = true;
			}

			if (!sprites[i].name.Contains("disable"))
			{
				enabledList_.Add(sprites[i]);
			}
		}
		// The gauge starts with every icon hidden.
		SetCount (0,1.0f);
	}
	
	//アタッチしている座標を変えてしまった場合中央かセンターかで分割して修正.
	public	void	Reposition()
	{
		if( enabledList_.Count <= 0 )
			return;
		
		// Every icon is spaced by the first icon's width plus offset, starting from originX.
		float width = enabledList_[ 0 ].width;
		float x = originX;
		for (int i=0;i < enabledList_.Count;i++)
		{
			enabledList_[ i ].gameObject.transform.localPosition = new Vector3(x, 0, 0);
			x += width + offset;
		}
	}

	public void SetCountForCharacterGrade(CharacterData characterData, float icon7scale=1.0f)
	{
		SetCountForCharacterGrade(characterData.character, icon7scale);
	}

	public void SetCountForCharacterGrade(int character, float icon7scale=1.0f)
	{
		int count = CharacterDataManager.GetGradeCount(character);
		// Any evolve key above zero marks the character as evolvable. The left-over value is
		// reused by later SetCount calls.
		isEvolve_ = CharacterDataManager.GetCharacterEvolvekey(character) > 0 ? true : false;

		SetCount(count, icon7scale);
	}

	//新レアリティ.
	public void SetCount(int count, float icon7scale=1.0f)
	{
		Collect ();

		count_ = count;
		// At least one sprite must have been collected, because the first entry is read without a
		// check.
		float width = enabledList_ [0].width;
		float x = enabledList_ [0].width * count;
		int maxnum = count;

		if (1 < maxnum) {
			x += (maxnum - 1) * offset;
		}

		// The total span is count × width plus (count − 1) × offset. For count 3, width 20 and
		// offset 5, x is 70 and becomes −35 + 10 = −25, so the icons sit at −25, 0 and 25.
		x = -x * 0.5f + width * 0.5f;
		if (leftAlign || rightAlign)
		{
			// Left and right alignment both start at 0. Right alignment then steps in the negative
			// direction.
			x = 0;
		}
		if ( legendaryLabel != null ) legendaryLabel.gameObject.SetActive(false);

		for (int i=0;i < enabledList_.Count;i++)
		{
			if(isGrade_)
			{
				//背景が7以下.
				if(CharacterDataManager.IsGradeUnderSeventh(count_)==false)
				{
					//7以下じゃない場合は敵アイコンを外して行く.
					if( i == 2 )
					{
						// Above the seventh tier, index 2 becomes a single badge. With centre
						// alignment it sits at 0. With left alignment it sits at half the width of
						// a seven-icon row, which is (6 × (width + offset) + width) / 2.
						float z = enabledList_[ i ].gameObject.transform.localPosition.z;
						enabledList_[ i ].gameObject.SetActive( true );
						if( centerAlign )
						{
							enabledList_[ i ].gameObject.transform.localPosition = new Vector3(0, 0, z);
						}
						else if( leftAlign )
						{
							enabledList_[ i ].gameObject.transform.localPosition = new Vector3(((width + offset) * 6 +width) / 2, 0, z);
						}

						// Count 103 uses the second atlas and every other tier uses the first. A
						// null atlas leaves the current atlas in place.
						if(count_ == 103)
						{
							if(enchantEastUI_Atlas_2 != null)
							{
								enabledList_[ i ].atlas = enchantEastUI_Atlas_2;
							}
						}
						else
						{
							if(enchantEastUI_Atlas_1 != null)
							{
								enabledList_[ i ].atlas = enchantEastUI_Atlas_1;
							}
						}
						
						enabledList_[ i ].spriteName = CommonUtil.GetCharacterGradeIconName(count_);
						// The sprite is first set to its native size and then scaled. For example,
						// an icon7scale of 0.5 turns a 64-pixel icon into 32 pixels.
						enabledList_[ i ].MakePixelPerfect();
						if(icon7scale != 1.0f)
						{
							enabledList_[ i ].width = Mathf.RoundToInt(enabledList_[ i ].width * icon7scale);
							enabledList_[ i ].height = Mathf.RoundToInt(enabledList_[ i ].height * icon7scale);
						}
					}
					else
					{
						// The other icons are hidden and moved back to the origin.
						enabledList_[ i ].gameObject.SetActive( false );
						enabledList_[ i ].gameObject.transform.localPosition = Vector3.zero;
					}
				}
				//7以下の場合は見切れが発生するので進化前かどうかで画像を出し分け.
				else
				{
					// 進化前看板につき、アイコンを切り替える
					float z = enabledList_[ i ].gameObject.transform.localPosition.z;
					// Evolvable characters get "ico_6" and all others get "ico_6_2".
					enabledList_[ i ].spriteName = ( isEvolve_ ? "ico_6" : "ico_6_2" );
					enabledList_[ i ].gameObject.SetActive( i < count );
					if (i == 2)
					{
						// Index 2 may have been resized by the upper-tier branch, so here it is
						// restored to the first icon's size.
						enabledList_[ i ].width = enabledList_[ 0 ].width;
						enabledList_[ i ].height = enabledList_[ 0 ].height;
					}

					if ( centerAlign )
					{
						enabledList_[ i ].gameObject.transform.localPosition = new Vector3(x, 0, z);
						x+= width + offset;
					}
					else if ( leftAlign )
					{
						enabledList_[ i ].gameObject.transform.localPosition = new Vector3(x, 0, z);
						x+= width + offset;
					}
					else if ( rightAlign )
					{
						enabledList_[ i ].gameObject.transform.localPosition = new Vector3(x, 0, z);
						x-= (width + offset);
					}
				}
			}
			else
			{
                float z = enabledList_[i].gameObject.transform.localPosition.z;
                // Non-grade gauges simply show the first count icons. If no alignment flag is set,
                // the icons are shown but not moved.
                enabledList_[i].gameObject.SetActive(i < count);
				if (centerAlign)
				{
					enabledList_[i].gameObject.transform.localPosition = new Vector3(x, 0, z);
					x += width + offset;
				}
				else if (leftAlign)
				{
					enabledList_[i].gameObject.transform.localPosition = new Vector3(x, 0, z);
					x += width + offset;
				}
				else if (rightAlign)
				{
					enabledList_[i].gameObject.transform.localPosition = new Vector3(x, 0, z);
					x -= (width + offset);
				}
			}
		}
	}

	public	void	SetSprite(string spriteName)
	{
		foreach ( UISprite sprite in enabledList_ )
		{
			CommonUtil.SetSprite(sprite, spriteName, 1.0f);
		}
	}

	// 闇の星 設定.
	public	void	SetDarkEnchant()
	{
		foreach ( UISprite sprite in enabledList_ )
		{
			// Each sprite is set to its native size after its sprite name changes.
			sprite.spriteName = "ico_darkstar";
			sprite.MakePixelPerfect();
		}
	}

	//星指定.
	public	void	SetStarGrade( int count, float icon7scale, bool isGoldColor )
	{
		SetCount(count, icon7scale);
		for (int i=0 ; i<enabledList_.Count ; ++i)
		{
			// Replaces the sprite that SetCount chose, on every icon, whether it is shown or
			// hidden.
			enabledList_[i].spriteName = ( isGoldColor ? "ico_6" : "ico_6_2" );
		}
	}

	// 色リセット.
	public	void	ResetColor()
	{
	}
}
