/*
 * Chooses and shows a loading-screen image each time the object is enabled, and clears it again on
 * disable. GetPanelTipPath maps the current game mode to a category key and, for some modes, a
 * stage id. It then applies two overrides: a one-shot flag for the start movie, and the
 * dungeon-tutorial case. Finally it picks a random entry from that category's image list. The name
 * is turned into an asset-bundle path and loaded into the UITexture found in Awake. A fixed
 * fallback name is used when no list matches.
 */
using System.Text;
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/loading/LoadingTexture")]
public class LoadingTexture : MonoBehaviour
{
	/// <summary>
	/// Filled in Awake from this GameObject's UITexture.
	/// </summary>
	[HideInInspector]
	private UITexture textureTip;

	private void Awake()
	{
		textureTip = GetComponent<UITexture>();
		if (textureTip == null)
		{
			return;
		}
		textureTip.pivot = UIWidget.Pivot.Center;
	}

    private void OnEnable()
    {
        string selectTipIndex = GetPanelTipPath();
        if (string.IsNullOrEmpty(selectTipIndex))
        {
            return;
        }

        StringBuilder sb = new StringBuilder( 50 );
        // A chosen name of "full_loading_34" becomes "ui/loading/full_loading_34.png".
        sb.Append( "ui/loading/" ).Append( selectTipIndex ).Append( ".png" );

        Texture tex = AssetBundleLoader.Load<Texture>( sb.ToString() );
        // If the asset is missing, the texture stays empty because OnDisable cleared it.
        if( tex == null )
        {
			return;
		}
		textureTip.mainTexture = tex; 
	}

	private void OnDisable()
	{
		// Drops the reference so the next enable never shows the previous image.
		textureTip.mainTexture = null;
	}

	private string GetPanelTipPath()
	{
		string curGameStage = "Basic";
		// Stays InvalidStageId for modes whose images are not per stage, such as Stage, Hell, PvP,
		// ChanceLand and the default.
		int curGameID = CommonConst.InvalidStageId;

        //현재 모드 구분
        switch( SharedData.GetGameMode( -1 ) )
		{
		    case GameMode.Stage:
		    {
				if (CommonUtil.IsTutorialStage(SharedData.stageIndex))
				{
					curGameStage = "Tutorial";
				}
				else
				{
					curGameStage = "Basic";
				}
			}
				break;
            case GameMode.Hell:
			{
				curGameStage = "Hero";
			}
				break;
            case GameMode.Frontier:
		    {
				curGameStage = "Frontier";
				curGameID = SharedData.stageIndex;
				// Frontier keys carry a difficulty suffix, such as "Frontier_hard".
				DifficultyString(ref curGameStage);
			}
				break;
            case GameMode.PvP:
		    {
                //길드 요새전 하드코딩 
                if( SharedData.pvpMode == PVP_Mode.Guild )
                {
                    curGameStage = "GuildBattle";
                }
                else if (SharedData.pvpMode == PVP_Mode.Guild_Occupation)
                {
                    curGameStage = "GuildOccupation";
                }
                else
                {
                    curGameStage = "Basic";
                }
            }
                break;
            case GameMode.AWRaid:
		    {
				curGameStage = "AWRaid";
				curGameID = SharedData.stageIndex;
			}
				break;
            case GameMode.BossRaid:
		    {
				curGameStage = "BossRaid";
				curGameID = SharedData.stageIndex;
			}
				break;
            case GameMode.DespairWorld:
		    {
				curGameStage = "DespairWorld";
				curGameID = SharedData.stageIndex;
			}
				break;
            case GameMode.Heaven:
		    {
				curGameStage = "Heaven";
				curGameID = SharedData.stageIndex;
			}
				break;
            case GameMode.Orient:
		    {
				curGameStage = "Orient";
				curGameID = SharedData.stageIndex;
			}
				break;
            case GameMode.Borderline:
            {
                curGameStage = "Borderline";
                curGameID = SharedData.stageIndex;
			}
				break;
            case GameMode.CHANCELAND:
			{
                curGameStage = "ChanceLand";
			}
				break;
            case GameMode.GUILD_RAID:
            {
                curGameStage = "GuildRaid";
                curGameID = SharedData.stageIndex;
            }
            break;
            default:
		    {
				curGameStage = "Basic";
			}
				break;
		}

		// The start-movie flag wins over every mode and is cleared here, so only the next loading
		// screen uses the tutorial images.
		if (FriendManager.instance.myData.isViewStartMovie == true)
		{
			curGameStage = "Tutorial";
			//시작 다이얼로그 페이크 로딩을 위해 임시로 사용한 코드 리셋
			FriendManager.instance.myData.isViewStartMovie = false;
		}
		else if (curGameStage.Equals("Basic"))
		{
			//던전 튜토리얼 로딩 팁.
			if ((FriendManager.instance.CheckTutorialCleared(TUTORIAL_STEP.DUNGEON) == false) && ((SharedData.GetGameMode(-1) != GameMode.Stage) || ((SharedData.GetGameMode(-1) == GameMode.Stage) && (SharedData.stageIndex == 0) )))
			{
				// A "Basic" key becomes "TutorialDungeon" while the dungeon tutorial is not
				// cleared, in any non-Stage mode or on Stage index 0.
				curGameStage = "TutorialDungeon";
			}
		}

		//로딩이미지 선택
        LoadingImageListData WriteData = LoadingImageListDataManager.Instance.GetData( curGameStage, curGameID );
        // A missing or empty list logs an error and falls back to a fixed image name.
        if( WriteData == null || WriteData.imageList_.Count == 0 )
		{
			Debug.LogError("[ERROR] PanelTipPath Not Find. index : " + curGameStage + ", ID : " + curGameID);
			return "full_loading_34";
		}
		// The integer Random.Range excludes its upper bound, so the index is always 0 to Count-1.
		int selectTip = UnityEngine.Random.Range(0, WriteData.imageList_.Count);
        Debug.Log("LoadingTexture : " + WriteData.imageList_[selectTip]);
		
		return WriteData.imageList_[selectTip];
	}

	private void DifficultyString(ref string selectTipIndex_)
	{
		// Takes the hundreds digit of the last three digits: 12345 gives 345/100 = 3, which is
		// "hard". Digits other than 1 to 3 leave the suffix empty, giving for example "Frontier_".
		int index_ = (SharedData.stageIndex % 1000) / 100;

		string difficulty_ = string.Empty;
		switch (index_)
		{
			case 1: difficulty_ = "easy"; break;
			case 2: difficulty_ = "normal"; break;
			case 3: difficulty_ = "hard"; break;
		}

		selectTipIndex_ = string.Format("{0}_{1}", selectTipIndex_, difficulty_);
	}
}
