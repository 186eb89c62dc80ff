/*
 * What Tween works with: the kinds of value it can animate, one segment of an animation
 * (TweenParam) and the easing curves a segment follows.
 */
using System;

namespace galnovex
{
	// Same order as the callbacks in Tween.addObjectTween.
	public enum TweenType
	{
		X,
		Y,
		Z,
		ALPHA,
		SCALE,
		XSCALE,
		YSCALE,
		ZSCALE,
		XEULER,
		YEULER,
		ZEULER,
		XMATPARAM,
		YMATPARAM,
		ZMATPARAM,
		RMATPARAM,
		GMATPARAM,
		BMATPARAM,
		AMATPARAM
	}

	// LOCAL values are offsets from the current value; GLOBAL values are used as they are.
	public enum OffsetType
	{
		LOCAL,
		GLOBAL
	}

	// t: time since the start, b: start value, c: change of value, d: duration.
	public delegate float EasingCallback(float t, float b, float c, float d);

	public delegate void TweenSetCallback(float value, object data);

	public delegate float TweenGetCallback(object data);

	public class TweenParam
	{
		public TweenType type;
		public float initTime;
		public float endTime;
		// float.MinValue means "from the current value".
		public float initValue = float.MinValue;
		public float endValue;
		public float progress;
		public object data;
		public OffsetType offsetType;
		public bool playOnce;
		public EasingCallback easing = Easing.Linear.easeNone;
	}

	public static class Easing
	{
		public static class Linear
		{
			public static float easeNone(float t, float b, float c, float d)
			{
				return c * t / d + b;
			}
		}

		public static class Sine
		{
			// Starts slowly: a quarter of a cosine wave, from its top.
			public static float easeIn(float t, float b, float c, float d)
			{
				return c - c * (float)Math.Cos(t / d * (Math.PI / 2)) + b;
			}

			// Ends slowly: a quarter of a sine wave, up to its top.
			public static float easeOut(float t, float b, float c, float d)
			{
				return c * (float)Math.Sin(t / d * (Math.PI / 2)) + b;
			}

			// Slow at both ends: half a cosine wave.
			public static float easeInOut(float t, float b, float c, float d)
			{
				return c / 2 * (1 - (float)Math.Cos(Math.PI * t / d)) + b;
			}
		}
	}
}
