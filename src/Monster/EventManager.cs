/*
 * Keeps a registry from integer event types to listeners and dispatches events to them by
 * reflection. Each listener is held through a weak reference together with the name of a method to
 * call on it. Senders either dispatch at once or queue the event, and a coroutine started in Start
 * drains the queue once a second. Listeners run in ascending priority order and can be limited to
 * GameObjects that are active in the hierarchy. Entries whose target has been collected are pruned
 * during dispatch, during removal and in the sweep after each level load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System;

namespace Monster
{
	/// <summary>
	/// EventManager.
	/// 专门处理事件分发
	/// 使用方法：
	/// 给一个类加入事件用IEventListener的接口
	/// 然后就可以调用EventManager.AddEventListener(EventType.Event_SelfEvent,this,"SelfEvent");
	/// 其中最后一个参数是回调函数的函数名  就是让你自己定义你想执行哪个函数
	/// </summary>
	[GlobalManager]
	public class EventManager : TManager<EventManager>//pattern for singleton
	{
		/// <summary>
		/// Per event type, the listeners in ascending priority order. A key's list can stay here
		/// empty after dispatch pruning or the two-argument RemoveEventListener, because only the
		/// target-wide removal, AllClear and the level-load sweep delete keys.
		/// </summary>
		private Dictionary<int, List<Event>> m_dic = new Dictionary<int, List<Event>>();
		/// <summary>
		/// Events sent with immidiate false wait here until the next Flush; these entries carry
		/// only the event type and the arguments.
		/// </summary>
		private Queue<Event>                 m_dispatchList = new Queue<Event>();
		/// <summary>
		/// 使用Coroutine 每秒遍历
		/// </summary>
		void Start()
		{
			StartCoroutine("CoroutineFlush");
		}
		
		protected override void OnAwake()
		{
		}
		
		IEnumerator CoroutineFlush()
		{
			while (true)
			{
				///没有逐帧流畅的要求，暂时把等待时间定为1秒
				yield return new WaitForSeconds(1);
				Flush();
			}
		}

		void Flush()
		{
			// Looping on Count instead of a fixed number means events that handlers queue during
			// this flush are dispatched in the same pass.
			while(m_dispatchList.Count > 0)
			{
				Event e = m_dispatchList.Dequeue();
				// Each event is caught on its own, so a throwing handler is logged and the rest of
				// the queue still goes out, though the remaining listeners of that one event are
				// not called.
				try
				{
					Dispatcher(e.eventType,null,e.args);
				}
				catch(Exception ex)
				{
					Debug.LogException(ex);
				}
			}
		}

		/// <summary>
		/// A null function calls each listener's registered method; a name makes it look up that
		/// method on the target's type at dispatch time.
		/// </summary>
		void Dispatcher(int eventType, string function, object[] args)
		{
			if(m_dic.ContainsKey(eventType))
			{
				List<Event> funcList;					
				m_dic.TryGetValue(eventType,out funcList);

				// Iterating a copy lets handlers add or remove listeners mid-dispatch; listeners
				// added during the dispatch are not called until the next one.
				List<Event> snapshot = new List<Event>(funcList);
				int i = 0;
				while(i < snapshot.Count)
				{
					Event e = snapshot[i];

					// Listeners removed by an earlier handler of this dispatch are passed over.
					if(!funcList.Contains(e)){
						++i;
						continue;
					}

					// Collected listeners are removed from the registered list here.
					if(!e.weakRef.IsAlive){
						funcList.Remove(e);
						++i;
						continue;
					}
					IEventListener target = e.weakRef.Target as IEventListener;


					if(e.whenActivated)
					{
						Component comp = target as Component;
						// A target that is not a Component leaves comp null, which tests false
						// here, so it receives the event whatever its state.
						if(comp && comp.gameObject.activeInHierarchy == false)
						{
							++i;
							continue;
						}
					}

					MethodInfo methodInfo = null;
					
					if(string.IsNullOrEmpty(function))
						methodInfo = e.methodInfo;
					else{
						// The lookup is repeated on every dispatch; if the type has several
						// overloads with this name, GetMethod throws.
						methodInfo = target.GetType().GetMethod(function,
												BindingFlags.Public |
						                        BindingFlags.NonPublic |
						                        BindingFlags.Instance |
						                        BindingFlags.Static);
					}
					if(methodInfo != null)
					{
						ParameterInfo[] plist = methodInfo.GetParameters();
						// Only the parameter count is checked: a two-parameter method is silently
						// skipped when one argument is sent, while a type mismatch at equal count
						// throws from Invoke.
						if(plist.Length == args.Length)
							methodInfo.Invoke(target, args);
					}
					++i;
				}
			}
			
		}

		/// <summary>
		/// add new event 
		/// default non priority
		/// </summary>
		public static void AddEventListener(int eventType, IEventListener target, string function)
		{
			AddEventListener(eventType, target, function, false,0);
		}

		public static void AddEventListener(int eventType, IEventListener target, string function, int priority)
		{
			AddEventListener(eventType, target, function, false,priority);
		}
		
		public static void AddEventListener(int eventType, IEventListener target, string function, bool whenActivated)
		{
			AddEventListener(eventType, target, function, whenActivated,0);
		}
		
		public static void AddEventListener (int eventType, IEventListener target, string function, bool whenActivated, int priority)
		{
			// Does nothing when no instance exists. A second registration with the same target and
			// method name is ignored even if its priority or whenActivated differ.
			EventManager em = EventManager.Instance;
			if(em != null)
			{
				List<Event> funcList = null;
				
				if(em.m_dic.ContainsKey(eventType) == false)
				{
					funcList = new List<Event>();
					em.m_dic.Add(eventType, funcList);
				}
				else
				{
					em.m_dic.TryGetValue(eventType, out funcList);
					int ind = funcList.FindIndex(x => x.weakRef.Target == target && x.function == function);
					
					if(ind != -1){ return ;}
				}
				
				Event e 		 = new Event(eventType, function, target, whenActivated, priority);
				funcList.Add(e);

				// List.Sort is not stable, so listeners that share a priority have no guaranteed
				// relative order.
				funcList.Sort(SortEvent);
			}
		}

		/// <summary>
		/// Lower values sort first, so a priority 0 listener runs before a priority 5 one.
		/// </summary>
		private static int SortEvent(Event l_value, Event r_value)
		{
			if(l_value.priority < r_value.priority)
				return -1;
			if(l_value.priority > r_value.priority)
				return 1;

			return 0;
		}

		/// <summary>
		/// remove event 
		/// </summary>
		public static void RemoveEventListener(int eventType, IEventListener target)
		{
			// Only the first entry for target is removed, so a target registered for this event
			// under two method names needs two calls. Dead entries met before it are pruned on the
			// way.
			EventManager em = EventManager.Instance;
			if(em != null )
			{
				if(em.m_dic.ContainsKey(eventType))
				{
                    List<Event> funcList;
					EventManager.Instance.m_dic.TryGetValue(eventType, out funcList);
                    int i = 0;
                    while (i < funcList.Count)
                    {
                        Event e = funcList[i];

                        if (!e.weakRef.IsAlive)
                        {
                            // RemoveAt shifts the next entry into index i, so i is not advanced.
                            funcList.RemoveAt(i);//dispose
                            continue;//go back
                        }

                        if (e.weakRef.Target == target)
                        {
                            funcList.RemoveAt(i);//remove
                            break;//Stop searching to reduce the search cost.
                        }
                        else
                            ++i;
                    }

				}
			}
		}

		public static void RemoveEventListener(IEventListener target)
		{
			EventManager em = EventManager.Instance;
			if(em != null)
			{
				Dictionary<int, List<Event>>           dic = em.m_dic;
				Dictionary<int, List<Event>>.Enumerator it = dic.GetEnumerator();
				
				// Empty keys are gathered and removed after enumeration, because changing a
				// Dictionary while enumerating it invalidates the enumerator.
				List<int> removeEventList = new List<int>();
				while(it.MoveNext())
				{
					KeyValuePair<int, List<Event>> pair = it.Current;

					List<Event> funcList = pair.Value;

					int i = 0;
					while(i < funcList.Count)
					{
						Event e = funcList[i];
						
						if(e.weakRef.IsAlive == false || e.weakRef.Target == target)
						{
							funcList.RemoveAt(i);//dispose or remove the same
						}
                        else
							++i;
					}

					if(funcList.Count == 0)
						removeEventList.Add(pair.Key);//dispose empty key
				}
				
				for(int i=0; i<removeEventList.Count; i++)
					dic.Remove(removeEventList[i]);
				
				removeEventList.Clear();
			}
		}

		/// <summary>
		/// send event immidiate
		/// </summary>
		public static void SendEvent( int eventType, bool immidiate, params object[] args)
		{
			EventManager eventMng = EventManager.Instance;
			if( eventMng == null)
			{
				return;
			}

			// A queued event is sent by Flush up to a second later, and it is discarded if a level
			// loads first.
			if(immidiate == false)
			{
				eventMng.m_dispatchList.Enqueue(new Event(eventType, args));
			}
			else
			{
				eventMng.Dispatcher(eventType,null,args);//send Event
			}
		}

		/// <summary>
		/// By overload resolution, a call whose first payload argument is a bool, such as
		/// SendEvent(type, true), binds to the overload above, and that bool is read as the
		/// immidiate flag.
		/// </summary>
		public static void SendEvent(int eventType, params object[] args) { SendEvent(eventType, true, args); }

		/// <summary>
		/// Always immediate. It calls the method with this name on every listener of the event in
		/// place of each one's registered method, with the same active and parameter-count checks.
		/// </summary>
		public static void SendEventWithFunction(int eventType, string function, params object[] args)
		{
			EventManager eventMng = EventManager.Instance;
			if( eventMng == null)
			{
				return;
			}

			eventMng.Dispatcher(eventType,function,args);
		}

		/// <summary>
		/// Drops the listeners of every event type except Event_UI_Lobby_RequestLoad; queued events
		/// are left in place.
		/// </summary>
		public void AllClear()
		{
			var it = m_dic.GetEnumerator();
			List<int> removeEventList = new List<int>();
			
			while (it.MoveNext())
			{
				if(it.Current.Key != GlobalEvents. Event_UI_Lobby_RequestLoad)
					removeEventList.Add(it.Current.Key);
			}

			foreach(int key in removeEventList)
				m_dic.Remove(key);
			
		}


		private void OnLevelWasLoaded(int level)
		{
			// Forcing a collection first lets weak references to listeners that are no longer
			// reachable read as dead in the sweep below.
			System.GC.Collect();
			////////////////////////////////////
			EventManager em = EventManager.Instance;
			if(em != null)
			{
				Dictionary<int, List<Event>>           dic = em.m_dic;
				Dictionary<int, List<Event>>.Enumerator it = dic.GetEnumerator();

				List<int> removeEventList = new List<int>();
				while(it.MoveNext())
				{
					KeyValuePair<int, List<Event>> pair = it.Current;
					
					List<Event> funcList = pair.Value;
					
					int i = 0;
					while(i < funcList.Count)
					{
						Event e = funcList[i];
						
						/// If the target has been released in the Garbage Collector(Mono GC), remove it from event dispatch list instead of sending event forcely.
						if(e.weakRef.IsAlive == false)
						{
							funcList.RemoveAt(i);
						}
                        else
							++i;
					}
					
					if(funcList.Count == 0)
						removeEventList.Add(pair.Key);
			
				}

				for(int i=0; i<removeEventList.Count; i++)
					dic.Remove(removeEventList[i]);
				
				removeEventList.Clear();
			}

			// Events queued before the load are dropped instead of being sent into the new scene.
			m_dispatchList.Clear();
			///////////////////////////////////

		}

		/// <summary>
		/// Serves both as a listener registration and as a queued message. The second constructor
		/// leaves weakRef and methodInfo null, so for queued instances only eventType and args are
		/// read.
		/// </summary>
		class Event
		{
			public string         function = string.Empty;
			public int            eventType;
			public MethodInfo     methodInfo;
			public WeakReference  weakRef;
			public object[]	      args;
			public bool           whenActivated;
			public int			  priority;
			
			public Event(int eventType, string funcName, IEventListener target, bool whenActivated, int priority)
			{
				this.eventType = eventType;
				this.function  = funcName;
				// A weak reference stops the registry from keeping listeners alive.
				this.weakRef   = new WeakReference (target);
				this.whenActivated = whenActivated;
				this.priority      = priority;

				try
				{
					this.methodInfo = target.GetType().GetMethod(funcName, 
					                                             BindingFlags.Public |
					                                             BindingFlags.NonPublic |
					                                             BindingFlags.Instance |
					                                             BindingFlags.Static);
				} catch{
					// methodInfo stays null when no method has that name or the lookup throws, as
					// with overloads; a plain SendEvent then never calls that listener.
					this.methodInfo = null;
				}
			}

			public Event(int eventType, object[] args)
			{
				this.eventType = eventType;
				this.args 	   = args;
			}

		}
	}
}
