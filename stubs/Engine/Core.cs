// Stands in for the Unity engine's core (objects, components, the hierarchy, the frame loop and
// coroutines) so that the game's scripts run without it; it is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static T Instantiate<T>(T original) where T : Object
		{
			var Map = new Dictionary<Object, Object>();
			var Source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var Copy = GameObject.CloneTree(Source, null, Map);
			foreach (var Pair in Map) if (Pair.Value is Component) Remap((Component)Pair.Value, Map);
			Copy.transform.localPosition = Source.transform.position;
			Copy.transform.localEulerAngles = Source.transform.eulerAngles;
			if (Copy.activeInHierarchy) Copy.Activate(true);
			return (T)Map[original];
		}

		// As the engine does, references into the copied hierarchy point at the copies
		static void Remap(Component C, Dictionary<Object, Object> Map)
		{
			for (var T = C.GetType(); T != typeof(Component); T = T.BaseType)
			{
				foreach (var F in T.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var V = F.GetValue(C);
					Object Found;
					// Redirects references into the copy, and replaces UnityEvent fields with new
					// empty events, which drops their listeners. Unity instead keeps the
					// persistent listeners set in the editor on the copy.
					if (V is Object && Map.TryGetValue((Object)V, out Found)) F.SetValue(C, Found);
					else if (V is Events.UnityEventBase) F.SetValue(C, Activator.CreateInstance(V.GetType()));
					else if (V is Array && typeof(Object).IsAssignableFrom(V.GetType().GetElementType()))
					{
						var A = (Array)((Array)V).Clone();
						for (int i = 0; i < A.Length; i++) if (A.GetValue(i) != null && Map.TryGetValue((Object)A.GetValue(i), out Found)) A.SetValue(Found, i);
						F.SetValue(C, A);
					}
				}
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> All = new List<GameObject>();
		internal List<Component> Components = new List<Component>();
		internal bool Active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			All.Add(this);
			Attach(new Transform());
		}

		GameObject(bool Bare) { All.Add(this); }

		public Transform transform { get { return (Transform)Components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return Active; } }
		public bool activeInHierarchy { get { return Active && (transform.Parent == null || transform.Parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (value == Active) return;
			bool Parent = transform.Parent == null || transform.Parent.gameObject.activeInHierarchy;
			if (!value && Parent) Activate(false);
			Active = value;
			if (value && Parent) Activate(true);
		}

		// The objects of the subtree that change their active state in the hierarchy hear of it
		internal void Activate(bool On)
		{
			foreach (var C in Components.ToArray())
			{
				var B = C as MonoBehaviour;
				if (B == null) continue;
				if (On) B.Wake();
				else
				{
					if (B.enabled && B.Awoken) B.Send("OnDisable");
					EngineLoop.Routines.RemoveAll(R => R.Owner == B);
				}
			}
			foreach (var Child in transform.Children.ToArray()) if (Child.gameObject.Active) Child.gameObject.Activate(On);
		}

		internal Component Attach(Component C)
		{
			C.Owner = this;
			if (C is RectTransform && Components.Count > 0 && Components[0].GetType() == typeof(Transform))
			{
				var Old = transform;
				var R = (RectTransform)C;
				R.Parent = Old.Parent;
				R.Children = Old.Children;
				R.localPosition = Old.localPosition;
				R.localEulerAngles = Old.localEulerAngles;
				R.localScale = Old.localScale;
				foreach (var Child in R.Children) Child.Parent = R;
				if (R.Parent != null) R.Parent.Children[R.Parent.Children.IndexOf(Old)] = R;
				Components[0] = R;
				return R;
			}
			if (C is EventSystems.UIBehaviour || C is Canvas || C is CanvasGroup) AddComponent<RectTransform>();
			Components.Add(C);
			var B = C as MonoBehaviour;
			if (B != null) EngineLoop.Add(B);
			return C;
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(RectTransform) && transform is RectTransform) return transform;
			var C = Attach((Component)Activator.CreateInstance(componentType, true));
			var B = C as MonoBehaviour;
			if (B != null && activeInHierarchy) B.Wake();
			return C;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (var C in Components) if (type.IsInstanceOfType(C)) return C;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type)
		{
			var Found = new List<Component>();
			Collect(type, Found);
			return Found.ToArray();
		}

		void Collect(Type type, List<Component> Found)
		{
			if (!activeInHierarchy) return;
			foreach (var C in Components) if (type.IsInstanceOfType(C)) Found.Add(C);
			foreach (var Child in transform.Children) Child.gameObject.Collect(type, Found);
		}

		public void SendMessage(string methodName, object value)
		{
			bool Heard = false;
			foreach (var C in Components.ToArray())
			{
				var B = C as MonoBehaviour;
				if (B != null && B.Send(methodName, value, true)) Heard = true;
			}
			if (!Heard) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// Any tag is accepted here, and an unknown one gives an empty array, unlike Unity,
			// which throws for a tag not defined in the project.
			return All.FindAll(G => G.tag == tag && G.activeInHierarchy).ToArray();
		}

		internal static GameObject CloneTree(GameObject Source, Transform Parent, Dictionary<Object, Object> Map)
		{
			var Copy = new GameObject(true) { name = Source.name, tag = Source.tag, layer = Source.layer, Active = Source.Active };
			Map[Source] = Copy;
			foreach (var C in Source.Components)
			{
				var N = C.Clone();
				N.Owner = Copy;
				Map[C] = N;
				Copy.Components.Add(N);
				if (N is MonoBehaviour) EngineLoop.Add((MonoBehaviour)N);
			}
			var T = Copy.transform;
			T.Parent = Parent;
			T.Children = new List<Transform>();
			if (Parent != null) Parent.Children.Add(T);
			foreach (var Child in Source.transform.Children) CloneTree(Child.gameObject, T, Map);
			return Copy;
		}

		// The old shortcuts to the components of the object
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public class Component : Object
	{
		internal GameObject Owner;

		public GameObject gameObject { get { return Owner; } }
		public Transform transform { get { return Owner.transform; } }
		public override string name { get { return Owner.name; } set { Owner.name = value; } }

		public Component GetComponent(Type type) { return Owner.GetComponent(type); }
		public T GetComponent<T>() { return Owner.GetComponent<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return Owner.GetComponentsInChildren(type); }

		public Renderer renderer { get { return Owner.renderer; } }
		public Rigidbody rigidbody { get { return Owner.rigidbody; } }
		public Collider collider { get { return Owner.collider; } }
		public Camera camera { get { return Owner.camera; } }

		/// <summary>
		/// MemberwiseClone copies every field, private and non-serialized ones included, and leaves
		/// lists and plain objects shared with the original. Unity copies only serialized fields
		/// and duplicates serialized lists and objects.
		/// </summary>
		internal virtual Component Clone() { return (Component)MemberwiseClone(); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform Parent;
		internal List<Transform> Children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			// World position is the parent's position plus the local offset, which ignores the
			// parents' rotation and scale that Unity applies.
			get { return Parent == null ? localPosition : Parent.position + localPosition; }
			set { localPosition = Parent == null ? value : value - Parent.position; }
		}

		public Vector3 eulerAngles
		{
			// Euler angles are added down the hierarchy, while Unity composes the rotations as
			// quaternions.
			get { return Parent == null ? localEulerAngles : Parent.eulerAngles + localEulerAngles; }
			set { localEulerAngles = Parent == null ? value : value - Parent.eulerAngles; }
		}

		// The scale in the world: its own times its parents'
		internal Vector3 WorldScale
		{
			get
			{
				var S = Parent == null ? Vector3.one : Parent.WorldScale;
				return new Vector3(S.x * localScale.x, S.y * localScale.y, S.z * localScale.z);
			}
		}

		public Quaternion rotation { get { return new Quaternion(eulerAngles); } set { eulerAngles = value.Euler; } }
		public Quaternion localRotation { get { return new Quaternion(localEulerAngles); } set { localEulerAngles = value.Euler; } }

		public Transform parent { get { return Parent; } set { SetParent(value); } }

		/// <summary>
		/// Keeps world position and angles but not world scale, unlike Unity's SetParent, which
		/// also adjusts localScale to keep it.
		/// </summary>
		public void SetParent(Transform p)
		{
			if (p == Parent) return;
			var World = position;
			var Turn = eulerAngles;
			bool Was = gameObject.activeInHierarchy;
			if (Parent != null) Parent.Children.Remove(this);
			Parent = p;
			if (p != null) p.Children.Add(this);
			position = World;
			eulerAngles = Turn;
			bool Now = gameObject.activeInHierarchy;
			if (Was != Now) gameObject.Activate(Now);
		}

		public int childCount { get { return Children.Count; } }
		public Transform GetChild(int index) { return Children[index]; }

		public void SetSiblingIndex(int index)
		{
			if (Parent == null) return;
			Parent.Children.Remove(this);
			Parent.Children.Insert(Math.Min(Math.Max(index, 0), Parent.Children.Count), this);
		}

		// A path of child names, "a/b/c"
		public Transform Find(string name)
		{
			var T = this;
			foreach (var Part in name.Split('/'))
			{
				T = T.Children.Find(C => C.name == Part);
				if (T == null) return null;
			}
			return T;
		}

		public IEnumerator GetEnumerator() { return Children.ToArray().GetEnumerator(); }

		/// <summary>
		/// Adds the angles to the local ones directly, where Unity composes the turn as a rotation
		/// in local space.
		/// </summary>
		public void Rotate(Vector3 eulers) { localEulerAngles += eulers; }

		public void LookAt(Vector3 worldPosition)
		{
			var D = worldPosition - position;
			eulerAngles = new Vector3(-Mathf.Atan2(D.y, Mathf.Sqrt(D.x * D.x + D.z * D.z)) * Mathf.Rad2Deg, Mathf.Atan2(D.x, D.z) * Mathf.Rad2Deg, 0);
		}
	}

	public class Behaviour : Component
	{
		bool Enabled = true;

		public bool enabled
		{
			get { return Enabled; }
			set
			{
				if (value == Enabled) return;
				Enabled = value;
				var B = this as MonoBehaviour;
				if (B != null && B.Awoken && gameObject.activeInHierarchy) B.Send(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool Awoken, Started;
		static Dictionary<Type, Dictionary<string, MethodInfo>> Messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal override Component Clone()
		{
			var C = (MonoBehaviour)base.Clone();
			C.Awoken = C.Started = false;
			return C;
		}

		internal void Wake()
		{
			if (!Awoken)
			{
				Awoken = true;
				Send("Awake");
			}
			if (enabled) Send("OnEnable");
		}

		// A message is a method of that name, public or not, as the engine finds them; one taking
		// the argument is preferred when there is one
		internal MethodInfo Message(string Name, bool WithArgument)
		{
			Dictionary<string, MethodInfo> Known;
			if (!Messages.TryGetValue(GetType(), out Known)) Messages[GetType()] = Known = new Dictionary<string, MethodInfo>();
			var Key = WithArgument ? Name + "(1)" : Name;
			MethodInfo M, Other = null;
			if (Known.TryGetValue(Key, out M)) return M;
			for (var T = GetType(); M == null && T != typeof(MonoBehaviour); T = T.BaseType)
				foreach (var Each in T.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Each.Name == Name && Each.GetParameters().Length <= 1)
					{
						if ((Each.GetParameters().Length == 1) == WithArgument) { M = Each; break; }
						Other = Other ?? Each;
					}
			return Known[Key] = M ?? Other;
		}

		internal bool Send(string Name, object Argument = null, bool WithArgument = false)
		{
			var M = Message(Name, WithArgument);
			if (M == null) return false;
			try
			{
				var Result = M.Invoke(this, M.GetParameters().Length == 0 ? null : new object[] { Argument });
				if (Result is IEnumerator) StartCoroutine((IEnumerator)Result);
			}
			catch (TargetInvocationException E)
			{
				Debug.LogException(E.InnerException);
			}
			return true;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.Begin(this, routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var M = Message(methodName, value != null);
			if (M == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			var Routine = (IEnumerator)M.Invoke(this, M.GetParameters().Length == 0 ? null : new object[] { value });
			return EngineLoop.Begin(this, Routine, methodName);
		}

		public void StopCoroutine(string methodName) { EngineLoop.Routines.RemoveAll(R => R.Owner == this && R.Name == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float Seconds;

		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour Owner;
		internal IEnumerator Routine;
		internal string Name;
		internal bool Done;
		internal object Wait;
		internal float WakeTime;
		internal int ReadyFrame;
	}

	// The frame loop the host and the tests drive in place of the engine's player loop
	public static class EngineLoop
	{
		const int Rate = 20;
		public const float Step = 1f / Rate;
		internal static List<MonoBehaviour> Behaviours = new List<MonoBehaviour>(), Pending = new List<MonoBehaviour>(), Updating = new List<MonoBehaviour>(), Late = new List<MonoBehaviour>();
		internal static List<Coroutine> Routines = new List<Coroutine>();
		internal static int FrameCount;
		static bool EndOfFrame;

		internal static Coroutine Begin(MonoBehaviour Owner, IEnumerator Routine, string Name)
		{
			if (!Owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + Owner.name + "' is inactive!");
				return null;
			}
			var C = new Coroutine { Owner = Owner, Routine = Routine, Name = Name };
			Routines.Add(C);
			Advance(C);
			return C;
		}

		// Runs the routine to its next yield and notes what it waits on
		static void Advance(Coroutine C)
		{
			bool More;
			try
			{
				More = C.Routine.MoveNext();
			}
			catch (Exception E)
			{
				Debug.LogException(E);
				More = false;
			}
			if (!More)
			{
				C.Done = true;
				Routines.Remove(C);
				foreach (var Waiting in Routines.ToArray()) if (Waiting.Wait == C) Advance(Waiting);
				return;
			}
			C.Wait = C.Routine.Current;
			C.ReadyFrame = FrameCount + 1;
			if (C.Wait is WaitForSeconds) C.WakeTime = Time.time + ((WaitForSeconds)C.Wait).Seconds;
			else if (C.Wait is WaitForEndOfFrame && !EndOfFrame) C.ReadyFrame = FrameCount;
			else if (C.Wait is IEnumerator) C.Wait = Begin(C.Owner, (IEnumerator)C.Wait, null);
		}

		static bool Ready(Coroutine C, bool AtEnd)
		{
			if (C.ReadyFrame > FrameCount || (C.Wait is WaitForEndOfFrame) != AtEnd) return false;
			if (C.Wait is WaitForSeconds) return Time.time >= C.WakeTime - 0.0001f;
			if (C.Wait is WWW) return ((WWW)C.Wait).isDone;
			if (C.Wait is Coroutine) return ((Coroutine)C.Wait).Done;
			return true;
		}

		static void Resume(bool AtEnd)
		{
			EndOfFrame = AtEnd;
			foreach (var C in Routines.ToArray())
				if (Routines.Contains(C) && Ready(C, AtEnd)) Advance(C);
			EndOfFrame = false;
		}

		internal static void Add(MonoBehaviour B)
		{
			Behaviours.Add(B);
			if (B.Message("Start", false) != null) Pending.Add(B);
			else B.Started = true;
			if (B.Message("Update", false) != null) Updating.Add(B);
			if (B.Message("LateUpdate", false) != null) Late.Add(B);
		}

		static bool Live(MonoBehaviour B) { return B.enabled && B.Awoken && B.gameObject.activeInHierarchy; }

		static void Call(List<MonoBehaviour> Some, string Name)
		{
			for (int i = 0, Count = Some.Count; i < Count; i++) if (Some[i].Started && Live(Some[i])) Some[i].Send(Name);
		}

		static void Start()
		{
			var Starting = Pending.FindAll(Live);
			Pending.RemoveAll(Live);
			foreach (var B in Starting)
			{
				B.Started = true;
				B.Send("Start");
			}
		}

		public static void Frame()
		{
			FrameCount++;
			// Time moves a fixed 1/20 second per frame, not by the wall clock as in Unity, so
			// WaitForSeconds(1) ends after 20 frames.
			Time.time = (float)((double)FrameCount / Rate);
			Time.deltaTime = Step;
			Input.BeginFrame();
			Start();
			Physics.Simulate(Step);
			Call(Updating, "Update");
			Resume(false);
			Call(Late, "LateUpdate");
			Resume(true);
			Input.EndFrame();
		}

		public static void Pause(bool paused)
		{
			foreach (var B in Behaviours.ToArray()) if (B.Awoken && B.gameObject.activeInHierarchy) B.Send("OnApplicationPause", paused, true);
		}

		public static void Quit()
		{
			foreach (var B in Behaviours.ToArray()) if (B.Awoken && B.gameObject.activeInHierarchy) B.Send("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static void Reset()
		{
			GameObject.All.Clear();
			Behaviours.Clear();
			Pending.Clear();
			Updating.Clear();
			Late.Clear();
			Routines.Clear();
			FrameCount = 0;
			Time.time = 0;
			Time.deltaTime = 0;
			Input.Clear();
			PlayerPrefs.Forget();
		}
	}
}
