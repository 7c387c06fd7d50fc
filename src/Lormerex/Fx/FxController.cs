using System;
using UnityEngine;
using Lormerex.Helpers;

namespace Lormerex.Fx
{
	public class FxController : MonoBehaviour
	{
		public Transform root;

		/// <summary>
		/// Prepares the parent under which effects are spawned.
		/// </summary>
		public void Init()
		{
			if (root == null)
			{
				root = new GameObject("Fx").transform;
				root.SetParent(transform);
			}
		}
	}

	/// <summary>
	/// An effect prefab, spawned where it is triggered and removed after duration seconds.
	/// </summary>
	[Serializable]
	public class FxModel
	{
		public GameObject prefab;
		public float duration = 1f;

		public void trigger(Vector3 pos)
		{
			trigger(pos, Quaternion.identity);
		}

		public void trigger(Vector3 pos, Quaternion rot)
		{
			if (prefab == null) return;

			FxController controller = LormerexAPI.Fx;
			GameObject go = UnityEngine.Object.Instantiate(prefab, pos, rot, controller != null ? controller.root : null);
			go.SetActive(true);
			go.AddComponent<Temporary>().duration = duration;
		}
	}
}
