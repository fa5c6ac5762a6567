/*
 * Plays the result effects of an enchant screen. Show and ShowEquipEff first turn off the fusion
 * and arousal effects and stop early when GameConfig quality is not 0. They then hide what was
 * shown last through HideBeforeEffectID and light a grade effect via ShowResultEffect, an extra
 * effect via ShowEx, or both. The two indices those methods record are shared state that lets the
 * next call hide them. ShowFusionBoom spawns a prefab that is destroyed two seconds later.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Script/UI/newLobby/enchant/EnchantResultEffects")]
public class EnchantResultEffects : MonoBehaviour
{
	/// <summary>
	/// _resultEffects and _resultCustomEffects are indexed by grade minus one; the custom array
	/// takes priority, and the plain objects serve when it is absent or too short.
	/// </summary>
	public GameObject[] _resultEffects;
    public CustomEffectComponent _fusionEffect;
	public string _fusionEffectBoomPath;
	public CustomEffectComponent[] _arousalEffect;
    public CustomEffectComponent[] _resultCustomEffects;
    public CustomEffectComponent[] _resultCustomEffectsEx;
	
	/// <summary>
	/// Index last enabled by ShowResultEffect, or -1 when nothing is tracked; HideBeforeEffectID
	/// reads it and resets it.
	/// </summary>
	private int _currentShowEffectId = -1;
    /// <summary>
    /// Same role for ShowEx and _resultCustomEffectsEx.
    /// </summary>
    private int _currentShowEffectExId = -1;

    /// <summary>
    /// Each value is used directly as an index into _resultCustomEffectsEx, so inserting or
    /// reordering members shifts which inspector slot plays.
    /// </summary>
    public enum ResultEffectEx : int
    {
        ResultCompose = 0,
        ResultBeyond,
        ResultAdventurer,
        ResultImmortal_Dark,
        ResultImmortal_Heaven,
        ResultNormal,
        ResultEquipEnchantLucky,
        ResultOriental,         // 구 수런전 머티리얼
        ResultBeyondEnchantSucc,// 놀라운 강화 성공
        ResultBeyondEnchantFail,// 놀라운 강화 실패
        ResultBeyondImmortal,   // 놀라운 신마 강화 성공
    };

    public void Show(int characterGrade, int characterId = -1)
    {
		if( Monster.TManager<GameConfig>.Instance.quality != 0 )
			return;
        
        if( _fusionEffect != null && _fusionEffect.gameObject.activeSelf)
            _fusionEffect.gameObject.SetActive(false);

		if( _arousalEffect != null )
		{
			for(int i = 0; i<_arousalEffect.Length; ++i)
			{
        		if( _arousalEffect[i] != null && _arousalEffect[i].gameObject.activeSelf)
            		_arousalEffect[i].gameObject.SetActive(false);
			}
		}
		
        // A grade below 1 stops here after fusion and arousal are hidden, leaving the previous
        // result effect on.
        if (characterGrade < 1)
            return;

        HideBeforeEffectID();

        // Without a character id only the grade effect plays; with one, only the class-based extra
        // effect plays and no grade effect.
        if (CommonConst.InvalidCharacterId == characterId)	    // 캐릭터 ID가 없는 경우
        {
            ShowResultEffect(characterGrade);
            return;
        }

        // Beyond characters are tested before class, so an immortal beyond character gets
        // ResultBeyondImmortal rather than the dark or heaven effect.
        bool bBeyond = CharacterDataManager.CheckBeyondCharacter(characterId);
        if (bBeyond == true)    // 놀라운 캐릭터 연출 H_matirial 머티리얼
        {
            if (CharacterDataManager.GetCharacterClass(characterId) == CHARACTER_CLASS.IMMORTAL)
            {
                // 놀라운 신마
                ShowEx(ResultEffectEx.ResultBeyondImmortal);
            }
            else
            {
                ShowEx(ResultEffectEx.ResultBeyond);
            }
        }
        else
        {
            CHARACTER_CLASS characterClass = CharacterDataManager.GetCharacterClass(characterId);
            // The training check comes first, so its effect wins over the class tests that follow.
            if (CharacterDataManager.IsTrainingCharacterWithClass(characterClass))// 수련전 캐릭터 연출 변경 O_matirial 머티리얼
                ShowEx(ResultEffectEx.ResultOriental);
            else if (characterClass == CHARACTER_CLASS.IMMORTAL)                  // 신마전 캐릭터
            {
                CHARACTER_GROUP characterGroup = CharacterDataManager.GetCharacterGroup(characterId);
                if (characterGroup == CHARACTER_GROUP.DEVILDOM) // D_matirial 머티리얼 신마 아수라
                    ShowEx(ResultEffectEx.ResultImmortal_Dark);
                else if (characterGroup == CHARACTER_GROUP.HEAVENS)//H_matirial 머티리얼 신마 비천
                    ShowEx(ResultEffectEx.ResultImmortal_Heaven);
                else
                    ShowEx(ResultEffectEx.ResultNormal);
            }
            else if (characterClass == CHARACTER_CLASS.GUARDIAN)  // 창조전 캐릭터
            {
                ShowEx(ResultEffectEx.ResultCompose);
            }
            else if (characterClass == CHARACTER_CLASS.ADVENTURER)
            {
                ShowEx(ResultEffectEx.ResultAdventurer);
            }
            else
                ShowEx(ResultEffectEx.ResultNormal);
        }
    }

    /// <summary>
    /// 캐릭터 강화 성공실패시 출력 U_enchance
    /// </summary>
    /// <param name="isSucc"></param>
    public void ShowCharBeyondEnchantExtend(bool isSucc)
    {
        // Neither the quality setting is checked nor the previous extra effect hidden here, so
        // this plays alongside whatever is already on.
        if (isSucc)
            ShowEx(ResultEffectEx.ResultBeyondEnchantSucc);
        else
            ShowEx(ResultEffectEx.ResultBeyondEnchantFail);
    }

    /// <summary>
    /// 장비 강화결과
    /// </summary>
    /// <param name="grade">장비등급</param>
    /// <param name="isLucky">럭키 영웅강화 여부</param>
    public void ShowEquipEff(int grade, bool isLucky = false)
    {
		
		if( Monster.TManager<GameConfig>.Instance.quality != 0 )
			return;
        
        if( _fusionEffect != null && _fusionEffect.gameObject.activeSelf)
            _fusionEffect.gameObject.SetActive(false);

		if( _arousalEffect != null )
		{
			for(int i = 0; i<_arousalEffect.Length; ++i)
			{
        		if( _arousalEffect[i] != null && _arousalEffect[i].gameObject.activeSelf)
            		_arousalEffect[i].gameObject.SetActive(false);
			}
		}
		
        if (grade < 1)
            return;

        // Grades not listed keep their value: grade 6 maps to 12, which ShowResultEffect turns
        // into index 11, while grade 3 stays 3 and uses index 2.
        int effectGrade = grade;
        switch (grade)
        {
            case 5: effectGrade = 11; break;    //Hell
            case 6: effectGrade = 12; break;    //Abyss
            case 7: effectGrade = 13; break;    //Chaos
            case 99: effectGrade = 14; break;   //Ragnagok
            case 100: effectGrade = 15; break;  //Undera land
            case 50: effectGrade = 11; break;   //Hell 요일던전
            case 10: effectGrade = 10; break;   //상급
            case 101: effectGrade = 16; break;  //데이비 존스
        }

        // The lucky extra effect below is added after the grade effect, so both stay tracked and
        // both are hidden on the next call.
        HideBeforeEffectID();
        
        ShowResultEffect(effectGrade);

        // 럭키 영웅강화시 이펙트 추가.
        if (isLucky == true)
            ShowEx(ResultEffectEx.ResultEquipEnchantLucky);
    }

    private void ShowResultEffect(int characterGrade)
    {	    
        // The index is recorded even when neither array is long enough to show anything, so
        // HideBeforeEffectID checks the bounds again.
        int gradeIndex = characterGrade - 1;
        if( _resultCustomEffects != null && gradeIndex < _resultCustomEffects.Length )
        {
            _resultCustomEffects[gradeIndex].gameObject.SetActive(true);
            _resultCustomEffects[gradeIndex].Play();
        }
        else
        {
            if( gradeIndex < _resultEffects.Length )
                _resultEffects[gradeIndex].SetActive(true);
        }

        _currentShowEffectId = gradeIndex;
    }

    private void ShowEx(ResultEffectEx resultEffect)
    {
        if (_resultCustomEffectsEx == null)
            return;

        // The index is stored even when the slot is null or out of range; HideBeforeEffectID tests
        // both before hiding.
        int nIdx = (int)resultEffect;
        if( nIdx < _resultCustomEffectsEx.Length && _resultCustomEffectsEx[nIdx] != null )
        {
            _resultCustomEffectsEx[nIdx].gameObject.SetActive(true);
            _resultCustomEffectsEx[nIdx].Play();
        }
        _currentShowEffectExId = nIdx;
    }

	public void ShowFusion( bool bEnable )
	{
		if( _fusionEffect != null )
		{
            // Enabling restarts the effect with Play; disabling only deactivates it.
            _fusionEffect.gameObject.SetActive( bEnable );
            if (bEnable)
                _fusionEffect.Play();
		}
	}
	
	public void ShowArousal( bool bEnable )
	{
		if( _arousalEffect != null )
		{
			for(int i = 0; i<_arousalEffect.Length; ++i)
			{
        		if( _arousalEffect[i] != null )
        		{
            		_arousalEffect[i].gameObject.SetActive(bEnable);
            		if (bEnable)
                		_arousalEffect[i].Play();
        		}
			}
		}
	}
	
	public void HideAll()
	{
		foreach( GameObject effect in _resultEffects )
		{
			effect.SetActive(false);
		}

        if (_resultCustomEffects != null)
        {
            for (int i = 0; i < _resultCustomEffects.Length; ++i)
            {
                // Custom effects get Destroy before deactivation, while fusion and arousal effects
                // are only deactivated. The tracked indices are left as they are, so the next Show
                // still switches those slots off.
                _resultCustomEffects[i].Destroy();
                _resultCustomEffects[i].gameObject.SetActive(false);
            }
        }
		
        if( _fusionEffect != null )
            _fusionEffect.gameObject.SetActive(false);
		
		if( _arousalEffect != null )
		{
			for(int i = 0; i<_arousalEffect.Length; ++i)
			{
                if( _arousalEffect[i] != null )
            		_arousalEffect[i].gameObject.SetActive( false );
			}
		}

        // 강화 연출 위해 추가
        if (_resultCustomEffectsEx != null)
        {
            for (int i = 0; i < _resultCustomEffectsEx.Length; ++i)
            {
                if (_resultCustomEffectsEx[i] != null)
                {
                    _resultCustomEffectsEx[i].Destroy();
                    _resultCustomEffectsEx[i].gameObject.SetActive(false);
                }
            }
        }
	}
	
	public void ShowFusionBoom()
	{
		// The coroutine is started by name, which must match the method below.
		StartCoroutine("CreateFusionBoom");
	}
	
	IEnumerator CreateFusionBoom()
	{
        // If the prefab does not load, nothing is spawned and the coroutine ends at once.
        GameObject effPrefab = AssetBundleLoader.Load<GameObject>( _fusionEffectBoomPath);
        if (null != effPrefab)
        {
            GameObject finishEffectObj = Instantiate(effPrefab) as GameObject;                
            // The spawned effect takes the parent's layer and sits at this object's origin before
            // being destroyed two seconds later.
            finishEffectObj.layer = transform.parent.gameObject.layer;
            finishEffectObj.transform.parent = gameObject.transform;
            finishEffectObj.transform.localPosition = Vector3.zero;
            finishEffectObj.transform.localRotation = Quaternion.identity;
                
            yield return new WaitForSeconds(2.0f);

            Destroy( finishEffectObj );
        }
	}
	
	void HideBeforeEffectID()
	{
        if (-1 < _currentShowEffectId)
        {
            if (_resultCustomEffects != null)
            {
                // Follows the same choice as ShowResultEffect: the custom slot is hidden when the
                // custom array is long enough, otherwise the plain object.
                if (_resultCustomEffects.Length > _currentShowEffectId)
                    _resultCustomEffects[_currentShowEffectId].gameObject.SetActive(false);
                else if (_resultEffects.Length > _currentShowEffectId)
                    _resultEffects[_currentShowEffectId].SetActive(false);
            }
            else if (_resultEffects.Length > _currentShowEffectId)
                _resultEffects[_currentShowEffectId].SetActive(false);


            _currentShowEffectId = -1;
        }

        if (-1 < _currentShowEffectExId)
        {
            if (_resultCustomEffectsEx != null)
                if (_resultCustomEffectsEx.Length > _currentShowEffectExId && _resultCustomEffectsEx[_currentShowEffectExId] != null)
                    _resultCustomEffectsEx[_currentShowEffectExId].gameObject.SetActive(false);

            _currentShowEffectExId = -1;
        }
	}
}
