// Stand-ins for Unity's rendering, particles and animation, as state holders: Material, Sprite, renderers,
// ParticleSystem (its modules write through to the system), Animator (SetTrigger plays the clip the scene gave
// that trigger, and the clip's events call the named methods at their times, as animation events do),
// Gizmos, and the editor attributes, which only compile.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		/// <summary>
		/// A plain field, separate from SetColor, so SetColor("_Color", ...) leaves it unchanged;
		/// in Unity, color reads and writes the material's main color property.
		/// </summary>
		public Color color = Color.white;

		/// <summary>A blank placeholder material with a name.</summary>
		public Material(string name) { this.name = name; }

		public void SetFloat(string property, float value) { floats[property] = value; }
		public void SetColor(string property, Color value) { colors[property] = value; }
	}

	public class Sprite : Object
	{
		/// <summary>A blank placeholder sprite with a name.</summary>
		public Sprite(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		public string sortingLayerName = "Default";
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public float constantMin;
			public float constantMax;

			public MinMaxCurve(float constant) { constantMin = constantMax = constant; }
			public MinMaxCurve(float min, float max) { constantMin = min; constantMax = max; }

			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		public struct EmissionModule
		{
			private readonly ParticleSystem system;
			internal EmissionModule(ParticleSystem system) { this.system = system; }

			public MinMaxCurve rateOverTime
			{
				get { return system.rateOverTime; }
				set { system.rateOverTime = value; }
			}
		}

		public struct VelocityOverLifetimeModule
		{
			private readonly ParticleSystem system;
			internal VelocityOverLifetimeModule(ParticleSystem system) { this.system = system; }

			public MinMaxCurve x
			{
				get { return system.velocityX; }
				set { system.velocityX = value; }
			}
		}

		internal MinMaxCurve rateOverTime = 10f;
		internal MinMaxCurve velocityX;

		public bool isPlaying { get; private set; }
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public VelocityOverLifetimeModule velocityOverLifetime { get { return new VelocityOverLifetimeModule(this); } }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		private readonly List<AnimationEvent> clipEvents = new List<AnimationEvent>();
		public float length;

		/// <summary>
		/// Unity's AnimationClip has no such constructor and its length is read-only; here the
		/// caller sets length, and Advance ends the clip once that much time has passed.
		/// </summary>
		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public AnimationEvent[] events { get { return clipEvents.ToArray(); } }

		public void AddEvent(AnimationEvent animationEvent)
		{
			clipEvents.Add(animationEvent);
			clipEvents.Sort((a, b) => a.time.CompareTo(b.time));
		}
	}

	/// <summary>The animator's controller, reduced to the clip that each trigger plays.</summary>
	public class RuntimeAnimatorController : Object
	{
		internal readonly Dictionary<string, AnimationClip> triggers = new Dictionary<string, AnimationClip>();

		public void AddTrigger(string trigger, AnimationClip clip) { triggers[trigger] = clip; }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		private AnimationClip playing;
		private float clipTime;

		/// <summary>The clip now playing, or null.</summary>
		public AnimationClip CurrentClip { get { return playing; } }

		public void SetTrigger(string trigger)
		{
			if (runtimeAnimatorController == null || !runtimeAnimatorController.triggers.TryGetValue(trigger, out AnimationClip clip)) return;
			playing = clip;
			clipTime = -1f;
		}

		internal void Advance()
		{
			if (playing == null || destroyed || !isActiveAndEnabled) return;
			float from = clipTime;
			clipTime = Math.Max(clipTime, 0f) + Time.deltaTime;
			AnimationClip clip = playing;
			foreach (AnimationEvent e in clip.events)
			{
				if (e.time > from && e.time <= clipTime) gameObject.SendMessage(e.functionName);
				if (playing != clip || destroyed) return;
			}
			if (clipTime >= clip.length) playing = null;
		}
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// Draws nothing, unlike Unity, which draws in the Scene view during gizmo callbacks.
		/// </summary>
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string fileName;
		public string menuName;
		public int order;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type Type;
		public RequireComponent(Type type) { Type = type; }
	}
}
