/*
 * Plays the result of a character level-up as a panel comparing level, HP, attack and defence
 * before and after. Show takes the character and the server response text, blocks touches on other
 * UI cameras, and parses the response to update cash, experience, missions and max-level lists. It
 * then broadcasts UI refresh events, plays a sound, fills the labels and announces large gains in
 * chat. OnDisable undoes the touch blocking and, if the max-level popup is open, shows it on tab
 * 2; the camera list is the state shared between the two EnableCollision calls.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

[AddComponentMenu("Script/UI/newLobby/manage/Character/MyCharacterLevelUpPanel")]
public class MyCharacterLevelUpPanel : MonoBehaviour 
{
	public UILabel	prevLvLabel;
	public UILabel	prevHpLabel;
	public UILabel	prevAtkLabel;
	public UILabel	prevDefLabel;
	public UILabel	afterLvLabel;
	public UILabel	afterHpLabel;
	public UILabel	afterAtkLabel;
	public UILabel	afterDefLabel;
	public UILabel	descLabel;
	
	List<UICamera> cameraList_ = new List<UICamera>(); // 터치 잠금을 위한 카메라 리스트
	
	private void Awake()
	{

	}

	void OnDisable()
	{
		EnableCollision(true); // 터치 UI 램덤 레벨업 다시 활성화
		
		if(MaxLevelPopupUI.IsOpen())
		{
			AbstractPopupUI<MaxLevelPopupUI>.instance.Show(2); // 캐릭터 관리 탭으로 이동
		}
	}

	public void Show(CharacterData data, string text)
	{
		EnableCollision(false); // 터치 UI 램덤 레벨업 비활성화
		
		gameObject.SetActive(true);
		
		int add_lv = 0;
		
		// Captured before the response is parsed so the panel can show stats at the old level.
		int prevLv = data.level;
		int resultLv = 0;
		int use_cash_amount = 0; //사용한 캐시량
		
		JsonReader reader = new JsonReader(text);
		while(reader.Read())
		{
			if(JsonUtil.IsPropertyName(reader, "cash"))
			{
				int cash = JsonUtil.GetValueInt(reader);
				// Cash spent is the held amount minus the response's remaining cash, e.g. 500 held
				// and 450 returned gives 50; the stored cash is then overwritten.
				use_cash_amount = FriendManager.instance.myData.cash - cash;
				
				FriendManager.instance.myData.cash = cash;
			}
			
			else if (JsonUtil.IsPropertyName(reader, "result_exp"))
            { // 1.37 강화한 캐릭터 레벨과 별도로 적용해주기 위함
				data.exp = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "result_lv"))
            {
				resultLv = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "add_lv"))
			{
				add_lv = JsonUtil.GetValueInt(reader);
			}
			else if (JsonUtil.IsPropertyName(reader, "mission_list"))
			{
				MissionManager.UpdateMissionList(reader, true, true);
			}
            else if (JsonUtil.IsPropertyName(reader, "maxlv_list"))
            {
                CharacterDataManager.UpdateMaxLvList(reader); // 맥스레벨 확인창을 하기 위함
            }
		}
		reader.Close();
		
		// Broadcasts follow parsing so listeners see the updated cash and exp; the random-level-up
		// event carries the csn of the levelled character.
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(new CustomEventObj(CustomEventObj.UI_UPDATE)); // 전체 UI 갱신
		
		CustomEventObj customEventObj = new CustomEventObj(CustomEventObj.UI_RANDOM_LEVELUP);
		customEventObj.arguments.Add("csn", data.csn);
		
		GlobalReferencingMonoBehaviour<EventManager>.Instance.dispatchEvent(customEventObj);
		
		AudioManager.PlaySFX("level up", 0f, false);
		
		UpdateUI(data, prevLv, resultLv); // 캐릭터 레벨업 UI 갱신
		
		// Only gains of 10 or more levels are announced in chat.
		if(add_lv >= 10)
		{
			ChatUI.SendChat("LEVELUP", add_lv.ToString());
		}
	}
	
	private void UpdateUI(CharacterData data, int prevLv, int nextLv)
	{
		prevLvLabel.text = prevLv.ToString();
		afterLvLabel.text = nextLv.ToString();
		
		// The description shows the level gain, e.g. 30 to 42 gives 12; if the response lacked
		// result_lv, nextLv stays 0.
		descLabel.text = string.Format(Localization.Localize("LOBBY8"), (nextLv - prevLv));
		
		
		// Both stat sets come from CharacterDataManager for the same csn, character and skin,
		// differing only in level.
		sStatusData prevStatus = CharacterDataManager.GetStatusData(data.csn, data.character, prevLv, CharacterType.Player, false, data.skinIdx, true);
		prevHpLabel.text = prevStatus.hp.ToString();
		prevAtkLabel.text = prevStatus.atk.ToString();
		prevDefLabel.text = prevStatus.def.ToString();
		
		sStatusData afterStatus = CharacterDataManager.GetStatusData(data.csn, data.character, nextLv, CharacterType.Player, false, data.skinIdx, true);
		afterHpLabel.text = afterStatus.hp.ToString();
		afterAtkLabel.text = afterStatus.atk.ToString();
		afterDefLabel.text = afterStatus.def.ToString();
	}
	
	// 터치 UI 램덤 레벨업 비활성화
	private void EnableCollision(bool enable)
	{
		// Disabling skips this object's own UICamera and records only cameras that had collision
		// on, so re-enabling restores just those and leaves cameras that were already off
		// untouched.
		if ( enable == false )
		{
			UICamera my_camera = this.GetComponent<UICamera>();

			cameraList_.Clear();
			UICamera[] cameras = FindObjectsOfType(typeof(UICamera)) as UICamera[];
			foreach ( UICamera camera in cameras )
			{
				if ( camera == my_camera ) continue;
				
				if ( camera.IsCollisionEnabled() )
				{
					camera.EnableCollision( false );
					cameraList_.Add(camera);
				}
			}
		}
		else
		{
			foreach ( UICamera camera in cameraList_ )
			{
				camera.EnableCollision( true );
			}
		}
	}
}
