public enum CharacterType
{
	/// <summary>
	/// Order fixes the implicit values (Player 0, Monster 1); append new kinds at the end.
	/// </summary>
	Player,			// 플레이어 캐릭터
	Monster,		// 몬스터 캐릭터
	Unknown,		// not set yet (AI.CharType before the loader sets it)
}

public enum CharacterAttackType
{
	Defense,		// 방어형
	Attack,			// 인파이터형
	Complex,		// 공격형
	Support,		// 암살형
	/// <summary>
	/// None comes last, so its value is 4, not 0.
	/// </summary>
	None,			// 수동기도 (엘레니케 정령 등..)
	// Other names that callers use for Defense.
	Defence = Defense,
	Solo_R = Defense,
}

// 이펙트 기준 위치 
public enum EffectBaseY
{
	/// <summary>
	/// Implicit values 0 to 2; reordering shifts every stored setting.
	/// </summary>
	Bottom,									// 케릭터 밑 기준
	Center,									// 케릭터 중심 기준
	Top,									// 케릭터 머리 기준
}

public enum EffectPlayType
{
	All,									// 상관없음
	Player,									// 플레이어만 허용
	Mob,									// 몬스터만 허용
	PlayerAndMob,							// 몬스터, 플레이어 허용
}
