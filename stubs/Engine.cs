// Stand-in for the Unity player loop: levels, lifecycle callbacks, coroutines, SendMessage,
// Instantiate, Destroy, box triggers and Unity's field serializer. host/ builds the levels and
// calls Frame once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<MonoBehaviour> awakeQueue = new List<MonoBehaviour>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> callbacks = new Dictionary<(Type, string, int), MethodInfo>();
		static bool building;
		internal static string pendingLevel;

		/// <summary>The level builders by name; what a Unity scene file would hold.</summary>
		public static readonly Dictionary<string, Action> Levels = new Dictionary<string, Action>();
		public static bool Quitted { get; internal set; }

		/// <summary>A prefab: made outside every level, never updated, found or unloaded.</summary>
		public static GameObject Asset(string name)
		{
			GameObject g = new GameObject(name);
			g.asset = true;
			return g;
		}

		/// <summary>Ends the world: every object, coroutine and pending level goes.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) DestroyNow(g);
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			touching.Clear();
			pendingLevel = null;
			Quitted = false;
			Time.frameCount = 0;
			Time.time = 0f;
			Input.SetKeys(new KeyCode[0]);
			Application.loadedLevelName = string.Empty;
		}

		/// <summary>One frame: level load, Start, triggers, Update, coroutines, LateUpdate, destroys.</summary>
		public static void Frame(IEnumerable<KeyCode> keys = null)
		{
			if (Quitted) return;
			Time.frameCount++;
			Time.time += Time.deltaTime;
			Input.SetKeys(keys ?? new KeyCode[0]);
			if (pendingLevel != null) {
				string n = pendingLevel;
				pendingLevel = null;
				LoadNow(n);
			}
			for (bool more = true; more;) {
				more = false;
				foreach (MonoBehaviour b in behaviours.ToArray()) {
					if (Live(b) && !b.started) {
						b.started = more = true;
						Call(b, "Start");
					}
				}
			}
			Triggers();
			foreach (MonoBehaviour b in behaviours.ToArray()) if (Live(b) && b.started) Call(b, "Update");
			int count = coroutines.Count;
			for (int i = 0; i < count; i++) {
				Coroutine c = coroutines[i];
				if (!c.done && !c.waiting && c.resumeFrame <= Time.frameCount) Step(c);
			}
			foreach (MonoBehaviour b in behaviours.ToArray()) if (Live(b) && b.started) Call(b, "LateUpdate");
			foreach (var d in destroyQueue.ToArray()) {
				if (d.Value <= Time.time + 0.0001f) {
					destroyQueue.Remove(d);
					DestroyNow(d.Key);
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		/// <summary>
		/// There is no enabled or active state here, so every behaviour that is not destroyed and
		/// is in the level gets Update and LateUpdate, and OnEnable and OnDisable are never called;
		/// Unity skips disabled behaviours and inactive objects and calls both.
		/// </summary>
		static bool Live(MonoBehaviour b) { return !b.destroyed && b.gameObject.InScene; }

		internal static IEnumerable<GameObject> Scene() { return objects.Where(g => g.InScene).ToArray(); }
		internal static IEnumerable<Component> SceneComponents()
		{
			return Scene().SelectMany(g => g.components.Where(c => !c.destroyed)).ToArray();
		}

		static void LoadNow(string name)
		{
			// The current level's root objects are destroyed before the name is looked up, so an
			// unknown name leaves only the kept objects, whereas Unity logs the error and keeps
			// the current level.
			foreach (GameObject g in Scene()) {
				if (g.transform.parent is null && !g.keep) DestroyNow(g);
			}
			Application.loadedLevelName = name;
			Action build;
			if (!Levels.TryGetValue(name, out build)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded");
				return;
			}
			awakeQueue.Clear();
			building = true;
			try {
				build();
			} finally {
				building = false;
			}
			foreach (MonoBehaviour b in awakeQueue.ToArray()) if (!b.destroyed) Call(b, "Awake");
		}

		internal static void Awake(MonoBehaviour b)
		{
			if (building) awakeQueue.Add(b);
			else Call(b, "Awake");
		}

		#region Calls
		static MethodInfo Callback(Type t, string name, int args)
		{
			var key = (t, name, args);
			MethodInfo m;
			if (!callbacks.TryGetValue(key, out m)) {
				for (Type k = t; m == null && k != typeof(MonoBehaviour); k = k.BaseType) {
					m = k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
				}
				callbacks[key] = m;
			}
			return m;
		}

		static void Call(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = Callback(b.GetType(), name, args.Length);
			if (m != null) Invoke(b, m, args);
		}

		static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try {
				m.Invoke(b, args.Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				LogException(e.InnerException ?? e);
			}
		}

		static void LogException(Exception e)
		{
			string at = (e.StackTrace ?? string.Empty).Split('\n')[0].Trim();
			Debug.LogError(e.GetType().Name + ": " + e.Message + " " + at);
		}

		/// <summary>
		/// The method a message or a named coroutine reaches: any visibility, inherited, the most
		/// derived first; one whose parameter takes the value, else a parameterless one.
		/// </summary>
		internal static MethodInfo FindMethod(Type t, string name, object value, bool coroutine)
		{
			MethodInfo none = null, one = null;
			for (Type k = t; k != typeof(MonoBehaviour); k = k.BaseType) {
				foreach (MethodInfo m in k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if (m.Name != name || (coroutine && !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) {
						none = none ?? m;
					} else if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) {
						one = one ?? m;
					}
				}
			}
			return value == null ? none ?? one : one ?? none;
		}

		internal static void Send(GameObject g, string method, object value, SendMessageOptions options)
		{
			bool found = false;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray()) {
				if (b.destroyed) continue;
				MethodInfo m = FindMethod(b.GetType(), method, value, false);
				if (m == null) continue;
				found = true;
				Invoke(b, m, m.GetParameters().Length == 0 ? new object[0] : new object[] { value });
			}
			if (!found && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + method + " has no receiver! (" + g.name + ")");
			}
		}
		#endregion

		#region Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = name };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				LogException(e);
				co.done = true;
				return;
			}
			if (co.done) return;
			if (!more) {
				co.done = true;
				foreach (Coroutine w in co.waiters) {
					if (!w.done) {
						w.waiting = false;
						Step(w);
					}
				}
				return;
			}
			// A coroutine still running is waited for; anything else resumes next frame.
			Coroutine inner = co.routine.Current as Coroutine;
			if (inner != null && !inner.done) {
				co.waiting = true;
				inner.waiters.Add(co);
			} else {
				// Any other yielded value, whatever it is, resumes the next frame, whereas Unity's
				// yield instructions such as WaitForSeconds or WaitForEndOfFrame wait longer.
				co.resumeFrame = Time.frameCount + 1;
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in coroutines) {
				if (ReferenceEquals(c.owner, owner) && (name == null || c.methodName == name)) c.done = true;
			}
		}
		#endregion

		#region Objects
		internal static void Destroy(Object o, float t)
		{
			if (o == null) return;
			destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (!(g is null)) {
				foreach (Transform c in g.transform.children.ToArray()) DestroyNow(c.gameObject);
				foreach (Component c in g.components.ToArray()) Kill(c);
				g.transform.parent?.children.Remove(g.transform);
				objects.Remove(g);
			} else if (o is Component) {
				Kill((Component)o);
				((Component)o).gameObject.components.Remove((Component)o);
			}
			o.destroyed = true;
		}

		static void Kill(Component c)
		{
			c.destroyed = true;
			MonoBehaviour b = c as MonoBehaviour;
			if (!(b is null)) {
				StopCoroutines(b, null);
				behaviours.Remove(b);
			}
		}

		/// <summary>
		/// Copies the hierarchy with its serialized fields; references inside the copy point at the
		/// copy. Awake runs at once.
		/// </summary>
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			GameObject root = Clone(src, null, map, pairs);
			root.name = src.name + "(Clone)";
			foreach (var p in pairs) Serializer.Copy(p.Key, p.Value, map);
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.localRotation = rotation.Value;
			foreach (var p in pairs) if (p.Value is MonoBehaviour) Awake((MonoBehaviour)p.Value);
			return map[original];
		}

		static GameObject Clone(GameObject s, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject g = new GameObject(s.name) { tag = s.tag, layer = s.layer };
			g.transform.parent = parent;
			map[s] = g;
			foreach (Component c in s.components) {
				if (c.destroyed) continue;
				Component n = c is Transform ? g.transform : g.AddRaw(c.GetType());
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform c in s.transform.children) Clone(c.gameObject, g.transform, map, pairs);
			return g;
		}
		#endregion

		#region Triggers
		// Overlapping boxes (x/y, strict) get OnTriggerEnter the first frame, then OnTriggerStay;
		// as in Unity, an object takes part from its first frame after Start.
		static void Triggers()
		{
			// Any two BoxColliders in the level take part, with no trigger flag or Rigidbody
			// needed as Unity requires, z and rotation are ignored, and OnTriggerExit is never
			// sent, unlike Unity.
			BoxCollider[] cols = SceneComponents().OfType<BoxCollider>()
				.Where(c => c.gameObject.components.OfType<MonoBehaviour>().All(b => b.started)).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Length; i++) {
				for (int j = i + 1; j < cols.Length; j++) {
					BoxCollider a = cols[i], b = cols[j];
					Vector3 d = a.transform.position - b.transform.position;
					if (Mathf.Abs(d.x) >= (a.size.x + b.size.x) / 2 || Mathf.Abs(d.y) >= (a.size.y + b.size.y) / 2) continue;
					string m = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
					now.Add((a, b));
					Trigger(a.gameObject, m, b);
					Trigger(b.gameObject, m, a);
				}
			}
			touching = now;
		}

		static void Trigger(GameObject g, string method, Collider other)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray()) {
				if (!b.destroyed && g.InScene) Call(b, method, other);
			}
		}
		#endregion
	}

	/// <summary>Unity's serializer: which fields it keeps, their defaults, and the copy of Instantiate.</summary>
	static class Serializer
	{
		static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != null && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					Type ft = f.FieldType;
					// A public field marked System.NonSerialized is still kept here, unlike Unity,
					// which skips it.
					if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
					if (typeof(Delegate).IsAssignableFrom(ft) || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(Dictionary<,>))) continue;
					yield return f;
				}
			}
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		internal static void Defaults(object o)
		{
			foreach (FieldInfo f in Fields(o.GetType())) {
				Type t = f.FieldType;
				if (f.GetValue(o) != null) continue;
				if (t == typeof(string)) f.SetValue(o, string.Empty);
				else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (IsList(t)) f.SetValue(o, Activator.CreateInstance(t));
				else if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
					&& t.GetConstructor(Type.EmptyTypes) != null) f.SetValue(o, Activator.CreateInstance(t));
			}
		}

		internal static void Copy(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (!(o is null)) return map.TryGetValue(o, out Object n) ? n : o;
			IList l = v as IList;
			if (l != null && (v is Array || IsList(v.GetType()))) {
				IList c = v is Array ? (IList)((Array)v).Clone() : (IList)Activator.CreateInstance(v.GetType());
				for (int i = 0; i < l.Count; i++) {
					if (v is Array) c[i] = Remap(l[i], map);
					else c.Add(Remap(l[i], map));
				}
				return c;
			}
			// An instance of a plain class, in a field or a list, is handed over as it is, so the
			// copy shares it with the original, whereas Unity's Instantiate gives the copy its own
			// instance of a serializable class.
			return v;
		}
	}
}
