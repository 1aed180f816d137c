using System;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

namespace PriveLio
{
	public static class CommonAnimation
	{
		// The sprite fades out and back in over the given time, again and again, until it is stopped.
		public static void StartFadeInOutAnimation(tk2dSprite sprite, float time)
		{
			Color color = sprite.color;
			Sequence seq = new Sequence(new SequenceParms().IntId(sprite.GetInstanceID()).Loops(-1));
			seq.Insert(0f, HOTween.To(sprite, time * 0.5f, new TweenParms().Prop("color", new Color(color.r, color.g, color.b, 0f))));
			seq.Insert(time * 0.5f, HOTween.To(sprite, time * 0.5f, new TweenParms().Prop("color", color)));
			seq.Play();
		}

		public static void StopFadeInOutAnimation(tk2dSprite sprite)
		{
			HOTween.Kill(sprite.GetInstanceID());
		}

		public static void Popup(this GameObject go, float time)
		{
			HOTween.To(go.transform, time, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		}

		// Each bounce grows the object by a fifth and brings it back, over the given time.
		public static Tween Bounce(this GameObject go, float time, int count)
		{
			Vector3 scale = go.transform.localScale;
			Sequence seq = new Sequence();
			for (int i = 0; i < count; i++)
			{
				seq.Insert(i * time, HOTween.To(go.transform, time * 0.5f, new TweenParms().Prop("localScale", scale * 1.2f)));
				seq.Insert(i * time + time * 0.5f, HOTween.To(go.transform, time * 0.5f, new TweenParms().Prop("localScale", scale)));
			}
			return seq;
		}

		// Tilts the object by the angle one way, the other way, and back upright, over the given time.
		public static Tween ShakeRot(this GameObject go, float time, float angle)
		{
			Sequence seq = new Sequence();
			float[] angles = { angle, -angle, 0f };
			for (int i = 0; i < angles.Length; i++)
			{
				double half = angles[i] * Math.PI / 360.0;
				Quaternion tilt = new Quaternion(0f, 0f, (float)Math.Sin(half), (float)Math.Cos(half));
				seq.Insert(i * time / angles.Length, HOTween.To(go.transform, time / angles.Length, new TweenParms().Prop("localRotation", tilt)));
			}
			return seq;
		}
	}
}
