using UnityEngine;

namespace LD38
{
	[System.Serializable]
	public class BloodPartData
	{
		public bool directMove = true;
		public float speed = 1f;
		public float perlinFactor = 0f;
	}

	[System.Serializable]
	public class BloodManagerData
	{
	}

	/// <summary>
	/// A blood cell moving each frame along its main direction.
	/// </summary>
	public class BloodPart : MonoBehaviour
	{
		public BloodPartData data = new BloodPartData();
		public Vector3 mainDirection = Vector3.forward;

		void Update()
		{
			doStep(Time.deltaTime);
		}

		public virtual void doStep(float dt, float factor = 1.0f)
		{
			transform.position += mainDirection * dt * factor * data.speed;
		}

		public void destroy()
		{
			Destroy(gameObject);
		}
	}
}
