// Stand-in for DOTween: tweens that the stand-in engine's frames advance, in scaled time or, after
// SetUpdate(type, true), in unscaled time; eases, delays, OnComplete and Kill(complete).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	using DG.Tweening.Core;

	public delegate void TweenCallback();

	public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad }

	public enum UpdateType { Normal }

	public class Tweener
	{
		private readonly Func<Action<float>> begin;
		private readonly float duration;
		private Action<float> apply;
		private Ease ease = Ease.OutQuad;
		private float delay;
		private float elapsed;
		private bool unscaled;
		private TweenCallback onComplete;
		private bool active = true;

		internal Tweener(Func<Action<float>> begin, float duration)
		{
			this.begin = begin;
			this.duration = duration;
			DOTween.tweens.Add(this);
		}

		public Tweener SetEase(Ease value) { ease = value; return this; }
		public Tweener SetDelay(float value) { delay = value; return this; }
		public Tweener OnComplete(TweenCallback callback) { onComplete = callback; return this; }
		public Tweener SetUpdate(UpdateType type, bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
		public bool IsActive() { return active; }

		public void Kill(bool complete = false)
		{
			if (!active) return;
			if (complete)
			{
				(apply ?? begin())(1f);
				Complete();
			}
			active = false;
		}

		internal void Advance(float scaledDelta, float unscaledDelta)
		{
			float dt = unscaled ? unscaledDelta : scaledDelta;
			if (delay > 0)
			{
				delay -= dt;
				if (delay > 0) return;
				dt = -delay;
			}
			if (apply == null) apply = begin();
			elapsed += dt;
			float t = duration <= 0 ? 1f : Mathf.Clamp01(elapsed / duration);
			apply(Evaluate(ease, t));
			if (t >= 1f && active)
			{
				active = false;
				Complete();
			}
		}

		private void Complete()
		{
			active = false;
			TweenCallback callback = onComplete;
			onComplete = null;
			callback?.Invoke();
		}

		private static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InQuad: return t * t;
				case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (-2 * t + 2) * (-2 * t + 2) / 2;
				default: return 1 - (1 - t) * (1 - t);
			}
		}
	}

	public static class DOTween
	{
		internal static List<Tweener> tweens = new List<Tweener>();

		static DOTween()
		{
			Engine.OnReset(() => tweens = new List<Tweener>());
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return new Tweener(() =>
			{
				float start = getter();
				return t => setter(start + (endValue - start) * t);
			}, duration);
		}

		/// <summary>Called by the stand-in engine once a frame.</summary>
		public static void Advance(float scaledDelta, float unscaledDelta)
		{
			foreach (Tweener tween in tweens.ToArray())
			{
				if (!tween.IsActive()) continue;
				try
				{
					tween.Advance(scaledDelta, unscaledDelta);
				}
				catch (Exception e)
				{
					tween.Kill();
					UnityEngine.Debug.LogException(e);
				}
			}
			tweens.RemoveAll(t => !t.IsActive());
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return new Tweener(() =>
			{
				float start = target.color.a;
				return t =>
				{
					Color c = target.color;
					c.a = start + (endValue - start) * t;
					target.color = c;
				};
			}, duration);
		}

		/// <summary>
		/// The snapping argument is ignored here; in DOTween, true rounds the tweened values to
		/// whole numbers.
		/// </summary>
		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return new Tweener(() =>
			{
				Vector2 start = target.anchoredPosition;
				return t => target.anchoredPosition = start + (endValue - start) * t;
			}, duration);
		}

		/// <summary>
		/// Snapping is ignored here as well, where DOTween would round to whole numbers.
		/// </summary>
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return new Tweener(() =>
			{
				Vector3 start = target.localPosition;
				return t => target.localPosition = start + (endValue - start) * t;
			}, duration);
		}
	}
}
