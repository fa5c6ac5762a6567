using UnityEngine;
using table;
using CQCry;

/// <summary>
/// 게임 진행 컨텐츠 모드
/// </summary>
public enum GameMode : int
{
	/// <summary>
	/// Stage owns zero, so a default-initialised GameMode is Stage; None must be set explicitly.
	/// </summary>
	None = -1,				// 없다

	Stage = 0,				// 일반 스테이지
	/// <summary>The adventure (normal stage) mode: another name of Stage.</summary>
	Adventure = Stage,
	/// <summary>The world map's dungeons (normal stages): another name of Stage.</summary>
	WorldDungeon = Stage,
	/// <summary>The main (normal stage) mode: another name of Stage.</summary>
	Main = Stage,
	/// <summary>
	/// Every mode has an explicit number, and 1, 4, 10, 12 and 17 are unused.
	/// </summary>
	PvP						= 2,			// pvp
	Hell					= 3,
	Guild					= 5,			// 길드
	Frontier				= 6,			// 미지의 영역
	Tower					= 7,
	UnderTemple				= 8,
	Preview					= 9,
	Arena					= 11,			// 차원의 틈
	DespairWorld			= 13,			// **구서버: 뜬금없이 추가되었던 더피월드
	Defence					= 14,
	Heaven					= 15,			// 헤븐로드
	Crack					= 16,			// 끊임없는 균열
	Orient					= 18,			// 오리엔탈
	BossRaid				= 19,			// 보스 레이드
	Raid					= BossRaid,
	EventDungeon			= 20,
	GoldCrack				= 21,			// 탐욕의 오렌지(구 황금의 균열)
	EventDescent			= 22,			// 보스강림
	Borderline              = 23,           // 어비스 리턴
	Ordeal					= 24,			// 시련섬
	LiPin					= 25,			// 리핀 상점
	Chaos					= 26,			// 혼돈
	AWRaid					= 27,
	CHANCELAND				= 28,
	GUILD_RAID				= 29,
}
