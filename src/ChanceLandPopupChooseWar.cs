/*
 * Shows the battle-choice popup for a chance land stage, then switches the lobby to the Ready
 * scene. Show first records the stage index, position, stage ID and battle round in shared state.
 * Depending on a PlayerPrefs flag, it then either fills rollingSprite and activates the popup, or
 * jumps straight to Ready. AnimationFinishCallBack starts a one-second coroutine that hides the
 * popup and makes the same switch.
 */
using System.Collections;
using UnityEngine;

public class ChanceLandPopupChooseWar : MonoBehaviour {

    public UISprite[] rollingSprite;
    private readonly string[] spriteArr = new string[] { "img_chanceland_choose_01", "img_chanceland_choose_03", "img_chanceland_choose_02"};
    private int[] spriteIndexSet = new int[3] { 0, 1, 2 };

    private ChanceLandWorldUI mChanceLandWorldUI
    {
        get
        {
            return LobbySceneBase.GetSceneComponent<ChanceLandWorldUI>(LobbyScene.ChanceLand);
        }
    }

    public void Show(int stageIndex = -1, int characterOnPosition = -1, int characterOnStageID = -1)
    {
        SharedData.stageIndex = stageIndex;
        ChanceLandDataManager.instance.curStageID = characterOnStageID;
        ChanceLandDataManager.instance.curStagePosition = characterOnPosition;
        // The battle round is read from the world UI's stage button at the position stored just
        // above, so curStagePosition must be set before this line.
        ChanceLandDataManager.instance.curBattleRound = mChanceLandWorldUI.GetStageButtonDataWithPosition(ChanceLandDataManager.instance.curStagePosition).GetStagePointData().battleIndex;
        int test = 1;
        // A missing key or a stored 1 shows the animated popup and writes 0. Any other value skips
        // straight to Ready, so once 0 is stored, later calls skip until the value is 1 again.
        if(PlayerPrefs.HasKey(CommonConst.CHANCELAND_CHOOSE_POPUP))
        {
            test = PlayerPrefs.GetInt(CommonConst.CHANCELAND_CHOOSE_POPUP);
            if(test == 1)
            {
                PlayerPrefs.SetInt(CommonConst.CHANCELAND_CHOOSE_POPUP, 0);
                this.SetSpriteRandom(stageIndex);
                this.gameObject.SetActive(true);
            }else{
                this.SkipAnimation();
            }
        }else{
            PlayerPrefs.SetInt(CommonConst.CHANCELAND_CHOOSE_POPUP, 0);
            this.SetSpriteRandom(stageIndex);
            this.gameObject.SetActive(true);
        }

        
    }

    private void SetSpriteRandom(int stageIndex)
    {
        for (int i = 0; i < this.rollingSprite.Length; ++i )
        {
            // Every slot is blanked first, because the placement checks below compare against
            // neighbouring names and must not see leftovers from an earlier show.
            this.rollingSprite[i].spriteName = string.Empty; 
        }

        // Slot 7 gets the sprite for the stage's battle kind; kind 1 maps to spriteArr[0].
        this.rollingSprite[7].spriteName = this.spriteArr[(int)WorldRegionDataManager.instance.GetChanceLandBattleKind(stageIndex) - 1];
        // Walks the slots in groups of three from the top (8,7,6, then 5,4,3, then 2,1,0). Each
        // slot gets the first name that differs from its two group neighbours, so every group ends
        // with three different names. Example: if slot 7 holds spriteArr[0], slot 8 takes
        // spriteArr[1] and slot 6 takes spriteArr[2].
        for (int i = 8; i >= 0; i-=3)
        {
            for (int j = 0; j < 3; ++j)
            {
                if (i >= 0)
                {
                        if (this.rollingSprite.Length > i)
                        {
                            if (this.spriteArr[j] != this.rollingSprite[i - 1].spriteName && this.spriteArr[j] != this.rollingSprite[i - 2].spriteName)
                            {
                                this.rollingSprite[i].spriteName = this.spriteArr[j];
                                break;
                            }
                        }
                }
            }
            for (int j = 0; j < 3; ++j)
            {
                // Skipped in the first group so the battle-kind sprite in slot 7 is kept.
                if (i - 1 == 7)
                    break;
                if (this.rollingSprite.Length > i - 1)
                {    
                    if (this.spriteArr[j] != this.rollingSprite[i - 2].spriteName && this.spriteArr[j] != this.rollingSprite[i].spriteName)
                    {
                        this.rollingSprite[i - 1].spriteName = this.spriteArr[j];
                        break;
                    }
                }
            }
            for (int j = 0; j < 3; ++j)
            {
                if (this.rollingSprite.Length > i - 2)
                {
                    if (this.spriteArr[j] != this.rollingSprite[i - 1].spriteName && this.spriteArr[j] != this.rollingSprite[i].spriteName)
                    {
                        this.rollingSprite[i - 2].spriteName = this.spriteArr[j];
                        break;
                    }
                }
            }
        }
    }

    public bool isShow()
    {
        return gameObject.activeSelf; 
    }

    public void AnimationFinishCallBack()
    {
        // Stopping by name first leaves only one pending switch when the callback fires more than
        // once.
        StopCoroutine("RollingNextScene");
        StartCoroutine("RollingNextScene");
    }

    public void SkipAnimation()
    {
        LobbySceneBase.instance.SwitchScene(LobbyScene.Ready);
    }

    IEnumerator RollingNextScene()
    {
        yield return new WaitForSeconds(1);
        gameObject.SetActive(false);
        LobbySceneBase.instance.SwitchScene(LobbyScene.Ready);
    }
}
