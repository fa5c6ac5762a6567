// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object, with Unity's
// "destroyed equals null" comparison, Instantiate (copy of a whole object tree) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates UnityEngine.Object, where a destroyed object compares equal to null. Instantiate
	/// copies a whole GameObject tree into dormant objects, rewires serialized references through a
	/// map from each original to its copy, and then activates the copy through Engine. The internal
	/// Serialization class does the field copying and fills empty fields.
	/// </summary>
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		internal bool destroyed;
		string objName;

		public virtual string name { get { return objName; } set { objName = value; } }
		public override int GetHashCode() { return id; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original) { return Clone(original, null, null, null); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, null, null, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation, null); }

		static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				var copy = (Object)original.MemberwiseClone();
				copy.objName = original.name + "(Clone)";
				copy.id = ++nextId;
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject clone = CopyTree(source, map);
			clone.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is MonoBehaviour)
					Serialization.CopyFields(pair.Key, pair.Value, map);
			Serialization.Deserialized(clone);
			Transform t = clone.transform;
			if (parent != null) t.SetParent(parent, false);
			if (position.HasValue) t.position = position.Value;
			if (rotation.HasValue) t.rotation = rotation.Value;
			Engine.Activate(clone);
			return original is GameObject ? clone : map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, true);
			map[source] = go;
			go.tag = source.tag;
			go.layer = source.layer;
			go.SetActiveSilently(source.activeSelf);
			Transform st = source.transform, gt = go.transform;
			map[st] = gt;
			gt.localPosition = st.localPosition;
			gt.localRotation = st.localRotation;
			gt.localScale = st.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform))
				{
					Component nc = go.AddComponentSilently(c.GetType());
					if (c is Behaviour b) ((Behaviour)nc).SetEnabledSilently(b.enabled);
					if (!(c is MonoBehaviour)) Serialization.CopyAllFields(c, nc);
					map[c] = nc;
				}
			for (int i = 0; i < st.childCount; i++)
				CopyTree(st.GetChild(i).gameObject, map).transform.SetParentSilently(gt);
			return go;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject || obj is Component) Engine.QueueDestroy(obj, Time.time + t);
			else obj.destroyed = true;
		}
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// allowDestroyingAssets is ignored here, whereas Unity refuses to destroy an asset unless
		/// it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// A child object marks its root as kept here, whereas Unity applies DontDestroyOnLoad
			// only to root objects and gives a warning for others.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			// As in Unity, the array's element type is the type asked for, so `as UICamera[]` works.
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}
	}

	// Unity's serialization rules, as far as copying and auto-filling need them.
	internal static class Serialization
	{
		static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

		// A component's own fields (not those of Component and Behaviour: a copy keeps its own object).
		internal static IEnumerable<FieldInfo> AllFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		internal static FieldInfo[] Fields(Type type)
		{
			lock (cache)
			{
				if (!cache.TryGetValue(type, out FieldInfo[] fields))
					cache[type] = fields = AllFields(type).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
						&& !typeof(Delegate).IsAssignableFrom(f.FieldType)).ToArray();
				return fields;
			}
		}

		internal static void CopyAllFields(object from, object to)
		{
			foreach (FieldInfo f in AllFields(from.GetType()))
				if (!f.IsInitOnly) f.SetValue(to, f.GetValue(from));
		}

		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
				f.SetValue(to, Map(f.GetValue(from), map, 0));
		}

		static object Map(object value, Dictionary<Object, Object> map, int depth)
		{
			switch (value)
			{
				case null: return null;
				case string _: return value;
				case Object o: return map.TryGetValue(o, out Object copy) ? copy : o;
				case Array a:
					var na = (Array)a.Clone();
					for (int i = 0; i < na.Length; i++) na.SetValue(Map(a.GetValue(i), map, depth), i);
					return na;
				case IList l when value.GetType().IsGenericType:
					var nl = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in l) nl.Add(Map(item, map, depth));
					return nl;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || depth > 5 || !type.IsDefined(typeof(SerializableAttribute), false)) return value;
			object clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
			foreach (FieldInfo f in Fields(type))
				f.SetValue(clone, Map(f.GetValue(value), map, depth + 1));
			return clone;
		}

		internal static void Deserialized(GameObject root)
		{
			foreach (var receiver in root.GetComponentsInChildren<ISerializationCallbackReceiver>(true))
				try { receiver.OnAfterDeserialize(); } catch (Exception e) { Debug.LogException(e); }
		}

		// A loaded scene or prefab has no data: its wiring is made of new child objects named after the fields.
		internal static void Fill(Component c, int depth, HashSet<Type> chain)
		{
			chain.Add(c.GetType());
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				if (f.IsDefined(typeof(HideInInspector), true) || f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(c, "");
				else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
				else if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(t));
				else if ((t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)) && depth < 3 && !chain.Contains(t))
				{
					var child = new GameObject(f.Name, true);
					child.transform.SetParentSilently(c.transform);
					if (t == typeof(GameObject)) { f.SetValue(c, child); continue; }
					Component nc = t == typeof(Transform) ? child.transform : child.AddComponentSilently(t, true);
					f.SetValue(c, nc);
					if (nc is MonoBehaviour) Fill(nc, depth + 1, new HashSet<Type>(chain));
				}
			}
		}
	}
}
