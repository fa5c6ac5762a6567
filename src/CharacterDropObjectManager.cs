using UnityEngine;
using System.Collections.Generic;

public struct DropObjectServerInfo
{
	public Vector3 m_originPos;
	public Vector3 m_finalpos;

	public void Init()
	{
		m_originPos = Vector3.zero;
		m_finalpos = Vector3.zero;
	}
}

[AddComponentMenu("Script/Skill/CharacterDropObjectSkill/CharacterDropObjectManager")]
public class CharacterDropObjectManager : MonoBehaviour
{
	static CharacterDropObjectManager _instance;
	public static CharacterDropObjectManager instance
	{
		get
		{
			if (null == _instance)
			{
				GameObject g = new GameObject();
				g.name = "CharacterDropObjectManager";
				#if UNITY_EDITOR
				g.isStatic = true;
				#endif
				_instance = g.AddComponent<CharacterDropObjectManager>();
			}
			return _instance;
		}
	}

	CharacterDropObjectManager() {}

	long instanceID = -1;

	struct ScheduleData
	{
		public float 						cooltime;
		public CharacterDropObjectData 		data;
		public AI 							ai;
		public DropObjectServerInfo 		serverInfo;
	}

	List<CharacterDropObject> objList = new List<CharacterDropObject>();
	List<ScheduleData> scheduleDataList = new List<ScheduleData>();

	void Start()
	{
		GlobalReferencingMonoBehaviour<EventManager>.Instance.addEventListener(CustomEventObj.SET_STAGE_ANIMATION_START, gameObject, "SetStageAnimationStart");
	}

	void OnDestroy()
	{
		if( GlobalReferencingMonoBehaviour<EventManager>.IsCreated() )
		{
			GlobalReferencingMonoBehaviour<EventManager>.Instance.removeEventListener(CustomEventObj.SET_STAGE_ANIMATION_START, gameObject);
		}
	}

	void SetStageAnimationStart()
	{
		DeleteAll();
	}

	public void Add(CharacterDropObjectData dropObjectData , AI ownerAI, float cooltime)
	{
		ScheduleData sd = new ScheduleData();
		sd.data = dropObjectData;
		sd.cooltime = cooltime;
		sd.ai = ownerAI;
		sd.serverInfo = new DropObjectServerInfo();
		sd.serverInfo.Init();

		scheduleDataList.Add(sd);
	}

	public void Update()
	{
		int recount1 = scheduleDataList.Count;
		if( recount1 > 0 )
		{
			bool isCreated = false;
			for(int i=0; i<scheduleDataList.Count; i++)
			{
				ScheduleData item = scheduleDataList[i];
				item.cooltime -= Time.deltaTime;
				if(item.cooltime <= 0.0f && null != item.ai )
				{
					Add(item.data, item.ai, ref item.serverInfo); 
					isCreated = true;
				}
				scheduleDataList[i] = item;
			}

			if( isCreated )
			{
				scheduleDataList.RemoveAll( item => item.cooltime <= 0.0f );							
			}
		}
	}

	public void Add(CharacterDropObjectData dropObjectData , AI ownerAI, ref DropObjectServerInfo a_serverInfo)
	{
		instanceID++;
		CharacterDropObject obj = CreateObject(dropObjectData, instanceID, ownerAI, ref a_serverInfo);
		
		if(null != obj)
		{
			objList.Add(obj);
		}
	}

	public void Delete(long instanceID)
	{
		CharacterDropObject item = objList.Find(dropObjectListData => dropObjectListData.instanceID == instanceID);
		
		if(null != item)
		{
			objList.Remove(item);
			GameObject.Destroy(item.gameObject);
		}
	}

	public void DeleteAll()
	{
		foreach(CharacterDropObject item in objList)
		{
			GameObject.Destroy(item.gameObject);
		}
		
		objList.Clear();
	}

	static CharacterDropObject CreateObject(CharacterDropObjectData _dropObjectData, long _instanceID, AI _ownerAI, ref DropObjectServerInfo a_serverInfo)
	{
		switch (_dropObjectData.type)
		{
		case CharacterDropObjectType.FIXED_POS_BUFF:
		{
			GameObject g = new GameObject();
			#if UNITY_EDITOR
			g.isStatic = true;
			#endif
			DropObject_FixedPosBuff script = g.AddComponent<DropObject_FixedPosBuff>();
			script.Create(_dropObjectData , _instanceID , _ownerAI, ref a_serverInfo);
			return script;
		}
		case CharacterDropObjectType.MOVABLE_BUFF:
		{
			GameObject g = new GameObject();
			#if UNITY_EDITOR
			g.isStatic = true;
			#endif
			DropObject_MovableBuff script = g.AddComponent<DropObject_MovableBuff>();
			script.Create(_dropObjectData , _instanceID , _ownerAI, ref a_serverInfo);
			return script;
		}
		}
		return null;
	}
}
