// Stand-in for Unity's Transform and RectTransform: the world position follows the parent's position and
// scale (rotation is kept but does not turn children); RectTransform keeps anchoredPosition and sizeDelta.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// Only direct children are matched, by exact name. Unity's Find also follows paths
		/// separated by '/'.
		/// </summary>
		public Transform Find(string childName)
		{
			foreach (Transform child in children)
				if (child.name == childName) return child;
			return null;
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			// Returns localRotation and ignores the parent's rotation, while Unity's rotation is
			// the world rotation.
			get { return localRotation; }
			set { localRotation = value; }
		}

		public Vector3 TransformPoint(Vector3 local)
		{
			return position + Vector3.Scale(lossyScale, local);
		}

		public Vector3 InverseTransformPoint(Vector3 world)
		{
			Vector3 scale = lossyScale;
			Vector3 d = world - position;
			return new Vector3(Divide(d.x, scale.x), Divide(d.y, scale.y), Divide(d.z, scale.z));
		}

		private static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

		public void SetParent(Transform newParent)
		{
			SetParent(newParent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentTransform) return;
			Vector3 world = position;
			Vector3 worldScale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentTransform != null)
			{
				gameObject.sceneData = root.gameObject.sceneData;
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = world;
				if (newParent != null)
				{
					Vector3 ps = newParent.lossyScale;
					localScale = new Vector3(Divide(worldScale.x, ps.x), Divide(worldScale.y, ps.y), Divide(worldScale.z, ps.z));
				}
				else localScale = worldScale;
			}
			if (!gameObject.Live || Engine.buildDepth > 0) return;
			bool isActive = gameObject.activeInHierarchy;
			if (!wasActive && isActive) gameObject.Activated();
			else if (wasActive && !isActive) gameObject.Deactivated();
		}

		internal void Detach()
		{
			if (parentTransform == null) return;
			parentTransform.children.Remove(this);
			parentTransform = null;
		}

		internal void CopyFrom(Transform other)
		{
			localPosition = other.localPosition;
			localScale = other.localScale;
			localRotation = other.localRotation;
			parentTransform = other.parentTransform;
			if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(other)] = this;
			foreach (Transform child in other.children)
			{
				child.parentTransform = this;
				children.Add(child);
			}
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
	}
}
