// Stand-in for Unity's GameObject: components, activation with Awake/OnEnable/OnDisable as in Unity,
// lookups (also by interface), SendMessage, and prefabs: a prefab is built by a function, kept out of
// every scene, never woken, and Instantiate runs that function again for a fresh, woken copy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal SceneData sceneData;
		internal bool isPrefab;
		private Action<GameObject> prefabBuilder;
		private bool active = true;

		/// <summary>
		/// A plain field with no range check, whereas Unity logs an error and refuses a layer
		/// outside 0 to 31.
		/// </summary>
		public int layer;

		public GameObject(string name, params Type[] componentTypes)
		{
			this.name = name;
			isPrefab = Engine.prefabDepth > 0;
			bool rect = Array.IndexOf(componentTypes, typeof(RectTransform)) >= 0;
			AttachComponent(rect ? new RectTransform() : new Transform());
			if (!isPrefab)
			{
				sceneData = Engine.NewObjectScene;
				Engine.allObjects.Add(this);
			}
			foreach (Type type in componentTypes)
				if (type != typeof(RectTransform) && type != typeof(Transform)) AddComponent(type);
		}

		/// <summary>Builds a prefab: a GameObject out of every scene, never woken; Instantiate builds it anew.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			Engine.prefabDepth++;
			try
			{
				var prefab = new GameObject(name);
				prefab.prefabBuilder = build;
				build(prefab);
				return prefab;
			}
			finally
			{
				Engine.prefabDepth--;
			}
		}

		internal GameObject InstantiatePrefab()
		{
			// Any GameObject not made by Prefab throws here, but Unity clones any GameObject. The
			// copy comes from running the builder again rather than copying the original's current
			// state. So changes made to a prefab after Prefab returns do not reach its clones,
			// unlike Unity.
			if (prefabBuilder == null) throw new NotSupportedException("Only prefabs can be instantiated: " + name);
			Engine.BeginBuild();
			GameObject copy;
			try
			{
				copy = new GameObject(name + "(Clone)");
				copy.prefabBuilder = prefabBuilder;
				prefabBuilder(copy);
			}
			finally
			{
				Engine.EndBuild();
			}
			return copy;
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed) return false;
				Transform parent = transform.parent;
				return active && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		internal bool Live { get { return !isPrefab && !destroyed; } }

		private void AttachComponent(Component component)
		{
			component.gameObject = this;
			component.name = name;
			components.Add(component);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>(true))
				if (GetComponent(require.Type) == null) AddComponent(require.Type);
			if (type == typeof(RectTransform))
				return transform as RectTransform ?? ReplaceTransform();
			var component = (Component)Activator.CreateInstance(type, true);
			AttachComponent(component);
			if (Live) Engine.ComponentAdded(component);
			return component;
		}

		private RectTransform ReplaceTransform()
		{
			Transform old = transform;
			var rect = new RectTransform();
			rect.gameObject = this;
			rect.name = name;
			rect.CopyFrom(old);
			components[0] = rect;
			return rect;
		}

		public T GetComponent<T>()
		{
			// On a destroyed GameObject every component is marked destroyed, so this gives null.
			// Unity would throw MissingReferenceException for any call on a destroyed object.
			foreach (Component c in components)
				if (c is T t && !c.destroyed) return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy && Live) return default(T);
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transform.children)
			{
				T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
				if (found != null) return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var result = new List<T>();
			CollectInChildren(result, includeInactive);
			return result.ToArray();
		}

		private void CollectInChildren<T>(List<T> result, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy && Live) return;
			foreach (Component c in components)
				if (c is T t && !c.destroyed) result.Add(t);
			foreach (Transform child in transform.children)
				child.gameObject.CollectInChildren(result, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool wasActive = activeInHierarchy;
			active = value;
			if (!Live || Engine.buildDepth > 0) return;
			bool isActive = activeInHierarchy;
			if (!wasActive && isActive) Activated();
			else if (wasActive && !isActive) Deactivated();
		}

		internal void Activated()
		{
			foreach (Component c in components.ToArray())
			{
				if (c.destroyed) continue;
				if (!c.awoken) Engine.Awaken(c);
				else if (c is Behaviour b && b.enabled) Engine.Send(b, "OnEnable");
			}
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeSelf) child.gameObject.Activated();
		}

		internal void Deactivated()
		{
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour mb) mb.StopAllCoroutines();
				if (c.awoken && c is Behaviour b && b.enabled) Engine.Send(b, "OnDisable");
			}
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeSelf) child.gameObject.Deactivated();
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			bool wasActive = activeInHierarchy;
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.DestroyNow();
			foreach (Component c in components.ToArray())
				DestroyComponent(c, wasActive);
			destroyed = true;
			transform.Detach();
			Engine.allObjects.Remove(this);
		}

		internal void RemoveComponent(Component c)
		{
			if (c.destroyed) return;
			DestroyComponent(c, activeInHierarchy);
			components.Remove(c);
		}

		private static void DestroyComponent(Component c, bool wasActive)
		{
			if (c is MonoBehaviour mb) mb.StopAllCoroutines();
			if (wasActive && c.awoken && c is Behaviour b && b.enabled) Engine.Send(b, "OnDisable");
			if (c.awoken) Engine.Send(c, "OnDestroy");
			Engine.ComponentRemoved(c);
			c.destroyed = true;
		}

		/// <summary>Calls the named method, private ones too, on every MonoBehaviour of this object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed) Engine.Send(mb, methodName, value);
		}
	}
}
