/*
 * Runs the ChanceLand lobby and board screen. Each time it is enabled it requests lobby data. The
 * response reads ChanceLandInfo from ChanceLandDataManager, stores the dice count and current
 * position, numbers the battle points, builds one stage button per server point plus a start
 * button, and then opens either the lobby panel or the map panel. Dice results are turned into
 * movement by walking the character across the buttons in a coroutine. The landed stage's action
 * button is then shown and dice input is switched on or off by the stage status. Board position,
 * move histories and the needToInitialize flag live in ChanceLandDataManager and are shared with
 * the rest of ChanceLand.
 */
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Monster;
using ClientCommon;
using WWWPacket;

public class ChanceLandWorldUI : MonoBehaviour
{
	public GameObject stageObjectRoot;
	public GameObject stagePrefab;

	public GameObject[] panel;
	public TweenColor[] diceButton;
	public UILabel beadCount;
	public LobbyCharacterView characterView;
	private GameObject characterObj;
	public GameObject characterTexture;
	public BoxCollider2D diceCollider;
	public ChanceLandChallengeInfo myChallengeInfo;
	public GameObject chancelandHelpButton;
	public ChanceLandPopupGuide guidePopup;

	/// <summary>
	/// Copy of the registered team, taken after the deck response; OnDisable registers it again
	/// when needToInitialize is set.
	/// </summary>
	private List<ChanceLandCharacterData> mTempCharList = new List<ChanceLandCharacterData>();
	private List<ChanceLandPetData> mTempPetList = new List<ChanceLandPetData>();

	private int marbleCount		{ get { return ChanceLandDataManager.instance.chanceMarbleCount;} }

	/// <summary>
	/// The object registers itself with the lobby and then deactivates, so it starts hidden and
	/// OnEnable fires on each later activation.
	/// </summary>
	private void Awake()
	{
		if (null != LobbySceneBase.instance)
			LobbySceneBase.instance.AddUI(LobbyScene.ChanceLand, gameObject);

		ActiveSubPanel(false);

        gameObject.SetActive( false );
	}

	private void OnEnable()
	{
		// Every activation asks for lobby data; ResponseNetChanceLandLobby handles the reply.
		GenericPacket<NetChanceLandLobby>.SendPacket(new CallbackPacket(ResponseNetChanceLandLobby), new object[0]);
	}

	private void OnDisable()
	{
		if (popupChooseWar)		popupChooseWar.gameObject.SetActive(false);

		if (myChallengeInfo != null)
			myChallengeInfo.SetCloseUI();

		ActiveSubPanel(false);

		// Restores the team captured in mTempCharList and mTempPetList.
		if (ChanceLandDataManager.instance.needToInitialize == true)
		{
			ChanceLandDataManager.instance.RegistCharacter(mTempCharList);
			ChanceLandDataManager.instance.RegistPet(mTempPetList);
		}
	}

	private void ActiveSubPanel(bool active)
	{
		if (panel.IsNullOrEmpty()) return;

		for (int i = 0; i < panel.Length; ++i)
		{
			if (panel[i] == null) continue;
			panel[i].SetActive(active);
		}
	}

	private void InitUI(CHANCELAND_LOBBY_STATE lobbyState)
	{
		if (myChallengeInfo != null)
			myChallengeInfo.SetCloseUI();

		ChanceLandEnterSetPanel(lobbyState);
	}

	private void ChanceLandEnterSetPanel(CHANCELAND_LOBBY_STATE lobbyState)
	{
		ChanceLandDataManager.instance.nowLobbyState = lobbyState;
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.TOPUI_CHANGE_BASEGROUP));
		// A panel's array index must equal the CHANCELAND_LOBBY_STATE value it belongs to; only
		// that one panel stays active.
		for(int i = 0; i < panel.Length; i++)
		{
			panel[i].SetActive(i == (int)lobbyState);
		}

		// The stage buttons and character appear only in MAP state, and the help button only in
		// LOBBY.
		stageObjectRoot.SetActive(lobbyState == CHANCELAND_LOBBY_STATE.MAP);
		characterView.gameObject.SetActive(lobbyState == CHANCELAND_LOBBY_STATE.MAP);
		chancelandHelpButton.SetActive(lobbyState == CHANCELAND_LOBBY_STATE.LOBBY);
		characterView.PlayAnimation(1, "walk");
	}

	public void RefreshUI()
	{
		beadCount.text = string.Format("{0}", ChanceLandDataManager.instance.chanceMarbleCount);
	}

	List<ChanceLandStageButton> stageObjectList;

	void StageButtonUpdateUIALL()
	{
		if(stageObjectList != null)
		{
			for(int i = 0; i < stageObjectList.Count; ++i)
			{
				if( stageObjectList[i] != null)
					stageObjectList[i].UpdateUI();
			}
		}
	}

	void CachedStageButtonReset()
	{
		// Destroys the old buttons before a rebuild.
		if(stageObjectList.Count > 0)
		{
			for(int i = 0; i < stageObjectList.Count; ++i)
			{
				Destroy(stageObjectList[i].gameObject);
			}
			stageObjectList.Clear();
		}
	}

	public UIScrollView scrollview;
	void SetStageData()
	{
		if( stageObjectList == null )
			stageObjectList = new List<ChanceLandStageButton>();

		RegionStageData[] regionData = WorldRegionDataManager.instance.GetChanceLandStageButtonPos();

		ChanceLandInfo chanceLandData = ChanceLandDataManager.instance.GetChanceLandInfo();

		if(chanceLandData.points.IsNullOrEmpty() == false && stageObjectList != null)
		{
			CachedStageButtonReset();
			// Button 0 is the start point and server point i goes to button i+1. For example, 10
			// points give 11 buttons, and points[0] goes to button 1.
			for(int i = 0 ; i < chanceLandData.points.Count+1; ++i) //서버 데이터 + 스타트 지점 더하기
			{
				GameObject obj = Instantiate(stagePrefab) as GameObject;
				obj.transform.SetParent(stageObjectRoot.transform, false);
				ChanceLandStageButton data = obj.GetComponent<ChanceLandStageButton>();
				data.SetJoinBattle(JoinBattle); //백그라운드 전투 참가 버튼
				stageObjectList.Add(data);
			}

			ChanceLandPoint point = null;
			for(int i= 0 ; i < chanceLandData.points.Count; ++i)
			{
				point = chanceLandData.points[i];
				stageObjectList[i+1].SetData(point, this);
			}

			// Positions come from the client region table by button index. When the table is
			// shorter than the button list, the extra buttons keep their default position and an
			// error is logged.
			for(int i= 0 ; i < stageObjectList.Count; ++i)
			{
				if(stageObjectList[i] != null)
				{
					if (regionData.Length > i)
					{
						stageObjectList[i].textureWidgetSize = scrollview.bounds.size;
						stageObjectList[i].SetStageBtnPosition(regionData[i].btnPos);
					}
					else
						Debug.LogError("client table stage button count and server response stage button count is not match");
				}
			}
		}

		// Runs even when the server sent no points, updating whatever buttons already exist.
		StageButtonUpdateUIALL();
		CheckNowStageStatus();
	}

	public ChanceLandPopupChooseWar popupChooseWar;
	public ChanceLandPopupChanceBead popupChanceBead;
	public ChanceLandPopupGuide popupGuide;
	public int characterOnStageID = -1;
	public int characterOnStagePosition = -1;

	public void EnterChanceLandMap()
	{
		if (myChallengeInfo != null)
			myChallengeInfo.SetCloseUI();

		ChanceLandEnterSetPanel(CHANCELAND_LOBBY_STATE.MAP);
	}
	public void OnClickHelpButton()
    {
    	guidePopup.Show();
    }

	/// <summary>
	/// Board position p maps to button p+1, so position 0 is button 1. Out-of-range positions
	/// throw. Null is returned only before the list exists or while it is empty.
	/// </summary>
	public ChanceLandStageButton GetStageButtonDataWithPosition(int position)
	{
		if(stageObjectList != null && stageObjectList.Count > 0)
		{
			return stageObjectList[position + 1];
		}
		return null;
	}

	[NGUIEventHandler]
	private void OnClickChanceBead()
	{
		if (popupChanceBead != null)	popupChanceBead.Show();
	}

	private void MoveCharacter(int prePos,int curPos,int historyIndex)
	{
		Debug.Log(curPos + "번째 칸으로 이동!");
		StartCoroutine(CharMoveCoroutine(prePos, curPos, historyIndex));
	}

	/// <summary>
	/// On the first move (historyIndex 0) the character stops on every position from prePos to
	/// curPos, 0.5 s each. From 3 to 6 that is four stops and 2 s. Later moves in the same roll
	/// jump straight to curPos with a move effect. If curPos is below prePos the loop runs no step
	/// and no stage action is shown.
	/// </summary>
	IEnumerator CharMoveCoroutine(int prePos, int curPos, int historyIndex)
	{
		ChanceLandStageButton stageButtonData = null;
		int kindOfStage = 0;

		// The board scroll starts toward the destination before the walk begins.
		DragTarget(GetStageButtonDataWithPosition(curPos).transform.localPosition);

		if(historyIndex == 0) //1번째면 휙휙 지나가는 모션을 주고 아니면 바로 이동해야함
		{
			for(int i=prePos ; i <= curPos ; ++i)
			{
				stageButtonData = GetStageButtonDataWithPosition(i);
				CharacterViewSetting(stageButtonData);
				yield return new WaitForSeconds(0.5f);
			}
		}
		else
		{
			stageButtonData = GetStageButtonDataWithPosition(curPos);
			CharacterViewSetting(stageButtonData);
			stageButtonData.MoveEffect();
			yield return new WaitForSeconds(0.5f);
		}

		if(stageButtonData != null)
			kindOfStage = stageButtonData.GetKindOfStage();

		Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>kindOfStage>>>>>>>>>>>>>>>>>>>>>>" + (CHANCELAND_KIND_OF_STAGE)kindOfStage);
		// Battle stages show the join button, and bead and wait stages the reward button. Warp
		// stages show a button that calls GetDiceResult with the next history index, chaining the
		// next move.
		if(kindOfStage == (int)CHANCELAND_KIND_OF_STAGE.BATTLE)
			stageButtonData.BattleJoinVisiable(true);
		else if(kindOfStage == (int)CHANCELAND_KIND_OF_STAGE.BEAD)
			stageButtonData.RewardOpenButtonVisiable();
		else if (kindOfStage == (int)CHANCELAND_KIND_OF_STAGE.WARP)
			stageButtonData.WarfButtonVisiable(GetDiceResult, historyIndex + 1);
		else if (kindOfStage == (int)CHANCELAND_KIND_OF_STAGE.WAIT)
			stageButtonData.RewardOpenButtonVisiable();

		// A move after the first in a roll keeps the dice off through battleFromMove.
		CheckNowStageStatus(historyIndex > 0);
	}

	/// <summary>
	/// Dice stay off on an unfinished stage other than START, on a completed WAIT stage, and after
	/// a chained move. They turn on otherwise, including when no button or point data exists for
	/// the current position.
	/// </summary>
	public void CheckNowStageStatus(bool battleFromMove = false)
	{
		//내가 지금 위치한 곳을 체크해서 주사위를 돌릴수있는지 없는지 체크
		ChanceLandStageButton stageButtonData = GetStageButtonDataWithPosition(ChanceLandDataManager.instance.curStagePosition);
		if(stageButtonData != null && stageButtonData.GetStagePointData() != null)
		{
			if(stageButtonData.GetStagePointData().status != (int)CHANCELAND_STAEGE_STATUS.COMPLETE && stageButtonData.GetKindOfStage() != (int)CHANCELAND_KIND_OF_STAGE.START)
			{
				DiceColliderONOFF(false);
			}
			else if(stageButtonData.GetStagePointData().status == (int)CHANCELAND_STAEGE_STATUS.COMPLETE && stageButtonData.GetKindOfStage() == (int)CHANCELAND_KIND_OF_STAGE.WAIT)
				DiceColliderONOFF(false);
			else if(battleFromMove)
				DiceColliderONOFF(false);
			else
				DiceColliderONOFF(true);
		}
		else
			DiceColliderONOFF(true);
	}

	/// <summary>
	/// Reads the end position of moveHistories[historyIndex]. The shared curStagePosition is
	/// updated before the animation starts, and the old value becomes the walk's start. An index
	/// past the array only logs an error.
	/// </summary>
	public void GetDiceResult(int historyIndex = 0)
	{
		if(ChanceLandDataManager.instance.moveHistories != null && ChanceLandDataManager.instance.moveHistories.Length > historyIndex)
		{
			ChanceLandStageButton stageButtonData = GetStageButtonDataWithPosition(ChanceLandDataManager.instance.moveHistories[historyIndex].end);
			if(stageButtonData != null)
			{
				int preStagePosition = 0;

				characterOnStageID = stageButtonData.GetStagePointData().id;
				characterOnStagePosition = stageButtonData.GetStagePointData().position;

				preStagePosition = ChanceLandDataManager.instance.curStagePosition;
				ChanceLandDataManager.instance.curStagePosition = characterOnStagePosition;

				//캐릭터 움직이는 연출하고 다 움직이면 칸 별로 하위 처리가 달라져야함 WWWPokcet 보면 각각 포인트의 정보가 있음
				MoveCharacter(preStagePosition, characterOnStagePosition, historyIndex);
			}
		}
		else
			Debug.LogError("ChanceLandDataManager.instance.moveHistories is confirmation is required");
	}

	/// <summary>
	/// Looks up the table data for the current stage's point id and opens the war chooser with its
	/// dungeon index, the board position and the stage id.
	/// </summary>
	private void JoinBattle()
    {
    	ChanceLandStageButton stageButtonData = GetStageButtonDataWithPosition(ChanceLandDataManager.instance.curStagePosition);

		ChanceLandData.ChanceLandStageData chanceLandStageData = ChanceLandData.instance.GetStageDataWithID(stageButtonData.GetStagePointData().id);
		if(chanceLandStageData != null && popupChooseWar != null)
			popupChooseWar.Show(chanceLandStageData.dungeonidx, ChanceLandDataManager.instance.curStagePosition, chanceLandStageData.id);
    }

	/// <summary>
	/// Loads the first team character into the view and places the character texture on the given
	/// or current stage button. Only calls from the lobby also scroll the board to it.
	/// </summary>
	private void CharacterViewSetting(ChanceLandStageButton stageButton = null, bool isFromLobby = false)
	{
		CharacterData charData = ChanceLandDataManager.instance.GetChanceLandFirstCharData();

		if (stageButton == null)
		{
			stageButton = GetStageButtonDataWithPosition(ChanceLandDataManager.instance.curStagePosition);
        }

		if (charData != null && null != stageButton)
		{
			characterObj = characterView.LoadCharacter(1, charData, false);
			CommonUtil.HideCharacterModelEffect(characterObj);

			characterView.transform.localPosition = Vector3.zero;

			characterView.gameObject.SetActive(true);
			characterView.PlayAnimation(1, "walk");

			characterView.SetDungeonWorld();

			characterTexture.transform.localPosition = stageButton.GetStageButtonTransform().localPosition;
			if (isFromLobby == true)
			{
				DragTarget(stageButton.transform.localPosition);
			}
			
		}
	}

	float curMomentumX = 0;
	/// <summary>
	/// Horizontal drag amount is the button's x divided by 959; a button at x = 479.5 gives 0.5.
	/// </summary>
	void DragTarget(Vector3 stageButtonPos)
	{
		Vector3 dragStartPos = Vector3.zero;
		dragStartPos.x = -(stageButtonPos.x);

		StartCoroutine(DragSoft(curMomentumX, dragStartPos.x / -959f));
	}

	/// <summary>
	/// The scroll is lerped over about one second and stops as soon as the user drags. curMomentumX
	/// is set to the target at once, so the next scroll starts from this target even if this one
	/// was interrupted.
	/// </summary>
	IEnumerator DragSoft(float from, float to)
	{
		curMomentumX = to;

		float _remainTime = 0.0f;
		WaitForFixedUpdate delay = new WaitForFixedUpdate();
		while (_remainTime < 1.0f)
		{
			float x = Mathf.Lerp(from, to, _remainTime / 1.0f);
			if (scrollview.isDragging == true)
			{
				break;
			}
			_remainTime += Time.deltaTime;
			scrollview.SetDragAmount(x, 0, false);

			yield return delay;
		}

		yield return null;
	}

	/// <summary>
	/// The dice collider is toggled. The button tweens play forward when dice turn off and in
	/// reverse when they turn on.
	/// </summary>
	public void DiceColliderONOFF(bool sw)
	{
		diceCollider.enabled = sw;

		for(int i = 0; i < diceButton.Length; ++i)
		{
			if(sw)
				diceButton[i].PlayReverse();
			else
				diceButton[i].PlayForward();
		}
	}						

	/// <summary>
	/// True while any bead stage is not yet complete.
	/// </summary>
	public bool IsRemainGetReward()
	{
		for(int i = 0 ; i < stageObjectList.Count; ++i)
		{
			if(stageObjectList[i].GetKindOfStage() == (int)CHANCELAND_KIND_OF_STAGE.BEAD && stageObjectList[i].GetStagePointData().status != (int)CHANCELAND_STAEGE_STATUS.COMPLETE)
				return true;
		}

		return false;
	}

	#region response

	private int diceCount;

	/// <summary>
	/// When the data manager needs initializing, the deck is requested and its reply opens the
	/// lobby and snapshots the team. Otherwise the map opens when entry came through ChanceLand or
	/// the Ready scene is current or previous. lobbyEnterBehavior is reset so that choice applies
	/// once.
	/// </summary>
	public void ResponseNetChanceLandLobby(object[] p)
	{
		ResponseNetChanceLand(p);
		if (ChanceLandDataManager.instance.needToInitialize == true)
		{
			GenericPacket<NetChanceLandDeck>.SendPacket(new CallbackPacket(
                (object[] p2) =>
                {
					CharacterViewSetting(null, true);
					InitUI(CHANCELAND_LOBBY_STATE.LOBBY);

					mTempCharList.Clear();
					mTempPetList.Clear();
					mTempCharList.AddRange(ChanceLandDataManager.instance.GetCharacterList());
					mTempPetList.AddRange(ChanceLandDataManager.instance.GetPetList());
				}), new object[0]);
		}
		else
		{
			bool toMapView = SharedData.lobbyEnterBehavior == LobbyEnterBehavior.ChanceLand;
			toMapView |= LobbySceneBase.IsCurrentScene(LobbyScene.Ready) || LobbySceneBase.IsPrevScene(LobbyScene.Ready);
			SharedData.lobbyEnterBehavior = LobbyEnterBehavior.None;

			InitUI(toMapView ? CHANCELAND_LOBBY_STATE.MAP : CHANCELAND_LOBBY_STATE.LOBBY);
			CharacterViewSetting(null, true);
		}
	}

	/// <summary>
	/// After initialization the map is always shown.
	/// </summary>
	public void ResponseNetChanceLandInitialize(object[] p)
	{
		ResponseNetChanceLand(p);
		CharacterViewSetting(null, true);
		InitUI(CHANCELAND_LOBBY_STATE.MAP);
	}

	/// <summary>
	/// Only the null check uses p; all data is read from ChanceLandDataManager.
	/// </summary>
	private void ResponseNetChanceLand(object[] p)
	{
		if(p == null)
		{
			Debug.LogError("Res Data is Null");
			return;
		}

		//정보 받기
		ChanceLandInfo chanceLandData = ChanceLandDataManager.instance.GetChanceLandInfo();

		if (chanceLandData != null)
		{
			diceCount = chanceLandData.dice;

			//stage 위치 조정
			ChanceLandDataManager.instance.curStagePosition = chanceLandData.position;

			//배틀 인덱스 할당 ( 배틀이며 아직 안가본 놈 )
			int battleIndex = 1;
			if (chanceLandData.points != null)
			foreach (ChanceLandPoint stage in chanceLandData.points)
			{
				bool add = stage.AddBattleIndex(battleIndex);
				if (add == true)
				{
					battleIndex += 1;
				}
			}

			//스테이지 버튼 지점조정
			SetStageData();
		}

		// The bead count label is refreshed even when no ChanceLand info is present.
		RefreshUI();
	}

	#endregion
}
