// Small replacement for the UnitySteer library: Vehicle, Steering, OpenSteerUtility, and one steering
// (SteerForPoint) that pulls toward a target point, so that a vehicle has a force to apply.
using UnityEngine;

namespace UnitySteer
{
	public class Vehicle : MonoBehaviour
	{
		public float MaxForce = 10;
		public float MaxSpeed = 1;
		public float Mass = 1;
		public bool HasInertia;
		public bool IsPlanar;
		public float Speed { get; set; }
		Vector3 _forward = new Vector3(0, 0, 1);

		public Vector3 Velocity { get { return _forward * Speed; } }

		public Steering[] Steerings { get { return GetComponents(typeof(Steering)) as Steering[]; } }

		/// <summary>Faces the vehicle along its new velocity.</summary>
		public void RegenerateLocalSpace(Vector3 newVelocity)
		{
			if (Speed > 0 && newVelocity.sqrMagnitude > 0) _forward = newVelocity / newVelocity.magnitude;
		}
	}

	public class Steering : MonoBehaviour
	{
		protected Vehicle Vehicle { get { return GetComponent<Vehicle>(); } }

		protected virtual Vector3 CalculateForce() { return Vector3.zero; }

		public Vector3 WeighedForce { get { return CalculateForce(); } }
	}

	/// <summary>Pulls the vehicle toward a target point: the wanted velocity less the current one.</summary>
	public class SteerForPoint : Steering
	{
		public Vector3 TargetPoint;

		protected override Vector3 CalculateForce()
		{
			Vector3 desired = TargetPoint - transform.position;
			if (desired.sqrMagnitude < 1e-6f) return Vector3.zero;
			return desired.normalized * Vehicle.MaxSpeed - Vehicle.Velocity;
		}
	}

	public static class OpenSteerUtility
	{
		/// <summary>Moves the smoothed value toward the new one by the given rate.</summary>
		public static Vector3 blendIntoAccumulator(float smoothRate, Vector3 newValue, Vector3 smoothedAccumulator)
		{
			return smoothedAccumulator + (newValue - smoothedAccumulator) * Mathf.Clamp01(smoothRate);
		}
	}
}
