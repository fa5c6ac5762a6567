/*
 * Round intro for PvP matches, extending the base banner with player names, profile pictures and
 * three character slots per side, plus guild levels and names in guild battles. Each Show variant
 * picks the normal, guild or new-PvP layout by toggling the matching object groups and fills its
 * fields. Each variant then calls StartTween, which replays the tweens cached once in Awake and
 * restarts the start animation. OffTweener disables those same cached tweens to freeze them.
 * Profile pictures load asynchronously, through a coroutine for the own picture and through
 * ImageCacheLoader for the enemy.
 */
using UnityEngine;
using System.Collections;
using System;

public class LevelRoundUIPanel_pvp : LevelRoundUIPanel
{
    public GameObject[] uiNormalMode;
    public GameObject[] uiGuildMode;
    public UISprite uiArenaRound;

    public UITexture myProfile;
    public UILabel myNick;
    public UITexture enemyProfile;
    public UILabel enemyNick;

	public UIGuildLevelIcon _iconAllyGuildLevel;
	public UILabel _labelAllyGuildName;
	public UILabel _labelAllyName;
	public UIGuildLevelIcon _iconEnemyGuildLevel;
	public UILabel _labelEnemyGuildName;
	public UILabel _labelEnemyName;
    
	public PVPCharInfo mySlot1;
	public PVPCharInfo mySlot2;
	public PVPCharInfo mySlot3;
	public PVPCharInfo enemySlot1;
	public PVPCharInfo enemySlot2;
	public PVPCharInfo enemySlot3;

	public GameObject _mySlotGroup;
	public GameObject _enemySlotGroup;

	public NewPVPInGameSlot[] _mySlotInfoGroup;
	public NewPVPInGameSlot[] _enemySlotInfoGroup;

	public NewPvPTeamInfo _myPvPTeamInfo;
	public NewPvPTeamInfo _enemyPvPTeamInfo;

	public GameObject _characterView;

	public Animation _startAnimation;

    /// <summary>
    /// Cached in Awake, and GetComponentsInChildren skips inactive objects by default, so tweens on
    /// children that are inactive at that moment are never replayed or stopped.
    /// </summary>
    TweenPosition[] arrTweenPos;
    TweenScale[] arrTweenScale;
    TweenAlpha[] arrTweenAlpha;

    protected override void Awake()
    {
        base.Awake();
        // tween 목록 저장
        arrTweenPos = GetComponentsInChildren<TweenPosition>();
        arrTweenScale = GetComponentsInChildren<TweenScale>();
        arrTweenAlpha = GetComponentsInChildren<TweenAlpha>();

        // alpha_arena 는 pvpMode 이즈갈로만 처리해준다
        if(SharedData.pvpMode == PVP_Mode.GrandArena)
            uiArenaRound.gameObject.SetActive(true);
        else
            uiArenaRound.gameObject.SetActive(false);
    }
    public override void ShowNewPvP(string _myProfile, string _myNick, string _myGuildName, string _enemyProfile, string _enemyNick, string _enemyGuildName)
	{

		_characterView.SetActive(true);

		// The new layout hides all six slots and the arena round, and shows the teams only through
		// the two team info objects below.
		mySlot1.gameObject.SetActive(false);
		mySlot2.gameObject.SetActive(false);
		mySlot3.gameObject.SetActive(false);
		enemySlot1.gameObject.SetActive(false);
		enemySlot2.gameObject.SetActive(false);
		enemySlot3.gameObject.SetActive(false);
		uiArenaRound.gameObject.SetActive(false);

		string myGuildStr = string.Empty;
		string enemyGuildStr = string.Empty;

		// Both arrays are indexed up to uiNormalMode.Length, so uiGuildMode must have at least as
		// many entries; the same holds in Show and ShowForGuild.
		for (int i = 0; i < uiNormalMode.Length; ++i)
		{
			uiNormalMode[i].SetActive(false);
			uiGuildMode[i].SetActive(false);
		}

		_myPvPTeamInfo.gameObject.SetActive(true);
		_myPvPTeamInfo.SetData(_myNick, _myGuildName);
		_enemyPvPTeamInfo.gameObject.SetActive(true);
		_enemyPvPTeamInfo.SetData(_enemyNick, _enemyGuildName);
        // tween
        StartTween();
	}


	public override void Show(string _myProfile, string _myNick, string _myGuildName, string _enemyProfile, string _enemyNick, string _enemyGuildName, 
		int _myChar1, StrategyType _myStrategy1, int _myGrade1, int _myEnchantLv1,
		int _myChar2, StrategyType _myStrategy2, int _myGrade2, int _myEnchantLv2, 
		int _myChar3, StrategyType _myStrategy3, int _myGrade3, int _myEnchantLv3,
		int _enemyChar1, StrategyType _enemyStrategy1, int _enemyGrade1, int _enemyEnchantLv1, 
		int _enemyChar2, StrategyType _enemyStrategy2, int _enemyGrade2, int _enemyEnchantLv2,
		int _enemyChar3, StrategyType _enemyStrategy3, int _enemyGrade3, int _enemyEnchantLv3)
	{
		_characterView.SetActive(true);
		for (int i = 0; i < uiNormalMode.Length; ++i)
		{
			uiNormalMode[i].SetActive(true);
			uiGuildMode[i].SetActive(false);
		}
		// UI 설정
		if(SharedData.pvpMode == PVP_Mode.GrandArena)
        {
            uiArenaRound.gameObject.SetActive(true);
            // arenaRound counts from 0, so round 0 picks the sprite ga_round_1.
            uiArenaRound.spriteName = string.Format("ga_round_{0}", SharedData.arenaRound + 1);        // arena는 0부터 시작함
        }
		else
            uiArenaRound.gameObject.SetActive(false);


        string myGuildStr = string.Empty;
        string enemyGuildStr= string.Empty;
        // A non-empty guild name goes on its own line above the nickname.
        if(!string.IsNullOrEmpty(_myGuildName))
            myGuildStr = CommonUtil.GetGuildNameFromPVP(_myGuildName) + "\n";
        if (!string.IsNullOrEmpty(_enemyGuildName))
            enemyGuildStr = CommonUtil.GetGuildNameFromPVP(_enemyGuildName) + "\n";

        // Nicknames longer than eight characters are cut to eight plus an ellipsis, so ABCDEFGHIJ
        // shows as ABCDEFGH...; a null nickname would throw here.
        if(_myNick.Length > 8)
        {
			myNick.text = myGuildStr + _myNick.Substring(0, 8) + "...";
        }
        else
        {
			myNick.text = myGuildStr + _myNick;
        }
		if(_enemyNick.Length > 8)
        {
			enemyNick.text = enemyGuildStr + _enemyNick.Substring(0, 8) + "...";
        }
        else
        {
			enemyNick.text = enemyGuildStr + _enemyNick;
        }
        // With no URL, the own profile keeps whatever visibility it had; LoadProfile shows or
        // hides it once the image arrives.
        if(!string.IsNullOrEmpty(_myProfile))
			StartCoroutine(LoadProfile(myProfile, _myProfile));

        // The enemy picture is hidden first, so when the URL is empty no earlier opponent's image
        // stays visible.
        enemyProfile.gameObject.SetActive(false);
        if (!string.IsNullOrEmpty(_enemyProfile))
            GlobalReferencingMonoBehaviour<ImageCacheLoader>.Instance.LoadImage(_enemyProfile, enemyProfile, string.Empty);

        mySlot1.SetCharacterInfo(_myChar1 , _myStrategy1, _myEnchantLv1);
        mySlot2.SetCharacterInfo(_myChar2, _myStrategy2, _myEnchantLv2);
        mySlot3.SetCharacterInfo(_myChar3, _myStrategy3, _myEnchantLv3);

		// Only the enemy slots are null-checked here; the own slots, and every slot in
		// ShowForGuild, must be assigned.
		if(enemySlot1 != null)
			enemySlot1.SetCharacterInfo(_enemyChar1, _enemyStrategy1, _enemyEnchantLv1);
		if(enemySlot2 != null)
			enemySlot2.SetCharacterInfo(_enemyChar2, _enemyStrategy2, _enemyEnchantLv2);
		if(enemySlot3 != null)
			enemySlot3.SetCharacterInfo(_enemyChar3, _enemyStrategy3, _enemyEnchantLv3);

        StartTween();
    }


    public override void ShowForGuild(int allyGuildLevel, string allyGuildName, string allyName,
		int enemyGuildLevel, string enemyGuildName, string enemyName,
		int allyChar1, StrategyType allyStrategy1, int allyGrade1, int allyEnchantLv1,
		int allyChar2, StrategyType allyStrategy2, int allyGrade2, int allyEnchantLv2,
		int allyChar3, StrategyType allyStrategy3, int allyGrade3, int allyEnchantLv3,
		int enemyChar1, StrategyType enemyStrategy1, int enemyGrade1, int enemyEnchantLv1,
		int enemyChar2, StrategyType enemyStrategy2, int enemyGrade2, int enemyEnchantLv2,
		int enemyChar3, StrategyType enemyStrategy3, int enemyGrade3, int enemyEnchantLv3)
	{
		_characterView.SetActive(true);

		// Guild battles use the guild layout, which puts guild level, guild name and player name
		// into their own labels rather than into the combined nickname text.
		for (int i = 0; i < uiNormalMode.Length; ++i)
		{
			uiGuildMode[i].SetActive(true);
			uiNormalMode[i].SetActive(false);
		}
		// UI 설정
        uiArenaRound.gameObject.SetActive(false);

		// Guild names pass through CommonUtil.GetGuildNameFromPVP here as in Show, but without the
		// extra line break.
		_iconAllyGuildLevel.SetGuildLevel(allyGuildLevel, UIGuildLevelIcon.GuildLevelIconType.Small);
		_labelAllyGuildName.text = CommonUtil.GetGuildNameFromPVP(allyGuildName);
		_labelAllyName.text = allyName;

		_iconEnemyGuildLevel.SetGuildLevel(enemyGuildLevel, UIGuildLevelIcon.GuildLevelIconType.Small);
		_labelEnemyGuildName.text = CommonUtil.GetGuildNameFromPVP(enemyGuildName);
		_labelEnemyName.text = enemyName;

		mySlot1.SetCharacterInfo(allyChar1 , allyStrategy1, allyEnchantLv1);
		mySlot2.SetCharacterInfo(allyChar2, allyStrategy2, allyEnchantLv2);
		mySlot3.SetCharacterInfo(allyChar3, allyStrategy3, allyEnchantLv3);

		enemySlot1.SetCharacterInfo(enemyChar1, enemyStrategy1, enemyEnchantLv1);
		enemySlot2.SetCharacterInfo(enemyChar2, enemyStrategy2, enemyEnchantLv2);
		enemySlot3.SetCharacterInfo(enemyChar3, enemyStrategy3, enemyEnchantLv3);

        StartTween();
    }

    void StartTween()
    {
        for (int i = 0; i < arrTweenPos.Length; i++)
        {
            // Position tweens get a margin of 100 rather than the 200 the other banners use; with
            // a 1280-pixel screen, each endpoint becomes -1380 or 1380 according to its sign.
            int width_x = Screen.width + 100;
            
            if (arrTweenPos[i].from.x < 0)
                arrTweenPos[i].from.x = -width_x;
            else
                arrTweenPos[i].from.x = width_x;
         

            if (arrTweenPos[i].to.x < 0)
                arrTweenPos[i].to.x = -width_x;
            else
                arrTweenPos[i].to.x = width_x;


            arrTweenPos[i].ResetToBeginning();
            arrTweenPos[i].Play(true);
        }

        // Scale and alpha tweens keep their authored values and are only rewound and replayed.
        for (int i = 0; i < arrTweenScale.Length; i++)
        {
            arrTweenScale[i].ResetToBeginning();
            arrTweenScale[i].Play(true);
        }

        for (int i = 0; i < arrTweenAlpha.Length; i++)
        {
            arrTweenAlpha[i].ResetToBeginning();
            arrTweenAlpha[i].Play(true);
        }
        // Stopping before Play makes the start animation restart from its first frame even if it
        // is still running.
        if(null != _startAnimation)
        {
            _startAnimation.gameObject.SetActive(true);
            _startAnimation.Stop();
            _startAnimation.Play();
        }
    }
    /// <summary>
    /// Runs as a coroutine on this panel, so it stops if the panel is deactivated before the image
    /// arrives.
    /// </summary>
    IEnumerator LoadProfile(UITexture profile, string url)
    {
        Texture profileThumb = null;
        // Asset bundle URLs skip the download: the prefix is stripped and the remaining path is
        // loaded through AssetBundleLoader after waiting one frame.
        if (url.StartsWith("assetbundle://"))
        {
            yield return null;
            string assetPath = url.Replace("assetbundle://", string.Empty);
            profileThumb = AssetBundleLoader.Load<Texture>(assetPath);
        }
        else
        {
            WWW www = new WWW(url);
            yield return www;
            // A failed download leaves profileThumb null, which hides the profile below instead of
            // showing an empty texture.
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                profileThumb = www.texture;                
            }
        }
        if (profileThumb != null)
        {
            profile.gameObject.SetActive(true);
            profile.mainTexture = profileThumb;
        }
        else
            profile.gameObject.SetActive(false);
    }

    /// <summary>
    /// Disabling the tweens halts them where they are; StartTween rewinds them and plays them
    /// again, since Play re-enables a tweener.
    /// </summary>
    public override void OffTweener()
    {
        for(int i = 0; i < arrTweenPos.Length; ++i)
        {
            arrTweenPos[i].enabled = false;
        }
        for (int i = 0; i < arrTweenAlpha.Length; ++i)
        {
            arrTweenAlpha[i].enabled = false;
        }
        for (int i = 0; i < arrTweenScale.Length; ++i)
        {
            arrTweenScale[i].enabled = false;
        }
    }
}
