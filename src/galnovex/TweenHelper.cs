/*
 * Builds lists of TweenParam segments for 2D paths, for use with Tween.addObjectTween. Each
 * builder emits X and Y segments sharing time windows, using LOCAL offsets relative to the
 * object's position unless global is true. The circle and easing-line builders use fixed
 * quarter-time Sine segments. createLines and createSpline split the total time in proportion to
 * segment length for constant speed, and createSpline first samples a closed Catmull-Rom curve
 * into short straight pieces.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

namespace galnovex
{
	public class TweenHelper
	{
		/// <summary>
		/// Uniform Catmull-Rom for one coordinate, p2 at t = 0 to p3 at t = 1, with p1 and p4
		/// shaping tangents. At t = 1 the p1, p2 and p4 terms cancel, leaving exactly p3.
		/// </summary>
		static float catmullRomEx(float p1, float p2, float p3, float p4, float t)
		{
			float t2 = t * t;
			float t3 = t2 * t;
			
			return 0.5f
				* ((2f * p2)
				+ (p3 - p1) * t
				+ (2f * p1 - 5f * p2 + 4f * p3 - p4) * t2
				+ (3f * p2 - 3f * p3 + p4 - p1) * t3);
		}
		

		/// <summary>
		/// The outer control points are moved along their directions so each sits as far from its
		/// neighbour as p2 is from p3, so a distant neighbour cannot stretch the tangent. For
		/// example, with p2=(0,0), p3=(1,0), p1=(-10,0), p1 becomes (-1,0). A point equal to its
		/// neighbour normalizes to zero and stays there.
		/// </summary>
		static Vector2 catmullRom(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, float t)
		{
			Vector2 segment = new Vector2(p3.x - p2.x, p3.y - p2.y);
			float magnitude = segment.magnitude;

			segment = new Vector2(p1.x - p2.x, p1.y - p2.y);
			segment.Normalize();
			Vector2 normalized = segment * magnitude;

			p1.x = p2.x + normalized.x;
			p1.y = p2.y + normalized.y;

			segment = new Vector2(p4.x - p3.x, p4.y - p3.y);
			segment.Normalize();
			normalized = segment * magnitude;

			p4.x = p3.x + normalized.x;
			p4.y = p3.y + normalized.y;
			
			return new Vector2(
				catmullRomEx(p1.x, p2.x, p3.x, p4.x, t),
				catmullRomEx(p1.y, p2.y, p3.y, p4.y, t)
			);
		}

		/// <summary>
		/// Uses LOCAL offsets, so the circle is placed relative to the object's current position.
		/// </summary>
		public static List<TweenParam> createCircle(float fullTime, float x, float y, float w, float h)
		{
			return createCircle(fullTime, x, y, w, h, false);
		}

		/// <summary>
		/// Traces an ellipse of radii w, h around (x, y) from its left point through top, right and
		/// bottom at each quarter of fullTime; with fullTime 4, top (x, y+h) is reached at 1.
		/// Pairing easeIn on one axis with easeOut on the other makes one axis slowest where the
		/// other is fastest, as on a real ellipse.
		/// </summary>
		public static List<TweenParam> createCircle(float fullTime, float x, float y, float w, float h, bool global)
		{
			float fourTime = fullTime / 4;
			OffsetType offset = global ? OffsetType.GLOBAL : OffsetType.LOCAL;

			return new List<TweenParam>
			{
				new TweenParam{type = TweenType.X, initTime = 0, endTime = fourTime, initValue = x - w, endValue = x, easing = Easing.Sine.easeIn, offsetType = offset}
				, new TweenParam{type = TweenType.X, initTime = fourTime, endTime = fourTime * 2, initValue = x, endValue = x + w, easing = Easing.Sine.easeOut, offsetType = offset}
				, new TweenParam{type = TweenType.X, initTime = fourTime * 2, endTime = fourTime * 3, initValue = x + w, endValue = x, easing = Easing.Sine.easeIn, offsetType = offset}
				, new TweenParam{type = TweenType.X, initTime = fourTime * 3, endTime = fourTime * 4, initValue = x, endValue = x - w, easing = Easing.Sine.easeOut, offsetType = offset}
				, new TweenParam{type = TweenType.Y, initTime = 0, endTime = fourTime, initValue = y, endValue = y + h, easing = Easing.Sine.easeOut, offsetType = offset}
				, new TweenParam{type = TweenType.Y, initTime = fourTime, endTime = fourTime * 2, initValue = y + h, endValue = y, easing = Easing.Sine.easeIn, offsetType = offset}
				, new TweenParam{type = TweenType.Y, initTime = fourTime * 2, endTime = fourTime * 3, initValue = y, endValue = y - h, easing = Easing.Sine.easeOut, offsetType = offset}
				, new TweenParam{type = TweenType.Y, initTime = fourTime * 3, endTime = fourTime * 4, initValue = y - h, endValue = y, easing = Easing.Sine.easeIn, offsetType = offset}
			};
		}
		

		public static List<TweenParam> createLines(float time, List<Vector2> points, bool global, bool closeToEnd)
		{
			return createLines(time, points, null, global, closeToEnd);
		}

		/// <summary>
		/// Run durations are proportional to length, for constant speed. For example,
		/// (0,0),(3,0),(3,4) with time 7 gives lengths 3 and 4, so the runs cover [0,3] and [3,7].
		/// </summary>
		public static List<TweenParam> createLines(float time, List<Vector2> points, List<EasingCallback> easings, bool global, bool closeToEnd)
		{
			List<TweenParam> result = new List<TweenParam>();
			OffsetType offset = global ? OffsetType.GLOBAL : OffsetType.LOCAL;
			float wholeLength = 0;
			List<float> len = new List<float>();
			int num = points.Count;

			// closeToEnd adds a run from the last point back to points[0], since i == num wraps to
			// index 0.
			for (int i = 1; i < (closeToEnd ? num + 1 : num); i++)
			{
				Vector2 curPos = points[i - 1];
				Vector2 nxPos = i < num ? points[i] : points[i - num];

				Vector2 sub = new Vector2(nxPos.x - curPos.x, nxPos.y - curPos.y);
				float mag = sub.magnitude;

				len.Add(mag);
				wholeLength += mag;
			}
			
			// Seconds per unit of length over the whole path.
			float lineTime = time / wholeLength;
			float curTimePos = 0;

			// 각 포인트간의 거리 계산해놓기
			// 전체 거리에서 필요한 속도 계산하고..
			for (int i = 1; i < (closeToEnd ? num + 1 : num); i++)
			{
				Vector2 curPos = points[i - 1];
				Vector2 nxPos = i < num ? points[i] : points[i - num];	
				// easings[i-1] applies to run i-1; a missing list or entry means linear.
				EasingCallback easingCallback = easings != null && i-1 < easings.Count ? easings[i-1] : Easing.Linear.easeNone;
				
				float termPerTime = len[i-1] * lineTime;
				result.Add(new TweenParam{type = TweenType.X, initTime = curTimePos, endTime = curTimePos + termPerTime, initValue = curPos.x, endValue = nxPos.x, offsetType = offset, easing = easingCallback });
				result.Add(new TweenParam{type = TweenType.Y, initTime = curTimePos, endTime = curTimePos + termPerTime, initValue = curPos.y, endValue = nxPos.y, offsetType = offset, easing = easingCallback });
				curTimePos += termPerTime;
			}
			
			return result;
		}

		
		/// <summary>
		/// Moves from points[0] to points[1] via their midpoint, easing in then out, and ends at
		/// time/2.
		/// </summary>
		public static List<TweenParam> createEasingLine(float time, Vector2[] points, bool global)
		{
			Vector2 p1 = points[0];
			Vector2 p2 = points[1];
			float x = (p2.x + p1.x) / 2;
			float y = (p2.y + p1.y) / 2;
			OffsetType offset = global ? OffsetType.GLOBAL : OffsetType.LOCAL;

			return new List<TweenParam>
			{
				new TweenParam{type = TweenType.X, initTime = 0, endTime = time / 4, initValue = p1.x, endValue = x, easing = Easing.Sine.easeIn, offsetType = offset}
				, new TweenParam{type = TweenType.Y, initTime = 0, endTime = time / 4, initValue = p1.y, endValue = y, easing = Easing.Sine.easeIn, offsetType = offset}
				, new TweenParam{type = TweenType.X, initTime = time / 4, endTime = time / 2, initValue = x, endValue = p2.x, easing = Easing.Sine.easeOut, offsetType = offset}
				, new TweenParam{type = TweenType.Y, initTime = time / 4, endTime = time / 2, initValue = y, endValue = p2.y, easing = Easing.Sine.easeOut, offsetType = offset}
			};
		}
		
		/// <summary>
		/// The array is read as x1, y1, x2, y2.
		/// </summary>
		public static List<TweenParam> createEasingLine2(float time, float[] points, bool global)
		{
			return createEasingLine2(time, new[] { new Vector2(points[0], points[1]), new Vector2(points[2], points[3]) }, global);
		}


		/// <summary>
		/// Same first half as createEasingLine, then back to points[0] along the same line by time.
		/// </summary>
		public static List<TweenParam> createEasingLine2(float time, Vector2[] points, bool global)
		{
			Vector2 p1 = points[0];
			Vector2 p2 = points[1];
			float x = (p2.x + p1.x) / 2;
			float y = (p2.y + p1.y) / 2;
			OffsetType offset = global ? OffsetType.GLOBAL : OffsetType.LOCAL;

			return new List<TweenParam>
			{
				new TweenParam{type = TweenType.X, initTime = 0, endTime = time / 4, initValue = p1.x, endValue = x, easing = Easing.Sine.easeIn, offsetType = offset}
				, new TweenParam{type = TweenType.Y, initTime = 0, endTime = time / 4, initValue = p1.y, endValue = y, easing = Easing.Sine.easeIn, offsetType = offset}
				, new TweenParam{type = TweenType.X, initTime = time / 4, endTime = time / 2, initValue = x, endValue = p2.x, easing = Easing.Sine.easeOut, offsetType = offset}
				, new TweenParam{type = TweenType.Y, initTime = time / 4, endTime = time / 2, initValue = y, endValue = p2.y, easing = Easing.Sine.easeOut, offsetType = offset}
				, new TweenParam{type = TweenType.X, initTime = time / 2, endTime = time * 3 / 4, initValue = p2.x, endValue = x, easing = Easing.Sine.easeIn, offsetType = offset}
				, new TweenParam{type = TweenType.Y, initTime = time / 2, endTime = time * 3 / 4, initValue = p2.y, endValue = y, easing = Easing.Sine.easeIn, offsetType = offset}
				, new TweenParam{type = TweenType.X, initTime = time * 3 / 4, endTime = time, initValue = x, endValue = p1.x, easing = Easing.Sine.easeOut, offsetType = offset}
				, new TweenParam{type = TweenType.Y, initTime = time * 3 / 4, endTime = time, initValue = y, endValue = p1.y, easing = Easing.Sine.easeOut, offsetType = offset}
			};
		}

		public static List<TweenParam> createSpline(float time, List<Vector2> points)
		{
			return createSpline(time, points, false, 0.1f);
		}

		/// <summary>
		/// Fewer than two points logs an error and returns an empty list.
		/// </summary>
		public static List<TweenParam> createSpline(float time, List<Vector2> points, bool global, float lengthPerPart)
		{
			if (points.Count < 2)
			{
				Debug.LogError("createSpline - not enough points");
				return new List<TweenParam>();
			}

			List<TweenParam> result = new List<TweenParam>();
			float wholeLength = 0;
			List<float> len = new List<float>();

			int num = points.Count;
			List<Vector2> resultPoints = new List<Vector2>();
			Vector2? prevPoint = null;
			// Neighbour indices wrap, so the curve is closed and the last span heads back to
			// points[0].
			for (int i = 0; i < num; ++i)
			{
				Vector2 p0 = i-1 >= 0 ? points[i-1] : points[num-1];
				Vector2 p1 = points[i];
				Vector2 p2 = i+1 < num ? points[i+1] : points[i+1-num];
				Vector2 p3 = i+2 < num ? points[i+2] : points[i+2-num];

				Vector2 size = new Vector2(p2.x - p1.x, p2.y - p1.y);
				// Samples are spaced by chord length: a chord of 0.25 with lengthPerPart 0.1 gives
				// t = 0, 1/3, 2/3. t = 1 is left to the next span's t = 0, and coinciding points
				// give no samples.
				int innerNum = (int)Math.Ceiling(size.magnitude / lengthPerPart);

				for (int j = 0; j < innerNum; ++j)
				{
					float t = j / (float)innerNum;
					Vector2 curPoint = catmullRom(p0, p1, p2, p3, t);

					// len[k] is the distance from sample k to sample k+1, one entry fewer than
					// resultPoints.
					if (prevPoint != null)
					{
						size = new Vector2(curPoint.x - prevPoint.Value.x, curPoint.y - prevPoint.Value.y);
						wholeLength += size.magnitude;
						len.Add(size.magnitude);
					}

					resultPoints.Add(curPoint);
					prevPoint = curPoint;
				}
			}
            
			OffsetType offset = global ? OffsetType.GLOBAL : OffsetType.LOCAL;
			// As in createLines, each piece lasts its length times seconds per unit.
			float lineTime = time / wholeLength;
			float curTimePos = 0;

			// 각 포인트간의 거리 계산해놓기
			// 전체 거리에서 필요한 속도 계산하고..
			for (int i = 1; i < resultPoints.Count; ++i)
			{
				// Each run goes from sample i-1 (nxPos) to sample i (curPos). The path ends at the
				// last sample of the closing span, short of points[0].
				Vector2 curPos = resultPoints[i];
				Vector2 nxPos = resultPoints[i - 1];
				
				float termPerTime = len[i-1] * lineTime;
				result.Add(new TweenParam{type = TweenType.X, initTime = curTimePos, endTime = curTimePos + termPerTime, initValue = nxPos.x, endValue = curPos.x, offsetType = offset });
				result.Add(new TweenParam{type = TweenType.Y, initTime = curTimePos, endTime = curTimePos + termPerTime, initValue = nxPos.y, endValue = curPos.y, offsetType = offset});
				curTimePos += termPerTime;
			}

			return result;
		}
	}
}
