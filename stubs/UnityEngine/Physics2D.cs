// Stand-in for the engine's 2D physics, with no solver: box colliders as world-aligned boxes, point and
// segment hits, and each frame's contacts (trigger enter/exit, collision enter/stay/exit) sent as messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }

		internal abstract void Bounds(out Vector2 min, out Vector2 max);

		internal bool Usable { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		public Vector2 offset { get; set; }

		/// <summary>
		/// Rotation is ignored: the box stays aligned to the world axes, whereas Unity's
		/// BoxCollider2D turns with its transform.
		/// </summary>
		internal override void Bounds(out Vector2 min, out Vector2 max)
		{
			Vector2 c = transform.TransformPoint(offset);
			Vector3 s = transform.lossyScale;
			var half = new Vector2(Mathf.Abs(size.x * s.x) / 2, Mathf.Abs(size.y * s.y) / 2);
			min = c - half;
			max = c + half;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 relativeVelocity { get; internal set; }
	}

	public static class Physics2D
	{
		private static readonly Dictionary<Collider2D, Vector2> _lastCentres = new Dictionary<Collider2D, Vector2>();
		private static readonly HashSet<KeyValuePair<Collider2D, Collider2D>> _touching = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

		// The enabled colliders on active objects that the segment touches, in the order they were made.
		public static int LinecastNonAlloc(Vector2 start, Vector2 end, RaycastHit2D[] results)
		{
			int count = 0;
			foreach (Collider2D c in Engine.components.OfType<Collider2D>())
			{
				if (count == results.Length) break;
				Vector2 min, max;
				if (!c.Usable) continue;
				c.Bounds(out min, out max);
				// Hits are not sorted, unlike Unity, which sorts linecast results by distance from
				// the start point.
				if (SegmentHitsBox(start, end, min, max)) results[count++] = new RaycastHit2D { collider = c };
			}
			return count;
		}

		private static bool SegmentHitsBox(Vector2 a, Vector2 b, Vector2 min, Vector2 max)
		{
			float t0 = 0, t1 = 1;
			float[] from = { a.x, a.y }, delta = { b.x - a.x, b.y - a.y }, lo = { min.x, min.y }, hi = { max.x, max.y };
			for (int i = 0; i < 2; i++)
			{
				if (delta[i] == 0)
				{
					if (from[i] < lo[i] || from[i] > hi[i]) return false;
					continue;
				}
				float ta = (lo[i] - from[i]) / delta[i], tb = (hi[i] - from[i]) / delta[i];
				t0 = Mathf.Max(t0, Mathf.Min(ta, tb));
				t1 = Mathf.Min(t1, Mathf.Max(ta, tb));
			}
			return t0 <= t1;
		}

		// Once a frame: compares each pair of colliders' boxes with the last frame's.
		internal static void Contacts()
		{
			Collider2D[] all = Engine.components.OfType<Collider2D>().Where(c => c.Usable).ToArray();
			var velocities = new Dictionary<Collider2D, Vector2>();
			var boxes = new Dictionary<Collider2D, Vector2[]>();
			foreach (Collider2D c in all)
			{
				Vector2 min, max, last;
				c.Bounds(out min, out max);
				boxes[c] = new[] { min, max };
				Vector2 centre = (min + max) / 2;
				velocities[c] = _lastCentres.TryGetValue(c, out last) && Time.deltaTime > 0 ? (centre - last) / Time.deltaTime : Vector2.zero;
			}
			_lastCentres.Clear();
			foreach (Collider2D c in all) _lastCentres[c] = (boxes[c][0] + boxes[c][1]) / 2;

			var now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
			for (int i = 0; i < all.Length; i++)
			{
				for (int j = i + 1; j < all.Length; j++)
				{
					Vector2[] a = boxes[all[i]], b = boxes[all[j]];
					if (a[0].x <= b[1].x && b[0].x <= a[1].x && a[0].y <= b[1].y && b[0].y <= a[1].y)
					{
						now.Add(new KeyValuePair<Collider2D, Collider2D>(all[i], all[j]));
					}
				}
			}
			foreach (var pair in now)
			{
				bool trigger = pair.Key.isTrigger || pair.Value.isTrigger;
				bool begun = !_touching.Contains(pair);
				// A trigger pair that was already touching gets no message here, so
				// OnTriggerStay2D is never sent, unlike Unity, which sends it every frame while
				// the colliders overlap.
				if (trigger && !begun) continue;
				string message = trigger ? "OnTriggerEnter2D" : begun ? "OnCollisionEnter2D" : "OnCollisionStay2D";
				Notify(pair.Key, pair.Value, message, trigger, velocities);
				Notify(pair.Value, pair.Key, message, trigger, velocities);
			}
			foreach (var pair in _touching.Where(p => !now.Contains(p)).ToArray())
			{
				bool trigger = pair.Key.isTrigger || pair.Value.isTrigger;
				string message = trigger ? "OnTriggerExit2D" : "OnCollisionExit2D";
				Notify(pair.Key, pair.Value, message, trigger, velocities);
				Notify(pair.Value, pair.Key, message, trigger, velocities);
			}
			_touching.Clear();
			_touching.UnionWith(now);
		}

		private static void Notify(Collider2D self, Collider2D other, string message, bool trigger, Dictionary<Collider2D, Vector2> velocities)
		{
			if (!self) return;
			Vector2 mine, theirs;
			velocities.TryGetValue(self, out mine);
			velocities.TryGetValue(other, out theirs);
			object arg = trigger ? (object)other : new Collision2D { collider = other, relativeVelocity = theirs - mine };
			self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
