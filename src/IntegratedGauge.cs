using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu( "Script/UI/newLobby/GuildOccupy/IntegratedGauge" )]
public class IntegratedGauge : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the most recently awoken gauge is the one reached through instance.
	/// </summary>
	public static IntegratedGauge instance;											// 싱글톤
	
	public UISlider _enemyGauge;													// 적에 대한 가이지 바
	public UISlider _healGauge;														// 회복 가이지 바
	
	public UILabel _enemyHP;														// 적 HP 라벨
	public UILabel _areaLabel;														// 공략 구간 표시 라벨
	public UISprite _areaSprite;													// 공략 구간 표시 스프라이트
	
	public UISprite _gaugeSprite;													// 가이지 스프라이트 (색갈이 변해야 해서 중립 or 에너미전)
	public UISprite[] _roundMark;													// 라운드를 표시하기 위한 스프라이트들
	
	public float _deltaTime = 0.01f;												// 적 데미지 감소 시간
	public float _deltaTime2 = 0.03f;												// 회복 데미지 감소 시간
	
	void Awake()
	{
		instance = this;
	}
	
	public void SetEnemyDamage( long a_value, long a_maxValue )
	{
		// Fill ratio, e.g. 250 / 1000 gives 0.25. A zero a_maxValue gives infinity or NaN instead
		// of a ratio.
		float temp = (float)a_value / (float)a_maxValue;
		_enemyGauge.value = temp;
	
		if( null != _enemyHP )
		{
			_enemyHP.cachedGameObject.SetActive( false );						// 이쪽 로직에선 보일 필요 없으므로
		}
	}
	
	/// <summary>
	/// Every 0.1 s lowers the enemy gauge by _deltaTime and the heal gauge by _deltaTime2; at 0.01
	/// a full enemy gauge takes about 10 s. The heal gauge stops draining once the enemy gauge
	/// reaches 0.
	/// </summary>
	IEnumerator OnUpdate()
	{
		while( true )
		{
			float temp;
			yield return new WaitForSeconds( 0.1f );
			
			 // 적 가이지 감소
			temp = _enemyGauge.value;
			_enemyGauge.value = temp - _deltaTime;

			temp = _healGauge.value;
			_healGauge.value = temp - _deltaTime2;

			if( _enemyGauge.value <= 0.0f )
			{
				break;
			}			
		}
	}	
	
	// 초기화
	public void Init()
	{
		// All three sprite choices depend only on whether attackTeam is the AI team.
		SetAreaLabel();
		SetAreaSprite();
		SetGaugeSprite();
		SetRoundMark();
	}
	
	// 현재 공략 구간 표시 라벨 설정
	void SetAreaLabel()
	{
		_areaLabel.text = SharedData.attackArea;
	}
	
	// 현재 공략 구간 표시 스프라이트 설정
	void SetAreaSprite()
	{
		_areaSprite.spriteName = (int)SharedData.attackTeam == (int)UserData.GUILD_BF_TEAM.AI ? SpriteDefine._ATTACK_AREA_SPRITE_AI : SpriteDefine._ATTACK_AREA_SPRITE_ENEMY;
	}
	
	void SetGaugeSprite()
	{
		_gaugeSprite.spriteName = (int)SharedData.attackTeam == (int)UserData.GUILD_BF_TEAM.AI ? SpriteDefine._COMBINEGAUGE_HP_NETURAL : SpriteDefine._COMBINEGAUGE_HP_ENEMY;
	}
	
	void SetRoundMark()
	{
		for(int i = 0; i < _roundMark.Length; ++i)
		{
			_roundMark[i].spriteName = (int)SharedData.attackTeam == (int)UserData.GUILD_BF_TEAM.AI ? SpriteDefine._GUILD_OCC_ROUNDMARK_NETURAL : SpriteDefine._GUILD_OCC_ROUNDMARK_ENEMY;
		}
	}
}
