// Stand-in for the Unity player loop: the scene's objects, the frame (Start, Update, invokes,
// coroutines, LateUpdate, OnGUI), level loading, Instantiate and Destroy. The host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static List<Pending> invokes = new List<Pending>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal class Pending { public MonoBehaviour owner; public string method; public float at; }

		static List<MonoBehaviour> deferredAwake;   // while a scene is being built
		static string pendingLevel;

		/// <summary>Host: finds the builder of a scene by name (null when no such scene is built).</summary>
		public static Func<string, System.Action> findScene;
		/// <summary>Host: the scene names in build order (the level index is the position).</summary>
		public static List<string> levels = new List<string>();
		/// <summary>Set by Application.Quit: the host ends its loop.</summary>
		public static bool quit;
		/// <summary>Called with each line the game logs (Debug.Log, print); default: standard error.</summary>
		public static System.Action<string> log = s => Console.Error.WriteLine(s);
		public static string loadedLevelName = "";

		internal static IEnumerable<GameObject> sceneObjects() { return objects.Where(o => !o.destroyed && !o.isAsset); }

		// ---------- components and messages ----------
		internal static void added(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			behaviours.Add(mb);
			if (c.gameObject.isAsset) return;
			if (deferredAwake != null) deferredAwake.Add(mb);
			else if (c.gameObject.active) awake(mb);
		}
		static void awake(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed || mb.gameObject.isAsset) return;
			mb.awoken = true;
			call(mb, "Awake", null);
		}
		internal static void awaken(GameObject go)
		{
			if (deferredAwake == null)
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) awake(mb);
		}

		static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		// The message method of that name on the most derived class (private ones too).
		internal static MethodInfo method(Type type, string name, bool withArg)
		{
			var key = (type, name, withArg);
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).ToArray();
				found = ms.FirstOrDefault(m => m.GetParameters().Length == (withArg ? 1 : 0)) ?? ms.FirstOrDefault();
			}
			return methods[key] = found;
		}
		internal static bool call(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = method(mb.GetType(), name, arg != null);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
			try {
				object result = m.Invoke(mb, args);
				if (result is IEnumerator e) startCoroutine(mb, e);
			} catch (Exception ex) {   // like Unity: the error is logged and the frame goes on
				Debug.LogError(ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex);
			}
			return true;
		}

		static Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static Type findType(string className)
		{
			if (types.TryGetValue(className, out Type t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type[] all;
				try { all = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { all = ex.Types.Where(x => x != null).ToArray(); }
				t = all.FirstOrDefault(x => (x.FullName == className || x.Name == className) && typeof(Component).IsAssignableFrom(x));
				if (t != null) break;
			}
			return types[className] = t;
		}

		// ---------- Instantiate and Destroy ----------
		internal static Object clone(Object original, System.Action<Transform> place)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) {
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				copyFields(original, copy, new Dictionary<Object, Object>());
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var made = new List<(Component, Component)>();
			List<MonoBehaviour> outer = deferredAwake;
			deferredAwake = new List<MonoBehaviour>();
			GameObject root = cloneTree(source, null, map, made);
			root.name = source.name + "(Clone)";
			foreach (var (from, to) in made) copyFields(from, to, map);
			place?.Invoke(root.transform);
			List<MonoBehaviour> toAwake = deferredAwake;
			deferredAwake = outer;
			if (outer != null) outer.AddRange(toAwake);
			else foreach (MonoBehaviour mb in toAwake) if (mb.gameObject.active) awake(mb);
			return map[original];
		}
		static GameObject cloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> made)
		{
			var go = new GameObject(src.name) { activeSelf = src.activeSelf };
			map[src] = go;
			if (parent != null) go.transform.parent = parent;
			foreach (Component c in src.components.Where(x => !x.destroyed).ToArray()) {
				Component copy = go.transform;
				if (!(c is Transform)) {
					copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.gameObject = go;
					go.components.Add(copy);
					added(copy);
				}
				map[c] = copy;
				made.Add((c, copy));
			}
			foreach (Transform child in src.transform.children.ToArray()) cloneTree(child.gameObject, go.transform, map, made);
			return go;
		}
		// Copies the fields Unity serializes: a built-in component's whole state; of a script, the public fields
		// of plain, Unity object, array, List<T> or [Serializable] types. References into the cloned hierarchy
		// point into the clone; lists and arrays are copied.
		static void copyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (t.Assembly == typeof(Object).Assembly || f.IsPublic && serialized(f.FieldType)))
						f.SetValue(to, remap(f.GetValue(from), map));
		}
		static bool serialized(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray) return true;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
		}
		static object remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a) {
				var copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) copy.Add(remap(item, map));
				return copy;
			}
			return v;
		}

		internal static void destroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is GameObject go) {
				foreach (Transform child in go.transform.children.ToArray()) destroy(child.gameObject);
				foreach (Component c in go.components) { c.destroyed = true; forget(c); }
				go.destroyed = true;
				go.transform.parent?.children.Remove(go.transform);
				objects.Remove(go);
			} else if (obj is Transform t) {
				destroy(t.gameObject);
			} else if (obj is Component c) {
				c.destroyed = true;
				c.gameObject?.components.Remove(c);
				forget(c);
			} else obj.destroyed = true;
		}
		static void forget(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			behaviours.Remove(mb);
			invokes.RemoveAll(p => p.owner == (object)mb);
			coroutines.RemoveAll(k => k.owner == (object)mb);
		}

		// ---------- coroutines ----------
		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}
		static void step(Coroutine co)
		{
			try {
				if (!co.routine.MoveNext()) { co.done = true; return; }
			} catch (Exception ex) {
				Debug.LogError(ex);
				co.done = true;
				return;
			}
			co.frame = Time.frameCount;
			object w = co.routine.Current;
			co.waitFor = w is WaitForSeconds s ? (object)(Time.time + s.seconds) : w;
		}
		static bool ready(Coroutine co)
		{
			switch (co.waitFor) {
				case float until: return Time.time >= until;
				case WWW www: return www.isDone;
				case Coroutine inner: return inner.done;
				default: return true;
			}
		}

		// ---------- the frame ----------
		public static void frame()
		{
			loadPendingLevel();
			Time.time += Time.deltaTime;
			Time.frameCount++;
			Input.beginFrame();
			MonoBehaviour[] live = behaviours.ToArray();
			foreach (MonoBehaviour mb in live)
				if (runs(mb) && !mb.started) { mb.started = true; call(mb, "Start", null); }
			if (hovered != null && !hovered.destroyed && hovered.active) hovered.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
			each(live, "FixedUpdate");
			each(live, "Update");
			foreach (Pending p in invokes.Where(p => p.at <= Time.time).ToArray()) {
				invokes.Remove(p);
				if (!p.owner.destroyed) call(p.owner, p.method, null);
			}
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.owner.destroyed || !co.owner.gameObject.active) { coroutines.Remove(co); co.done = true; continue; }
				if (co.frame == Time.frameCount || !ready(co)) continue;
				step(co);
				if (co.done) coroutines.Remove(co);
			}
			each(live, "LateUpdate");
			GUI.beginFrame();
			foreach (MonoBehaviour mb in live)
				if (runs(mb) && mb.started && method(mb.GetType(), "OnGUI", false) != null) {
					GUI.resetState();
					call(mb, "OnGUI", null);
				}
			GUI.endFrame();
			Input.endFrame();
			foreach (Object o in pendingDestroy.ToArray()) destroy(o);
			pendingDestroy.Clear();
			loadPendingLevel();
		}
		static bool runs(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.active && !mb.gameObject.isAsset; }
		static void each(MonoBehaviour[] live, string name)
		{
			foreach (MonoBehaviour mb in live) if (runs(mb) && mb.started) call(mb, name, null);
		}

		/// <summary>Runs frames until the widgets stay the same for a while and nothing timed is pending (bounded).</summary>
		public static void settle(int maxFrames = 3000)
		{
			string last = null;
			int same = 0;
			DateTime giveUp = DateTime.UtcNow.AddSeconds(40);
			for (int i = 0; i < maxFrames && !quit; i++) {
				// a web request is real: wait for it in real time rather than running frames
				while (coroutines.Any(c => c.waitFor is WWW w && !w.isDone) && DateTime.UtcNow < giveUp) Thread.Sleep(5);
				frame();
				// (art may drift, as the credits' images do: an image counts by its name only)
				string now = string.Join("\n", GUI.widgets.Select(w => w + (w.kind == "image" ? "" : " " + w.at)));
				same = now == last ? same + 1 : 0;
				last = now;
				bool waiting = invokes.Count > 0 || coroutines.Any(c => c.waitFor is float) || pendingLevel != null
					|| behaviours.Any(b => runs(b) && !b.started);   // an object switched on in this frame starts in the next
				if (same >= 10 && !waiting) break;
			}
		}
		/// <summary>Runs frames for that many simulated seconds.</summary>
		public static void wait(float seconds)
		{
			float end = Time.time + seconds;
			while (Time.time < end && !quit) frame();
		}

		// ---------- levels ----------
		internal static void loadLevel(string name) { pendingLevel = name; }
		static void loadPendingLevel()
		{
			if (pendingLevel == null) return;
			string name = pendingLevel;
			pendingLevel = null;
			System.Action build = findScene?.Invoke(name);
			if (build == null) return;   // the host reports a scene it has not built
			foreach (GameObject go in sceneObjects().Where(o => o.transform.parent == null && !o.keep).ToArray()) destroy(go);
			if (!levels.Contains(name)) levels.Add(name);
			loadedLevelName = name;
			deferredAwake = new List<MonoBehaviour>();
			try { build(); }
			finally {
				List<MonoBehaviour> toAwake = deferredAwake;
				deferredAwake = null;
				foreach (MonoBehaviour mb in toAwake) if (mb.gameObject.active) awake(mb);
			}
			foreach (GameObject go in sceneObjects().ToArray())
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
					if (mb.awoken && !mb.destroyed) call(mb, "OnLevelWasLoaded", levels.IndexOf(name));
		}

		/// <summary>Host: makes a prefab, an asset object that is not in the scene and gets no messages until instantiated.</summary>
		public static GameObject prefab(string name, Transform parent = null)
		{
			var go = new GameObject(name) { asset = true };
			if (parent != null) go.transform.parent = parent;
			return go;
		}

		// ---------- what a player sees ----------
		/// <summary>Host: more to say about an object in `look` (e.g. a card's place), or null.</summary>
		public static Func<GameObject, string> describe;
		static string path(GameObject go)
		{
			string p = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
			return p;
		}
		// The active scene objects, each with a unique label: its path, and "#k" when several share it.
		static List<KeyValuePair<string, GameObject>> labelled()
		{
			var seen = new Dictionary<string, int>();
			var list = new List<KeyValuePair<string, GameObject>>();
			foreach (GameObject go in sceneObjects().Where(o => o.active)) {
				string p = path(go);
				seen[p] = seen.TryGetValue(p, out int k) ? k + 1 : 1;
				list.Add(new KeyValuePair<string, GameObject>(seen[p] == 1 ? p : p + "#" + seen[p], go));
			}
			return list;
		}
		/// <summary>The active scene objects: path, position, the texts of their GUIText/TextMesh.</summary>
		public static List<string> look()
		{
			var lines = new List<string>();
			foreach (var kv in labelled()) {
				GameObject go = kv.Value;
				string text = go.GetComponent<GUIText>()?.text ?? go.GetComponent<TextMesh>()?.text, more = describe?.Invoke(go);
				Vector3 p = go.transform.position;
				lines.Add(kv.Key + string.Format(System.Globalization.CultureInfo.InvariantCulture, " at ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z)
					+ (string.IsNullOrEmpty(text) ? "" : " \"" + text.Replace("\n", " | ") + "\"") + (string.IsNullOrEmpty(more) ? "" : " " + more));
			}
			return lines;
		}
		/// <summary>Host: finds a scene object by its `look` label, its path or its name (active ones first).</summary>
		public static GameObject findAny(string name)
		{
			var list = labelled();
			return list.FirstOrDefault(kv => kv.Key == name).Value ?? list.FirstOrDefault(kv => kv.Key.EndsWith("/" + name)).Value
				?? sceneObjects().FirstOrDefault(o => o.name == name);
		}

		// an object made of parts (a card) is hit on the first of its shown parts that has a collider (a card's face)
		static GameObject hit(string objectName)
		{
			GameObject go = findAny(objectName);
			if (go != null && go.GetComponent<Collider>() == null) go = go.GetComponentInChildren<Collider>()?.gameObject ?? go;
			return go;
		}
		static GameObject hovered;   // the object the mouse rests on (`hover`): it gets OnMouseOver each frame
		static void leave()
		{
			if (hovered != null && !hovered.destroyed) hovered.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
			hovered = null;
		}
		/// <summary>Host: the `hover OBJECT` command. The mouse rests on the object (OnMouseEnter, then OnMouseOver each frame) until it moves.</summary>
		public static bool hover(string objectName)
		{
			GameObject go = hit(objectName);
			if (go == null) return false;
			leave();
			hovered = go;
			go.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
			return true;
		}

		/// <summary>Host: the `mouse OBJECT` command. Moves the mouse onto the object, clicks it, and sends it OnMouseEnter/Over/Up/Exit (or `mouse N`: clicks on widget N).</summary>
		public static bool mouse(string objectName)
		{
			// a widget by its number (an image drawn with GUI.DrawTexture, e.g. an ability bar of the zoomed card): the mouse moves onto it and clicks
			Widget w = int.TryParse(objectName, out int n) ? GUI.widgets.FirstOrDefault(x => x.index == n) : null;
			if (w != null) { leave(); Input.mousePosition = new Vector3(w.at.x + w.at.width / 2, Screen.height - (w.at.y + w.at.height / 2), 0); Input.clickMouse(0); frame(); return true; }
			GameObject go = hit(objectName);
			if (go == null) return false;
			leave();
			GUIText gt = go.GetComponent<GUIText>();
			if (gt != null) { Rect r = gt.GetScreenRect(); Input.mousePosition = new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0); }
			Input.clickMouse(0);
			go.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
			frame();
			go.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
			return true;
		}

		/// <summary>Host: input for widget N of the next frame: a click (any value), typed text or a slider value.</summary>
		public static void input(int widget, string value) { GUI.nextInput[widget] = value ?? ""; }

		/// <summary>Host: the program ends; behaviours get OnApplicationQuit.</summary>
		public static void shutdown()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.awoken && !mb.destroyed) call(mb, "OnApplicationQuit", null);
		}

		/// <summary>Tests: destroys every object and clears the stand-in's state (time, input, GUI, prefs, web; random is seeded anew).</summary>
		public static void reset()
		{
			foreach (GameObject go in objects.ToArray()) destroy(go);
			objects.Clear(); behaviours.Clear(); pendingDestroy.Clear(); invokes.Clear(); coroutines.Clear();
			pendingLevel = null; deferredAwake = null; quit = false; loadedLevelName = ""; hovered = null;
			Time.time = 0; Time.frameCount = 0;
			Random.seed = Environment.TickCount;
			Input.reset(); GUI.reset(); PlayerPrefs.reset(); Screen.reset();
		}
	}
}
