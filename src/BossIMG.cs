/*
 * Shows a boss portrait, its area icon and its name on NGUI widgets. SetData fills all three
 * directly. noInfoSetBoss instead scans the bossInfo JSON text asset for the record with a
 * matching id and passes that record's name and area to SetData. SetImg turns an area number into
 * an icon sprite name.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/BossMode/BossIMG")]
public class BossIMG : MonoBehaviour
{
    public UISprite areaSprite;

    public UISprite bossImg;

    public UILabel nameLabel;

    /// <summary>
    /// The sprite name comes from the enum's numeric value, so a boss whose value is 7 gets the
    /// sprite img_boss_7.
    /// </summary>
    public void SetData(string name, int area, BOSS_ID bossid)
    {
        nameLabel.text = name;
        this.SetImg(area);
        this.bossImg.spriteName = "img_boss_" + (int)bossid;
    }

    private void SetImg(int areaIndex)
    {
        string text = string.Empty;
        // Any area number other than 1 to 6 or 81 leaves the text empty, so areaSprite gets an
        // empty sprite name.
        switch (areaIndex)
        {
        case 1:
            text = "ico_nature";
            break;
        case 2:
            text = "ico_swamp";
            break;
        case 3:
            text = "ico_darkness";
            break;
        case 4:
            text = "ico_flame";
            break;
        case 5:
            text = "ico_star";
            break;
        case 6:
            text = "ico_hero2";
            break;
        case 81:
            text = "icon_NCland2";
            break;
        }
        this.areaSprite.spriteName = text;
    }

    public void noInfoSetBoss(BOSS_ID bossId)
    {
        TextAsset textAsset = AssetBundleLoader.Load<TextAsset>("text/data/bossInfo.txt");
        LitJson.JsonReader jsonReader = new LitJson.JsonReader(textAsset.text);
        int area = 0;
        BOSS_ID boss_ID = BOSS_ID.NONE;
        string name = string.Empty;
        // Values are collected as property names go by and are not cleared between records, so the
        // id is checked at each object end. The first match is applied and ends the scan; if no
        // record matches, nothing on the widgets changes.
        while (jsonReader.Read())
        {
            if ("ObjectEnd" == jsonReader.Token.ToString())
            {
                if (bossId == boss_ID)
                {
                    this.SetData(name, area, boss_ID);
                    break;
                }
            }
            else if ("PropertyName" == jsonReader.Token.ToString())
            {
                if (JsonUtil.IsPropertyName(jsonReader, "id"))
                {
                    boss_ID = (BOSS_ID)JsonUtil.GetValueInt(jsonReader);
                }
                else if (JsonUtil.IsPropertyName(jsonReader, "name"))
                {
                    name = JsonUtil.GetValue(jsonReader);
                }
                else if (JsonUtil.IsPropertyName(jsonReader, "area"))
                {
                    area = JsonUtil.GetValueInt(jsonReader);
                }
            }
        }
        jsonReader.Close();
    }
}
