// Engine stand-in: the part of the engine that runs the scripts. Host is stand-in only: the program
// that plays the engine's part (examples/Play, tests) registers scene builders and steps frames with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly object NoArg = new object();

		class Invocation { public MonoBehaviour owner; public string method; public float at; public float rate; public bool cancelled; }

		static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Invocation> invocations = new List<Invocation>();
		static List<Object> destroyQueue = new List<Object>();
		static Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
		static Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
		static bool building;
		static List<Behaviour> deferred = new List<Behaviour>();

		/// <summary>Registers the builder of a scene: what its scene file would hold, made in code.</summary>
		public static void RegisterScene(int index, string name, Action build) { scenes[name] = (index, build); }
		public static void RegisterScene(string name, Action build) { RegisterScene(-1, name, build); }

		/// <summary>Builds objects as a scene file would: every Awake and OnEnable runs once all of them exist.</summary>
		public static void BuildScene(Action build) {
			bool was = building;
			List<Behaviour> outer = deferred;
			building = true;
			deferred = new List<Behaviour>();
			try {
				build();
			} finally {
				building = was;
				List<Behaviour> built = deferred;
				deferred = outer;
				if (was) outer.AddRange(built); else WakeAll(built);
			}
		}

		/// <summary>An asset such as a prefab: not in the scene, gets no messages until instantiated.</summary>
		public static GameObject Prefab(string name) {
			GameObject go = new GameObject(name);
			go.asset = true;
			return go;
		}

		/// <summary>Steps one frame of the given real duration.</summary>
		public static void Step(float dt = 1f / 60f) {
			Input.BeginFrame();
			Time.Advance(dt);
			List<Behaviour> live = SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).ToList();
			foreach (Behaviour b in live) {
				if (Runs(b) && !b.started) { b.started = true; Call(b, "Start"); }
			}
			foreach (Behaviour b in live) {
				if (Runs(b) && b.started) Call(b, "Update");
			}
			foreach (AudioSource a in live.OfType<AudioSource>()) a.Tick(dt);
			RunInvocations();
			RunCoroutines();
			foreach (Behaviour b in live) {
				if (Runs(b) && b.started) Call(b, "LateUpdate");
			}
			// Contacts are checked once per stepped frame, after LateUpdate. Unity runs physics
			// and its trigger and collision messages on its fixed timestep before Update, and this
			// loop never calls FixedUpdate.
			Physics.Step();
			foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
			destroyQueue.Clear();
			objects.RemoveAll(g => g.destroyed);
			Input.EndFrame();
		}

		/// <summary>Steps frames until the given seconds of real time have passed.</summary>
		public static void Run(float seconds, float dt = 1f / 60f) {
			float end = Time.realtimeSinceStartup + seconds - dt / 2;
			while (Time.realtimeSinceStartup < end) Step(dt);
		}

		/// <summary>Steps frames until done holds or maxSeconds of real time pass; tells whether it held.</summary>
		public static bool RunUntil(Func<bool> done, float maxSeconds, float dt = 1f / 60f) {
			float end = Time.realtimeSinceStartup + maxSeconds;
			while (!done()) {
				if (Time.realtimeSinceStartup >= end) return false;
				Step(dt);
			}
			return true;
		}

		/// <summary>The app is sent to the background (true) or brought back (false).</summary>
		public static void ApplicationPause(bool paused) {
			foreach (GameObject g in SceneObjects().Where(g => g.activeInHierarchy)) Send(g, "OnApplicationPause", paused, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Forgets every object, scene, coroutine and setting, as a fresh start of the player.</summary>
		public static void Reset() {
			foreach (GameObject g in objects.Where(g => g.inScene && g.transform.parent == null).ToList()) DestroyNow(g);
			foreach (GameObject g in objects) {
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			invocations.Clear();
			destroyQueue.Clear();
			Physics.Reset();
			scenes.Clear();
			deferred.Clear();
			building = false;
			Time.Reset();
			Input.Reset();
			Application.Reset();
			Screen.Reset();
			QualitySettings.Reset();
			Debug.Reset();
			AudioListener.volume = 1;
			Random.seed = 0;
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static List<GameObject> SceneObjects() { return objects.Where(g => g.inScene).ToList(); }
		static bool Runs(Behaviour b) { return !b.destroyed && b.enabledFlag && b.awoken && b.gameObject.activeInHierarchy && b.gameObject.inScene; }

		// ---- lifecycle ----

		internal static void ComponentAdded(Component c) {
			Behaviour b = c as Behaviour;
			if (b == null) return;
			if (building) deferred.Add(b);
			else if (c.gameObject.inScene && c.gameObject.activeInHierarchy) Wake(b);
		}

		static void WakeAll(List<Behaviour> list) {
			foreach (Behaviour b in list) {
				if (!b.destroyed && b.gameObject.inScene && b.gameObject.activeInHierarchy) Wake(b);
			}
		}

		static void Wake(Behaviour b) {
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabledFlag && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool was) {
			if (building || !go.inScene || was == go.activeInHierarchy) return;
			if (was) Deactivate(go.transform); else Activate(go.transform);
		}

		static void Activate(Transform t) {
			foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToList()) {
				if (t.gameObject.activeInHierarchy) Wake(b);
			}
			foreach (Transform c in t.children.ToList()) {
				if (c.gameObject.activeFlag) Activate(c);
			}
		}

		static void Deactivate(Transform t) {
			foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToList()) {
				if (b.awoken && b.enabledFlag) Call(b, "OnDisable");
				MonoBehaviour m = b as MonoBehaviour;
				if (m != null) StopCoroutines(m, c => true);
			}
			foreach (Transform c in t.children.ToList()) {
				if (c.gameObject.activeFlag) Deactivate(c);
			}
		}

		internal static void QueueDestroy(Object obj) {
			if (obj != null && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj) {
			if (obj == null) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null) {
				if (go.activeInHierarchy && go.inScene) Deactivate(go.transform);
				List<Transform> tree = go.transform.Subtree().ToList();
				foreach (Transform t in tree) {
					foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToList()) {
						if (b.awoken) Call(b, "OnDestroy");
					}
				}
				foreach (Transform t in tree) {
					t.gameObject.destroyed = true;
					foreach (Component c in t.gameObject.components) c.destroyed = true;
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			} else if (comp != null) {
				Behaviour b = comp as Behaviour;
				if (b != null && b.awoken) {
					if (b.enabledFlag && comp.gameObject.activeInHierarchy) Call(b, "OnDisable");
					Call(b, "OnDestroy");
				}
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
			} else {
				obj.destroyed = true;
			}
		}

		// ---- scenes ----

		internal static bool LoadLevel(string name) {
			(int index, Action build) scene;
			if (!scenes.TryGetValue(name, out scene)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return false;
			}
			foreach (GameObject g in SceneObjects().Where(g => g.transform.parent == null && !g.keptOnLoad)) DestroyNow(g);
			objects.RemoveAll(g => g.destroyed);
			Physics.Reset();
			Application.loadedLevelName = name;
			Application.loadedLevel = scene.index;
			BuildScene(scene.build);
			return true;
		}

		internal static bool LoadLevel(int index) {
			foreach (KeyValuePair<string, (int index, Action build)> s in scenes) {
				if (s.Value.index == index) return LoadLevel(s.Key);
			}
			Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
			return false;
		}

		// ---- messages ----

		/// <summary>The named method, public or not, on the type or a base, taking the argument or nothing.</summary>
		internal static MethodInfo FindMethod(Type type, string name, object arg) {
			Type argType = arg == NoArg ? null : (arg == null ? typeof(object) : arg.GetType());
			var key = (type, name, argType);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType) {
				MethodInfo[] ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name).ToArray();
				if (argType != null) {
					found = ms.FirstOrDefault(m => m.GetParameters().Length == 1 && (arg == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
				}
				if (found == null) found = ms.FirstOrDefault(m => m.GetParameters().Length == 0);
			}
			methods[key] = found;
			return found;
		}

		static void Invoke(MonoBehaviour target, MethodInfo m, object arg) {
			try {
				object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
				IEnumerator routine = result as IEnumerator;
				if (routine != null) StartCoroutine(target, routine, null);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}

		internal static void Call(Behaviour b, string name) {
			MonoBehaviour m = b as MonoBehaviour;
			if (m == null) return;
			MethodInfo method = FindMethod(m.GetType(), name, NoArg);
			if (method != null && method.GetParameters().Length == 0) Invoke(m, method, null);
		}

		/// <summary>Sends to every script on an active object, enabled or not; tells whether one had the method.</summary>
		internal static bool Send(GameObject go, string name, object arg, SendMessageOptions options) {
			bool found = false;
			if (go.activeInHierarchy) {
				foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList()) {
					MethodInfo method = FindMethod(m.GetType(), name, arg);
					if (method == null || m.destroyed) continue;
					found = true;
					Invoke(m, method, arg);
				}
			}
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
			return found;
		}

		// ---- coroutines and invokes ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = name };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which) {
			foreach (Coroutine c in coroutines) {
				if (c.owner == owner && which(c)) c.done = true;
			}
		}

		static void Advance(Coroutine c) {
			try {
				if (!c.routine.MoveNext()) { c.done = true; return; }
			} catch (Exception e) {
				Debug.LogException(e);
				c.done = true;
				return;
			}
			c.waitFor = c.routine.Current;
			c.yieldedFrame = Time.frameCount;
			WaitForSeconds w = c.waitFor as WaitForSeconds;
			if (w != null) c.resumeAt = Time.time + w.seconds;
		}

		static bool Ready(Coroutine c) {
			if (c.waitFor is WaitForSeconds) return Time.time >= c.resumeAt;
			Coroutine other = c.waitFor as Coroutine;
			if (other != null) return other.done;
			return c.yieldedFrame < Time.frameCount;
		}

		static void RunCoroutines() {
			foreach (Coroutine c in coroutines.ToList()) {
				if (c.done) continue;
				if (c.owner.destroyed) { c.done = true; continue; }
				if (Ready(c)) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) {
			invocations.Add(new Invocation { owner = owner, method = method, at = Time.time + time, rate = rate });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method) {
			foreach (Invocation i in invocations) {
				if (i.owner == (object)owner && (method == null || i.method == method)) i.cancelled = true;
			}
			invocations.RemoveAll(i => i.cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method) {
			return invocations.Any(i => !i.cancelled && i.owner == (object)owner && i.method == method);
		}

		static void RunInvocations() {
			foreach (Invocation i in invocations.ToList()) {
				if (i.cancelled || Time.time < i.at) continue;
				if (i.owner.destroyed || i.rate <= 0) i.cancelled = true; else i.at += i.rate;
				if (i.owner.destroyed) continue;
				MethodInfo m = FindMethod(i.owner.GetType(), i.method, NoArg);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else Invoke(i.owner, m, null);
			}
			invocations.RemoveAll(i => i.cancelled);
		}

		// ---- instantiation ----

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation) {
			Material mat = original as Material;
			if (mat != null) return new Material(mat);
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = null;
			// Built as a scene is, so the copies wake once every field is copied.
			BuildScene(() => {
				clone = CloneTree(src.transform, map);
				foreach (KeyValuePair<Object, Object> pair in map) {
					if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
				}
				clone.name = src.name + "(Clone)";
				clone.transform.localPosition = position ?? src.transform.position;
				clone.transform.localRotation = rotation ?? src.transform.rotation;
				clone.transform.localScale = src.transform.localScale;
			});
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(Transform t, Dictionary<Object, Object> map) {
			GameObject src = t.gameObject;
			GameObject g = new GameObject(src.name);
			g.layer = src.layer;
			g.tag = src.tag;
			g.activeFlag = src.activeFlag;
			map[src] = g;
			map[t] = g.transform;
			foreach (Component c in src.components) {
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = g;
				g.components.Add(n);
				map[c] = n;
				Behaviour b = n as Behaviour;
				if (b != null) {
					b.enabledFlag = ((Behaviour)c).enabledFlag;
					deferred.Add(b);
				}
			}
			foreach (Transform child in t.children) {
				CloneTree(child, map).transform.SetParent(g.transform, false);
			}
			return g;
		}

		/// <summary>Engine components copy their whole state; scripts copy their serialized fields (public or [SerializeField]).</summary>
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (!engine && !Serializable(f.FieldType)) continue;
					f.SetValue(to, CloneValue(f.GetValue(from), map));
				}
			}
		}

		/// <summary>
		/// A script field holding a plain class or struct of the game's own, even one marked
		/// [Serializable], is not copied and keeps the new instance's default, whereas Unity copies
		/// such fields with the object.
		/// </summary>
		static bool Serializable(Type t) {
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && t.Namespace == "UnityEngine");
		}

		static object CloneValue(object v, Dictionary<Object, Object> map) {
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) {
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array a = v as Array;
			if (a != null) {
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map), i);
				return copy;
			}
			IList list = v as IList;
			if (list != null && v.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) copy.Add(CloneValue(e, map));
				return copy;
			}
			return v;
		}
	}

	/// <summary>Marks a private field of a script as one that is copied with the object.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum Space { World = 0, Self = 1 }
}
