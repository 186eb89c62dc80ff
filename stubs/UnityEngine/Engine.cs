// Stand-in for the engine's core bookkeeping: the live objects, the Awake/OnEnable/OnDisable/OnDestroy
// messages, message lookup by name, coroutines, destruction and cloning. Internal: src/ never sees it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal sealed class SceneData
	{
		internal readonly string name;

		internal SceneData(string name) { this.name = name; }
	}

	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		internal static readonly SceneData dontDestroyScene = new SceneData("DontDestroyOnLoad");
		internal static readonly List<SceneData> loadedScenes = new List<SceneData>();
		internal static SceneData activeScene = new SceneData(string.Empty);
		internal static SceneData buildingScene;
		internal static int deferDepth;
		private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> _methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		internal static SceneData SceneForNewObjects { get { return buildingScene ?? activeScene; } }

		internal static void Register(Component c) { components.Add(c); }

		internal static IEnumerable<T> AllLive<T>(bool includeInactive)
		{
			IEnumerable<Object> all = typeof(T).IsAssignableFrom(typeof(GameObject))
				? objects.Where(g => includeInactive || g.activeInHierarchy).Cast<Object>()
				: components.Where(c => !c.destroyed && (includeInactive || c.gameObject.activeInHierarchy));
			return all.Where(o => !o.destroyed).OfType<T>().ToList();
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo found;
			if (_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition);
			}
			_methods[key] = found;
			return found;
		}

		// Calls a message by name on one behaviour; an IEnumerator result runs as a coroutine.
		internal static bool Send(MonoBehaviour target, string name, object value = null, bool hasValue = false)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args[0] = value == null ? (pt.IsValueType ? Activator.CreateInstance(pt) : null)
					: pt.IsInstanceOfType(value) ? value : Convert.ChangeType(value, pt);
			}
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator) StartCoroutine(target, (IEnumerator)result, name);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static void Refresh(GameObject go)
		{
			if (deferDepth == 0 && go) RefreshTree(go);
		}

		internal static void RefreshBehaviour(Behaviour b)
		{
			if (deferDepth == 0) UpdateBehaviour(b);
		}

		internal static void RefreshAll()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go && go.transform.parent == null) RefreshTree(go);
			}
		}

		private static void RefreshTree(GameObject go)
		{
			foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray()) UpdateBehaviour(b);
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child) RefreshTree(child.gameObject);
			}
		}

		// Brings one behaviour's messages in line with its object's activity and its enabled flag.
		private static void UpdateBehaviour(Behaviour b)
		{
			if (b.destroyed) return;
			var m = b as MonoBehaviour;
			bool active = b.gameObject.activeInHierarchy;
			if (!active && m != null) StopCoroutines(m);
			if (active && !b.awoken)
			{
				b.awoken = true;
				if (m != null) Send(m, "Awake");
				if (b.destroyed) return;
				active = b.gameObject.activeInHierarchy;
			}
			bool want = active && b.enabled;
			if (want && !b.live)
			{
				b.live = true;
				if (m != null) Send(m, "OnEnable");
			}
			else if (!want && b.live)
			{
				b.live = false;
				if (m != null) Send(m, "OnDisable");
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(owner, routine, methodName);
			coroutines.Add(co);
			co.Advance();
			return co;
		}

		private static void StopCoroutines(MonoBehaviour m)
		{
			foreach (Coroutine c in coroutines)
			{
				if (c.owner == (object)m) c.done = true;
			}
		}

		internal static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) co.done = true;
				else if (co.Ready) co.Advance();
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void RunDueDestroys()
		{
			var due = pendingDestroys.Where(p => p.Value <= Time.time).ToList();
			pendingDestroys.RemoveAll(p => p.Value <= Time.time);
			foreach (var p in due) DestroyNow(p.Key);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			var go = obj as GameObject;
			if (go != null)
			{
				var tree = new List<GameObject>();
				CollectTree(go, tree);
				var all = tree.SelectMany(g => g.components).ToList();
				foreach (Behaviour b in all.OfType<Behaviour>().Where(b => b.live))
				{
					b.live = false;
					if (b is MonoBehaviour) Send((MonoBehaviour)b, "OnDisable");
				}
				foreach (MonoBehaviour m in all.OfType<MonoBehaviour>().Where(m => m.awoken && !m.destroyed)) Send(m, "OnDestroy");
				foreach (Component c in all) Kill(c);
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					objects.Remove(g);
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				components.RemoveAll(c => c.destroyed);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
			}
			else if (obj is Component)
			{
				var c = (Component)obj;
				var b = c as Behaviour;
				if (b != null && b.live)
				{
					b.live = false;
					if (b is MonoBehaviour) Send((MonoBehaviour)b, "OnDisable");
				}
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Send((MonoBehaviour)c, "OnDestroy");
				Kill(c);
				c.gameObject.components.Remove(c);
				components.Remove(c);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		private static void Kill(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
		}

		private static void CollectTree(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform.children) CollectTree(child.gameObject, tree);
		}

		// Instantiate: a scene object is copied with its whole hierarchy; references into the copied
		// hierarchy point at the copies. Awake runs once the copy is complete.
		internal static Object Clone(Object original, Transform parent, Vector3? position = null, Quaternion? rotation = null)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) return original.CloneAsset();

			deferDepth++;
			var map = new Dictionary<Object, Object>();
			GameObject root;
			try
			{
				root = CloneTree(source, map);
				root.name = source.name + "(Clone)";
				foreach (var pair in map.ToList())
				{
					if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
				}
				root.sceneData = SceneForNewObjects;
				if (parent != null) root.transform.SetParent(parent, false);
				if (position.HasValue) root.transform.position = position.Value;
				if (rotation.HasValue) root.transform.rotation = rotation.Value;
			}
			finally
			{
				deferDepth--;
			}
			Refresh(root);
			return original is GameObject ? root : map[original];
		}

		private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = source.transform is RectTransform
				? new GameObject(source.name, typeof(RectTransform))
				: new GameObject(source.name);
			copy.activeFlag = source.activeFlag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (!(c is Transform) && !c.destroyed) map[c] = copy.AddComponent(c.GetType());
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					// For plain [Serializable] classes and dictionaries, original and copy share
					// one instance. Unity's Instantiate instead gives the copy its own instance of
					// a serializable class and leaves fields it cannot serialize at their initial
					// values.
					if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					bool engineField = t.Assembly == typeof(Object).Assembly;
					if (!engineField && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, MapValue(f.GetValue(from), map));
				}
			}
		}

		private static object MapValue(object value, Dictionary<Object, Object> map)
		{
			Object mapped;
			if (value is Object && map.TryGetValue((Object)value, out mapped)) return mapped;
			var array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(MapValue(array.GetValue(i), map), i);
				return copy;
			}
			var list = value as IList;
			if (list != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(MapValue(item, map));
				return copy;
			}
			return value;
		}
	}
}
