/*
 * Static helpers that check whether a character is in use in a team deck, in the chance land
 * registration or in the arena list, set alpha on child widgets, and decide whether a login reward
 * is due. They read the current player's data from FriendManager.instance.myData and from
 * GameSettings, so both must be loaded first.
 */
using UnityEngine;

public partial class CommonUtil 
{
    public static bool IsUsingDeckCharacter(ICharacterData data)
    {
        foreach (TeamDeckData deck_data in FriendManager.instance.myData.teamDeck_list)
        {
            // A character is in use if its csn matches any of the three slots of any deck.
            if (data.csn == deck_data.csn || data.csn == deck_data.csn2 || data.csn == deck_data.csn3)
            {
                return true;
            }
        }
        if (ChanceLandDataManager.instance.IsRegistedCharacter(data.csn))
        {
            return true;
        }
        return false;
    }

    public static bool IsUsingArenaCharacter(CharacterData data)
    {
        int count = FriendManager.instance.myData.arenaCsnList.Count;
		for (int i = 0; i < count; i++)
		{
            if (FriendManager.instance.myData.arenaCsnList[i] == data.csn)
            {
                return true;
            }
        }
        return false;
    }

    public static void SetAlpha(GameObject obj,float _alpha)
    {
        UIWidget[] widget = null;
        // Objects carrying a UIPanel are left unchanged; otherwise every child widget, inactive
        // ones included, gets the alpha.
        if (obj.GetComponent<UIPanel>() == null)
        {
            widget = obj.GetComponentsInChildren<UIWidget>(true);
        }
        if (widget != null)
        {
            foreach (UIWidget _w in widget)
            {
                _w.alpha = _alpha;
            }
        }

    }

    public static bool isLoginMissionReward()
    {
        int acc_login_reward_count = FriendManager.instance.myData.acc_login_reward_count;      // 몇 번 보상을 받았는가
        int acc_login_count = FriendManager.instance.myData.acc_login_count;                    // 며칠 로그인을 했는가
        // Stays int.MaxValue when no entry is unclaimed, so the check below fails for any smaller
        // login count.
        int target = int.MaxValue;

        foreach (AccLoginRewardData data in GameSettings.instance.AccLoginRewardDataList)
        {
            if (data.day_count > acc_login_reward_count)                  // 보상을 받지 않음 == 보상을 줘야함
            {
                // Takes the first entry in list order past the claimed count: with 3 claimed and
                // entries 1,3,5,7, target is 5, and 6 login days returns true.
                target = data.day_count;
                break;
            }
        }

        // 받지 않은 보상 중 가장 빠른 보상(target) 이 접속 일수(acc_login_count) 보다 짧다면  
        if (target <= acc_login_count)
        {
            return true;
        }

        return false;
    }
}
