using System.Collections.Generic;
using UnityEngine;

namespace galnovex
{
	public static class Utils
	{
		public static void SetScaleX(Transform transform, float value)
		{
			Vector3 scale = transform.localScale;
			scale.x = value;
			transform.localScale = scale;
		}

		public static void SetScaleY(Transform transform, float value)
		{
			Vector3 scale = transform.localScale;
			scale.y = value;
			transform.localScale = scale;
		}

		public static void SetScaleZ(Transform transform, float value)
		{
			Vector3 scale = transform.localScale;
			scale.z = value;
			transform.localScale = scale;
		}

		public static void SetEulerX(Transform transform, float value)
		{
			Vector3 euler = transform.eulerAngles;
			euler.x = value;
			transform.eulerAngles = euler;
		}

		public static void SetEulerY(Transform transform, float value)
		{
			Vector3 euler = transform.eulerAngles;
			euler.y = value;
			transform.eulerAngles = euler;
		}

		public static void SetEulerZ(Transform transform, float value)
		{
			Vector3 euler = transform.eulerAngles;
			euler.z = value;
			transform.eulerAngles = euler;
		}

		// Material parameters: one component of a vector or colour property of the first material.
		public static void SetMParamX(GameObject obj, string prop, float value)
		{
			Material material = obj.GetComponent<Renderer>().materials[0];
			var vector = material.GetVector(prop);
			vector.x = value;
			material.SetVector(prop, vector);
		}

		public static void SetMParamY(GameObject obj, string prop, float value)
		{
			Material material = obj.GetComponent<Renderer>().materials[0];
			var vector = material.GetVector(prop);
			vector.y = value;
			material.SetVector(prop, vector);
		}

		public static void SetMParamZ(GameObject obj, string prop, float value)
		{
			Material material = obj.GetComponent<Renderer>().materials[0];
			var vector = material.GetVector(prop);
			vector.z = value;
			material.SetVector(prop, vector);
		}

		public static void SetMParamG(GameObject obj, string prop, float value)
		{
			Material material = obj.GetComponent<Renderer>().materials[0];
			Color color = material.GetColor(prop);
			color.g = value;
			material.SetColor(prop, color);
		}

		public static void SetMParamB(GameObject obj, string prop, float value)
		{
			Material material = obj.GetComponent<Renderer>().materials[0];
			Color color = material.GetColor(prop);
			color.b = value;
			material.SetColor(prop, color);
		}

		public static void SetMParamA(GameObject obj, string prop, float value)
		{
			Material material = obj.GetComponent<Renderer>().materials[0];
			Color color = material.GetColor(prop);
			color.a = value;
			material.SetColor(prop, color);
		}

		public static List<Transform> GetChildrenInObject(GameObject obj, bool activeOnly)
		{
			List<Transform> children = new List<Transform>();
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
