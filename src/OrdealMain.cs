/*
 * Lobby screen for the ordeal rounds, showing islands for the cleared, current and next rounds,
 * the current stage's title and description, and its main rewards. Each time the screen is enabled
 * it requests settings from the server. The reply sets the stage list, the current round, the
 * ordeal list, the change price flags and the cleared round count, most of it stored in
 * SharedData, and then UpdateUI rebuilds every part of the screen. Island objects spawned during a
 * show are destroyed on disable. Awake registers the screen with the lobby, publishes it through
 * Instance and hides it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using LitJson;

[AddComponentMenu("Script/UI/newLobby/ordeal/OrdealMain")]
public class OrdealMain : MonoBehaviour
{

    public GameObject   m_blindIslandInfo;  //隠される島の予告UI
    public UIButton     m_readyButton;      //挑戦ボタン

    public GameObject[] m_island;           //小島一覧 0:最小, 1:現ラウンド, 2:次ラウンド
    public UILabel      m_levelLabel;       //ステージの種類を表示するラベル(BOSSとかHONEY BONUS)
    public UISprite     m_levelSprite;      //ステージの種類を表示するスプライト(BOSSとかHONEY BONUS)
    public TweenAlpha   m_tweenAlpha;       //島出現時に徐々にオブジェクトを見せるトゥイーンアルファスクリプト

    //小島エフェクト
    public Transform[]      m_islandPrefabPos;  //小島プレハブを配置する場所(0:最小, 1:現ラウンド, 2:次ラウンド)
    public GameObject[]     m_islandPrefab;     //実体化させるオブジェクト。テーマ数により、インスペクターから設定
    public GameObject       m_nowBlindIsland;   //首領が出現する前に見えているオブジェクト。時間経過で消える。
    public CustomEffectComponent m_appearEffect;       //隠していた島出現後のエフェクト
    //報酬一覧
    public GameObject[]     m_rewardSlot;
    public RewardIcon[]     m_rewardIcon;
    public UIGrid           m_rewardGrid;

    public UILabel      m_stageInfoTitle;   //ステージ情報のタイトルのラベル
    public UILabel      m_stageInfoTxt;     //ステージ情報のテキストのラベル

    public GameObject   m_guidePopup;       //ルール説明表示用ポップアップ

    private GameObject[] m_initIsland = new GameObject[2];       //最初に配置する小島. 0:最小, 1:現ラウンド
    public  List<int>    m_stageList = new List<int>();          //stageリスト
    private int          m_finishRound;     //終了ラウンド
    private int          m_freeChange = -1; //首領変更を無料にするか
    private int          m_changePrice = -1;
    private int          m_clearRound = -1;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no OrdealMain exists.
    /// </summary>
    private static OrdealMain _instance = null;
    public static OrdealMain Instance { get { return _instance; } }

    public int freeChange
    {
        get { return m_freeChange; }
        set { m_freeChange = value; }
    }

    public int changePrice
    {
        get { return m_changePrice; }
        set { m_changePrice = value; }
    }

    void Awake()
    {
        _instance = this;

        if (null != LobbySceneBase.instance)
        {
            // Registers the screen with the lobby under LobbyScene.Ordeal before hiding it.
            LobbySceneBase.instance.AddUI(LobbyScene.Ordeal, this.gameObject);
        }

        // 非表示にしておく
        this.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        _instance = null;
    }

    void OnEnable()
    {
        // Data is fetched again on every show, and the UI is rebuilt in the success callback.
        RequestGetOrdealData();
    }

    void OnDisable()
    {
        //初期化
        BlindObjectOFF();
        // Islands spawned by SetIslandPrefab or RunEffectAppear are destroyed here so the next
        // show can spawn them again.
        if (m_initIsland != null)
        {
            for (int i = 0; i < m_initIsland.Length; i++)
            {
                if (m_initIsland[i] != null)
                {
                    Destroy(m_initIsland[i].gameObject);
                }
            }
        }
        //エフェクト削除
        m_appearEffect.Destroy();
    }

    //データ取得のリクエストをhttp通信で送る
    void RequestGetOrdealData()
    {
        System.Text.StringBuilder sbuild = new System.Text.StringBuilder(256);

        sbuild.Append("ordealislandsettings?sid=")
            .Append(FriendManager.instance.myData.sid);

        // The reply arrives through OnSuccessGetDataOrdeal or OnFailGetDataOrdeal, looked up by
        // name, so those method names must not change.
        WWWUtil.instance.Get(sbuild.ToString(), this.gameObject, "OnSuccessGetDataOrdeal", "OnFailGetDataOrdeal", true, false, true);
    }

    void OnSuccessGetDataOrdeal(string text)
    {
        JsonReader reader = new JsonReader(text);
        while (reader.Read())
        {
            if (JsonUtil.IsPropertyToken(reader))
            {
                if (JsonUtil.IsPropertyName(reader, "stage_list"))
                {
                    m_stageList.Clear();
                    // stage_list is a comma-separated list of stage indices, one per round, in
                    // round order.
                    m_stageList = CommonUtil.ParseStrToIntList(",", JsonUtil.GetValue(reader));
                }

                else if (JsonUtil.IsPropertyName(reader, "round"))
                {
                    SharedData.ordeal_NowRound = JsonUtil.GetValueInt(reader);
                }

                else if (JsonUtil.IsPropertyName(reader, "ordeal"))
                {
                    List<int> ordealList = new List<int>();
                    ordealList = CommonUtil.ParseStrToIntList(",", JsonUtil.GetValue(reader));
                    // Sorted in ascending order, then stored in SharedData.ordealData, which is
                    // emptied first.
                    ordealList.Sort();
                    SharedData.ordealData.Clear();

                    for (int i = 0; i < ordealList.Count; i++)
                    {
                        SharedData.ordealData.Add(new TORRALOR.TorraLorInt(ordealList[i]));
                    }
                }

                else if (JsonUtil.IsPropertyName(reader, "freeChange"))
                {
                    m_freeChange = JsonUtil.GetValueInt(reader);
                }

                else if (JsonUtil.IsPropertyName(reader, "changePrice"))
                {
                    m_changePrice = JsonUtil.GetValueInt(reader);
                }

                else if (JsonUtil.IsPropertyName(reader, "clear_round"))
                {
                    m_clearRound = JsonUtil.GetValueInt(reader);
                }
            }
        }
        reader.Close();

        // Rounds are 1-based: round 3 selects the third entry of the stage list, so the round must
        // lie between 1 and the list length. The number of rounds is the length of the list.
        SharedData.stageIndex = m_stageList[SharedData.ordeal_NowRound - 1];
        m_finishRound = m_stageList.Count;

        //UIを更新する
        UpdateUI();
    }

    void OnFailGetDataOrdeal(string reason)
    {
        // After the OK popup closes, LoadTitle is sent to this object.
        PopupUI.instance.ShowOk(reason, this.gameObject, "LoadTitle");
    }


    private void UpdateUI()
    {
        //小島UIの表示非表示を更新する
        IslandObjectVisible();

        //小島UIを更新する
        SetIslandPrefab();
        //小島情報UIのタイトルを更新
        SetStageTypeImage(SharedData.stageIndex, ref m_levelLabel, ref m_levelSprite);

        SetStageInfo(SharedData.stageIndex);

        //全ラウンドクリアしているかどうかチェック
        ClearAllRound();

        // Stopped by name before it is started again, so only one reward refresh runs at a time.
        StopCoroutine("SetMainRewardImage");
        StartCoroutine("SetMainRewardImage");
    }

    //ラウンドを全クリアしているかどうかのチェック処理
    void ClearAllRound()
    {
        // All rounds count as cleared when the server's cleared round equals the number of stages;
        // the challenge button is then disabled.
        if (m_clearRound == m_finishRound)
        {
            PopupUI.instance.ShowOk(Localization.Localize("ORDEAL_ALL_CLEAR"), this.gameObject, string.Empty);
            m_readyButton.isEnabled = false;
        }
        else
        {
            m_readyButton.isEnabled = true;
        }
    }

    //島UIを更新する
    private void SetIslandPrefab()
    {
        int nowRound = SharedData.ordeal_NowRound;
        int preStageIndex = 0;//クリア済みステージのStageIndex
        int nowStageIndex = 0;//次に挑むステージのStageIndex

        // For stages [A, B, C, D], round 3 takes B as the cleared stage and C as the current one.
        // In round 1, preStageIndex stays 0 and no cleared island is spawned. An index of 0 means
        // no island.
        if (nowRound == 1)
        {
            nowStageIndex = m_stageList[nowRound - 1];
        }
        else if (nowRound > 1)
        {
            preStageIndex = m_stageList[nowRound - 2];
            nowStageIndex = m_stageList[nowRound - 1];
        }

        //島プレハブをインスタンス化したものがm_initIslandに保存されている
        if (m_initIsland != null)
        {
            //クリアしているラウンド数によって,
            //既にクリア済みのステージのm_initIslands[0]の島プレハブは実体化させたままにし、
            //挑戦前のステージのm_initIslands[1]の島プレハブは非表示にしておく
            if (preStageIndex > 0)
            {
                // The theme selects the island prefab, so m_islandPrefab needs an entry for every
                // theme value that can occur.
                m_initIsland[0] = (GameObject)Instantiate(m_islandPrefab[GetStageTheme(preStageIndex)]);
                m_initIsland[0].SetTransform(m_islandPrefabPos[0], Vector3.zero, Quaternion.identity, Vector3.one);
                //クリア済みラウンドの島オブジェクトの色を暗くし、エフェクトを消去する
                m_initIsland[0].GetComponent<OrdealPassIslandTint>().SetTintAndDestroyEffect();
            }

            if (nowStageIndex > 0)
            {
                // The appear sequence plays only when RunClearRoundPlayEffect reports a newly
                // reached round; otherwise the island is spawned at once and the hidden-island
                // object is turned off.
                if (RunClearRoundPlayEffect())
                {
                    StopCoroutine("RunEffectAppear");
                    StartCoroutine("RunEffectAppear", nowStageIndex);//隠していた島出現演出を行い、小島プレハブを実体化させる
                }
                else
                {
                    m_nowBlindIsland.SetActive(false);
                    m_initIsland[1] = (GameObject)Instantiate(m_islandPrefab[GetStageTheme(nowStageIndex)]);
                    m_initIsland[1].SetTransform(m_islandPrefabPos[1], Vector3.zero, Quaternion.identity, Vector3.one);
                }
            }
        }
    }

    //ステージ情報を表示する
    private void SetStageInfo(int stageIndex)
    {
        //ステージ情報タイトルを更新する
        m_stageInfoTitle.text = SetReadySceneTitle(stageIndex);

        //ステージ情報を更新する
        StageBossInfoData.StageBossInfo info = StageBossInfoData.GetStageBossInfoData(stageIndex);

        // Without boss info, the title becomes empty and the description keeps its previous text.
        if (info == null)
        {
            Debug.Log("[OrdealMain] StageBossInfoData is Null - stageIndex : " + stageIndex);
            return;
        }

        m_stageInfoTxt.text = info.desc;
    }

    //ステージテーマ番号を取得する
    public int GetStageTheme(int stageIndex)
    {
        // 1312345 is above 1312000, so its hundreds digit gives theme 3. Indices from 1310001 to
        // 1312000 use the same digit unless they equal the bonus stage, which gives 6. Anything up
        // to 1310000 gives 0.
        if (stageIndex > 1312000)
        {
            return (stageIndex / 100) % 10;
        }
        if (stageIndex > 1310000)
        {
            if (stageIndex == CommonData.OrdealBonus_stage)
            {
                return 6;
            }
            return (stageIndex / 100) % 10;
        }
        return 0;
    }

    //島オブジェクトの表示非表示
    public void IslandObjectVisible()
    {
        // Slot 0 shows the cleared island and slot 2 the next round's island: the first round
        // hides slot 0 and the final round hides slot 2.
        if (SharedData.ordeal_NowRound == 1)
        {
            m_island[0].SetActive(false);
            m_island[1].SetActive(true);
            m_island[2].SetActive(true);
        }
        else if (SharedData.ordeal_NowRound == m_finishRound)
        {
            m_island[0].SetActive(true);
            m_island[1].SetActive(true);
            m_island[2].SetActive(false);
        }
        else
        {
            m_island[0].SetActive(true);
            m_island[1].SetActive(true);
            m_island[2].SetActive(true);
        }
    }

    public STAGE_KIND GetKindOfStage(int stageIndex)
    {
        // The thousands digit picks the kind: 1312345 gives 2, which is BOSS. Digits other than 0,
        // 1 and 2 fall back to NORMAL.
        int type = (stageIndex / 1000) % 10;

        if (type == 0)
        {
            return STAGE_KIND.NORMAL;
        }
        else if (type == 1)
        {
            return STAGE_KIND.HONEYBONUS;
        }
        else if (type == 2)
        {
            return STAGE_KIND.BOSS;
        }

        return STAGE_KIND.NORMAL;
    }

    public void SetStageTypeImage(int stageIndex, ref UILabel label, ref UISprite sprite)
    {
        // GetKindOfStage returns only these three kinds, so exactly one branch runs.
        if (GetKindOfStage(stageIndex) == STAGE_KIND.NORMAL)
        {
            label.text = Localization.Localize("ORDEAL_01");
            sprite.spriteName = "lab_normal";
        }
        else if (GetKindOfStage(stageIndex) == STAGE_KIND.HONEYBONUS)
        {
            label.text = Localization.Localize("ORDEAL_02");
            sprite.spriteName = "lab_normal2";
        }
        else if (GetKindOfStage(stageIndex) == STAGE_KIND.BOSS)
        {
            label.text = Localization.Localize("ORDEAL_03");
            sprite.spriteName = "lab_boss";
        }
    }

    public string SetReadySceneTitle(int stageIndex)
    {
        StageBossInfoData.StageBossInfo info = StageBossInfoData.GetStageBossInfoData(stageIndex);

        if (info == null)
        {
            Debug.LogError("StageBossInfo is Null");
            return string.Empty;
        }

        string stageName = string.Empty;

        // Uses the current round, not the stage's own position: round 2 with the stage name X
        // gives 2.X.
        stageName = string.Format("{0}.{1}", SharedData.ordeal_NowRound, info.name);

        return stageName;
    }

    //ラウンドから報酬テーブルのステージ番号を取得する
    public int RoundToStageIndex(int round)
    {
        // A theme 6 stage uses the base table index 130000; any other stage adds the round, so
        // round 4 reads 130004.
        if (GetStageTheme(SharedData.stageIndex) == 6)
        {
            return 130000;
        }
        return 130000 + round;
    }

    public System.Collections.IEnumerator SetMainRewardImage()
    {
        List<StageDropInfo> dropData = new List<StageDropInfo>();
        dropData = LoadTableStageDropInfo.instance.GetDropData(RoundToStageIndex(SharedData.ordeal_NowRound));

        //全部の報酬一覧を非表示
        for (int j = 0; j < m_rewardSlot.Length; j++)
        {
            m_rewardSlot[j].SetActive(false);
        }

        //報酬詳細を3つまで表示する
        for (int i = 0, j = 0; i < dropData.Count; i++)
        {
            // At most three entries marked main_reward are shown, in table order, in slots 0 to 2,
            // so m_rewardSlot and m_rewardIcon need at least three entries. The quantity is passed
            // as 0.
            if (j < 3 && dropData[i].main_reward == true)
            {
                m_rewardSlot[j].SetActive(true);
                m_rewardIcon[j].ShowSpriteIconWithTooltipData((REWARD_TYPE)dropData[i].type, dropData[i].id, 0, TextAnchor.MiddleRight, false, null);
                j++;
            }
        }

        // The grid is repositioned one frame later, after the slot activation changes made above.
        yield return null;

        m_rewardGrid.RepositionEx();
    }

    [NGUIEventHandler]
    private void onShowGuildHelp()
    {
        if (null != m_guidePopup)
        {
            bool isVisible = m_guidePopup.activeSelf;
            m_guidePopup.SetActive(!isVisible);
        }
    }

    [NGUIEventHandler]
    private void BlindObjectOFF()
    {
        // Also called from OnDisable, so the notice starts hidden on the next show.
        m_blindIslandInfo.SetActive(false);
    }

    //隠された島出現演出
    private System.Collections.IEnumerator RunEffectAppear(int nowStageIndex)
    {

        // The notice and the hidden-island object appear at once, the effect plays after 0.5 s,
        // and 0.3 s later the fade tween starts, the hidden object is turned off and the island
        // prefab is spawned in slot 1.
        m_blindIslandInfo.SetActive(true);

        //島の見え隠れ演出素材を見えない状態にしておく
        m_tweenAlpha.ResetToBeginning();
        m_nowBlindIsland.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        m_appearEffect.Play();//隠していた島出現後のエフェクト

        yield return new WaitForSeconds(0.3f);
        m_tweenAlpha.PlayForward();

        m_nowBlindIsland.SetActive(false);

        m_initIsland[1] = (GameObject)Instantiate(m_islandPrefab[GetStageTheme(nowStageIndex)]);
        m_initIsland[1].SetTransform(m_islandPrefabPos[1], Vector3.zero, Quaternion.identity, Vector3.one);

        yield return null;
    }

    //クリアラウンドの演出をしたかどうか
    private bool RunClearRoundPlayEffect()
    {
        //プレイヤープレフスのキーがあれば
        if (PlayerPrefs.HasKey(CommonConst.ORDEAL_PRE_CLEAR_ROUND))
        {
            //初回プレイ時
            if (SharedData.ordeal_NowRound == 1)
            {
                PlayerPrefs.SetInt(CommonConst.ORDEAL_PRE_CLEAR_ROUND, SharedData.ordeal_NowRound);
                return false;
            }
            //すべてクリアしていたら演出なし。
            else if (m_clearRound == m_finishRound)
            {
                PlayerPrefs.SetInt(CommonConst.ORDEAL_PRE_CLEAR_ROUND, SharedData.ordeal_NowRound);
                return false;
            }
            //クリアしている
            else if (PlayerPrefs.GetInt(CommonConst.ORDEAL_PRE_CLEAR_ROUND) < SharedData.ordeal_NowRound)
            {
                // Every branch stores the current round, and true comes only when the stored round
                // is below the current one outside round 1 and the all-clear state. Example: with
                // 2 stored and round 3 current, the method returns true once, and a later visit at
                // round 3 returns false.
                PlayerPrefs.SetInt(CommonConst.ORDEAL_PRE_CLEAR_ROUND, SharedData.ordeal_NowRound);
                return true;
            }
            else
            {
                PlayerPrefs.SetInt(CommonConst.ORDEAL_PRE_CLEAR_ROUND, SharedData.ordeal_NowRound);
                return false;
            }
        }
        else
        {
            // With no stored key nothing plays, and the round is recorded for the next comparison.
            PlayerPrefs.SetInt(CommonConst.ORDEAL_PRE_CLEAR_ROUND, SharedData.ordeal_NowRound);
            return false;
        }
    }

    [ContextMenu("Play Effect of Island Appear")]
    private void TestEffect()
    {
        // Editor context-menu test: destroys the current island and replays the appear sequence
        // for the current round's stage.
        if (m_stageList[SharedData.ordeal_NowRound - 1] > 0)
        {
            Destroy(m_initIsland[1]);
            StartCoroutine("RunEffectAppear", m_stageList[SharedData.ordeal_NowRound - 1]);
        }
    }
}
