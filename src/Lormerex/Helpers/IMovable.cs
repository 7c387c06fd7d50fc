using UnityEngine;

namespace Lormerex.Helpers
{
	/// <summary>
	/// Base for movement components. It holds speed and turn settings in model, along with canMove
	/// and isStopped flags. Subclasses override the virtual members; the base AdvanceTo and
	/// OrientTo only return.
	/// </summary>
	public class IMovable : MonoBehaviour
	{

		public MovableModel model = new MovableModel();

		[System.Serializable]
		public class MovableModel
		{
			public float maxSpeed = 1;
			public float turnSpeed = 30;
		}

		[SerializeField]
		protected bool canMove = true;
		[SerializeField]
		protected bool isStopped = true;

		public virtual bool IsStopped {
			get {
				return isStopped;
			}
			set {
				isStopped = value;
			}
		}

		public bool CanMove {
			get {
				return canMove;
			}
			set {
				canMove = value;
			}
		}

		/// <summary>
		/// The base reports 0; subclasses return the distance to their current target.
		/// </summary>
		public virtual float RangeFromDest
		{
			get{ return 0; }
		}

		public virtual void AdvanceTo( Vector3 dest )
		{
			if(!canMove)
				return;
		}

		public virtual void OrientTo( Vector3 dest )
		{
			if(!canMove)
				return;
		}
	}
}
