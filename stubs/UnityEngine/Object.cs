// A plain stand-in of the Unity engine, for running the game's scripts on .NET.
// This file holds the scene: Object, Component, Behaviour, MonoBehaviour (script messages and
// coroutines), GameObject, Transform, the yield instructions, and Engine, which runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyedFlag;

		public virtual string name { get; set; }

		// False when null or destroyed.
		public static implicit operator bool (Object o)
		{
			return (object)o != null && !o.destroyedFlag;
		}

		public override string ToString ()
		{
			return name + " (" + GetType ().FullName + ")";
		}

		/// <summary>
		/// The object is destroyed at once here, with OnDisable and OnDestroy run inside this call,
		/// while Unity waits until after the current Update loop; a Transform is also destroyed
		/// like any other component here, where Unity refuses and logs an error.
		/// </summary>
		public static void Destroy (Object obj)
		{
			if (!obj) {
				return;
			}
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null) {
				Engine.DestroyGameObject (go);
			} else if (c != null) {
				Engine.DestroyComponent (c);
			} else {
				obj.destroyedFlag = true;
			}
		}

		public static T Instantiate<T> (T original) where T : Object
		{
			return (T)Clone (original);
		}

		public static Object Instantiate (Object original)
		{
			return Clone (original);
		}

		static Object Clone (Object original)
		{
			GameObject go = original as GameObject;
			Component c = original as Component;
			if (go == null && c == null) {
				Object copy = (Object)original.MemberwiseClone ();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject root = Engine.Clone (go ?? c.gameObject, map);
			return go != null ? (Object)root : map [c];
		}

		// Components (or GameObjects) on active scene objects.
		public static T[] FindObjectsOfType<T> () where T : Object
		{
			return Engine.FindAll<T> (false);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public string tag {
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }

		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T> (); }

		public void SendMessage (string methodName) { gameObject.SendMessage (methodName); }

		public void SendMessage (string methodName, object value) { gameObject.SendMessage (methodName, value); }

		// The copy made for a clone of the object; engine types with inner state override it.
		internal virtual Component CloneFor (GameObject go)
		{
			// Every field is copied as it stands here, including private and unserialized ones,
			// while Unity's Instantiate copies only serialized fields, so in Unity the others
			// start at their initial values.
			Component c = (Component)MemberwiseClone ();
			c.gameObject = go;
			return c;
		}

		// Called once a frame, after LateUpdate, on components of active objects.
		internal virtual void FrameAdvance (float deltaTime)
		{
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) {
					return;
				}
				isEnabled = value;
				EnabledChanged ();
			}
		}

		internal virtual void EnabledChanged ()
		{
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awakeCalled;
		internal bool startCalled;
		internal bool enableCalled;

		internal override void EnabledChanged ()
		{
			if (!awakeCalled || destroyedFlag || !gameObject.IsLive) {
				return;
			}
			if (enabled) {
				Engine.CallOnEnable (this);
			} else {
				Engine.CallOnDisable (this);
			}
		}

		internal override Component CloneFor (GameObject go)
		{
			MonoBehaviour mb = (MonoBehaviour)base.CloneFor (go);
			mb.awakeCalled = false;
			mb.startCalled = false;
			mb.enableCalled = false;
			return mb;
		}

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return Engine.StartRoutine (this, routine, null);
		}

		public Coroutine StartCoroutine (string methodName)
		{
			return Engine.StartRoutineByName (this, methodName, false, null);
		}

		public Coroutine StartCoroutine (string methodName, object value)
		{
			return Engine.StartRoutineByName (this, methodName, true, value);
		}

		// Stops the coroutines of this script that were started by that method name.
		public void StopCoroutine (string methodName)
		{
			Engine.StopRoutines (this, methodName);
		}

		public void StopAllCoroutines ()
		{
			Engine.StopRoutines (this, null);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal readonly string methodName;
		internal bool done;
		internal int frame;
		internal double resumeTime;
		internal Coroutine waitFor;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool activeFlag = true;
		internal bool prefab;

		// Active, in the scene, with a Transform.
		public GameObject (string name) : this (name, true)
		{
		}

		internal GameObject (string name, bool addToScene)
		{
			this.name = name;
			transform = new Transform ();
			transform.gameObject = this;
			components.Add (transform);
			if (addToScene) {
				Engine.objects.Add (this);
			}
		}

		/// <summary>
		/// Any string is accepted here, while Unity throws when a tag that is not defined in the
		/// project is set.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public int layer { get; set; }

		public Transform transform { get; private set; }

		// The object itself, as on a Component.
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeFlag; } }

		public bool activeInHierarchy {
			get { return activeFlag && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
		}

		// Active in a scene (not a prefab) and not destroyed: its scripts run.
		internal bool IsLive { get { return !destroyedFlag && !prefab && activeInHierarchy; } }

		public Animation animation { get { return GetComponent<Animation> (); } }

		public void SetActive (bool value)
		{
			if (activeFlag == value) {
				return;
			}
			bool wasLive = IsLive;
			activeFlag = value;
			Engine.LiveChanged (this, wasLive);
		}

		public T AddComponent<T> () where T : Component
		{
			T c = (T)Activator.CreateInstance (typeof (T), true);
			c.gameObject = this;
			components.Add (c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				if (!prefab && !destroyedFlag) {
					Engine.scripts.Add (mb);
				}
				if (IsLive) {
					Engine.Wake (mb);
				}
			}
			return c;
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components) {
				if (c is T found) {
					return found;
				}
			}
			return default (T);
		}

		// Depth first, this object first; only active objects.
		public T GetComponentInChildren<T> ()
		{
			if (activeInHierarchy) {
				foreach (Component c in components) {
					if (c is T found) {
						return found;
					}
				}
			}
			foreach (Transform child in transform.children) {
				T found = child.gameObject.GetComponentInChildren<T> ();
				if (found != null) {
					return found;
				}
			}
			return default (T);
		}

		public void SendMessage (string methodName)
		{
			Engine.Send (this, methodName, false, null);
		}

		public void SendMessage (string methodName, object value)
		{
			Engine.Send (this, methodName, true, value);
		}

		// Active objects only.
		public static GameObject Find (string name)
		{
			// A name is compared whole here, so a name with slashes is never read as a path,
			// unlike Unity's GameObject.Find.
			foreach (GameObject go in Engine.objects) {
				if (go.IsLive && go.name == name) {
					return go;
				}
			}
			return null;
		}

		// Active objects only.
		public static GameObject FindWithTag (string tag)
		{
			foreach (GameObject go in Engine.objects) {
				if (go.IsLive && go.tag == tag) {
					return go;
				}
			}
			return null;
		}
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform> ();

		internal Transform ()
		{
		}

		public Vector3 localPosition { get; set; }

		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.TransformPoint (localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse (parentT.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler (value); }
		}

		public Vector3 lossyScale {
			get { return parentT == null ? localScale : Vector3.Scale (parentT.lossyScale, localScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 up { get { return rotation * Vector3.up; } }

		// Setting keeps the world position.
		public Transform parent {
			get { return parentT; }
			set { SetParent (value, true); }
		}

		public void SetParent (Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentT) {
				return;
			}
			bool wasLive = gameObject.IsLive;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			if (parentT != null) {
				parentT.children.Remove (this);
			}
			parentT = newParent;
			if (newParent != null) {
				newParent.children.Add (this);
			}
			if (worldPositionStays) {
				rotation = worldRotation;
				position = worldPosition;
				if (newParent == null) {
					localScale = worldScale;
				} else {
					Vector3 s = newParent.lossyScale;
					localScale = new Vector3 (worldScale.x / s.x, worldScale.y / s.y, worldScale.z / s.z);
				}
			}
			if (newParent != null && newParent.gameObject.prefab && !gameObject.prefab) {
				Engine.TakeOutOfScene (gameObject, wasLive);
			} else {
				Engine.LiveChanged (gameObject, wasLive);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) { return children [index]; }

		// The direct child of that name.
		public Transform Find (string name)
		{
			// Only a direct child with exactly this name matches here, while Unity's
			// Transform.Find also walks a path with slashes down through the hierarchy.
			foreach (Transform child in children) {
				if (child.name == name) {
					return child;
				}
			}
			return null;
		}

		public Transform FindChild (string name) { return Find (name); }

		// Moves along the object's own axes.
		public void Translate (float x, float y, float z) { Translate (new Vector3 (x, y, z)); }

		public void Translate (Vector3 translation) { position += rotation * translation; }

		// Turns the position about the point and the rotation by the same angle, about a world axis.
		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			position = point + q * (position - point);
			rotation = (q * rotation).Normalized ();
		}

		public void LookAt (Transform target) { LookAt (target.position); }

		public void LookAt (Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir == Vector3.zero) {
				return;
			}
			rotation = Quaternion.LookRotation (dir, Vector3.up);
		}

		public Vector3 TransformPoint (Vector3 point)
		{
			Vector3 p = localRotation * Vector3.Scale (localScale, point) + localPosition;
			return parentT == null ? p : parentT.TransformPoint (p);
		}

		public Vector3 InverseTransformPoint (Vector3 point)
		{
			Vector3 p = parentT == null ? point : parentT.InverseTransformPoint (point);
			p = Quaternion.Inverse (localRotation) * (p - localPosition);
			Vector3 s = localScale;
			return new Vector3 (p.x / s.x, p.y / s.y, p.z / s.z);
		}
	}

	// Stand-in only: runs the scene.
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour> ();
		internal static readonly List<Coroutine> routines = new List<Coroutine> ();
		internal static double time;

		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]> ();
		static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo> ();

		// One frame of 1/30 s (scaled by Time.timeScale).
		public static void RunFrame ()
		{
			Time.frameCount++;
			time += Time.deltaTime;
			MonoBehaviour[] frame = scripts.ToArray ();
			foreach (MonoBehaviour mb in frame) {
				if (!mb.startCalled && Runs (mb)) {
					mb.startCalled = true;
					Message (mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in frame) {
				if (mb.startCalled && Runs (mb)) {
					Message (mb, "Update");
				}
			}
			foreach (Coroutine co in routines.ToArray ()) {
				if (!co.done && Ready (co)) {
					Step (co);
				}
			}
			routines.RemoveAll (co => co.done);
			foreach (MonoBehaviour mb in frame) {
				if (mb.startCalled && Runs (mb)) {
					Message (mb, "LateUpdate");
				}
			}
			float dt = Time.deltaTime;
			foreach (GameObject go in objects) {
				if (go.IsLive) {
					foreach (Component c in go.components) {
						c.FrameAdvance (dt);
					}
				}
			}
		}

		// Destroys every object and resets the time and the fog.
		public static void ClearScene ()
		{
			foreach (GameObject go in objects.ToArray ()) {
				if (!go.destroyedFlag && go.transform.parentT == null) {
					Object.Destroy (go);
				}
			}
			objects.Clear ();
			scripts.Clear ();
			routines.Clear ();
			Time.timeScale = 1f;
			time = 0;
			RenderSettings.fogDensity = RenderSettings.DefaultFogDensity;
		}

		// Takes go and its children out of the scene: a template for Instantiate, with no part in
		// frames, Find or FindObjectsOfType. Its scripts get no Awake/OnEnable (build it inactive;
		// it may be set active once it is a prefab, so that its clones are active).
		public static void MakePrefab (GameObject go)
		{
			bool wasLive = go.IsLive;
			Transform t = go.transform;
			if (t.parentT != null) {
				t.parentT.children.Remove (t);
				t.parentT = null;
			}
			TakeOutOfScene (go, wasLive);
		}

		internal static void TakeOutOfScene (GameObject go, bool wasLive)
		{
			if (wasLive) {
				Deactivate (go);
			}
			MarkPrefab (go);
		}

		static void MarkPrefab (GameObject go)
		{
			go.prefab = true;
			objects.Remove (go);
			foreach (Component c in go.components) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) {
					scripts.Remove (mb);
				}
			}
			foreach (Transform child in go.transform.children) {
				MarkPrefab (child.gameObject);
			}
		}

		static bool Runs (MonoBehaviour mb)
		{
			return !mb.destroyedFlag && mb.awakeCalled && mb.enabled && mb.gameObject.IsLive;
		}

		// ---- activation ----

		internal static void LiveChanged (GameObject go, bool wasLive)
		{
			bool nowLive = go.IsLive;
			if (!wasLive && nowLive) {
				Activate (go);
			} else if (wasLive && !nowLive) {
				Deactivate (go);
			}
		}

		// Awake and OnEnable for the object's scripts in order, then for its children.
		static void Activate (GameObject go)
		{
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyedFlag && go.IsLive) {
					Wake (mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray ()) {
				if (child.gameObject.IsLive) {
					Activate (child.gameObject);
				}
			}
		}

		static void Deactivate (GameObject go)
		{
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) {
					StopRoutines (mb, null);
					CallOnDisable (mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray ()) {
				if (child.gameObject.activeFlag) {
					Deactivate (child.gameObject);
				}
			}
		}

		internal static void Wake (MonoBehaviour mb)
		{
			if (!mb.awakeCalled) {
				mb.awakeCalled = true;
				Message (mb, "Awake");
			}
			if (mb.enabled && !mb.destroyedFlag && mb.gameObject.IsLive) {
				CallOnEnable (mb);
			}
		}

		internal static void CallOnEnable (MonoBehaviour mb)
		{
			if (!mb.enableCalled) {
				mb.enableCalled = true;
				Message (mb, "OnEnable");
			}
		}

		internal static void CallOnDisable (MonoBehaviour mb)
		{
			if (mb.enableCalled) {
				mb.enableCalled = false;
				Message (mb, "OnDisable");
			}
		}

		// ---- destruction ----

		internal static void DestroyGameObject (GameObject go)
		{
			if (go.IsLive) {
				Deactivate (go);
			}
			Transform t = go.transform;
			if (t.parentT != null) {
				t.parentT.children.Remove (t);
			}
			Remove (go);
		}

		static void Remove (GameObject go)
		{
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) {
					StopRoutines (mb, null);
					if (mb.awakeCalled) {
						Message (mb, "OnDestroy");
					}
					scripts.Remove (mb);
				}
				c.destroyedFlag = true;
			}
			go.destroyedFlag = true;
			objects.Remove (go);
			foreach (Transform child in go.transform.children.ToArray ()) {
				Remove (child.gameObject);
			}
		}

		internal static void DestroyComponent (Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				StopRoutines (mb, null);
				CallOnDisable (mb);
				if (mb.awakeCalled) {
					Message (mb, "OnDestroy");
				}
				scripts.Remove (mb);
			}
			c.gameObject.components.Remove (c);
			c.destroyedFlag = true;
		}

		// ---- finding ----

		internal static T[] FindAll<T> (bool includeInactive) where T : Object
		{
			List<T> found = new List<T> ();
			foreach (GameObject go in objects) {
				if (!includeInactive && !go.IsLive) {
					continue;
				}
				if (go is T g) {
					found.Add (g);
				}
				foreach (Component c in go.components) {
					if (c is T ct) {
						found.Add (ct);
					}
				}
			}
			return found.ToArray ();
		}

		// ---- cloning ----

		internal static GameObject Clone (GameObject original, Dictionary<Object, Object> map)
		{
			List<Component> made = new List<Component> ();
			GameObject root = CopyTree (original, null, map, made);
			root.name = original.name + "(Clone)";
			foreach (Component c in made) {
				Remap (c, map);
			}
			if (root.IsLive) {
				Activate (root);
			}
			return root;
		}

		static GameObject CopyTree (GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> made)
		{
			GameObject go = new GameObject (src.name, false);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeFlag = src.activeFlag;
			Transform st = src.transform, t = go.transform;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			if (parent != null) {
				t.parentT = parent;
				parent.children.Add (t);
			}
			map [src] = go;
			map [st] = t;
			objects.Add (go);
			foreach (Component c in src.components) {
				if (c is Transform) {
					continue;
				}
				Component copy = c.CloneFor (go);
				go.components.Add (copy);
				map [c] = copy;
				made.Add (copy);
				MonoBehaviour mb = copy as MonoBehaviour;
				if (mb != null) {
					scripts.Add (mb);
				}
			}
			foreach (Transform child in st.children) {
				CopyTree (child.gameObject, t, map, made);
			}
			return go;
		}

		// Fields of the game's own classes: references into the original hierarchy are turned to
		// their counterparts; arrays and lists are copied (and their elements turned likewise).
		static void Remap (object target, Dictionary<Object, Object> map)
		{
			for (Type t = target.GetType (); t != null && t.Namespace != "UnityEngine"; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue (target);
					object mapped = RemapValue (value, map);
					if (!ReferenceEquals (value, mapped)) {
						f.SetValue (target, mapped);
					}
				}
			}
		}

		static object RemapValue (object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if ((object)o != null) {
				Object counterpart;
				return map.TryGetValue (o, out counterpart) ? counterpart : value;
			}
			Array array = value as Array;
			if (array != null) {
				Array copy = (Array)array.Clone ();
				if (copy.Rank == 1 && !copy.GetType ().GetElementType ().IsValueType) {
					for (int i = 0; i < copy.Length; i++) {
						object element = copy.GetValue (i);
						if (element is Object) {
							copy.SetValue (RemapValue (element, map), i);
						}
					}
				}
				return copy;
			}
			if (value != null && value.GetType ().IsGenericType && value.GetType ().GetGenericTypeDefinition () == typeof (List<>)) {
				IList copy = (IList)Activator.CreateInstance (value.GetType ());
				foreach (object element in (IList)value) {
					copy.Add (element is Object ? RemapValue (element, map) : element);
				}
				return copy;
			}
			return value;
		}

		// ---- messages ----

		static MethodInfo[] Methods (Type type, string name)
		{
			MethodInfo[] found;
			if (!methodCache.TryGetValue ((type, name), out found)) {
				List<MethodInfo> list = new List<MethodInfo> ();
				for (Type t = type; t != null && t != typeof (MonoBehaviour); t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == name && !m.IsGenericMethodDefinition) {
							list.Add (m);
						}
					}
				}
				found = list.ToArray ();
				methodCache [(type, name)] = found;
			}
			return found;
		}

		// Calls a script message (Awake, Start, Update, ...) with no parameters, if the script has it.
		static void Message (MonoBehaviour mb, string name)
		{
			Type type = mb.GetType ();
			MethodInfo method;
			if (!messageCache.TryGetValue ((type, name), out method)) {
				foreach (MethodInfo m in Methods (type, name)) {
					if (m.GetParameters ().Length == 0) {
						method = m;
						break;
					}
				}
				messageCache [(type, name)] = method;
			}
			if (method == null) {
				return;
			}
			IEnumerator routine = Call (method, mb, null) as IEnumerator;
			if (routine != null) {
				StartRoutine (mb, routine, null);
			}
		}

		static object Call (MethodInfo method, object target, object[] args)
		{
			// An exception thrown by a script leaves this call and ends the rest of the frame
			// here, while Unity logs it and goes on with the other scripts.
			return method.Invoke (target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		// The method to call with the argument (when there is one), or else with no parameters.
		static bool Pick (MethodInfo[] methods, bool hasArg, object arg, bool routinesOnly, out MethodInfo method, out object[] args)
		{
			if (hasArg) {
				foreach (MethodInfo m in methods) {
					ParameterInfo[] ps = m.GetParameters ();
					object converted;
					if ((!routinesOnly || typeof (IEnumerator).IsAssignableFrom (m.ReturnType)) && ps.Length == 1 && Convert (arg, ps [0].ParameterType, out converted)) {
						method = m;
						args = new object[] { converted };
						return true;
					}
				}
			}
			foreach (MethodInfo m in methods) {
				if ((!routinesOnly || typeof (IEnumerator).IsAssignableFrom (m.ReturnType)) && m.GetParameters ().Length == 0) {
					method = m;
					args = null;
					return true;
				}
			}
			method = null;
			args = null;
			return false;
		}

		static bool Convert (object arg, Type type, out object converted)
		{
			converted = arg;
			if (arg == null) {
				return !type.IsValueType || Nullable.GetUnderlyingType (type) != null;
			}
			if (type.IsInstanceOfType (arg)) {
				return true;
			}
			if (IsNumber (arg.GetType ()) && IsNumber (type)) {
				converted = System.Convert.ChangeType (arg, type);
				return true;
			}
			return false;
		}

		static bool IsNumber (Type type)
		{
			TypeCode code = Type.GetTypeCode (type);
			return !type.IsEnum && code >= TypeCode.SByte && code <= TypeCode.Decimal;
		}

		internal static void Send (GameObject go, string methodName, bool hasArg, object arg)
		{
			if (!go.IsLive) {
				return;
			}
			bool received = false;
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyedFlag) {
					continue;
				}
				MethodInfo method;
				object[] args;
				if (Pick (Methods (mb.GetType (), methodName), hasArg, arg, false, out method, out args)) {
					received = true;
					Call (method, mb, args);
				}
			}
			if (!received) {
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine (MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.gameObject.IsLive) {
				Debug.LogError ("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine (owner, routine, methodName);
			routines.Add (co);
			Step (co);
			return co;
		}

		internal static Coroutine StartRoutineByName (MonoBehaviour owner, string methodName, bool hasArg, object arg)
		{
			MethodInfo method;
			object[] args;
			if (!Pick (Methods (owner.GetType (), methodName), hasArg, arg, true, out method, out args)) {
				Debug.LogError ("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!owner.gameObject.IsLive) {
				Debug.LogError ("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			return StartRoutine (owner, (IEnumerator)Call (method, owner, args), methodName);
		}

		// methodName null: all the owner's coroutines.
		internal static void StopRoutines (MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in routines) {
				if (co.owner == owner && (methodName == null || co.methodName == methodName)) {
					co.done = true;
				}
			}
		}

		static void Step (Coroutine co)
		{
			if (!co.routine.MoveNext ()) {
				co.done = true;
				// Those waiting on it go on at once.
				foreach (Coroutine waiting in routines.ToArray ()) {
					if (!waiting.done && waiting.waitFor == co) {
						Step (waiting);
					}
				}
				return;
			}
			// Any other yielded value, including a bare IEnumerator, only waits one frame here,
			// while Unity runs a yielded IEnumerator as a nested coroutine and waits for it to
			// finish.
			object yielded = co.routine.Current;
			co.frame = Time.frameCount;
			WaitForSeconds wait = yielded as WaitForSeconds;
			co.resumeTime = wait != null ? time + wait.seconds : double.NegativeInfinity;
			co.waitFor = yielded as Coroutine;
		}

		// Never in the frame it yielded; then after its seconds (scaled) or its inner coroutine.
		static bool Ready (Coroutine co)
		{
			return Time.frameCount > co.frame && time + 1e-6 >= co.resumeTime && (co.waitFor == null || co.waitFor.done);
		}
	}
}
