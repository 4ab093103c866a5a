/*
 * Simulates one wheel with a downward raycast: when it hits, suspension spring and damping,
 * forward friction and sideways friction are summed and pushed into the root rigidbody at the
 * contact point, and the wheel graphic is placed and spun. Start fixes most tuning values and
 * finds the rigidbody and the "Graphics" child, so it must run before CarUpdate. Slip values from
 * one CarUpdate feed the friction blend of the next. The stored hit is what isGrounded,
 * isNonInvisGrounded and getHitInfo report until the next call.
 */
using UnityEngine;

[System.Serializable]
public class MWheel : MonoBehaviour
{
	public float mass;
	
	public float wheelRadius;
	
	public float suspensionRange;
	public float suspensionForce;
	public float suspensionDamp;
	
	public float compressionFrictionFactor;
	
	public float sidewaysFriction;
	public float sidewaysDamp;
	
	public float sidewaysSlipVelocity;
	public float sidewaysSlipForce;
	public float sidewaysSlipFriction;
	public float sidewaysStiffnessFactor;
	
	public float forwardFriction;
	public float forwardSlipVelocity;
	public float forwardSlipForce;
	public float forwardSlipFriction;
	public float forwardStiffnessFactor;

	public float slopeReduce;
	
	public float frictionSmoothing;
		
	RaycastHit hit;
	Rigidbody parent;
	Transform graphic;

	float wheelCircumference;
	
	public float usedSideFriction;
	float usedForwardFriction;
	
	public float sideSlip;
	public float forwardSlip;
	
	public MCar car;
	public bool driven;
	public float speed;

	public bool brake;
	public bool skidbrake;
	
	public float positionSmoothing;
	
	public string debugDisplay;
	
	public float sidewaysDifference;
	
	public LayerMask raycastLayers;

	// Use this for initialization
	public void Start ()
	{
		// Start overwrites these fields with fixed values, so inspector edits to them are lost;
		// wheelRadius, suspensionRange, suspensionForce, compressionFrictionFactor, the sideways
		// slip fields and frictionSmoothing keep their inspector values.
		raycastLayers = 12;
		
		mass = 1.0f;
		
		suspensionDamp = 17.0f;

		sidewaysFriction = 60.0f;
		sidewaysDamp = 2.0f;
		sidewaysStiffnessFactor = 0.3f;

		forwardFriction = 40.0f;
		forwardSlipVelocity = 50.0f;
		forwardSlipForce = 50.0f;
		forwardSlipFriction = 5.0f;
		forwardStiffnessFactor = 0.5f;

		slopeReduce = 0.0f;
		wheelCircumference = 0.0f;
		
		usedSideFriction = 0.0f;
		usedForwardFriction = 0.0f;
		
		sideSlip = 0;
		forwardSlip = 0;
		
		driven = false;
		speed = 0.0f;
		
		positionSmoothing = 0.3f;
		
		parent = transform.root.rigidbody;
		graphic = transform.FindChild("Graphics");
		// Computed from the inspector radius, e.g. 0.5 gives about 3.14; it sets how far the
		// graphic turns per unit of speed.
		wheelCircumference = wheelRadius * Mathf.PI * 2.0f;
	}

	public void CarUpdate()
	{
		float graphicY = graphic.transform.position.y;
		
		Vector3 down = transform.TransformDirection(Vector3.down);
		
		// Resetting hit first means a missed raycast leaves a null collider, which is how
		// isGrounded reports being airborne.
		hit = new RaycastHit();
		if(Physics.Raycast(transform.position, down, out hit, suspensionRange + wheelRadius))
		{
			Vector3 localVelocity = transform.InverseTransformDirection(parent.GetPointVelocity(hit.point));
			
			// 0 at full ray length, near 1 when the contact is at the wheel origin; e.g. range
			// 0.5, radius 0.5 and distance 0.25 give 0.75.
			float compression = 1.0f - hit.distance/(suspensionRange+wheelRadius);
			
			Vector3 suspForce = -down * compression * suspensionForce;
			
			
			// Only the local vertical velocity is kept, so this damping opposes suspension motion,
			// not travel.
			Vector3 suspDamp = new Vector3(localVelocity.x, localVelocity.y, localVelocity.z);
			suspDamp.z = 0;
			suspDamp.x = 0;
			suspDamp = transform.TransformDirection(suspDamp);
			suspDamp *= suspensionDamp * -1.0f;
						
			
			// Gap between ground speed along the wheel and the wheel's own speed; it drives
			// forward friction and the motor feedback below.
			float speedDifference = (localVelocity.z - speed);
			
			float targetForwardFriction = Mathf.Lerp(forwardFriction, forwardSlipFriction, forwardSlip * forwardSlip); //apply static/slip friction if it's time
			float targetForwardFrictionCompensated = Mathf.Lerp(targetForwardFriction, targetForwardFriction * compression * 1.0f, compressionFrictionFactor); //and compensate for suspension compression
			
			// A zero or negative frictionSmoothing skips smoothing and also avoids dividing by
			// zero.
			usedForwardFriction = (frictionSmoothing <= 0) ? (targetForwardFrictionCompensated) : (Mathf.Lerp (usedForwardFriction, targetForwardFrictionCompensated, Time.fixedDeltaTime/frictionSmoothing)); //smooth friction values with time
			
			Vector3 vForwardF = transform.TransformDirection(new Vector3(0,0,speedDifference*-1.0f))*(usedForwardFriction);
			// Blends a force-based and a velocity-based slip measure, half each at stiffness 0.5;
			// because Lerp clamps its factor, a slip of 1 or more makes the next call use pure
			// slip friction.
			forwardSlip = Mathf.Lerp(vForwardF.magnitude/forwardSlipForce, speedDifference/forwardSlipVelocity, forwardStiffnessFactor);
			
			sidewaysDifference = localVelocity.x;
			
			float targetSidewaysFriction = Mathf.Lerp (sidewaysFriction, sidewaysSlipFriction, sideSlip * sideSlip); //static/slip friction again
			float targetSidewaysFrictionCompensated = Mathf.Lerp(targetSidewaysFriction, targetSidewaysFriction * compression * 1.0f, compressionFrictionFactor); //compensate for suspension again
			
			usedSideFriction = (frictionSmoothing <= 0) ? (targetSidewaysFrictionCompensated) : (Mathf.Lerp (usedSideFriction, targetSidewaysFrictionCompensated, Time.fixedDeltaTime/frictionSmoothing)); //smooth friction again
			
			Vector3 vSidewaysF = transform.TransformDirection(new Vector3(sidewaysDifference*-1.0f,0,0)) * usedSideFriction;
			sideSlip = Mathf.Lerp(vSidewaysF.magnitude/sidewaysSlipForce, Mathf.Abs(sidewaysDifference)*-1.0f/sidewaysSlipVelocity, sidewaysStiffnessFactor);
			
			
			Vector3 sideDamp = new Vector3(localVelocity.x, localVelocity.y, localVelocity.z);
			sideDamp.z = 0;
			sideDamp.y = 0;
			sideDamp = transform.TransformDirection(sideDamp);
			sideDamp *= sidewaysDamp * -1.0f;
			
			// Flat ground gives 1, a 30 degree normal 0.5, 60 degrees zero, and steeper slopes go
			// negative; only forward friction is scaled.
			slopeReduce = 1.0f - (Vector3.Angle(Vector3.up,hit.normal) / 60.0f);
			Vector3 totalForce = suspForce + suspDamp + vForwardF * slopeReduce + vSidewaysF + sideDamp;
			
			// Forces are scaled by 1/10 and applied as acceleration, so the rigidbody's mass does
			// not change the result; for a dead car the next call cancels the forward friction
			// term.
			parent.AddForceAtPosition(totalForce/10.0f,hit.point,ForceMode.Acceleration);
			if(car.dead)
			{
				parent.AddForceAtPosition(-vForwardF * slopeReduce/10.0f, hit.point, ForceMode.Acceleration);
			}
			
			// Any rigidbody that is hit receives an opposite push at one sixtieth of the total.
			if(hit.rigidbody) hit.rigidbody.AddForceAtPosition(totalForce/60.0f * -1.0f,hit.point,ForceMode.Acceleration);
			
			if(driven) 
			{
				// A driven wheel leaves speed alone here and passes the friction impulse to the
				// car's motor.
				car.AddForceOnMotor(speedDifference * usedForwardFriction * Time.fixedDeltaTime);
			}
			else
			{
				// A free wheel adopts the ground speed: speed plus (localVelocity.z minus speed)
				// equals localVelocity.z.
				speed += speedDifference;
			}
						
			// Offsetting by distance minus radius puts the wheel centre one radius above the
			// contact point.
			graphic.position = transform.position + down * (hit.distance - wheelRadius);
		}
		else
		{
			graphic.position = transform.position + down * suspensionRange;
		}
		
		// graphicY was read before repositioning, so height moves 20% of the way to its new value
		// per call, e.g. from 1.0 toward 0.5 it becomes 0.9.
		graphicY = graphicY + (graphic.position.y - graphicY)*0.2f;
		
		Vector3 position = graphic.position;
		position.y = graphicY;
		graphic.position = position;
		
		// Turns speed divided by circumference, which is revolutions, into degrees for this time
		// step.
		graphic.transform.Rotate((speed/wheelCircumference)*360.0f*Time.fixedDeltaTime,0,0);
		
		// Smoke is emitted when the grounded wheel slips hard either sideways or forward.
		if(isGrounded() && (Mathf.Abs(sideSlip) > 2.5f || forwardSlip > 1.5f))
		{
			car.shootSmoke(hit.point, 1);
		}
	}
	
	public bool isGrounded()
	{
		return hit.collider != null;
	}
	
	public bool isNonInvisGrounded()
	{
		// Like isGrounded, but contacts with objects on layer 16 do not count.
		return hit.collider != null && hit.collider.gameObject.layer != 16;
	}
	
	public RaycastHit getHitInfo()
	{
		return hit;
	}
}
