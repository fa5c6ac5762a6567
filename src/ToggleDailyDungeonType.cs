/*
 * A weekday button in the daily dungeon popup, enabled with its open effect played only when
 * weekDay_ is in the player's dungeon list.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/DailyDungeon/ToggleDailyDungeonType")]
public class ToggleDailyDungeonType : MonoBehaviour
{
	public UIButton btn_;
	public int weekDay_;
	public GameObject parentObject_;
	public CustomEffectComponent _openEffect;

	void OnEnable()
	{
		btn_.isEnabled = false;
		for(int i=0; i<FriendManager.instance.myData.dailyData.dungeon_list.Count; i++)
		{
			if(FriendManager.instance.myData.dailyData.dungeon_list[i] == weekDay_)
			{
				btn_.isEnabled = true;	
				_openEffect.Play();
				break;
			}
		}
	}

	void OnClick()
	{		
		// The parent's OnClickDailyType receives the weekday; DontRequireReceiver keeps this from
		// erroring if no handler exists.
		parentObject_.SendMessage("OnClickDailyType", weekDay_, SendMessageOptions.DontRequireReceiver);
	}
}
