/*
 * Fills a boss detail panel for the player's own boss: its portrait, name, description and two
 * point texts. Awake reads the boss id once from the friend manager's own data. Each time the
 * object is enabled, UpdateUI rescans the bossInfo JSON text asset for that id.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/BossMode/BossInfo")]
public class BossInfo : MonoBehaviour
{
    public BossIMG img;

    public UILabel explainLabel;

    public UILabel mainPointLabel;

    public UILabel nameLabel;

    public UILabel pointLabel;

    private BOSS_ID bossId;

    private void Awake()
    {
        // This is read only once, so a later change to the player's boss shows only after the
        // component is created again. Unity runs Awake before the first OnEnable, so the id is
        // already set for the first refresh.
        this.bossId = (BOSS_ID)FriendManager.instance.myData.boss_id;
    }

    private void OnEnable()
    {
        this.UpdateUI();
    }

    private void UpdateUI()
    {
        TextAsset textAsset = AssetBundleLoader.Load<TextAsset>("text/data/bossInfo.txt");
        LitJson.JsonReader jsonReader = new LitJson.JsonReader(textAsset.text);
        int area = 0;
        BOSS_ID boss_ID = BOSS_ID.NONE;
        string name = string.Empty;
        string explain = string.Empty;
        string main_point = string.Empty;
        string point = string.Empty;
        while (jsonReader.Read())
        {
            // Tokens are compared by their LitJson token enum names. An ObjectEnd closes a record,
            // so the values gathered so far are tested there. Fields are not reset between
            // records, so a record missing a field keeps the previous record's value.
            if ("ObjectEnd" == jsonReader.Token.ToString())
            {
                if (this.bossId == boss_ID)
                {
                    // Only the first matching record is applied. If none matches, the labels keep
                    // the text they already had.
                    this.img.SetData(name, area, boss_ID);
                    this.nameLabel.text = name;
                    this.explainLabel.text = explain;
                    this.mainPointLabel.text = main_point;
                    this.pointLabel.text = point;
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
                else if (JsonUtil.IsPropertyName(jsonReader, "explain"))
                {
                    explain = JsonUtil.GetValue(jsonReader);
                }
                else if (JsonUtil.IsPropertyName(jsonReader, "main_point"))
                {
                    main_point = JsonUtil.GetValue(jsonReader);
                }
                else if (JsonUtil.IsPropertyName(jsonReader, "point"))
                {
                    point = JsonUtil.GetValue(jsonReader);
                }
            }
        }
        jsonReader.Close();
    }
}
