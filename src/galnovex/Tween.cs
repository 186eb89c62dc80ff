/*
 * Animates float properties of Unity GameObjects along timed segments, driven by an external
 * clock. addObjectTween builds a table of getter/setter pairs indexed by TweenType. parseParam
 * turns each TweenParam into a segment bound to its setter, and addTween files the segments per
 * type in a _ParamHolder stored under the object. Each update(dt) advances every entry's clock,
 * applies finished and current segment values, then loops or drops the entry once its clock passes
 * the latest segment end. There is one entry per key, and adding again replaces it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace galnovex
{
	public class Tween
	{
		/// <summary>
		/// One entry per target object, removed when a non-looping tween finishes, on clear, or
		/// replaced by addTween.
		/// </summary>
		private Dictionary<UnityEngine.Object, _TweenData> tweensData = new Dictionary<UnityEngine.Object, _TweenData>();

		public Tween()
		{
		}

		private void free()
		{
			tweensData = null;
		}


		/// <summary>
		/// The setter is picked by the param's TweenType index into funcs. An initValue of
		/// float.MinValue means starting from the property's current value, read through the
		/// matching getter.
		/// </summary>
		private _TweenParam parseParam(TweenParam param, _TweenCallbacks[] funcs)
		{
			_TweenParam result = new _TweenParam();

			result.initialTime = param.initTime;
			result.endTime = param.endTime;

			var index = (int)param.type;

			result.initialValue = param.initValue == float.MinValue ? funcs[index].getCallback(param.data) : param.initValue;
			result.endValue = param.endValue;

			result.progress = param.progress;
			result.data = param.data;

			// LOCAL shifts both ends by the current value, making them offsets: with position.x at
			// 5, a segment 0→2 becomes 5→7.
			if (param.offsetType == OffsetType.LOCAL)
			{
				float val = funcs[index].getCallback(param.data);
				result.initialValue += val;
				result.endValue += val;
			}

			result.playOnce = param.playOnce;
			result.callback = funcs[index].setCallback;
			result.easingFunc = param.easing;


			return result;
		}

		/// <summary>
		/// The tween's length is the largest endTime among the params, and progress is a fraction
		/// of it. For example, progress 0.5 with segments ending at 2 and 4 starts the clock at 2.
		/// </summary>
		private void addTween(UnityEngine.Object key, List<TweenParam> tweenParams, bool loop, _TweenCallbacks[] funcs, float progress)
		{
			float maxTime = 0;
			_ParamHolder paramHolder = new _ParamHolder();
			_TweenData newData = new _TweenData{paramHolder = paramHolder};

			if (tweensData.ContainsKey(key))
			{
				tweensData.Remove(key);
			}

			tweensData.Add(key, newData);

			foreach (TweenParam param in tweenParams)
			{
				if (maxTime < param.endTime)
				{
					maxTime = param.endTime;
				}

				paramHolder.addParam(param.type, parseParam(param, funcs));
			}

			tweensData[key].maxTime = maxTime;
			tweensData[key].loop = loop;
			tweensData[key].curTime = progress * maxTime;

			// In play mode the object jumps at once to its state at curTime instead of waiting for
			// the next update.
			if (Application.isPlaying)
			{
				newData.paramHolder.update(newData.curTime);
			}
		}

		/// <summary>
		/// A null key adds nothing and leaves existing tweens alone.
		/// </summary>
		public void addObjectTween(GameObject key, List<TweenParam> tweenParams, bool loop = false, float progress = 0)
		{
			if (key == null)
			{
				return;
			}

			// Order must follow the TweenType numbering, since parseParam indexes with
			// (int)param.type: position x/y/z, alpha, uniform scale, per-axis scale, per-axis
			// Euler angles, material vector x/y/z, material color r/g/b/a. The lambdas capture key
			// and read its state at call time.
			_TweenCallbacks[] fncs = new _TweenCallbacks[] {
				new _TweenCallbacks {
					setCallback = delegate(float value, object data) {
						Vector3 position = key.transform.position;
        				key.transform.position = new Vector3(value, position.y, position.z);
					}
					, getCallback = delegate (object data){return key.transform.position.x;}
				}
				, new _TweenCallbacks {
					setCallback = delegate(float value, object data) {
						Vector3 position = key.transform.position;
        				key.transform.position = new Vector3(position.x, value, position.z);
					}
					, getCallback = delegate (object data){return key.transform.position.y;}
				}
				, new _TweenCallbacks {
					setCallback = delegate(float value, object data) {
						Vector3 position = key.transform.position;
						key.transform.position = new Vector3(position.x, position.y, value);
					}
					, getCallback = delegate (object data){return key.transform.position.z;}
				}
				, new _TweenCallbacks {
					setCallback = delegate(float value, object data) {
						// Only alpha changes; the material's current RGB is kept.
						Color color = key.GetComponent<UnityEngine.Renderer>().material.color;
        				key.GetComponent<UnityEngine.Renderer>().material.color = new Color(color.r, color.g, color.b, value);
					}
					, getCallback = delegate (object data){return key.GetComponent<Renderer>().material.color.a;}
				}
				, new _TweenCallbacks{ setCallback = delegate(float value, object data) {key.transform.localScale = new Vector3(value, value, value);}, getCallback = delegate(object data){return key.transform.localScale.x;}}
				, new _TweenCallbacks{ setCallback = delegate(float value, object data) {Utils.SetScaleX(key.transform, value);}, getCallback = delegate(object data){return key.transform.localScale.x;}}
				, new _TweenCallbacks{ setCallback = delegate(float value, object data) {Utils.SetScaleY(key.transform, value);}, getCallback = delegate(object data){return key.transform.localScale.y;}}
				, new _TweenCallbacks{ setCallback = delegate(float value, object data) {Utils.SetScaleZ(key.transform, value);}, getCallback = delegate(object data){return key.transform.localScale.z;}}
				, new _TweenCallbacks{ setCallback = delegate(float value, object data) {Utils.SetEulerX(key.transform, value);}, getCallback = delegate(object data){return key.transform.eulerAngles.x;}}
				, new _TweenCallbacks{ setCallback = delegate(float value, object data) {Utils.SetEulerY(key.transform, value);}, getCallback = delegate(object data){return key.transform.eulerAngles.y;}}
				, new _TweenCallbacks{ setCallback = delegate(float value, object data) {Utils.SetEulerZ(key.transform, value);}, getCallback = delegate(object data){return key.transform.eulerAngles.z;}}
				, new _TweenCallbacks{ setCallback = delegate(float value, object data) {
						// For material entries the param's data is the shader property name;
						// getters read the first entry of renderer.materials.
						string matProp = data as String;
						Utils.SetMParamX(key, matProp, value);
					}
					, getCallback = delegate(object data)
					{
						string matProp = data as String;
						var renderer = key.GetComponent<Renderer>();
						var material = renderer.materials[0];
						return (material.GetVector(matProp)).x;
					}
				 }
				, new _TweenCallbacks{ setCallback = delegate(float value, object data) {
						string matProp = data as String;
						Utils.SetMParamY(key, matProp, value);
					}
					, getCallback = delegate(object data)
					{
						string matProp = data as String;
						var renderer = key.GetComponent<Renderer>();
						var material = renderer.materials[0];
						return (material.GetVector(matProp)).y;
					}
				 }
				, new _TweenCallbacks{ setCallback = delegate(float value, object data) {
						string matProp = data as String;
						Utils.SetMParamZ(key, matProp, value);
					}
					, getCallback = delegate(object data)
					{
						string matProp = data as String;
						var renderer = key.GetComponent<Renderer>();
						var material = renderer.materials[0];
						return (material.GetVector(matProp)).z;
					}
				 }
				, new _TweenCallbacks{ setCallback = delegate(float value, object data) {
						string matProp = data as String;
						Utils.SetMParamR(key, matProp, value);
					}
					, getCallback = delegate(object data)
					{
						string matProp = data as String;
						var renderer = key.GetComponent<Renderer>();
				        var material = renderer.materials[0];
						return (material.GetColor(matProp)).r;
					}
				 }
				, new _TweenCallbacks{ setCallback = delegate(float value, object data) {
						string matProp = data as String;
						Utils.SetMParamG(key, matProp, value);
					}
					, getCallback = delegate(object data)
					{
						string matProp = data as String;
						var renderer = key.GetComponent<Renderer>();
						var material = renderer.materials[0];
						return (material.GetColor(matProp)).g;
					}
				 }
				, new _TweenCallbacks{ setCallback = delegate(float value, object data) {
						string matProp = data as String;
						Utils.SetMParamB(key, matProp, value);
					}
					, getCallback = delegate(object data)
					{
						string matProp = data as String;
						var renderer = key.GetComponent<Renderer>();
						var material = renderer.materials[0];
						return (material.GetColor(matProp)).b;
					}
				 }
				, new _TweenCallbacks{ setCallback = delegate(float value, object data) {
						string matProp = data as String;
						Utils.SetMParamA(key, matProp, value);
					}
					, getCallback = delegate(object data)
					{
						string matProp = data as String;
						var renderer = key.GetComponent<Renderer>();
						var material = renderer.materials[0];
						return (material.GetColor(matProp)).a;
					}
				 } };

			addTween(key, tweenParams, loop, fncs, progress);
		}
		

		
		/// <summary>
		/// Keys are copied first because finished tweens are removed from tweensData inside the
		/// loop, which direct enumeration would not allow.
		/// </summary>
		public void update(float dt)
		{
			List<UnityEngine.Object> keys = new List<UnityEngine.Object>(tweensData.Keys);

			foreach (UnityEngine.Object key in keys)
			{
				_TweenData data = tweensData[key];

				// Segments are applied before the end check, so the frame crossing maxTime still
				// writes each final value.
				data.curTime += dt;
				data.paramHolder.update(data.curTime);

				if (data.curTime > data.maxTime)
				{
					if (data.loop)
					{
						// A loop restarts at exactly 0, dropping the part of dt beyond maxTime.
						// reset rewinds cursors, but playOnce segments already removed stay gone.
						data.curTime = 0;
						data.paramHolder.reset();
					}
					else
					{
						tweensData.Remove(key);
					}
				}
			}
		}

		// 모든 Tween 제거
		public void clear()
		{
			tweensData.Clear();
		}

		// 디버깅용 포인트 정보 추출
		public List<Vector2> getPoints(UnityEngine.Object key)
		{
            // Path points are the start values of X/Y segments paired by index, plus the last
            // segment's end, so n X segments give n+1 points.
            List<Vector2> result = new List<Vector2>();

			// An unknown key yields null, not an empty list.
			if (!tweensData.ContainsKey(key))
			{
				return null;
			}
			
			_TweenData data = tweensData[key];
            var dic = data.paramHolder.paramsList;
            int size = dic[TweenType.X].data.Count;

			int idx = 0;

			for (idx = 0; idx < size; idx++) {
				float lx = dic[TweenType.X].data[idx].initialValue;
				float ly = dic[TweenType.Y].data[idx].initialValue;

				result.Add(new Vector2(lx, ly));
			}

			float ex = dic[TweenType.X].data[idx-1].endValue;
			float ey = dic[TweenType.Y].data[idx-1].endValue;

			result.Add(new Vector2(ex, ey));

            return result;
        }

		internal class _TweenParam
		{
			public float initialTime;
			public float endTime;

			public float initialValue;
			public float endValue;

			public bool playOnce;
			public float progress;
			public TweenSetCallback callback;
			public EasingCallback easingFunc;

			public object data;

			/// <summary>
			/// Returns true while pending or running, false once finished. Before initialTime
			/// nothing is written; from endTime on endValue is written exactly, so an eased curve
			/// lands on its target.
			/// </summary>
			public bool update(float currentTime)
			{
				if (currentTime < initialTime)
				{
					return true;
				}

				if (currentTime >= endTime)
				{
					callback(endValue, data);

					return false;
				}

				currentTime = Mathf.Min(currentTime, endTime);

				// Arguments are elapsed time, start, change and duration: a 1→3 segment over [2,4]
				// at time 3 gets (1, 1, 2, 2).
				float value = easingFunc(currentTime - initialTime, initialValue, endValue - initialValue, endTime - initialTime);
				callback(value, data);

				return true;
			}
		}

		/// <summary>
		/// Per TweenType, segments in insertion order plus a cursor curParam to the first
		/// unfinished one; update walks lists in order, so segments of a type should be added in
		/// time order.
		/// </summary>
		internal class _ParamHolder
		{
			internal class _Params
			{
				internal int curParam;
				internal List<_TweenParam> data = new List<_TweenParam>();
			}

			public Dictionary<TweenType, _Params> paramsList = new Dictionary<TweenType, _Params>();
			
			public void addParam(TweenType type, _TweenParam param)
			{
				if (!paramsList.ContainsKey(type))
				{
					paramsList[type] = new _Params();
				}

				paramsList[type].data.Add(param);
			}

			public void update(float currentTime)
			{

				// Finished segments are passed in order, each writing its endValue, until one is
				// pending or running. For example, with [0,1] and [1,2] at time 1.5, the first
				// writes its end, the cursor moves to 1, and the second writes its eased value 0.5
				// s in.
				foreach (KeyValuePair<TweenType, _Params> pair in paramsList)
				{
					_Params data = pair.Value;

					// playOnce 처리
					while (data.curParam < data.data.Count)
					{
						if (data.data[data.curParam].update(currentTime))
						{
							break;
						}
						else
						{
							_TweenParam param = data.data[data.curParam];
							// Removing a finished playOnce segment and decrementing before the
							// shared increment keeps the cursor on the same index, which now holds
							// the next segment.
							if (param.playOnce)
							{
								data.data.Remove(param);
								--data.curParam;
							}
							++data.curParam;
						}
					}
				}
			}

			public void reset()
			{
				foreach(KeyValuePair<TweenType, _Params> pair in paramsList)
				{
					pair.Value.curParam = 0;
				}
			}
		}

		/// <summary>
		/// addTween assigns loop and maxTime right after creating each instance, replacing these
		/// initializers.
		/// </summary>
		private class _TweenData
		{
			/// <summary>
			/// Gets or sets the current time.
			/// </summary>
			/// <value>The current time.</value>
			public float curTime;
			/// <summary>
			/// Gets or sets the parameter holder.
			/// </summary>
			/// <value>The parameter holder.</value>
			public _ParamHolder paramHolder;
			/// <summary>
			/// Gets or sets a value indicating whether this <see cref="_TweenData"/> loop.
			/// </summary>
			/// <value><c>true</c> if loop; otherwise, <c>false</c>.</value>
			public bool loop = true;
			/// <summary>
			/// Gets or sets the max time.
			/// </summary>
			/// <value>The max time.</value>
			public float maxTime = 1;
		}

		/// <summary>
		/// Setter and getter for one TweenType index; data carries the param's extra argument, such
		/// as a material property name.
		/// </summary>
		private struct _TweenCallbacks
		{
            public TweenSetCallback setCallback;
            public TweenGetCallback getCallback;
        }
	}
}
