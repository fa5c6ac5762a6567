/*
 * One button on the clear-mission view: it holds the missions assigned to it and shows their
 * combined progress. The parent clears it, appends missions with AddMissionData, then calls
 * UpdateMission. UpdateMission picks the title and image, counts accomplished missions, colors the
 * texture and reports whether the button is locked or complete. A click on an unlocked, unfinished
 * button sends the first unaccomplished stage to the world UI and then closes the view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Script/UI/newLobby/dungeon/ClearMissionInfoBtn")]
public class ClearMissionInfoBtn : MonoBehaviour
{
    //stage 
    const int RegionMissioNum = 6; // region (town, field, dungeon, dungeon, dungeon)
    public Color missionUnopenColor = new Color(0.3f, 0.3f, 0.3f);
    public Color missionNoneColor = new Color(0.3f, 0.3f, 0.3f);
    public Color missionDoneColor = new Color(1.0f, 1.0f, 1.0f);

    public UILabel progressLabel;
    public UILabel titleLabel;
    public UITexture texture;
    public UISprite lockSprite;

    /// <summary>
    /// Index among sibling buttons. Each AddMissionData call overwrites it, so the last value
    /// passed wins.
    /// </summary>
    int btnIndex;
    bool isDone = false;

    List<MissionData> dataList = new List<MissionData>();

    public void ClearMissionData()
    {
        dataList.Clear();
    }

    public void AddMissionData(MissionData _missionData, int _btnIndex)
    {
        dataList.Add(_missionData);
        btnIndex = _btnIndex;
    }

    /// <summary>
    /// Hides the child widgets so a reused button shows nothing until UpdateMission turns them back
    /// on.
    /// </summary>
    void OnDisable()
    {
        progressLabel.gameObject.SetActive(false);
        titleLabel.gameObject.SetActive(false);
        texture.gameObject.SetActive(false);
        if (lockSprite != null)
            lockSprite.gameObject.SetActive(false);
    }

    public bool UpdateMission()
    {        
        int max = 0;

        bool isUnopenMission = CheckUnopenStageMission();

        int current = 0;
        // n region (town, field, dungeon, dungeon, dungeon...)

        if (1 < dataList.Count)
        {
            // With more than one mission, the button stands for a region group of six. The name
            // key adds btnIndex to a base chosen from curRegion: region 3 with btnIndex 1 gives
            // "WORLD_REGION_NAME2", and region 8 with btnIndex 2 gives "WORLD_REGION_NAME8".
            max = RegionMissioNum;
            
            int nameIndex = 0;

            if ((int)DungeonRegion.curRegion < 6)//프론티아
                nameIndex = 1;
            else if ((int)DungeonRegion.curRegion < 11)
                nameIndex = 6;
            else
                nameIndex = 11;


            titleLabel.text = Localization.Localize("WORLD_REGION_NAME" + (nameIndex + btnIndex));
        }
        else
        {
            // A single mission uses a per-stage image. Region 7 with btnIndex 0 loads
            // "ui/dungeonworld/RegionMission/img_clearMission7_1.PNG", and the title ends with the
            // local region number and 1.
            max = 1;

            int regionNum = CommonUtil.GetRegionLocalNum(DungeonRegion.curRegion);
            string fileName = string.Format("{0}{1}_{2}.PNG", "ui/dungeonworld/RegionMission/img_clearMission", (int)DungeonRegion.curRegion, btnIndex + 1);
            texture.mainTexture = AssetBundleLoader.Load<Texture>(fileName);
            titleLabel.text = string.Format("{0}\n{1}-{2}", Localization.Localize("WORLD_REGION_NAME" + (int)DungeonRegion.curRegion), regionNum, btnIndex + 1);
        }


        for (int i = 0; i < dataList.Count; ++i)
        {
            if (dataList[i].accomplish_yn == true)
            {
                ++current;
            }
        }

        progressLabel.gameObject.SetActive(true);
        titleLabel.gameObject.SetActive(true);
        texture.gameObject.SetActive(true);

        isDone = false;

        // Returns true when the button is locked or every mission is done, and false otherwise. A
        // locked button shows raw progress instead of the done text.
        if (isUnopenMission)
        {
            if (lockSprite != null)
                lockSprite.gameObject.SetActive(true);

            texture.color = missionUnopenColor;
            progressLabel.text = string.Format("{0}/{1}", current, max);
            return true;
        }
        else
        {
            if (current >= max)
            {
                texture.color = missionDoneColor;
                progressLabel.text = Localization.Localize("WORLD_MISSOIN_DONE");
                isDone = true;
                return true;
            }
            else
            {
                texture.color = missionNoneColor;
                progressLabel.text = string.Format("{0}/{1}", current, max);

                return current >= max;
            }
        }
    }

    /// <summary>
    /// Reports a lock when any assigned mission's cond1 is an unopened stage index; an empty list
    /// gives false.
    /// </summary>
    bool CheckUnopenStageMission()
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            if (CommonUtil.IsUnopenStageIndex(dataList[i].cond1))
            {
                return true;
            }
        }
        return false;
    }

    public void onClick()
    {
        // While the lock sprite is visible, clicks are ignored.
        if (lockSprite != null && lockSprite.gameObject.activeInHierarchy)
            return;

        if (!isDone)
        {
            // currStageid stays 0 if every mission is accomplished; otherwise it takes the cond1
            // of the first unfinished mission in list order.
            int currStageid = 0;
            foreach(var item in dataList)
            {
                if(item.accomplish_yn == false)
                {
                    currStageid = item.cond1;
                    break;
                }
            }

            // The select event carrying the stage id is dispatched before the close event.
            CustomEventObj eventObj = new CustomEventObj(CustomEventObj.UI_WORLD_SELECT_CLEAR_MISSION);
            eventObj.arguments.Add("param", currStageid);
            GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(eventObj);
            GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_WORLD_CLEAR_MISSION_CLOSE));
        }
    }
}
