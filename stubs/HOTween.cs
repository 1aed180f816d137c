// Stands in for HOTween (outside code): a small tween engine written from its callers, driven by the engine's frames.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Core
{
	public abstract class Tween
	{
		internal int intId = -1;
		internal float duration;
		internal float elapsed;
		internal bool done;

		internal abstract void Goto(float time);

		internal abstract void Rewind();

		// Advances a tween that plays on its own; false once it has ended.
		internal virtual bool Step(float dt)
		{
			elapsed += dt;
			Goto(elapsed);
			return !done;
		}
	}

	class Driver : MonoBehaviour
	{
		void Update()
		{
			HOTween.Step(Time.deltaTime);
		}
	}

	class Callback : Tween
	{
		Action action;

		internal Callback(Action action)
		{
			this.action = action;
		}

		internal override void Goto(float time)
		{
			if (done)
				return;
			done = true;
			action();
		}

		internal override void Rewind()
		{
			done = false;
		}
	}
}

namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseInBack,
		EaseOutBack
	}

	public static class HOTween
	{
		static List<Tween> tweens = new List<Tween>();
		static Driver driver;

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Tweener tweener = new Tweener(target, duration, parms);
			Add(tweener);
			return tweener;
		}

		public static void Kill(int intId)
		{
			tweens.RemoveAll(t => t.intId == intId);
		}

		internal static void Add(Tween tween)
		{
			if (driver == null)
				driver = new GameObject("HOTween").AddComponent<Driver>();
			tweens.Add(tween);
		}

		internal static void Remove(Tween tween)
		{
			tweens.Remove(tween);
		}

		internal static void Step(float dt)
		{
			foreach (Tween tween in tweens.ToArray())
				if (tweens.Contains(tween) && !tween.Step(dt))
					tweens.Remove(tween);
		}
	}

	public class TweenParms
	{
		internal string prop;
		internal object endValue;
		internal EaseType ease;
		internal Action onUpdate;

		/// <summary>
		/// Each call replaces the property and end value, so a tweener moves a single member,
		/// unlike HOTween, where every Prop call adds another member to the same tween.
		/// </summary>
		public TweenParms Prop(string name, object value)
		{
			prop = name;
			endValue = value;
			return this;
		}

		public TweenParms Ease(EaseType type)
		{
			ease = type;
			return this;
		}

		public TweenParms OnUpdate(Action callback)
		{
			onUpdate = callback;
			return this;
		}
	}

	public class Tweener : Tween
	{
		object target;
		TweenParms parms;
		FieldInfo field;
		PropertyInfo property;
		object from;
		bool started;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
			field = target.GetType().GetField(parms.prop);
			property = target.GetType().GetProperty(parms.prop);
		}

		// The start value is read when the tween first plays, as a tween that waits in a sequence starts from
		// wherever the earlier ones left its target.
		internal override void Goto(float time)
		{
			if (done)
				return;
			if (!started)
			{
				from = Get();
				started = true;
			}
			float t = duration > 0f ? Math.Min(time / duration, 1f) : 1f;
			Set(t >= 1f ? parms.endValue : Lerp(from, parms.endValue, Ease(parms.ease, t)));
			if (parms.onUpdate != null)
				parms.onUpdate();
			done = t >= 1f;
		}

		internal override void Rewind()
		{
			if (started)
				Set(from);
			done = false;
		}

		object Get()
		{
			return field != null ? field.GetValue(target) : property.GetValue(target);
		}

		void Set(object value)
		{
			if (field != null)
				field.SetValue(target, value);
			else
				property.SetValue(target, value);
		}

		static float Ease(EaseType ease, float t)
		{
			const float s = 1.70158f;
			switch (ease)
			{
				case EaseType.EaseInBack:
					return t * t * ((s + 1f) * t - s);
				case EaseType.EaseOutBack:
					t -= 1f;
					return t * t * ((s + 1f) * t + s) + 1f;
				default:
					return t;
			}
		}

		/// <summary>
		/// Only int, float, Vector3 and Color are matched here; every other value is cast to
		/// Quaternion and blended component by component, so any other type throws, whereas HOTween
		/// has plugins for more types such as Vector2 and strings.
		/// </summary>
		static object Lerp(object a, object b, float t)
		{
			switch (a)
			{
				case int i:
					return (int)Math.Round(i + ((int)b - i) * t);
				case float f:
					return f + ((float)b - f) * t;
				case Vector3 v:
					return v + ((Vector3)b - v) * t;
				case Color c:
					Color d = (Color)b;
					return new Color(c.r + (d.r - c.r) * t, c.g + (d.g - c.g) * t, c.b + (d.b - c.b) * t, c.a + (d.a - c.a) * t);
				default:
					Quaternion p = (Quaternion)a, q = (Quaternion)b;
					float x = p.x + (q.x - p.x) * t, y = p.y + (q.y - p.y) * t, z = p.z + (q.z - p.z) * t, w = p.w + (q.w - p.w) * t;
					float n = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
					return new Quaternion(x / n, y / n, z / n, w / n);
			}
		}
	}

	public class SequenceParms
	{
		internal int intId = -1;
		internal int loops = 1;
		internal Action onStepComplete;
		internal Action onComplete;

		public SequenceParms IntId(int id)
		{
			intId = id;
			return this;
		}

		public SequenceParms Loops(int count)
		{
			loops = count;
			return this;
		}

		public SequenceParms OnStepComplete(Action callback)
		{
			onStepComplete = callback;
			return this;
		}

		public SequenceParms OnComplete(Action callback)
		{
			onComplete = callback;
			return this;
		}
	}

	public class Sequence : Tween
	{
		SequenceParms parms;
		int played;
		List<float> times = new List<float>();
		List<Tween> items = new List<Tween>();

		public Sequence() : this(new SequenceParms())
		{
		}

		public Sequence(SequenceParms parms)
		{
			this.parms = parms;
			intId = parms.intId;
		}

		public void Insert(float time, Tween tween)
		{
			HOTween.Remove(tween);
			times.Add(time);
			items.Add(tween);
			duration = Math.Max(duration, time + tween.duration);
		}

		public void InsertCallback(float time, Action callback)
		{
			Insert(time, new Callback(callback));
		}

		public void AppendInterval(float interval)
		{
			duration += interval;
		}

		public void Play()
		{
			HOTween.Add(this);
		}

		internal override void Goto(float time)
		{
			for (int i = 0; i < items.Count; i++)
				if (time >= times[i])
					items[i].Goto(time - times[i]);
			done = time >= duration;
		}

		internal override void Rewind()
		{
			for (int i = items.Count - 1; i >= 0; i--)
				items[i].Rewind();
			done = false;
		}

		// Each pass ends with OnStepComplete; the next one rewinds and starts over, until the loops are played
		// (for ever at -1), and then OnComplete.
		internal override bool Step(float dt)
		{
			elapsed += dt;
			while (elapsed >= duration)
			{
				Goto(duration);
				if (parms.onStepComplete != null)
					parms.onStepComplete();
				if (parms.loops >= 0 && ++played >= parms.loops)
				{
					if (parms.onComplete != null)
						parms.onComplete();
					return false;
				}
				elapsed -= duration;
				Rewind();
			}
			Goto(elapsed);
			return true;
		}
	}
}
