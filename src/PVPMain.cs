using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Monster;
using TORRALOR;

#if UNITY_ANDROID
using Cauly;
#endif

using AssetBundles;

[AddComponentMenu("Script/UI/newLobby/pvp/PVPMain")]
public class PVPMain : MonoBehaviour
{
    public UILabel coinLabel;
    public UILabel cashLabel;
    public UILabel keyLabel;
    public UIImageGauge keyGauge;
    public UILabel rankLabel;
    public UILabel rankStaticLabel;
    public UILabel ratingLabel;
    public UILabel winLabel;
    public UILabel winStreakLabel;
    public UILabel playCountLabel;
    public UIButton rewardButton;
    public UITexture profileTexture;
    public UILabel lifeLabel;
    public UILabel chargeLifeLabel;
    public GameObject pvpRankList;
    public PVPRewardResultPanel rewardResultPanel;
    public UICustomCheckbox totalRankCheckbox;
    public UICustomCheckbox myRankCheckbox;
    public UICustomCheckbox topRankCheckbox;

    private bool isStarted_ = false;
    private bool update_ = false;
    private int ignoreCnt_ = 2;

    private TorraLorInt rank_ = new TorraLorInt();
    private TorraLorInt rating_ = new TorraLorInt();
    private int prev_rank_ = 0;
    private int prev_play_cnt_ = 0;

    // 요청종류 체크
    // 0 초기상태 요청없음
    // 1 상세보기에서 이전페이지 누름
    // 2 상세보기에서 다음페이지 누름
    // 3 상세보기에서 내주변보기 누름(리스트 처음 받아옴)
    private int requestState_ = 0;

    private int cur_page_ = 1;

    void Awake()
    {
        rewardButton.gameObject.SetActive(false);         
    }

    // Use this for initialization
    void Start()
    {
        isStarted_ = true;
        UpdateUI();
        GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.UI_UPDATE, gameObject, "UpdateUI");

        ServerInfo.SendUpdatePVPInfo(gameObject, "onServerInfo");
    }

    void OnDestroy()
    {
        if (GlobalReferencingMonoBehaviour<EventManager>.IsCreated())
        {
            GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.UI_UPDATE, gameObject);
        }
    }

    private void Update()
    {
        if (update_)
        {
            update_ = false;
            UpdateList();

            if (!profileLoaded_)
            {
                StartCoroutine("LoadProfileImage");
            }
        }        
    }

    void onServerInfo(string text)
    {
        if (string.IsNullOrEmpty(ServerInfo.pvp_notice) || ServerInfo.pvp_newbie_notice)
        {
            string url = null;
            url = "getpvprank?sid=" + FriendManager.instance.myData.sid;
            WWWUtil.instance.Get(url, gameObject, "onSuccessMyData", "LoadTitle");
        }
        else
        {
            PopupUI.instance.ShowOk(ServerInfo.pvp_notice, gameObject, "MoveToPrev");
        }
    }
    
    void MoveToPrev()
    {
        LobbySceneBase.instance.SwitchToPrevScene();   // 대전장으로
    }    

    void OnEnable()
    {
        requestState_ = 0;
        if(isStarted_)
        UpdateUI();

        StartCoroutine("UpdateTime");
    }

    void OnDisable()
    {
        StopCoroutine("UpdateTime");
    }

    void OnBack()
    {
    }

    private void UpdateUI()
    {
        SharedData.stageIndex = 100;    // 모든 아이템
        MyData myData = FriendManager.instance.myData;

        cashLabel.text = string.Format("{0:#,###0}", myData.cash);
        coinLabel.text = string.Format("{0:#,###0}", myData.coin);

        ClickResetTime();
    }

    void ClickResetTime()
    {
    }

    IEnumerator UpdateTime()
    {
        WaitForSeconds delay = new WaitForSeconds(1);
        while (true)
        {
            
            int remain = TimerManager.instance.UpdateLifeChargeTimer();
            if (remain != 0)
            {
                keyLabel.text = TimerManager.GetTimeString(remain);
            }
            else
            {
                if (FriendManager.instance.myData.life == 5)
                {
                    keyLabel.text = "MAX";
                }
                else
                {
                    keyLabel.text = "x " + FriendManager.instance.myData.life;
                }
            }            
            keyGauge.SetCount(FriendManager.instance.myData.life);
            
            int remainTime = TimerManager.instance.UpdatePVPChargeTimer();
            if (remainTime > 0)
            {
                chargeLifeLabel.text = TimerManager.GetTimeString(remainTime);
            }
            else
            {
                chargeLifeLabel.text = "-";
            }
            lifeLabel.text = string.Format("{0}/{1}", FriendManager.instance.myData.pvp_life, FriendManager.instance.myData.max_pvp_life);            
            yield return delay;
        }
    }

    void onSuccessMyData(string text)
    {
        LitJson.JsonReader reader = new LitJson.JsonReader(text);
        while (reader.Read())
        {
            if ("PropertyName" == reader.Token.ToString())
            {
                
                if (JsonUtil.IsPropertyName(reader, "myrank"))
                {
                    LoadMyRank(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "pvp_info"))
                {
                    LoadPVPInfo(reader);
                }               
            }
        }
        reader.Close();
    }

    void onSuccess(string text)    /* ***이전리스트 혹은 다음리스트* */
    {
        LitJson.JsonReader reader = new LitJson.JsonReader(text);  
        while (reader.Read())
        {     
            if (JsonUtil.IsPropertyName(reader, "ranklist"))
            {
                LoadRankList(reader);
            }
        }

        reader.Close();

        requestState_ = 0;
    }

    bool profileLoaded_ = false;

    void LoadRankList(LitJson.JsonReader reader)
    {

        System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();

        int idx = 0;
        UserRankData data = null;
        while (reader.Read())
        {
            if ("ArrayEnd" == reader.Token.ToString())
                break;

            if ("ObjectStart" == reader.Token.ToString())
            {
                data = new UserRankData();
            }
            else if ("ObjectEnd" == reader.Token.ToString())
            {
                if (FriendManager.instance.IsMyUsn(data.usn))
                {
                    idx = list.Count;
                }
                else if (FriendManager.instance.IsMyFriend(data.usn))
                {
                    data.block_info = PROFILE_BLOCK_INFO.USE_URL;
                }
                list.Add(data);
            }
            else if ("PropertyName" == reader.Token.ToString())
            {
                if (JsonUtil.IsPropertyName(reader, "rank"))
                {
                    data.rank = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "nick"))
                {
                    data.nick = JsonUtil.GetValue(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "usn"))
                {
                    data.usn = JsonUtil.GetValueLong(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "ctype"))
                {
                    data.character = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "img_url"))
                {
                    data.img_url = CryptUtil.AESDecryptURL(JsonUtil.GetValue(reader));
                }
                else if (JsonUtil.IsPropertyName(reader, "rating"))
                {
                    data.score = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "block_info"))
                {
                    data.block_info = (PROFILE_BLOCK_INFO)JsonUtil.GetValueInt(reader);
                }

            }
        }
        pvpRankList.SendMessage("UpdateList", list);

        if (requestState_ == 1)
        {            
            pvpRankList.SendMessage("ScrollTo", 1.0f);
        }
        else if (requestState_ == 3)
        {            
            float delta = 0.0f;
            if (list.Count > 1)
            {
                delta = (float)idx / (list.Count - 1);
            }
            pvpRankList.SendMessage("ScrollTo", delta);
        }
    }

    void LoadMyRank(LitJson.JsonReader reader)
    {
        bool reward = false;
        int rank = 0;
        int user_cnt = 0;
        while (reader.Read())
        {
            if ("ObjectEnd" == reader.Token.ToString())
                break;

            if ("PropertyName" == reader.Token.ToString())
            {
                if (JsonUtil.IsPropertyName(reader, "rank"))
                {
                    rank = JsonUtil.GetValueInt(reader);
                    rank_.set(rank);
                }
                else if (JsonUtil.IsPropertyName(reader, "user_cnt"))
                {
                    user_cnt = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "play_cnt"))
                    playCountLabel.text = JsonUtil.GetValue(reader);
                else if (JsonUtil.IsPropertyName(reader, "rating"))
                {
                    int rating = JsonUtil.GetValueInt(reader);
                    rating_.set(rating);

                    ratingLabel.text = string.Format("{0:#,###0}", rating);
                    SharedData.myRating = rating;
                }
                else if (JsonUtil.IsPropertyName(reader, "prev_rank"))
                {
                    prev_rank_ = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "prev_play_cnt"))
                {
                    prev_play_cnt_ = JsonUtil.GetValueInt(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "reward_playcnt_yn"))
                {
                    if (!JsonUtil.GetValueBoolean(reader))
                    {
                        reward = true;
                    }
                }
                else if (JsonUtil.IsPropertyName(reader, "reward_rank_yn"))
                {
                    if (!JsonUtil.GetValueBoolean(reader))
                    {
                        reward = true;
                    }
                }
            }
        }

        if (rank == 0 || user_cnt == 0)
        {
            rankStaticLabel.text = Localization.Localize("LOBBY36");
            rankLabel.text = "-";

            topRankCheckbox.isChecked = true;
        }
        else
        {
            rankStaticLabel.text = Localization.Localize("LOBBY36") + string.Format("({0:#0.0}%)", System.Math.Truncate((float)rank * 1000 / (float)user_cnt) / 10.0f);
            rankLabel.text = string.Format("{0:#,###0}", rank);
        }

        Vector2 size = rankStaticLabel.printedSize;
        CommonUtil.SetLocalPositionX(rankLabel.gameObject, rankStaticLabel.transform.localPosition.x - size.x - 9.0f);

        rewardButton.gameObject.SetActive(reward && (prev_rank_ > 0 || prev_play_cnt_ > 0));

        update_ = true;
    }

    void LoadPVPInfo(LitJson.JsonReader reader)
    {
        while (reader.Read())
        {
            if ("ObjectEnd" == reader.Token.ToString())
                break;

            if ("PropertyName" == reader.Token.ToString())
            {
                if (JsonUtil.IsPropertyName(reader, "win_cnt"))
                {
                    winLabel.text = JsonUtil.GetValue(reader);
                }
                else if (JsonUtil.IsPropertyName(reader, "win_st"))
                {
                    winStreakLabel.text = JsonUtil.GetValue(reader);
                }
            }
        }
    }

    void ClickReward()
    {
        string url = "getpvpreward?sid=" + FriendManager.instance.myData.sid;
        WWWUtil.instance.Get(url, gameObject, "onSuccessReward", "LoadTitle");
    }

    void onSuccessReward(string text)
    {
        rewardButton.gameObject.SetActive(false);
        LitJson.JsonReader reader = new LitJson.JsonReader(text);
        while (reader.Read())
        {
            if ("PropertyName" == reader.Token.ToString() &&
            JsonUtil.IsPropertyName(reader, "president"))
            {
                FriendManager.instance.ParsePresidentData(reader);
            }
        }
        reader.Close();
    }

    void OnStepEnd(TutorialData data)
    {
        int curstep = data.step;

        switch (curstep)
        {
            case 1805:
                LobbySceneBase.instance.SwitchScene(LobbyScene.Ready, false);
                break;
        }
    }

    private void ToggleRanking(bool isActive)
    {
        if (ignoreCnt_-- <= 0)
        {
            update_ = true;   
        }
    }


    private void UpdateList()
    {
        //global
        if (totalRankCheckbox.isChecked)
        {
            //global 내주변보기
            if (myRankCheckbox.isChecked)
            {
                if (rank_.get() > 0)
                {
                    requestState_ = 3;

                    string url = "getpvpranklistaroundme?sid=" + FriendManager.instance.myData.sid;

                    WWWUtil.instance.Get(url, gameObject, "onSuccess", "LoadTitle");
                }
                else
                {
                    pvpRankList.SendMessage("ClearList");
                }
            }
            else//global 1페이지
            {
                cur_page_ = 1; //1페이지 전역

                string url = "getpvpranklist?sid=" + FriendManager.instance.myData.sid;
                url += "&page=" + cur_page_;
                int rt = (totalRankCheckbox.isChecked) ? 1 : 0;
                url += "&type=" + rt;

                WWWUtil.instance.Get(url, gameObject, "onSuccess", "LoadTitle");
            }
        }
        //계정 친구만
        else
        {
            LoadFriendsRankList();
        }


    }

    private void LoadFriendsRankList()
    {
        List<object> list = new List<object>();
        UserRankData data = null;

        UserData[] arrayFriend = FriendManager.instance.GetFriendList();

        foreach (UserData friend in arrayFriend)
        {
            if (!friend.isKakaoFriend &&
                friend.buddystate != FRIEND_STATE.ISFRIEND )
                continue;

            if (friend.isEventUser)
                continue;

            data = new UserRankData();
            data.rank = 0;
            data.nick = friend.nick;
            data.score = friend.rating;
            data.usn = friend.usn;
            data.character = friend.character;
            data.img_url = friend.kakaoUserData.profile_image_url;

            list.Add(data);
        }

        data = new UserRankData();
        data.nick = FriendManager.instance.myData.nick;
        data.score = rating_.get();
        data.usn = FriendManager.instance.myData.usn;
        data.character = FriendManager.instance.GetMyCharacterBySlotIndex(1);
        data.img_url = FriendManager.instance.myData.kakaoUserData.profile_image_url;

        list.Add(data);

        list.Sort(SortFunction);
        int idx = 0;
        int rank = 0;
        int lastScore = -1;	// 나올 수 없는 점수로 시작
        int tiedCount = 1;
        for (int i = 0; i < list.Count; i++)
        {
            data = (UserRankData)list[i];

            if (data.score != lastScore)
            {
                rank += tiedCount;
                lastScore = data.score;
                tiedCount = 1;
            }
            else
            {
                tiedCount++;
            }

            data.rank = rank;

            if (FriendManager.instance.IsMyUsn(data.usn))
            {
                idx = i;
            }
        }

        pvpRankList.SendMessage("UpdateList", list);

        if (myRankCheckbox.isChecked)
        {
            float delta = 0.0f;
            if (list.Count > 1)
            {
                delta = (float)idx / (list.Count - 1);
            }

            pvpRankList.SendMessage("ScrollTo", delta);
        }

    }
       
    static int SortFunction(object o1, object o2)
    {
        UserRankData lhs = (UserRankData)o1;
        UserRankData rhs = (UserRankData)o2;

        if (lhs.score > rhs.score)
        {
            return -1;
        }
        else if (lhs.score < rhs.score)
        {
            return 1;
        }

        return 0;
    }

    // 이전버튼
    public void SendRequestPrevPage()
    {
        if (cur_page_ <= 1) return;
        if (requestState_ != 0) return;
        if (!totalRankCheckbox.isChecked) return;

        requestState_ = 1;
        cur_page_--;

        string str = "getpvpranklist?sid=" + FriendManager.instance.myData.sid;
        str += "&page=" + cur_page_;
        int rt = (totalRankCheckbox.isChecked) ? 1 : 0;
        str += "&type=" + rt;
        WWWUtil.instance.Get(str, gameObject, "onSuccess", "LoadTitle");
    }

    // 다음버튼
    public void SendRequestNextPage()
    {
        if (requestState_ != 0) return;
        if (!totalRankCheckbox.isChecked) return;

        requestState_ = 2;
        cur_page_++;

        string str = "getpvpranklist?sid=" + FriendManager.instance.myData.sid;
        str += "&page=" + cur_page_;
        int rt = (totalRankCheckbox.isChecked) ? 1 : 0;
        str += "&type=" + rt;

        WWWUtil.instance.Get(str, gameObject, "onSuccess", "LoadTitle");
    }

    IEnumerator LoadProfileImage()
    {
        string image_url = FriendManager.instance.myData.kakaoUserData.profile_image_url;
        if (string.IsNullOrEmpty(image_url))
            yield break;

        WWW www = new WWW(image_url);

        yield return www;

        profileTexture.mainTexture = www.texture;

        profileLoaded_ = true;
    }
}
