// Stand-in for the Unity engine (not Unity itself): objects, components and their hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		private string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// As in Unity, a destroyed object equals null and tests false.
		private static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal Object Copy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.destroyed = false;
			return copy;
		}

		/// <summary>
		/// Only a GameObject can be copied here, and any other Object fails the cast. Unity's
		/// Instantiate also copies components and assets.
		/// </summary>
		public static Object Instantiate(Object original) { return Player.Clone((GameObject)original); }

		/// <summary>Destroys at the end of the frame.</summary>
		public static void Destroy(Object obj) { Player.destroyQueue.Add(obj); }

		/// <summary>The first component of the type on an active object, in creation order.</summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject g in Player.Live())
				if (g.activeInHierarchy && g.GetComponent<T>() is T found) return found;
			return null;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// Marks the root of the target's hierarchy, so a child keeps its whole tree. Unity's
			// DontDestroyOnLoad works only on root objects and warns for others.
			GameObject g = target as GameObject ?? ((Component)target).gameObject;
			g.transform.root.gameObject.kept = true;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool prefab, kept, active = true;

		/// <summary>
		/// Any tag is accepted here, while Unity throws when a tag is set that the project does not
		/// define.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Player.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Player.Refresh(this);
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			Attach(c);
			Player.Refresh(this);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T found) return found;
			return default(T);
		}

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public Camera camera { get { return GetComponent<Camera>(); } }

		public void SendMessage(string methodName)
		{
			foreach (Component c in components.ToArray()) Player.Send(c, methodName);
		}

		/// <summary>The first active object with the tag, in creation order.</summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that no object has gives null here, and so does a tag the project does not
			// define, unlike Unity, which throws for an undefined tag.
			foreach (GameObject g in Player.Live())
				if (g.tag == tag && g.activeInHierarchy) return g;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public bool CompareTag(string tag) { return owner.tag == tag; }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;
		// awoken: Awake ran; live: OnEnable ran and OnDisable has not since; started: Start ran.
		internal bool awoken, live, started;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				Player.Refresh(this);
			}
		}

		/// <summary>Once a frame, for the engine's own components (sound, animation).</summary>
		internal virtual void Tick() { }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine); }

		public void Invoke(string methodName, float time) { Player.invokes.Add(new Player.Invocation(this, methodName, Time.time + time)); }
	}

	/// <summary>Children follow their parent's position and scale; rotation is not carried down.</summary>
	public sealed class Transform : Component, IEnumerable
	{
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		/// <summary>
		/// rotation is the local rotation here, where Unity's is the world rotation with the
		/// parents' turns applied.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

		internal Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
			set { localPosition = parent == null ? value : Vector3.Divide(value - parent.position, parent.lossyScale); }
		}

		/// <summary>Setting it keeps the world position and scale, as Unity does.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position, scale = lossyScale;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
				localScale = value == null ? scale : Vector3.Divide(scale, value.lossyScale);
			}
		}

		public Transform root { get { return parent == null ? this : parent.root; } }

		/// <summary>The children, as Unity's foreach over a transform gives them.</summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
