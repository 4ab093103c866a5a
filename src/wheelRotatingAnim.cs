using UnityEngine;

public class wheelRotatingAnim : MonoBehaviour {

	public float spd = 300;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () {
		// Spins around local X at spd degrees per scaled second; while paused it stops turning.
		transform.Rotate(Time.deltaTime*spd, 0, 0);
	}
}
