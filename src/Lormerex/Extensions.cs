using UnityEngine;

namespace Lormerex
{
	public static class Extensions
	{
		public static T GetOrCreateComponent<T>(this GameObject go) where T : Component
		{
			T c = go.GetComponent<T>();
			return c != null ? c : go.AddComponent<T>();
		}

		public static GameObject GetOrCreateChild(this GameObject go, string name)
		{
			foreach (Transform child in go.transform)
			{
				if (child.name == name) return child.gameObject;
			}
			GameObject created = new GameObject(name);
			created.transform.SetParent(go.transform, false);
			return created;
		}

		public static void DeleteAllChilds(this Transform t)
		{
			foreach (Transform child in t)
			{
				child.SetParent(null);
				Object.Destroy(child.gameObject);
			}
		}

		public static bool Contains(this LayerMask mask, int layer)
		{
			return (mask.value & (1 << layer)) != 0;
		}
	}
}
