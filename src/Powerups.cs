/*
 * Spinning pickup that PickUp hides by moving it far below the track, then restores to its start
 * position after respawnTime seconds counted down in Update.
 */
using UnityEngine;

public class Powerups : MonoBehaviour
{				
	public enum powerupType
	{
		Nitro,
		Repair
	};
	
	public powerupType pupType = powerupType.Nitro;
	
	public float respawnTime = 15;
	public float rotationSpeed = 1;

	protected float respawnCounter = 0;
	protected Vector3 originalPosition;

	protected Transform _ico;
	protected Transform _sphere;

	// Use this for initialization
	void Start ()
	{
		_sphere = transform.FindChild("Sphere");
		_ico = transform.FindChild("icon");
		respawnCounter = 0;
		originalPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (respawnCounter > 0)
		{
			respawnCounter -= Time.deltaTime;
			if (respawnCounter <= 0)
			{
				ResetPowrup();
			}
		}
		if (_sphere)
		{
			// Sphere and icon spin in opposite directions at rotationSpeed degrees per second.
			_sphere.Rotate(0, Time.deltaTime * rotationSpeed, 0);
		}
		if (_ico)
		{
			_ico.Rotate(0, -Time.deltaTime * rotationSpeed, 0);
		}
	}
	
	public void PickUp()
	{
		transform.position = new Vector3(0, -1000, 0);
		respawnCounter = respawnTime;
	}
	
	public void ResetPowrup()
	{
		transform.position = originalPosition;
	}
}
