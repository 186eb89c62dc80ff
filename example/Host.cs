// The host's commands: a stand-in for the player's finger, the UI's buttons and drags, and a look at the
// scene. wait S; touch X Y; move X Y; release; click PATH METHOD [ARG]; drag PATH X Y; tree.
// Each command but wait runs one frame after it; release runs one more, for the touch that ends.
using System;
using System.Globalization;
using galnovex;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace Example
{
	public static class Host
	{
		private const string Usage = "commands: wait S | touch X Y | move X Y | release | click PATH METHOD [ARG] | drag PATH X Y | tree";

		public static void Execute(string line)
		{
			string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0) return;
			Action act;
			try
			{
				act = Parse(a);
			}
			catch (Exception)
			{
				act = null;
			}
			if (act == null)
			{
				Console.WriteLine(Usage);
				return;
			}
			try
			{
				act();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			if (a[0] != "wait") Player.Step(Player.FrameTime);
		}

		// The command's work, or null for bad input; arguments are read here, before anything runs.
		private static Action Parse(string[] a)
		{
			switch (a[0] + " " + (a.Length - 1))
			{
				case "wait 1":
					float s = F(a[1]);
					return () => Player.Run(s);
				case "touch 2":
				case "move 2":
					var touch = new Touch { position = new Vector2(F(a[1]), F(a[2])), phase = a[0] == "touch" ? TouchPhase.Began : TouchPhase.Moved, fingerId = 0 };
					return () => Input.touches = new[] { touch };
				case "release 0":
					return Release;
				case "click 2":
				case "click 3":
					object arg = a.Length > 3 ? Arg(a[3]) : null;
					return () => Click(a[1], a[2], arg);
				case "drag 3":
					var end = new Vector2(F(a[2]), F(a[3]));
					return () => Drag(a[1], end);
				case "tree 0":
					return Tree;
			}
			return null;
		}

		// A lifted finger: as in the engine, its last touch is reported in phase Ended for one frame, then none.
		private static void Release()
		{
			if (Input.touches.Length > 0)
			{
				Touch ended = Input.touches[0];
				ended.phase = TouchPhase.Ended;
				Input.touches = new[] { ended };
				Player.Step(Player.FrameTime);
			}
			Input.touches = new Touch[0];
		}

		private static float F(string s) { return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture); }

		private static object Arg(string s)
		{
			int i;
			float f;
			bool b;
			if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
			if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
			if (bool.TryParse(s, out b)) return b;
			return s;
		}

		private static GameObject Find(string path)
		{
			GameObject go = GameObject.Find(path);
			if (go == null) Console.WriteLine("no active object at " + path);
			return go;
		}

		// What a button, toggle or press trigger does: a message to the object.
		private static void Click(string path, string method, object arg)
		{
			GameObject go = Find(path);
			if (go) go.SendMessage(method, arg, SendMessageOptions.RequireReceiver);
		}

		// The UI drag of a puzzle button: begin on it, drag on the way to the end point, end there.
		private static void Drag(string path, Vector2 end)
		{
			GameObject go = Find(path);
			if (go == null) return;
			if (go.GetComponent<IBeginDragHandler>() == null || !Game.SpaceRoot)
			{
				Console.WriteLine("no puzzle button to drag at " + path);
				return;
			}
			Vector2 start = Game.SpaceRoot.UICamera.WorldToScreenPoint(go.transform.position);
			go.GetComponent<IBeginDragHandler>().OnBeginDrag(Pointer(start));
			Player.Step(Player.FrameTime);
			for (int i = 1; i <= 3; i++)
			{
				go.GetComponent<IDragHandler>().OnDrag(Pointer(start + (end - start) * (i / 3f)));
				Player.Step(Player.FrameTime);
			}
			go.GetComponent<IEndDragHandler>().OnEndDrag(Pointer(end));
		}

		private static PointerEventData Pointer(Vector2 p) { return new PointerEventData(null) { pointerId = 0, position = p }; }

		// Every active object: its path, world position and, in the game scene, its screen position.
		private static void Tree()
		{
			foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
			{
				if (go.transform.parent == null) Print(go.transform, go.name);
			}
		}

		private static void Print(Transform t, string path)
		{
			if (!t.gameObject.activeSelf) return;
			Vector3 p = t.position;
			string line = path + " " + V(p.x, p.y, p.z);
			if (Game.SpaceRoot && Game.SpaceRoot.Camera)
			{
				// UI objects are seen through the UI camera, the rest through the active one.
				Vector3 s = (t is RectTransform ? Game.SpaceRoot.UICamera : Game.SpaceRoot.Camera).WorldToScreenPoint(p);
				line += " screen " + V(s.x, s.y);
			}
			Console.WriteLine(line);
			foreach (Transform child in t) Print(child, path + "/" + child.name);
		}

		private static string V(params float[] v)
		{
			return "(" + string.Join(", ", Array.ConvertAll(v, x => x.ToString("F2", CultureInfo.InvariantCulture))) + ")";
		}
	}
}
