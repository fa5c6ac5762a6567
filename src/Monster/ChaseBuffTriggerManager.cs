/*
 * Keeps buff triggers per character, keyed by its csn in the multimap that OnAwake takes from
 * SharedData. GetMyBuffTrigger hands back a copy and then empties the character's list.
 * DisableTrigger deactivates each trigger's projectile before emptying it.
 */
using System.Collections.Generic;

namespace Monster
{
	public class ChaseBuffTriggerManager : TManager<ChaseBuffTriggerManager>
	{
		MultiMap<BuffTrigger>	chaseBuffTriggerList;	

		public void AddTrigger(AI ai, BuffTrigger trigger)
		{
			chaseBuffTriggerList.Add(ai.csn, trigger);
		}

		public void RemoveTrigger(AI ai)
		{
			List<BuffTrigger> triggerList = chaseBuffTriggerList[ai.csn];
			if(null != triggerList)
			{
				// The list is cleared in place and its key stays in the map.
				triggerList.Clear();
			}
		}

		public List<BuffTrigger> GetMyBuffTrigger(AI ai)
		{
			List<BuffTrigger> list = new List<BuffTrigger>();
			list.AddRange(chaseBuffTriggerList[ai.csn]);
			RemoveTrigger(ai);
			return list;
		}

		public void DisableTrigger(AI ai)
		{
			List<BuffTrigger> list = new List<BuffTrigger>();
			// A character that never got a trigger has no list (see RemoveTrigger).
			if(null != chaseBuffTriggerList[ai.csn])
				list.AddRange(chaseBuffTriggerList[ai.csn]);

			for(int i=0; i<list.Count; i++)
			{
				list[i].projectile.gameObject.SetActive(false);
			}
			RemoveTrigger(ai);
		}

		protected override void OnAwake ()
		{
			chaseBuffTriggerList = SharedData.buffTriggerList;
		}
	}
}
