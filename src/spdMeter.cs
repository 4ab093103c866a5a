using UnityEngine;

public class spdMeter : MonoBehaviour {

	private MCar targetCar; 					// reference to main car

	public Transform target;					// target transform to track
	/// <summary>
	/// Needle full scale is 1.3 times the car's top speed, so top speed never pins the needle.
	/// </summary>
	protected float hiSpeed;						// target high speed for calculating needle speed
	private float rot = 10;							// calculated needle rotation

	void Start () 
	{
		if(!target) 
		{
			// get current active car game object (player)
            target = GameObject.Find("WaypointMaster").GetComponent<RaceData>().players[0].transform;
		}
		if(target)
		{
			targetCar = target.GetComponent<MCar>();				// acquire reference to the car script
			hiSpeed = targetCar.highSpeed * 1.3f;					// calculate top speed of the car
		}
	}
	
	void Update () 
	{					
		if(targetCar) 
		{
			// calculate rotation of the needle
			rot = 10 - (200 * (Mathf.Abs(targetCar.forwardSpeed) / hiSpeed));
		}
		
		transform.localEulerAngles = new Vector3(0,0,rot);
	}
}
