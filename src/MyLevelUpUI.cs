/*
 * Level-up result popup for a character. Show reads the server's JSON reply to update cash,
 * experience, the mission list and the max-level list, sends refresh and level-up events, plays a
 * sound and shows the stats before and after. While it is open, input on the other UI cameras is
 * turned off. Closing it restores that input and re-shows the max-level popup if it is open.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

[AddComponentMenu( "Script/UI/newLobby/popup/MyLevelUpUI" )]
public class MyLevelUpUI : MonoBehaviour
{
	private static MyLevelUpUI instance_;
	/// <summary>
	/// Finds a scene instance or instantiates the bundled prefab, then deactivates it on first
	/// access.
	/// </summary>
	public static MyLevelUpUI instance
	{
		get
		{
			if (null == instance_)
			{
				instance_
					= FindObjectOfType(typeof(MyLevelUpUI)) as MyLevelUpUI;
				
				if (null == instance_)
				{
					GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/MyLevelUpUI.prefab");
					
					GameObject instanceObj
						= GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity)
							as GameObject;
					
					instance_ = instanceObj.GetComponent<MyLevelUpUI>();
				}
				
				instance_.gameObject.SetActive(false);
			}
			
			return instance_;
		}
	}
	
	public UICamera rootCamera;
	
	public UILabel prevLvLabel;
	public UILabel prevHpLabel;
	public UILabel prevAtkLabel;
	public UILabel prevDefLabel;
	
	public UILabel afterLvLabel;
	public UILabel afterHpLabel;
	public UILabel afterAtkLabel;
	public UILabel afterDefLabel;
	
	public UILabel descLabel;
	
	/// <summary>
	/// UI cameras whose collision Show turned off; Hide turns only these back on.
	/// </summary>
	private List<UICamera> cameraList_
		= new List<UICamera>();
	
	void OnDestroy()
	{
		instance_ = null;
	}
	
	private void Hide()
	{
		if (false == gameObject.activeSelf)
			return;
		
		EnableCollision(true);
		
		gameObject.SetActive(false);
		
		// Shows the max-level popup again with argument 2 when it is already open.
		if (true == MaxLevelPopupUI.IsOpen())
			MaxLevelPopupUI.instance.Show(2);
	}
	
	void onClickOK()
	{
		Hide();
	}

	/// <summary>
	/// The character's level is read before parsing, so it stays the old level. The value under
	/// "result_lv", kept in changedLvDiff, is passed to UpdateUI as the new level.
	/// </summary>
	public void Show(CharacterData data, string text)
	{
		gameObject.SetActive(true);
		EnableCollision(false);
		
		int curLv = data.level;
		int changedLvDiff = 0, subCash = 0;
		int add_lv = 0;
		
		JsonReader jr = new JsonReader(text);
		while (jr.Read())
		{
			if (JsonUtil.IsPropertyName( jr, "cash"))
			{
				//기존 캐쉬 값과 new msg 로오는 캐쉬값을 비교
				int waitCash = JsonUtil.GetValueInt( jr );
				subCash = FriendManager.instance.myData.cash - waitCash;
				FriendManager.instance.myData.cash = waitCash;
			}
			else if (JsonUtil.IsPropertyName(jr, "result_exp"))
			{
				//캐릭터 경험치
				data.exp = JsonUtil.GetValueInt(jr);
			}
			else if (JsonUtil.IsPropertyName(jr, "result_lv"))
			{
				//캐릭터 레벨
				changedLvDiff = JsonUtil.GetValueInt(jr);
			}
			else if (JsonUtil.IsPropertyName(jr, "add_lv"))
			{
				//증가한 캐릭터 레벨
				add_lv = JsonUtil.GetValueInt(jr);
			}
			else if (JsonUtil.IsPropertyName(jr, "mission_list"))
			{
				MissionManager.UpdateMissionList(jr, true, true);
			}
			else if (JsonUtil.IsPropertyName(jr, "maxlv_list"))
			{
				CharacterDataManager.UpdateMaxLvList(jr);
			}
		}
		jr.Close();
		
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent( new CustomEventObj(CustomEventObj.UI_UPDATE ) );
		
		CustomEventObj eventObj = new CustomEventObj( CustomEventObj.UI_RANDOM_LEVELUP );
		eventObj.arguments.Add( "csn", data.csn);
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent( eventObj );

		//	SE	레벨 업
		AudioManager.PlaySFX("level up");

		UpdateUI(data, curLv, changedLvDiff);

		// A gain of 10 or more levels in add_lv posts a level-up chat message with that number.
		if( add_lv >= 10 )
		{
			ChatUI.SendChat("LEVELUP",add_lv.ToString());
		}
	}
	
	/// <summary>
	/// The description shows nextLv minus prevLv, so going from 12 to 15 shows 3. Stats for both
	/// levels come from the same status lookup.
	/// </summary>
	private void UpdateUI(CharacterData data, int prevLv, int nextLv)
	{
		prevLvLabel.text = prevLv.ToString();
		afterLvLabel.text = nextLv.ToString();
		
		descLabel.text = string.Format(Localization.Localize("LOBBY8"), nextLv - prevLv);
		
		sStatusData statusData;
		
		statusData = CharacterDataManager.GetStatusData(data.csn, data.character, prevLv, CharacterType.Player, false, data.skinIdx, true);
		
		prevHpLabel.text = statusData.hp.ToString();
		prevAtkLabel.text = statusData.atk.ToString();
		prevDefLabel.text = statusData.def.ToString();
		
		statusData = CharacterDataManager.GetStatusData(data.csn, data.character, nextLv, CharacterType.Player, false, data.skinIdx, true);
		
		afterHpLabel.text = statusData.hp.ToString();
		afterAtkLabel.text = statusData.atk.ToString();
		afterDefLabel.text = statusData.def.ToString();
	}
	
	/// <summary>
	/// Disable and enable calls need to pair. Disabling rebuilds the list from the cameras, except
	/// rootCamera, that still have collision on.
	/// </summary>
	private void EnableCollision(bool enable)
	{
		if (false == enable)
		{
			cameraList_.Clear();
			UICamera[] cams = FindObjectsOfType(typeof(UICamera)) as UICamera[];
			
			foreach (UICamera cam in cams)
			{
				if (cam == rootCamera)
					continue;
				
				if (cam.IsCollisionEnabled())
				{
					cam.EnableCollision(false);
					cameraList_.Add(cam);
				}
			}
		}
		else
		{
			foreach (UICamera cam in cameraList_)
				cam.EnableCollision(true);
		}
	}
}
