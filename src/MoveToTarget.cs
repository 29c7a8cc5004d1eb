/*
 * Glides the object horizontally toward a target, scaling speed by an animation curve over elapsed
 * time, and stops once within distanceTolerance; its height is never changed.
 */
using UnityEngine;

namespace Heist
{
	public class MoveToTarget : MonoBehaviour
	{
		[SerializeField]
		private AnimationCurve acceleration;
		[SerializeField]
		private float speed;
		[SerializeField]
		private float distanceTolerance;

		private bool moving;
		public bool Moving
		{
			get
			{
				return moving;
			}
		}

		private float timeSinceStart;

		private Vector3 currentTarget;

		private void Update()
		{
			if (moving)
			{
				Vector3 direction = currentTarget - transform.position;
				direction.y = 0;

				// Comparing squared lengths avoids a square root.
				if (direction.sqrMagnitude < (distanceTolerance * distanceTolerance))
				{
					moving = false;
					timeSinceStart = 0;
					currentTarget = Vector3.zero;
				}
				else
				{
					timeSinceStart += Time.deltaTime;

					direction /= direction.magnitude;

					transform.position += direction * speed * acceleration.Evaluate(timeSinceStart) * Time.deltaTime;
				}
			}
		}

		public void MoveTo(Vector3 target)
		{
			// A new target is ignored until the current move finishes.
			if (!moving)
			{
				currentTarget = target;
				currentTarget.y = 0;
				moving = true;
			}
		}
	}
}
