// Stand-in for Unity's UnityEngine.Object: names, Instantiate of prefabs, Destroy at the end of the frame,
// and a destroyed object that compares equal to null, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int nextInstanceId;
		private readonly int instanceId = ++nextInstanceId;
		private string objectName = string.Empty;
		internal bool destroyed;

		public int GetInstanceID() { return instanceId; }

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && destroyed;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			// Gives the bare type name, where Unity prints the full name with its namespace, as in
			// "(UnityEngine.GameObject)".
			return name + " (" + GetType().Name + ")";
		}

		/// <summary>A prefab (or a component on one) gives a fresh, woken copy.</summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			if (original is GameObject go)
				return (T)(Object)go.InstantiatePrefab();
			if (original is Component component)
			{
				GameObject copy = component.gameObject.InstantiatePrefab();
				int index = component.gameObject.components.IndexOf(component);
				return (T)(Object)copy.components[index];
			}
			// Only prefabs and their components can be copied. Unity clones any Object, including
			// GameObjects already in a scene.
			throw new NotSupportedException("Instantiate of " + original);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			T copy = Instantiate(original);
			GameObject go = copy as GameObject ?? (copy as Component)?.gameObject;
			go?.transform.SetParent(parent, false);
			return copy;
		}

		public static void Destroy(Object obj)
		{
			if (obj == null) return;
			Engine.destroyQueue.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj == null) return;
			obj.DestroyNow();
		}

		internal virtual void DestroyNow()
		{
			destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			GameObject root = go.transform.root.gameObject;
			root.sceneData = Engine.dontDestroyScene;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var result = new List<T>();
			foreach (GameObject go in Engine.AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (c is T t && !c.destroyed) result.Add(t);
			}
			return result.ToArray();
		}
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}
}
