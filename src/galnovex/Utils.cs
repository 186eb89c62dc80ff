/*
 * Sets one component of a transform's scale or world rotation angles, or of a vector or colour
 * property on an object's first material, by reading the whole struct, changing one index and
 * writing it back. It also lists an object's direct children.
 */
using System.Collections.Generic;
using UnityEngine;

namespace galnovex
{
	public static class Utils
	{
		/// <summary>
		/// Each setter goes through With because localScale and eulerAngles return struct copies,
		/// and assigning transform.localScale.x directly does not compile, so the whole vector is
		/// written back.
		/// </summary>
		public static void SetScaleX(Transform transform, float value) { transform.localScale = With(transform.localScale, 0, value); }

		public static void SetScaleY(Transform transform, float value) { transform.localScale = With(transform.localScale, 1, value); }

		public static void SetScaleZ(Transform transform, float value) { transform.localScale = With(transform.localScale, 2, value); }

		/// <summary>
		/// These set world-space angles through eulerAngles, not localEulerAngles, so the rotation
		/// stored on a parented object depends on its parent's rotation.
		/// </summary>
		public static void SetEulerX(Transform transform, float value) { transform.eulerAngles = With(transform.eulerAngles, 0, value); }

		public static void SetEulerY(Transform transform, float value) { transform.eulerAngles = With(transform.eulerAngles, 1, value); }

		public static void SetEulerZ(Transform transform, float value) { transform.eulerAngles = With(transform.eulerAngles, 2, value); }

		// Material parameters: one component (x, y, z or r, g, b, a) of a vector or colour property of the
		// first material.
		public static void SetMParamX(GameObject obj, string prop, float value) { SetMParam(obj, prop, 0, value); }

		public static void SetMParamY(GameObject obj, string prop, float value) { SetMParam(obj, prop, 1, value); }

		public static void SetMParamZ(GameObject obj, string prop, float value) { SetMParam(obj, prop, 2, value); }

		public static void SetMParamR(GameObject obj, string prop, float value) { SetMColor(obj, prop, 0, value); }

		public static void SetMParamG(GameObject obj, string prop, float value) { SetMColor(obj, prop, 1, value); }

		public static void SetMParamB(GameObject obj, string prop, float value) { SetMColor(obj, prop, 2, value); }

		public static void SetMParamA(GameObject obj, string prop, float value) { SetMColor(obj, prop, 3, value); }

		private static Vector3 With(Vector3 vector, int index, float value)
		{
			vector[index] = value;
			return vector;
		}

		private static void SetMParam(GameObject obj, string prop, int index, float value)
		{
			// Renderer.materials gives this renderer its own material instances, so the change
			// reaches only this object and not other users of the shared material. Only the
			// material at index 0 is changed, and the object must have a Renderer.
			Material material = obj.GetComponent<Renderer>().materials[0];
			Vector4 vector = material.GetVector(prop);
			vector[index] = value;
			material.SetVector(prop, vector);
		}

		private static void SetMColor(GameObject obj, string prop, int index, float value)
		{
			Material material = obj.GetComponent<Renderer>().materials[0];
			Color color = material.GetColor(prop);
			color[index] = value;
			material.SetColor(prop, color);
		}

		public static List<Transform> GetChildrenInObject(GameObject obj, bool activeOnly)
		{
			List<Transform> children = new List<Transform>();
			// Iterating a Transform yields only its direct children, not deeper descendants.
			// activeSelf tests each child's own flag, so a child of an inactive object still
			// counts as active.
			foreach (Transform child in obj.transform)
			{
				if (!activeOnly || child.gameObject.activeSelf)
				{
					children.Add(child);
				}
			}

			return children;
		}
	}
}
