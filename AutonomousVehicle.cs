using UnityEngine;
using UnitySteer;

/// <summary>
/// Represents an <see cref="Vehicle">Steering Vehicle</see> that can steer by itself to reach a given target
/// </summary>
public class AutonomousVehicle : Vehicle
{
    private Vector3 _smoothedAcceleration;

    private Rigidbody _rigidbody;
    private CharacterController _characterController;

    void Start()
    {
        // Looked up once. Components added later are not used for movement.
        _rigidbody = GetComponent<Rigidbody>();
        _characterController = GetComponent<CharacterController>();
    }
    
    /// <summary>
    /// Only enabled steerings contribute, each by its weighted force, summed once per physics step.
    /// </summary>
    void FixedUpdate()
    {
        Vector3 force = Vector3.zero;
        foreach(Steering steering in Steerings)
        {
            if(steering.enabled)
            {
                force += steering.WeighedForce;
            }
        }

        ApplySteeringForce(force, Time.fixedDeltaTime);
    }
    
    /// <summary>
    /// Applies the steering force to the agent for the given elpased time.
    /// </summary>
    /// <param name="force"></param>
    /// <param name="elapsedTime"></param>
    private void ApplySteeringForce(Vector3 force, float elapsedTime)
    {
        //For sanity.
        if (this.MaxForce == 0 || this.MaxSpeed == 0 || elapsedTime == 0)
        {
            return;
        }

        //Apply the steering constraints to the force.
        Vector3 clippedForce = Vector3.ClampMagnitude(force, this.MaxForce);
        // For example, a force of 10 capped at a MaxForce of 4 with a Mass of 2 gives an
        // acceleration of 2.
        Vector3 accel = clippedForce / this.Mass;

        //If there's no force, and we don't have inertia, then full-stop.
        //This works around the fact that braking power can be higher than propulsion
        //power, so that even when propulsion force is zero, braking force will still
        //accelerate the vehicle in the direction we want -- if we don't have inertia.
        if (accel.sqrMagnitude == 0 && !this.HasInertia)
        {
            Speed = 0f;
        }

        //Calculate the velocity.
        Vector3 velocity = Velocity;

        //Smooth the acceleration over-time.
        _smoothedAcceleration = OpenSteerUtility.blendIntoAccumulator(0.4f, accel, _smoothedAcceleration);

        //Apply the acceleration and divvy up the velocity into the three compass directions.
        velocity += _smoothedAcceleration * elapsedTime;

        //Clamp to the max speed, and set the speed.
        velocity = Vector3.ClampMagnitude(velocity, this.MaxSpeed);

        //Restore the planar axis we don't want.
        if (this.IsPlanar)
        {
            // In planar mode the vertical part comes from the current velocity, not the steered
            // one.
            velocity.y = this.Velocity.y;
        }

        //Store the speed.
        this.Speed = velocity.magnitude;

        //Trust the CharacterController to take care of collisions.
        //Otherwise, we implement simple direct movement.
        Vector3 newPosition = velocity * elapsedTime;
        // A CharacterController takes priority. Next, the transform is moved when there is no
        // rigidbody or it is kinematic. A dynamic rigidbody uses MovePosition.
        if (_characterController != null)
        {
            _characterController.Move(newPosition);
        }
        else if (_rigidbody == null || _rigidbody.isKinematic)
        {
            this.transform.position += newPosition;
        }
        else
        {
            _rigidbody.MovePosition(_rigidbody.position + newPosition);
        }

        // Local space is rebuilt from the final velocity, including the kept vertical part.
        this.RegenerateLocalSpace(velocity);
    }
}
