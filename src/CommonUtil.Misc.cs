/*
 * Static helpers on the partial CommonUtil class, used by both lobby and in-game code. They
 * classify reward, character and stage ids by numeric range or digit pattern, and set up icons,
 * shaders and tweens on NGUI widgets and renderers. They also gate PlayerPrefs keys by a stored
 * date or bundle version, pack small integers into bit fields, handle back navigation and quick
 * links through LobbySceneBase's scene stack, and provide comparers for sorting. JSON reply
 * readers write into FriendManager's MyData. The methods keep no state of their own and read
 * shared singletons such as SharedData, FriendManager and LobbySceneBase; IsVersionOpenableWithKey
 * and SetVersionOpenableWithKey work as a pair through the same PlayerPrefs key.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using System.Security.Cryptography;

using Monster;


public partial class CommonUtil
{
    /// <summary>
    /// 캐릭터 모델링에 부착된 이펙트 켜고 끄기
    /// </summary>
    /// <param name="character"></param>
    public static void HideCharacterModelEffect(GameObject character)
    {
        // A null object is ignored; GetComponentsInChildren(true) below includes the root itself
        // and inactive descendants, so effects that are already hidden are visited again without
        // harm.
        if (character == null)
            return;

        Transform[] trans = character.GetComponentsInChildren<Transform>(true);

        if (trans.IsNullOrEmpty())
            return;
        
        // The transform array is captured before this loop, so deactivating a parent does not stop
        // its marked children from being visited.
        for (int i = 0; i < trans.Length; i++)
        {
            // The match is a case-sensitive substring test, so any object whose name carries the
            // marker anywhere, e.g. "Wing[Eff]01", is turned off; nothing in this method turns
            // them back on.
            if (trans[i].name.Contains("[Eff]") == true)
            {
                trans[i].gameObject.SetActive(false);
            }
        }
    }



    /// <summary>
    /// 월정액상품인지 체크
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static bool IsMonthlyCashItem(int type)
    {
        // Only these two type values count; any other value, including 0, gives false.
        return type == 28 ||
               type == 36;
    }
    public static bool isOnlyMixCharacter(int character)
    {
        // Inclusive range: 950 and 999 are both true and 949 is false, because 949 ends the
        // isOnlySummonsCharacter range, so the two ranges never overlap.
        return 950 <= character && character <= 999;
    }
    public static bool isOnlySummonsCharacter(int character)
    {
        return 900 <= character && character <= 949;
    }
	
	//명암 인챈트인지 체크
	public static bool IsEnchantCharacter(REWARD_TYPE rewardType) {
		// Both conditions are needed: the value must be at least 10000 and its last two decimal
		// digits must be 11, e.g. 10511 is true while 10512 or 511 are false.
		return 10000 <= (int)rewardType && (int)rewardType % 100 == 11;
	}

    public static bool isTimeBuffItem(REWARD_TYPE rewardType)
    {
        if (rewardType == REWARD_TYPE.BUFFITEM_ATK_DEF1)
            return true;
        
        // Inclusive bounds; any integer between them is accepted, whether or not it is a named
        // REWARD_TYPE member, because only the number is tested.
        if (81101 <= (int)rewardType && (int)rewardType <= 81401)
            return true;

        return false;
    }

    public static string GetTimeString(float remainTime)
    {
        // An exact zero yields an empty string instead of a formatted zero; negative values pass
        // on to TimerManager.GetTimeString.
        if (remainTime == 0)
            return string.Empty;

        // Strictly greater than one day switches to the very short Korean format, so exactly
        // SecPerDay still uses the regular format.
        if (TimeConst.SecPerDay < remainTime)
            return TimerManager.GetVeryShortKoreanTimeString(remainTime);

        return TimerManager.GetTimeString(remainTime);
    }

    public static string GetKoreanTimeString(float remainTime, bool veryShort = true)
    {
        if (remainTime == 0)
            return string.Empty;

        // With veryShort false, durations longer than a day also use the full Korean format.
        if (veryShort && TimeConst.SecPerDay < remainTime)
            return TimerManager.GetVeryShortKoreanTimeString(remainTime);

        return TimerManager.GetKoreanTimeString(remainTime);
    }

    public static bool isLuckyBox(REWARD_TYPE rewardType)
    {
        // Inclusive range 81501 to 81503, plus the one named box below; any other type is false.
        if (81501 <= (int)rewardType && (int)rewardType <= 81503)
            return true;

        if (rewardType == REWARD_TYPE.FIREMAN_EVENT_BOX)
            return true;

        return false;
    }

    //이벤트캐릭터 보상을 보여주기 위한 인트로메시지
    public static bool isReadIntroMessage(REWARD_TYPE rewardType)
    {
        // Exact membership test over this fixed set; any reward type not listed returns false.
        return rewardType == REWARD_TYPE.CRYSTAL_BOX ||
            rewardType == REWARD_TYPE.MISSION_LUCKY_BOX ||
            rewardType == REWARD_TYPE.GUILDBATTLE_VICTORY_BOX ||
            rewardType == REWARD_TYPE.GUILDBATTLE_DRAW_BOX ||
            rewardType == REWARD_TYPE.GUILDBATTLE_DEFEAT_BOX ||
            rewardType == REWARD_TYPE.CHRISMAS_EVENT_BOX_OLD ||
            rewardType == REWARD_TYPE.CHRISMAS_EVENT_BOX_NORMAL ||
            rewardType == REWARD_TYPE.CHRISMAS_EVENT_BOX_RARE ||
            rewardType == REWARD_TYPE.EVENT_CHRISTMAS_BOX ||
            rewardType == REWARD_TYPE.GROW_MATERIAL_BOX ||
            rewardType == REWARD_TYPE.PREMIUM_MONTH_REWARD ||
            rewardType == REWARD_TYPE.GOLD_RAID_BOX ||
            rewardType == REWARD_TYPE.SILVER_RAID_BOX ||
            rewardType == REWARD_TYPE.BRONZE_RAID_BOX ||
            rewardType == REWARD_TYPE.BUFF_RAID_REWARD1 ||
            rewardType == REWARD_TYPE.BUFF_RAID_REWARD2;
    }

    /// <summary>
    /// REWARD_TYPE이 캐릭터티켓ID인지 체크하고 그 별수를 구한다.
    /// 랜덤별이면 별개수 fromGrade와 toGrade가 다르며, 
    /// 랜덤이 아니면 fromGrade와 toGrade가 같다.
    /// </summary>
    /// <param name="rewardType"></param>
    /// <param name="fromGrade"></param>
    /// <param name="toGrade"></param>
    public static void GetCharacterTicketGrade(REWARD_TYPE rewardType, out int fromGrade, out int toGrade)
    {
        // Branches are tested top to bottom and the first match wins. Grades come either from
        // fixed numbers or from digits of the reward id, e.g. ids 66 to 69 map to 1 to 4 by
        // subtracting 65, and the immortal tickets keep the part of their id from the thousands
        // digit up.
        if (101 <= (int)rewardType && (int)rewardType <= 601)
        {
            // Example: 301 gives 3 and 3; integer division drops the remainder, so 350 also gives
            // 3.
            fromGrade = toGrade = (int)rewardType / 100;
        }
        else if (rewardType == REWARD_TYPE.CHARACTER_GACHA7)
        {
            fromGrade = 7;
            // Unlike the 5 to 7 span further down, this pair ends at 103, the same number the
            // CHARACTER_GACHANATURE branch uses for both of its grades.
            toGrade = 103;
        }
        else if (rewardType == REWARD_TYPE.CHARACTER_GACHA57)
        {
            fromGrade = 5;
            toGrade = 103;
        }
        else if (rewardType == REWARD_TYPE.CHARACTER_ATTACK_GACHA7 ||
                 rewardType == REWARD_TYPE.CHARACTER_COMPLEX_GACHA7 ||
                 rewardType == REWARD_TYPE.CHARACTER_SUPPORT_GACHA7 ||
                 rewardType == REWARD_TYPE.CHARACTER_DEFENCE_GACHA7 ||
                 rewardType == REWARD_TYPE.CHARACTER_GACHA_GUARDIAN_5 ||
                 rewardType == REWARD_TYPE.CHARACTER_GACHA_GUARDIAN_6 ||
                 rewardType == REWARD_TYPE.CHARACTER_GACHA_GUARDIAN_7)
        {
            //5성~7성의 전체 영웅의 가챠티켓 또는 , 7성의 타입별 영웅의 가챠티켓
            //5성~7성 가디언 가챠티켓
            fromGrade = toGrade = (int)rewardType / 100;
        }
		else if(66 <= (int)rewardType
			&& (int)rewardType <= 69)
		{
			//명암 5성 인챈트 가챠티켓
			fromGrade = toGrade = (int)rewardType - 66 + 1;
		}
        else if (rewardType == REWARD_TYPE.CHARACTER_GACHA_IMMORTAL_5 ||
                 rewardType == REWARD_TYPE.CHARACTER_GACHA_IMMORTAL_6 ||
                 rewardType == REWARD_TYPE.CHARACTER_GACHA_IMMORTAL_7)
        {
            //불멸 5,6,7성 가챠티켓
            fromGrade = toGrade = (int)rewardType / 1000;
        }
        else if (rewardType == REWARD_TYPE.CHARACTER_GACHA_DEVILDOM_5_7 ||
                 rewardType == REWARD_TYPE.CHARACTER_GACHA_HEAVEN_5_7)
        {
            //파멸,신의 5,6,7성 가챠티켓
            fromGrade = 5;
            // Both ends here are star counts, so fromGrade differs from toGrade, as the summary
            // describes for random tickets.
            toGrade = 7;
        }
        else if (rewardType == REWARD_TYPE.CHARACTER_GACHAORIENTAL)
        {
            //縱령 4성
            fromGrade = 100;
            // fromGrade and toGrade are equal, one fixed value per ticket kind: 100 here, then
            // 101, 102 and 103 in the next three branches.
            toGrade = 100;
        }
        else if (rewardType == REWARD_TYPE.CHARACTER_GACHADESTRUCTION)
        {
            //파멸록 4성
            fromGrade = 101;
            toGrade = 101;
        }
        else if (rewardType == REWARD_TYPE.CHARACTER_GACHABORDERLINE)
        {
            //국경록 4성
            fromGrade = 102;
            toGrade = 102;
        }
        else if (rewardType == REWARD_TYPE.CHARACTER_GACHANATURE)
        {
            //자유록 4성
            fromGrade = 103; 
            toGrade = 103;
        }
        else if (rewardType == REWARD_TYPE.CHARACTER_GACHA_SPIRITUAL_GUARD)
        {
            //영수 부르기
            fromGrade = 100;
            // This pair spans 100 to 103, the full set of values the four single-kind branches
            // above use.
            toGrade = 103;
        }
        else
        {
            // Any other id is read as decimal digits: the ten-thousands digit is fromGrade and the
            // thousands digit is toGrade, e.g. 57001 gives 5 and 7; ids below 1000 end here with 0
            // and 0.
            fromGrade = (int)rewardType / 10000 % 10;
            toGrade = (int)rewardType / 1000 % 10;
        }
    }

    public static bool isGuildMonsterSatiety(REWARD_TYPE rewardType)
    {
        // Inclusive range 85010 to 85014; everything else is false.
        if (85010 <= (int)rewardType && (int)rewardType <= 85014)
            return true;

        return false;
    }

    public static List<T> Randomize<T>(List<T> list)
    {
        // The result is built by drawing random indexes until the input runs out, so the caller's
        // list ends empty and must be copied first if it is still needed; an empty input returns
        // an empty list.
        var L = new List<T>();
        while (0 < list.Count)
        {
            // The int overload of Random.Range excludes the upper bound, so r is always a valid
            // index from 0 to Count - 1.
            var r = UnityEngine.Random.Range(0, list.Count);
            L.Add(list[r]);
            list.RemoveAt(r);
        }

        return L;
    }

    public static void CheckQuit()
    {
        // The camera for layer 10 is tried first and layer 5 second; with neither found, or with
        // the found camera's object inactive, the back press is ignored.
        Camera cam = NGUITools.FindCameraForLayer(10);
        if (null == cam) cam = NGUITools.FindCameraForLayer(5);
        if (null == cam) return;
        if (false == cam.gameObject.activeSelf) return;

        UICamera uiCam = cam.GetComponent<UICamera>();
        if (null == uiCam) return;
        // While the UI camera is not accepting input, the press is also ignored, so no sound plays
        // and no scene changes.
        if (false == uiCam.IsCollisionEnabled()) return;

        // The click sound plays after all those gates pass and before the scene-specific handling,
        // so it also sounds in scenes whose branch below does nothing.
        AudioManager.PlaySFX("click_01", 0f, false);

        if (LobbySceneBase.IsCurrentScene(LobbyScene.Main))
        {
            // In the main lobby, a closed GNB menu leads to the platform exit prompt; an open menu
            // instead receives the Home button event through EventManager.
            if (LobbyMainNew.instance.GetGnbMenuState() == GNBMenuState.CLOSE)
                PlatformPlugins.instance.ShowExit();
            else
                Monster.EventManager.SendEvent(GlobalEvents.GNB_OnClickButton, true, GNB.GNBButtonType.Home);

            return;
        }
        else if (LobbySceneBase.IsCurrentScene(LobbyScene.GrandArena))
        {
            // do nothing
            return;
        }
        else if (LobbySceneBase.IsCurrentScene(LobbyScene.HallOfFrame))
        {
            // do nothing
            return;
        }
        else if (LobbySceneBase.IsCurrentScene(LobbyScene.Undertemple))
        {
            // do nothing
            return;
        }
        else if (LobbySceneBase.IsCurrentScene(LobbyScene.Manage))
        {
                // While the character info window is showing, the press is left to it and the
                // scene is not switched.
                if (CharacterInfoManage.isShow() == true)
                    return;

                LobbySceneBase.instance.SwitchToPrevScene();
        }
        else if (LobbySceneBase.IsCurrentScene(LobbyScene.Shop))
        {
            if (ShopMain.instance != null)
            {
                // An open gift friend list is hidden first; only when it is already hidden does
                // back leave the shop.
                if (ShopMain.instance.ShopItemList.giftFriendListCamera.gameObject.activeSelf)
                {
                    ShopMain.instance.ShopItemList.giftFriendListCamera.gameObject.SetActive(false);
                }
                else
                {
                    LobbySceneBase.instance.SwitchToPrevScene();
                }
            }
            else
            {
                LobbySceneBase.instance.SwitchToPrevScene();
            }
        }
        else if (LobbySceneBase.IsCurrentScene(LobbyScene.GuildBattleField))
        {
            // do nothing
            return;
        }
        else if (LobbySceneBase.IsCurrentScene(LobbyScene.History))
        {
            // Scenes with their own back handler get the call when their instance exists; without
            // an instance they fall back to the previous scene.
            if (HistoryMain_New.instance != null)
            {
                HistoryMain_New.instance.ClickBack();
            }
            else
            {
                LobbySceneBase.instance.SwitchToPrevScene();
            }
        }
		else if(LobbySceneBase.IsCurrentScene(LobbyScene.MainQuest)) {
			if(null != MainQuestMain.instance) {
				MainQuestMain.instance.OnClickBack();
			}
			else {
				LobbySceneBase.instance.SwitchToPrevScene();
			}
		}
        else if (LobbySceneBase.IsCurrentScene(LobbyScene.Raid))
        {
            // do nothing
            return;
        }
        else
        {
            // Any scene not listed above goes back one step on the lobby's scene stack.
            LobbySceneBase.instance.SwitchToPrevScene();
        }
    }



    public static bool IsInLobby()
    {
        return LobbySceneBase.instance != null;
    }

    public static bool IsInGame()
    {
        // Either of the two level singletons counts, so PvP levels are in-game too; the lobby and
        // game checks are independent of each other.
        return LevelBase.instance != null || LevelBase_pvp.instance != null;
    }



    ///Returns an MD5 hash of the inputed string in hexadecimal format
    ///<param name="strToEncrypt">String to be hashed</param>
    public static string MD5Sum(string strToEncrypt)
    {
        // The text is encoded as UTF-8 before hashing, so non-ASCII input is hashed by its UTF-8
        // bytes.
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);
        string hashString = string.Empty;
        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Convert.ToString(byte, 16) yields lowercase hex without a leading zero, so PadLeft
            // keeps two digits per byte, e.g. 0x0a becomes "0a"; the 16 MD5 bytes give 32
            // characters.
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }

    public static bool CheckCheatingInGame()
    {
        // Checks run in order and the first hit returns true: equal csn values among the player
        // and the two slots, then equal character ids among their data, then an enchant level
        // above 5, then a level above 30 on any of the three.
        if (SharedData.myCsn == SharedData.slot[0].get())
            return true;

        if (SharedData.myCsn == SharedData.slot[1].get())
            return true;

        if (SharedData.slot[0].get() == SharedData.slot[1].get())
            return true;

        // The three GetMyCharacterData results are used without null checks, so each csn is
        // expected to resolve to data.
        var myData = FriendManager.instance.GetMyCharacterData(SharedData.myCsn);
        var slot0Data = FriendManager.instance.GetMyCharacterData(SharedData.slot[0].get());
        var slot1Data = FriendManager.instance.GetMyCharacterData(SharedData.slot[1].get());

        if (myData.character == slot0Data.character)
            return true;

        if (myData.character == slot1Data.character)
            return true;

        if (slot0Data.character == slot1Data.character)
            return true;

        if (myData.enchant_lv > 5)
            return true;

        if (slot0Data.enchant_lv > 5)
            return true;

        if (slot1Data.enchant_lv > 5)
            return true;

        if (myData.level > 30)
            return true;

        if (slot0Data.level > 30)
            return true;

        if (slot1Data.level > 30)
            return true;
        
        return false;
    }

    public static void SetCharacterTexture(UITexture texture, int character, int enchantLv = 0, bool isResize = false)
    {
        // Training-class characters use an icon name built from the character and enchant level;
        // other characters use their plain id as the file name.
        var charClass = CharacterDataManager.GetCharacterClass(character);

        Texture tex = null;

        if (CharacterDataManager.IsTrainingCharacterWithClass(charClass))
            tex = AssetBundleLoader.Load<Texture>("ui/character/"+ GetCharacterIconName(character, enchantLv) +".png");
        else
            tex = AssetBundleLoader.Load<Texture>("ui/character/" + character + ".png");

		// When that file is missing, the id divided by 100 is tried, e.g. 12345 falls back to
		// "ui/character/123.png".
		if( null == tex ) {
			tex = AssetBundleLoader.Load<Texture>("ui/character/" + character/100 + ".png");
		}

        // Every character texture shares this one alpha mask, which is assigned to the material's
        // _AlphaTex.
        Texture a = AssetBundleLoader.Load<Texture>("ui/character/alpha.png");

        // If both loads fail, the UITexture is left unchanged.
        if (null != tex)
        {
            texture.mainTexture = tex;
            // The shader is set on both the widget and its material, and texture.material is used
            // here without a null check.
            texture.shader = Shader.Find("Extend/UI");
            
            texture.material.shader = Shader.Find("Extend/UI");
            texture.material.SetTexture("_AlphaTex", a);

            // Resizing copies the source size in pixels, so the widget shows the image at 1:1.
            if (isResize == true)
            {
                texture.width = tex.width;
                texture.height = tex.height;
            }
        }
    }

    //흑백화
    public static void SetGrayScaleTextue(UITexture texture, bool onGray)
    {
        // A missing widget or material is skipped; otherwise _GrayScale is set to 1 or 0.
        if(texture == null || texture.material == null)
            return;

        texture.material.SetFloat("_GrayScale", onGray ? 1f : 0f);
    }

    public static void SetExtendEquipTexture(UITexture equipTexture, string path)
    {
        // A path without ".png" anywhere in it gets the extension appended, e.g. "ui/equip/sword"
        // becomes "ui/equip/sword.png".
        if (path.Contains(".png") == false)
        {
            path += ".png";
        }

        Texture tex = AssetBundleLoader.Load<Texture>(path);
        // The alpha mask is the shared equip_alpha file in the same folder, e.g.
        // "ui/equip/equip_alpha.png".
        Texture a = AssetBundleLoader.Load<Texture>(CommonUtil.GetEquipAlphaTexturePath(path));
        SetExtendTexture(equipTexture, tex, a);
    }

    public static void SetExtendTexture(UITexture texture, Texture tex, Texture a)
    {
        texture.mainTexture = tex;

        // With an alpha texture the Extend/UI shader is used, and without one Unlit/Transparent
        // Colored; the widget and any existing material get the same shader so they stay in step.
        if (a != null)
        {
            texture.shader = Shader.Find("Extend/UI");
            if (null != texture.material) texture.material.shader = Shader.Find("Extend/UI");
        }
        else
        {
            texture.shader = Shader.Find("Unlit/Transparent Colored");
            if (null != texture.material) texture.material.shader = Shader.Find("Unlit/Transparent Colored");
        }

        // The mask is assigned even when null, which clears any mask left from an earlier call.
        texture.alphaTexture = a;
    }

    public static string GetAlphaTexturePath(string path)
    {
        // Example: "ui/a/b.png" gives "ui/a/b_alpha.png".
        return System.IO.Path.GetDirectoryName(path) + "/" + System.IO.Path.GetFileNameWithoutExtension(path) + "_alpha" + System.IO.Path.GetExtension(path);
    }

    public static string GetEquipAlphaTexturePath(string path)
    {
        return System.IO.Path.GetDirectoryName(path) + "/equip_alpha" + System.IO.Path.GetExtension(path);
    }

    public static string GetDarkStoneAlphaTexturePath(string path)
    {
        // Example: "ui/a/b.png" gives "ui/a/alpha.png", one mask shared by the whole folder.
        return System.IO.Path.GetDirectoryName(path) + "/alpha" + System.IO.Path.GetExtension(path);
    }

    public static void SetRendererSortingOrder(GameObject obj, int sortOrder)
    {
        // Without the includeInactive flag, only renderers on active objects are changed; inactive
        // children keep their old order.
        var renderers = obj.GetComponentsInChildren<Renderer>();

        if (renderers != null && 0 < renderers.Length)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                if (renderers[i].sortingOrder != sortOrder)
                {
                    renderers[i].sortingOrder = sortOrder;
                }
            }
        }
    }

    public static void ChangeToFresnelShader(GameObject obj)
    {
        // Inactive children are included here, unlike in SetRendererSortingOrder; the shadow plane
        // is skipped by exact object name.
        Renderer[] renderers = obj.GetComponentsInChildren<Renderer>(true);

        foreach (Renderer renderer in renderers)
        {
            if (renderer.gameObject.name == "shadow_plane")
            {
                continue;
            }

            string renderShaderName = renderer.material.shader.name;

            // Only the two listed mobile shaders are replaced, matched by exact shader name;
            // renderers on any other shader keep it.
            if (renderShaderName == "Mobile/Vertex Colored" || renderShaderName == "Mobile/Transparent/Vertex Color Zwrite")
            {
                renderer.material.shader = Shader.Find("Custom/FresnelShader");
            }
        }
    }

    public static int GetDarkEnchantMaxLevelByCharacterGrade(int grade)
    {
        // Lower grades allow more dark enchant levels: 5 gives 15, 4 gives 20 and 3 gives 25; any
        // other grade returns -1.
        if (grade == 5)
        {
            return 15;
        }
        else if (grade == 4)
        {
            return 20;
        }
        else if (grade == 3)
        {
            return 25;
        }

        return -1;
    }

    public static bool isDarkEnchanted(CHARACTER_CLASS characterClass, int grade, int enchantLevel)
    {
        // Pets never count; other characters of grade 3 to 5 count once their enchant level
        // exceeds CommonConst.MaxEnchantLevel.
        if (characterClass != CHARACTER_CLASS.PET &&
            3 <= grade && grade <= 5)
        {
            if (enchantLevel > CommonConst.MaxEnchantLevel)
                return true;
        }

        return false;
    }

    /// <summary>
    /// "date + key_name"으로 PlayerPrefs에 설정되어있는 날짜가 오늘 날짜와 달라야 호출가능하다
    /// </summary>
    public static bool IsDailyOpenableWithKey(string key_name)
    {
        // A key that was never written means the item may open.
        if (PlayerPrefs.HasKey(key_name) == false)
            return true;

        long playerPrefsDateSeconds = 0;

        // The stored string is parsed as a long and passed to the DateTime(long) constructor,
        // which reads it as ticks; a value that does not parse returns false.
        if (long.TryParse(PlayerPrefs.GetString(key_name), out playerPrefsDateSeconds))
        {
            DateTime playerPrefsDate = new DateTime(playerPrefsDateSeconds);

            // Only the calendar date is compared, so any stored time on today's local date keeps
            // the item closed until the next day.
            if (DateTime.Today.Year == playerPrefsDate.Year)
            {
                if (DateTime.Today.Month == playerPrefsDate.Month)
                {
                    if (DateTime.Today.Day == playerPrefsDate.Day)
                        return false;  
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// "date + key_name"으로 PlayerPrefs에 설정되어있는 날짜가 30일 경과해야 호출가능하다
    /// </summary>
    /// <param name="key_name"></param>
    /// <returns></returns>
    public static bool IsMonthlyOpenableWithKey(string key_name)
    {
        if (PlayerPrefs.HasKey(key_name) == false)
            return true;
        
        long playerPrefsDateSeconds = 0;

        if (long.TryParse(PlayerPrefs.GetString(key_name), out playerPrefsDateSeconds))
        {
            // The difference in ticks between today's midnight and the stored value is converted
            // to seconds and must exceed TimeConst.SecPerMonth; a value stored later than today's
            // midnight gives a negative number and stays closed.
            float remainSeconds = (float)TimeSpan.FromTicks(DateTime.Today.Ticks - playerPrefsDateSeconds).TotalSeconds;

            if (remainSeconds > TimeConst.SecPerMonth)
                return true;
        }

        return false;
    }

    /// <summary>
    /// "bundle version + key_name"으로 PlayerPrefs에 설정되어있는 버전이 현재 버전과 달라야 호출가능하다
    /// </summary>
    public static bool IsVersionOpenableWithKey(string key_name)
    {
        if (PlayerPrefs.HasKey(key_name) == false)
            return true;
        
        string storedVersion = PlayerPrefs.GetString(key_name);

        // An empty stored string returns false, the same as a stored version equal to the current
        // bundle version; only a different, non-empty version reopens the item.
        if (string.IsNullOrEmpty(storedVersion) == false)
        {
            if (storedVersion != PlatformPlugins.instance.GetBundleVersion())
                return true;
        }
        return false;
    }

    /// <summary>
    /// "bundle version + key_name"으로 PlayerPrefs에 버전을 저장한다 번들버전 텍스트는 PlatformPlugins.GetBundleVersion() 이 가져와야 .
    /// </summary>
    public static void SetVersionOpenableWithKey(string key_name, string value = null)
    {
        // With no value given, the current bundle version is stored, after which
        // IsVersionOpenableWithKey returns false for this key until the bundle version changes.
        if(string.IsNullOrEmpty(value))
            PlayerPrefs.SetString(key_name, PlatformPlugins.instance.GetBundleVersion());
        else
            PlayerPrefs.SetString(key_name, value);
    }

    public static int Int4ToInt1(int v1, int v2, int v3, int v4)
    {
        // Packs four bytes with v1 highest: (1, 2, 3, 4) gives 0x01020304 = 16909060. Inputs are
        // not masked, so each should be 0 to 255; larger or negative values spill into the
        // neighbouring fields, and a v1 above 127 makes the result negative.
        int w4 = v1 << 24;
        int w3 = v2 << 16;
        int w2 = v3 << 8;
        int w1 = v4 << 0;
        int w = (w4 | w3 | w2 | w1);
        return w;
    }

    public static void Int1ToInt4(int v, out int r1, out int r2, out int r3, out int r4)
    {
        // Reverses Int4ToInt1 by shifting and masking each byte, e.g. 16909060 gives 1, 2, 3 and
        // 4; the 0xFF mask cuts off the sign bits that an arithmetic shift of a negative v brings
        // in.
        r1 = ((v >> 24) & 0xFF);
        r2 = ((v >> 16) & 0xFF);
        r3 = ((v >> 8) & 0xFF);
        r4 = ((v >> 0) & 0xFF);
    }

    public static int Int5ToInt1(int v1, int v2, int v3, int v4, int v5)
    {
        // Packs five 4-bit fields with v1 highest, at bit 16: (1, 2, 3, 4, 5) gives 0x12345 =
        // 74565; each value should be 0 to 15, since a larger one overlaps the next field up.
        int w5 = v1 << 16;
        int w4 = v2 << 12;
        int w3 = v3 << 8;
        int w2 = v4 << 4;
        int w1 = v5 << 0;
        int w = (w5 | w4 | w3 | w2 | w1);
        return w;
    }

    public static void Int1ToInt5(int v, out int r1, out int r2, out int r3, out int r4, out int r5)
    {
        // Each field is masked to 4 bits, so a v1 packed above 15 comes back reduced modulo 16.
        r1 = ((v >> 16) & 0xF);
        r2 = ((v >> 12) & 0xF);
        r3 = ((v >> 8)  & 0xF);
        r4 = ((v >> 4)  & 0xF);
        r5 = ((v >> 0)  & 0xF);
    }

    public static long Int5ToLong1(int v1, int v2, int v3, int v4, int v5)
    {
        // Each value is widened to long before shifting, so v1 lands at bits 32 to 39: (1, 2, 3,
        // 4, 5) gives 0x0102030405 = 4328719365; negative inputs sign-extend and set the higher
        // bits.
        long l5 = (long)v1 << 32;
        long l4 = (long)v2 << 24;
        long l3 = (long)v3 << 16;
        long l2 = (long)v4 << 8;
        long l1 = (long)v5 << 0;
        long l = (l5 | l4 | l3 | l2 | l1);
        return l;
    }

    public static void Long1ToInt5(long v, out int r1, out int r2, out int r3, out int r4, out int r5)
    {
        // Masks each byte back out, the inverse of Int5ToLong1 for inputs from 0 to 255.
        r1 = (int)((v >> 32) & 0xFF);
        r2 = (int)((v >> 24) & 0xFF);
        r3 = (int)((v >> 16) & 0xFF);
        r4 = (int)((v >> 8) & 0xFF);
        r5 = (int)((v >> 0) & 0xFF);
    }

    public static int GetRandomInt()
    {
        // The int overload excludes the maximum, so results run from 0 to int.MaxValue - 1.
        return UnityEngine.Random.Range(0, int.MaxValue);
    }

    public static void ResetFadeInOut(GameObject obj)
    {
        if (obj == null)
            return;

        // The object is activated first so its tween can run; GetComponentInChildren then searches
        // the object and its active children, and a UITweener is expected to exist there.
        obj.gameObject.SetActive(true);
        UITweener tween = obj.GetComponentInChildren<UITweener>();
        tween.ResetToBeginning();
        tween.enabled = true;
    }

    public static void ResetTweens(GameObject obj, bool tweenStart)
    {
        // Only the tweens on the object itself are reset, not those on its children.
        ResetTweens(obj.GetComponents<UITweener>(), tweenStart);
    }

    public static void ResetTweens(UITweener[] tweens, bool tweenStart)
    {
        foreach (UITweener tween in tweens)
        {
            tween.ResetToBeginning();
            // Every tween is rewound to its start; tweenStart decides whether it plays from there
            // or stays stopped.
            tween.enabled = tweenStart;
        }
    }

    public static void StopTweens(GameObject obj)
    {
        //활성화되어있지 않은 것의 트윈을 중지시키기 위해서 true.
        UITweener[] tweens = obj.GetComponentsInChildren<UITweener>(true);
        foreach (UITweener tween in tweens)
        {
            tween.ResetToBeginning();
            tween.enabled = false;
        }
    }

    public static void PlayTweens(GameObject obj)
    {
        //활성화되어있지 않은 것의 트윈을 재생시키기 위해서 true.
        UITweener[] tweens = obj.GetComponentsInChildren<UITweener>(true);
        foreach (UITweener tween in tweens)
        {
            // Tweens are enabled without being rewound, so each resumes from its current position.
            tween.enabled = true;
        }
    }

    public static string GetThemeIconName(int stageIndex)
    {
        // The theme is the stage index divided by 10000, e.g. 1210201 gives 121 and 1410100 gives
        // 141.
        var theme = stageIndex / 10000;

        switch (theme)
        {
            case 1: return "ico_nature";
            case 2: return "ico_swamp";
            case 3: return "ico_darkness";
            case 4: return "ico_flame";
            case 5: return "ico_star";
            case 6: return "ico_hero2";
            case 81: return "icon_NCland2";
            case 91: return "ico_destroy2";
            case 101: return "ico_skyroad";
            case 21: return "icon_crack2";
            case 111:
            {
                // Theme 111 splits by region: the three Destruction regions get the black variant,
                // and every other region gets the regular one.
                StageRegion region = GetRegion(stageIndex);
                if (region == StageRegion.Easy_Destruction || region == StageRegion.Normal_Destruction || region == StageRegion.Hard_Destruction)
                    return "icon_eastblack2";
                else
                    return "icon_east2"; 
            }
            case 151: return "ico_chanceland";
            case 121:
            {
                // Three stages of theme 121 have their own icons; the rest of that theme share the
                // borderline icon.
                if (stageIndex == 1210201)
                    return "icon_1210201_2";
                if (stageIndex == 1210202)
                    return "icon_1210202_2";
                if (stageIndex == 1210203)
                    return "icon_1210203_2";

                return "icon_borderline2";
            }
            case 141:
            {
                // The hundreds digit selects the icon, e.g. 1410100 / 100 = 14101, and 14101 % 10
                // = 1 gives icon_CrystalDef2; any digit other than 1 or 2 gives icon_SwampDef2.
                int rawIndex = stageIndex / 100 % 10;

                if (rawIndex == 1)
                    return "icon_CrystalDef2";
                else if (rawIndex == 2)
                    return "icon_LavaDef2";
                else
                    return "icon_SwampDef2";
            }
            case 9: return "ico_balloons";
            default:
            {
                 // For unlisted themes, Frontier stages build the name from their world theme
                 // number, an event-defence state gives the summer icon, and otherwise the result
                 // is an empty string.
                 if (SharedData.GetGameMode(stageIndex) == GameMode.Frontier)
                 {
                     return string.Format("ico_land{0}", GetWorldTheme(stageIndex));
                 }    
				else if(SharedData.IsEventDefence())
				{
					return "icon_landsummer";
				}
				
				return string.Empty;
            }                 
        }     
    }

    public static StageTheme GetStageThemeByStageIndex(int stageIndex)
    {
        StageTheme theme = StageTheme.None;

        GameMode gameMode = SharedData.GetGameMode(stageIndex);
        // Adventure and Frontier derive the theme from the stage index, and Hell uses the hero
        // dungeon theme; the other listed modes map to a fixed theme, and any unlisted mode leaves
        // StageTheme.None.
        if (gameMode == GameMode.Adventure)
        {
            theme = CommonUtil.GetStageTheme(stageIndex);
        }
        else if (gameMode == GameMode.Hell)
        {
            theme = CommonUtil.GetHeroStageDungeonTheme(stageIndex);
        }
        else if (gameMode == GameMode.Frontier)
        {
            theme = CommonUtil.GetStageTheme(stageIndex);
        }
        else if (gameMode == GameMode.DespairWorld)
        {
            theme = StageTheme.Despair;
        }
        else if (gameMode == GameMode.Heaven)
        {
            theme = StageTheme.Heaven;
        }
        else if (gameMode == GameMode.Orient)
        {
            theme = StageTheme.Orient;
        }
        else if (gameMode == GameMode.Borderline)
        {
            theme = StageTheme.Borderline;
        }
        else if (gameMode == GameMode.Chaos)
        {
            theme = StageTheme.Chaos;
        }

        return theme;
    }

    public static CHARACTER_GROUP GetCharacterGroupByStageIndex(int stageIndex)
    {
        StageTheme theme = CommonUtil.GetStageThemeByStageIndex(stageIndex);

        // Themes without a case here, such as Chaos or None, give CHARACTER_GROUP.NONE.
        switch (theme)
        {
            case StageTheme.Nature: return CHARACTER_GROUP.LAND_NATURE;
            case StageTheme.Swamp: return CHARACTER_GROUP.LAND_WATER;
            case StageTheme.Darkness: return CHARACTER_GROUP.LAND_DARKNESS;
            case StageTheme.Fire: return CHARACTER_GROUP.LAND_FIRE;
            case StageTheme.Star: return CHARACTER_GROUP.LAND_STAR;
            case StageTheme.Hero: return CHARACTER_GROUP.LAND_HERO;
            case StageTheme.WorldFrontier: return CHARACTER_GROUP.LAND_FRONTIER;
            case StageTheme.WorldSwamp: return CHARACTER_GROUP.LAND_SWAMP;
            case StageTheme.WorldFortress: return CHARACTER_GROUP.LAND_FORTRESS;
            case StageTheme.WorldLava: return CHARACTER_GROUP.LAND_LAVA;
            case StageTheme.WorldMineral: return CHARACTER_GROUP.LAND_MINERAL;
            case StageTheme.Despair: return CHARACTER_GROUP.LAND_DESPAIR;
            case StageTheme.Heaven: return CHARACTER_GROUP.LAND_HEAVEN;
            case StageTheme.Orient: return CHARACTER_GROUP.LAND_EAST;
            case StageTheme.Borderline: return CHARACTER_GROUP.LAND_BORDERLINE;
            case StageTheme.Daily: return CHARACTER_GROUP.DAILY;
            case StageTheme.Event: return CHARACTER_GROUP.EVENT;
            default: return CHARACTER_GROUP.NONE;
        }
    }

    public static CHARACTER_CATEGORY GetCharacterCategoryByStageIndex(int stageIndex)
    {
        StageTheme theme = CommonUtil.GetStageThemeByStageIndex(stageIndex);

        // Only the five world themes and Despair have a category; every other theme gives
        // CHARACTER_CATEGORY.NONE.
        switch (theme)
        {
			case StageTheme.WorldFrontier: return CHARACTER_CATEGORY.EXPEDITION_LAND_FRONTIER;
			case StageTheme.WorldSwamp: return CHARACTER_CATEGORY.EXPEDITION_LAND_SWAMP;
			case StageTheme.WorldFortress: return CHARACTER_CATEGORY.EXPEDITION_LAND_FORTRESS;
			case StageTheme.WorldLava: return CHARACTER_CATEGORY.EXPEDITION_LAND_LAVA;
			case StageTheme.WorldMineral: return CHARACTER_CATEGORY.EXPEDITION_LAND_MINERAL;
            case StageTheme.Despair: return CHARACTER_CATEGORY.DESPAIR_PATROL;
            default: return CHARACTER_CATEGORY.NONE;
        }
    }

    public static string GetCharacterGroupIconName(CHARACTER_GROUP characterGroup)
    {
        switch (characterGroup)
        {
            case CHARACTER_GROUP.DEVILDOM: return "icon_hell";
            case CHARACTER_GROUP.HEAVENS: return "icon_heaven";
            case CHARACTER_GROUP.MIDDLE_EARTH: return "icon_human";
            case CHARACTER_GROUP.PARTRON_SAINT: return "icon_eastC";
            case CHARACTER_GROUP.GOD_OF_DESTRUCTION: return "icon_eastC2";
            case CHARACTER_GROUP.GOD_OF_DIMENTION: return "icon_eastC3";
            case CHARACTER_GROUP.GOD_OF_NATURE:
                // GOD_OF_NATURE alone depends on UI state: while the history character info popup
                // or the character info window shows, it uses the same icon as LAND_CHAOS.
                if (AbstractPopupUI<HistoryCharacterInfo>.IsShow() || CharacterInfoManage.isShow())
                    return "icon_Defense2";

                return "icon_eastC4";
            case CHARACTER_GROUP.LAND_NATURE: return "ico_nature";
            case CHARACTER_GROUP.LAND_WATER: return "ico_swamp";
            case CHARACTER_GROUP.LAND_DARKNESS: return "ico_darkness";
            case CHARACTER_GROUP.LAND_FIRE: return "ico_flame";
            case CHARACTER_GROUP.LAND_STAR: return "ico_star";
            case CHARACTER_GROUP.LAND_HERO: return "ico_hero2";
            case CHARACTER_GROUP.LAND_FRONTIER: return "ico_land1";
            case CHARACTER_GROUP.LAND_SWAMP: return "ico_land2";
            case CHARACTER_GROUP.LAND_FORTRESS: return "ico_land3";
            case CHARACTER_GROUP.LAND_LAVA: return "ico_land4";
            case CHARACTER_GROUP.LAND_MINERAL: return "ico_land5";
            case CHARACTER_GROUP.LAND_DESPAIR: return "ico_destroy2";
            case CHARACTER_GROUP.DESTRUCTIVE_PET: return "ico_destroy2";
            case CHARACTER_GROUP.LAND_HEAVEN: return "ico_skyroad";
            case CHARACTER_GROUP.HEAVEN_PET: return "ico_skyroad2";
            case CHARACTER_GROUP.PROBATION: return "icon_extra";
            case CHARACTER_GROUP.EVENT: return "ico_balloons";
            case CHARACTER_GROUP.DAILY: return "icon_dailydungeon";
            case CHARACTER_GROUP.LAND_EAST: 
            case CHARACTER_GROUP.EASTLAND_PET:
                return "icon_east2";
            case CHARACTER_GROUP.DESTRUCTION_EAST:
            case CHARACTER_GROUP.DESTRUCTION_PET:
                return "icon_eastblack2";
            case CHARACTER_GROUP.LAND_BORDERLINE: 			
            case CHARACTER_GROUP.BORDERLINE_PET:
                return "icon_borderline2";
            case CHARACTER_GROUP.LAND_CHAOS:
                return "icon_Defense2";
            // Unmapped groups return null, not an empty string, so callers must handle null.
            default: return null;
        }
    }

    public static void RaidAbleEnterCount()
    {
        // Remaining entries are the limit minus the clears; a negative difference is logged and
        // clamped to 0, e.g. a limit of 3 and a count of 5 give 0.
        var diff = FriendManager.instance.myData.raid_clear_limit - FriendManager.instance.myData.raid_clear_count;
        if (diff <= -1)
        {
            Debug.Log("Raid clear count is big than raid clear limit count.");
            diff = 0;
        }

        // COMMON147 receives the remaining count as {0} and the limit as {1}.
        string message = string.Format(Localization.Localize("COMMON147"), diff, FriendManager.instance.myData.raid_clear_limit);

        // The text reaches the top UI through a TOPUI_ENTERCOUNT event on EventManager.Instance,
        // not through a direct call.
        CustomEventObj eventObj = new CustomEventObj(CustomEventObj.TOPUI_ENTERCOUNT);
        eventObj.arguments.Add("title", Localization.Localize("COMMON146"));
        eventObj.arguments.Add("message", message);
        EventManager.Instance.dispatchEvent(eventObj);
    }

    #region quick links and scene shortcuts
    /// <summary>
    /// Goes where a quick link points (a mission's, a banner's or a result screen's "go" button):
    /// option is the stage index for STAGE_NORMAL and the shop sn for SHOP_ITEM. False when the
    /// link leads nowhere.
    /// </summary>
    public static bool QuickLink(QUICK_LINK_TYPE type, string option)
    {
        // A link parameter from data (an event's or a banner's) is a number in text; empty or
        // non-numeric text gives option 0.
        int value = 0;
        int.TryParse(option, out value);
        // With option 0, STAGE_NORMAL keeps the current SharedData.stageIndex and SHOP_ITEM opens
        // the shop with sn 0.
        return QuickLink(type, value);
    }

    public static bool QuickLink(QUICK_LINK_TYPE type, int option)
    {
        LobbySceneBase lobby = LobbySceneBase.instance;
        // Links work only while a lobby exists; otherwise the call returns false and nothing
        // changes.
        if (lobby == null)
        {
            return false;
        }
        switch (type)
        {
            case QUICK_LINK_TYPE.TOWN:
                // TOWN switches scene without pushing anything onto the scene stack.
                lobby.SwitchScene(LobbyScene.Main);
                return true;
            case QUICK_LINK_TYPE.STAGE_NORMAL:
                // Only a positive stage index replaces the current one; the region scene opens on
                // whatever stage SharedData holds.
                if (option > 0)
                {
                    SharedData.stageIndex = option;
                }
                // Most destinations push Main and then switch with keepStack true, so backing out
                // of them returns to the lobby main scene.
                lobby.PushToSceneStack(LobbyScene.Main);
                lobby.SwitchScene(LobbyScene.Dungeon_Region, true);
                return true;
            case QUICK_LINK_TYPE.DUNGEON_UNDERTEMPLE:
                lobby.PushToSceneStack(LobbyScene.Main);
                lobby.SwitchScene(LobbyScene.Undertemple, true);
                return true;
            case QUICK_LINK_TYPE.RAID_NORMAL:
                lobby.PushToSceneStack(LobbyScene.Main);
                lobby.SwitchScene(LobbyScene.Raid, true);
                return true;
            case QUICK_LINK_TYPE.RAID_AWAKEN:
                lobby.PushToSceneStack(LobbyScene.Main);
                lobby.SwitchScene(LobbyScene.RaidEnterUI, true);
                return true;
            case QUICK_LINK_TYPE.BATTLE_TEAM:
                lobby.PushToSceneStack(LobbyScene.Main);
                lobby.SwitchScene(LobbyScene.GrandArena, true);
                return true;
            case QUICK_LINK_TYPE.SHOP_ITEM:
                OpenShopSceneWithSn(option);
                return true;
            case QUICK_LINK_TYPE.SCENE_ORDEAL:
                lobby.PushToSceneStack(LobbyScene.Main);
                lobby.SwitchScene(LobbyScene.Ordeal, true);
                return true;
            case QUICK_LINK_TYPE.SCENE_GROW_HELP:
                OpenGrowHelpMissionScene(true);
                return true;
        }
        // Link types not handled above return false.
        return false;
    }

    /// <summary>Opens the shop on the good with that sn (the shop list falls back to its first tab for an unknown sn).</summary>
    private static void OpenShopSceneWithSn(int sn)
    {
        // The shop scene is switched to first, and UI_OPEN_SHOP_WITH_SN is sent with the sn
        // afterwards.
        LobbySceneBase.instance.SwitchScene(LobbyScene.Shop, true);
        Monster.EventManager.SendEvent(GlobalEvents.UI_OPEN_SHOP_WITH_SN, true, sn);
    }

    public static void OpenShopSceneWithMasterData(ShopMasterData data)
    {
        // Null master data opens the shop with sn 0.
        OpenShopSceneWithSn(data != null ? data.sn : 0);
    }

    /// <summary>Opens the growing help missions; keepStack returns to the scene below when it closes.</summary>
    public static void OpenGrowHelpMissionScene(bool keepStack)
    {
        LobbySceneBase.instance.SwitchScene(LobbyScene.GrowingHelp, keepStack);
    }

    /// <summary>Opens the screen of a mission's kind (main quest, quest or mission list); a quest's
    /// mission selects its quest, which the quest screen shows.</summary>
    public static void GotoMissionScene(int category, int missionId)
    {
        // Any category other than the main quest and quest kinds opens the mission list.
        LobbyScene scene = LobbyScene.Mission;
        if (category == (int)MissionType.MAIN_QUEST)
        {
            scene = LobbyScene.MainQuest;
        }
        else if (category == (int)MissionType.QUEST || category == (int)MissionType.QUEST_EVENT)
        {
            scene = LobbyScene.Quest;
            // The quest found for the mission is stored on MyData before the switch, so it is
            // already in place when the quest scene opens.
            FriendManager.instance.myData.selectQuestData = QuestListManager.instance.GetQuestDataWithMissionID(missionId);
        }
        // Main is pushed first so that going back from the mission screen returns there; missionId
        // is passed on with the scene switch.
        LobbySceneBase.instance.PushToSceneStack(LobbyScene.Main);
        LobbySceneBase.instance.SwitchScene(scene, true, missionId);
    }

    /// <summary>Explains how an immortal (advent) character is gained.</summary>
    public static void OpenImmortalTooltip()
    {
        PopupUI.instance.ShowOk(Localization.Localize("IMMORTAL_TOOLTIP"));
    }
    #endregion

    #region sorting
    /// <summary>Higher grade first, then higher enchant, higher level, lower character id.</summary>
    public static int SortByGrade(CharacterData a, CharacterData b)
    {
        // Comparison delegate for List.Sort; descending fields compare b with a. Example: a of
        // grade 7 against b of grade 6 gives 6.CompareTo(7) = -1, so a sorts first; equal grades
        // fall through to enchant, level and then ascending id.
        int result = b.grade.CompareTo(a.grade);
        if (result == 0) result = b.enchant_lv.CompareTo(a.enchant_lv);
        if (result == 0) result = b.level.CompareTo(a.level);
        if (result == 0) result = a.character.CompareTo(b.character);
        return result;
    }

    /// <summary>Higher grade first, then higher rarity, higher enchant, lower pet id.</summary>
    public static int PetDataSortByGrade(PetData a, PetData b)
    {
        int result = b.grade.CompareTo(a.grade);
        // rare_grade is compared by its integer value, so the enum order decides rarity.
        if (result == 0) result = ((int)b.rare_grade).CompareTo((int)a.rare_grade);
        if (result == 0) result = b.enchant_lv.CompareTo(a.enchant_lv);
        if (result == 0) result = a.character.CompareTo(b.character);
        return result;
    }

    /// <summary>Higher level first, then the grade order.</summary>
    public static int SortByLevelDown(CharacterData a, CharacterData b)
    {
        int result = b.level.CompareTo(a.level);
        // Ties on level reuse SortByGrade, so the character id remains the final tie-break.
        return result != 0 ? result : SortByGrade(a, b);
    }
    #endregion

    #region grade texts and sprites
    /// <summary>Suffix of the TOOLTIPGRADEn texts.</summary>
    public static string ConvertGradeToString(int grade)
    {
        return grade.ToString();
    }

    /// <summary>A character grade as text (e.g. "7 star"), optionally in the grade's colour.</summary>
    public static string GetCommonCharacterGradeText(int grade, bool plain = false, bool colored = true)
    {
        string text = GetCharacterGradeName(grade);
        // Either flag suppresses the colour, so colored matters only when plain is false.
        if (plain || !colored)
        {
            return text;
        }
        // NGUI inline colour markup: [rrggbb] opens the colour and [-] closes it; EncodeColor
        // writes the hex value of the grade colour.
        return "[" + NGUIText.EncodeColor(GetCharacterGradeColor(grade)) + "]" + text + "[-]";
    }

    private static Color GetCharacterGradeColor(int grade)
    {
        // Grades 7 and above share one colour, and grades below 5 use white.
        if (grade >= 7) return new Color(1f, 0.5f, 0.1f);
        if (grade == 6) return new Color(0.8f, 0.3f, 1f);
        if (grade == 5) return new Color(0.3f, 0.6f, 1f);
        return Color.white;
    }

    public static string SelectCostumeGradeText(int grade)
    {
        // The localization key is COSTUME_GRADE followed by the number, e.g. 2 gives
        // COSTUME_GRADE2.
        return Localization.Localize("COSTUME_GRADE" + grade);
    }

    public static string SelectCostumeGradeText(CostumeGrade grade)
    {
        return SelectCostumeGradeText((int)grade);
    }

    public static string GetCostumeGradeText(int grade, bool plain, bool colored)
    {
        string text = SelectCostumeGradeText(grade);
        // Costume grades are shifted by 4 to reuse the character colours: grade 1 takes the
        // grade-5 colour, 2 the grade-6 colour, 3 and above the 7+ colour, and 0 or lower stays
        // white.
        return (plain || !colored) ? text : "[" + NGUIText.EncodeColor(GetCharacterGradeColor(grade + 4)) + "]" + text + "[-]";
    }

    /// <summary>Equipment grades that are announced (event, ancient, legendary and up).</summary>
    public static bool IsSpecialGradeItem(EquipGrade grade)
    {
        // Relies on enum order: every EquipGrade value at or above E_EG_EVENT counts.
        return grade >= EquipGrade.E_EG_EVENT;
    }

    public static string GetSpriteByStrategyType(StrategyType type)
    {
        // Uses the enum's numeric value, e.g. a type with value 3 gives ico_strategy_3.
        return "ico_strategy_" + (int)type;
    }
    #endregion

    #region character kinds and misc checks
    /// <summary>The break-limit material characters (3006 to 3010).</summary>
    public static bool IsBreakLimitMobID(int character)
    {
        return character >= 3006 && character <= 3010;
    }

    /// <summary>The enchant material characters (3001 to 3005).</summary>
    public static bool IsEnchantCharacterID(int character)
    {
        return character >= 3001 && character <= 3005;
    }

    public static bool IsSameString(string a, string b)
    {
        // Ordinal, case-insensitive comparison; two nulls are equal, while a null and any string
        // are not.
        return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>True for the UI layers (effects under a UI root are left alone).</summary>
    public static bool FilterRootLayerName(int layer)
    {
        // The layer index is turned into its name and compared with the four UI layer names; an
        // unnamed layer gives an empty name and therefore false.
        string layerString = LayerMask.LayerToName(layer);
        return CommonConst.LAYER_NAME_UI == layerString || CommonConst.LAYER_NAME_UI_BACK == layerString
            || CommonConst.LAYER_NAME_UI_FADE == layerString || CommonConst.LAYER_NAME_UI_NEW == layerString;
    }

    /// <summary>Equipment stats count in every mode except the ones that fight with bare characters (chance land).</summary>
    public static bool IsApplyEquipmentStatus()
    {
        return SharedData.GetGameMode(-1) != GameMode.CHANCELAND;
    }

    /// <summary>The team (4x4 and silver star) PvP modes, which fight with the PvP team decks.</summary>
    public static bool IsTeamPvP()
    {
        // Both the game mode and SharedData.pvpMode must match; other PvP modes return false.
        return SharedData.GetGameMode(-1) == GameMode.PvP && (SharedData.pvpMode == PVP_Mode.PVPMode_4x4 || SharedData.pvpMode == PVP_Mode.SliverStar);
    }

    /// <summary>The virtual pad can be chosen while its switch is on.</summary>
    public static bool CheckConditionVirtualPad()
    {
        return CommonConst.virtual_pad_enabled;
    }

    /// <summary>1 while a burning time (bonus hours) runs, else 0.</summary>
    public static int IsBurningTime()
    {
        // Returned as 1 or 0 instead of a bool.
        return SharedData.BurningTime ? 1 : 0;
    }

    /// <summary>
    /// The open and close hours of the burning time running now: today's slot of the schedule that
    /// BurningTimeSchedule loaded (getburningmaster) holding the server time, both ends included
    /// as the schedule's own effect counts them. With no schedule loaded or no slot running now,
    /// start and end stay as they were.
    /// </summary>
    public static void ComputeBurningTime(ref int start, ref int end, int burningType)
    {
        // A non-positive burningType or a schedule that has not been created returns early,
        // leaving start and end as they were.
        if (burningType <= 0 || !BurningTimeSchedule.IsCreated())
        {
            return;
        }
        // Local now is converted to server time before taking the date, so the day of week and the
        // minute follow the schedule's clock.
        System.DateTime now = TimerManager.GetLocalDate(SharedData.LocalNowToServerNow());
        SortedDictionary<string, List<ScheduleData>> schedule = BurningTimeSchedule.instance.GetDaySchedule((int)now.DayOfWeek);
        if (schedule == null)
        {
            return;
        }
        // Minute of the day, e.g. 13:30 gives 810.
        int minute = now.Hour * 60 + now.Minute;
        foreach (List<ScheduleData> slot in schedule.Values)
        {
            foreach (ScheduleData data in slot)
            {
                string[] open = data.startTime.Split(':');
                string[] close = data.endTime.Split(':');
                // Times are "HH:mm" text and both ends are inclusive: a slot from "12:00" to
                // "14:00" covers 720 to 840, so 810 matches and gives start 12 and end 14, with
                // minutes dropped. The first match in the dictionary's sorted key order wins.
                if (int.Parse(open[0]) * 60 + int.Parse(open[1]) <= minute && minute <= int.Parse(close[0]) * 60 + int.Parse(close[1]))
                {
                    start = int.Parse(open[0]);
                    end = int.Parse(close[0]);
                    return;
                }
            }
        }
    }
    #endregion

    #region reply parsers
    /// <summary>Reads a list of sold (or failed) soul stones {ssn, item_id, enchant_lv}; sold ones leave the inventory.</summary>
    public static void parseSellSsnList(LitJson.JsonReader reader, bool sold, ref Dictionary<long, SellSoulStoneData> list)
    {
        long ssn = 0;
        int itemId = 0;
        int enchantLv = 0;
        // Reads tokens until the closing bracket of the current array; entries may be bare ssn
        // numbers or objects.
        while (reader.Read())
        {
            if (JsonUtil.IsArrayEndToken(reader))
            {
                break;
            }
            if (JsonUtil.IsObjectStartToken(reader))
            {
                // The fields reset at each object start, so a missing property reads as 0 instead
                // of the previous entry's value.
                ssn = 0;
                itemId = 0;
                enchantLv = 0;
            }
            else if (JsonUtil.IsObjectEndToken(reader))
            {
                // An entry is written when its object closes; the indexer overwrites any existing
                // entry with the same ssn, and an object without an ssn is stored under 0.
                list[ssn] = new SellSoulStoneData(ssn, itemId, enchantLv);
                if (sold)
                {
                    // Only a sold list removes the stones from FriendManager's inventory; a failed
                    // list only records them.
                    FriendManager.instance.RemoveSoulStone(ssn);
                }
            }
            else if (reader.Token == LitJson.JsonToken.Int || reader.Token == LitJson.JsonToken.Long)
            {
                ssn = JsonUtil.GetValueLong(reader);
                // A bare number is taken as an ssn with no details and stored with item id and
                // enchant level 0.
                list[ssn] = new SellSoulStoneData(ssn, 0, 0);
                if (sold)
                {
                    FriendManager.instance.RemoveSoulStone(ssn);
                }
            }
            else if (JsonUtil.IsPropertyName(reader, "ssn"))
            {
                ssn = JsonUtil.GetValueLong(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "item_id"))
            {
                itemId = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "enchant_lv"))
            {
                enchantLv = JsonUtil.GetValueInt(reader);
            }
        }
    }

    /// <summary>Reads the undertemple key charge reply (basement_life, max_basement_life, cash).</summary>
    public static void ParseChargeTemplekey(string text)
    {
        MyData myData = FriendManager.instance.myData;
        // The whole reply text is scanned token by token; a property with one of these names at
        // any depth updates MyData, and absent properties leave their fields unchanged.
        LitJson.JsonReader reader = new LitJson.JsonReader(text);
        while (reader.Read())
        {
            if (JsonUtil.IsPropertyName(reader, "basement_life"))
            {
                myData.basement_life = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "max_basement_life"))
            {
                myData.max_basement_life = JsonUtil.GetValueInt(reader);
            }
            else if (JsonUtil.IsPropertyName(reader, "cash"))
            {
                myData.cash = JsonUtil.GetValueInt(reader);
            }
        }
        reader.Close();
    }

    /// <summary>Reads "gross_per_month": the cash bought this month; a first purchase of the month is still open while it is 0.</summary>
    public static void ParseMonthlyData(LitJson.JsonReader reader, long date)
    {
        int gross = JsonUtil.GetValueInt(reader);
        // A total of zero or less sets the flag true, e.g. 0 gives true and 1200 gives false.
        FriendManager.instance.myData.isMonthlyFirstBuy = gross <= 0;
    }
    #endregion
}
