using UnityEngine;

namespace Monster
{
	/// <summary>
	/// A manager component with one shared instance. The first use of Instance creates a
	/// GameObject named after T, adds the component and keeps it across scene loads; a T placed
	/// in a scene registers itself in Awake instead. Subclasses do their set-up in OnAwake.
	/// </summary>
	public abstract class TManager<T> : MonoBehaviour where T : TManager<T>
	{
		private static T s_instance;

		public static T Instance
		{
			get
			{
				if (s_instance == null)
				{
					GameObject holder = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(holder);
					// AddComponent runs Awake, which sets s_instance.
					T manager = holder.AddComponent<T>();
					if (s_instance == null)
					{
						s_instance = manager;
					}
				}
				return s_instance;
			}
		}

		/// <summary>True once the shared instance exists; does not create it.</summary>
		public static bool IsCreate()
		{
			return s_instance != null;
		}

		protected void Awake()
		{
			if (s_instance == null)
			{
				s_instance = (T)this;
			}
			OnAwake();
		}

		protected virtual void OnAwake()
		{
		}

		public virtual void OnEnable()
		{
		}

		/// <summary>Called by the engine when the component goes; the next Instance makes a new one.</summary>
		protected void OnDestroy()
		{
			if (ReferenceEquals(s_instance, this))
			{
				s_instance = null;
			}
		}
	}
}
