using UnityEngine;

/// <summary>
/// A food of the guild monster's food shop that the player drags onto the monster
/// (GuildMonsterEat.OnDrop): its kind, the satiety it gives (with any event bonus) and its shop
/// item.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/GuildMonster/GuildMonsterDragDropItem")]
public class GuildMonsterDragDropItem : MonoBehaviour
{
	public GUILDMONSTER_EAT_TYPE type;
	public int getSatietyPoint;
	public int shop_sn;

	/// <summary>A food that may not be dragged takes no touch.</summary>
	public void SetColliderEnable(bool enable)
	{
		Collider collider = GetComponent<Collider>();
		if (collider != null)
		{
			collider.enabled = enable;
		}
	}
}
