/*
 * On start, moves the object sideways to a fraction of the half-width that a camera with field of
 * view camFOV sees at the object's local depth.
 */
using UnityEngine;

public class cameraGuiAllign : MonoBehaviour {

	public bool doHorisontal = false;
	public float horisontal;
	
	public bool doVertical = false;
	public float vertical;
	
	public float horisontalShift = 0;
	public float verticalShift = 0;
	
	
	public float camFOV = 30;
	
	// Use this for initialization
	void Start () {
	
		
		Vector3 local = transform.localPosition;
		
		float Aratio = ((Screen.width*1.0f)/(Screen.height*1.0f));
		
		
		
		if (doHorisontal)
		{		
			// Half-height at depth z times the aspect ratio gives half-width: FOV 30 and z 10 give
			// about 2.68, times 16/9 about 4.76, so horisontal 1 reaches the right edge.
			float halfWidth = Mathf.Tan(camFOV*Mathf.Deg2Rad/2) * local.z;
			
			halfWidth *= Aratio;
			
			halfWidth *= horisontal;
			
			halfWidth += horisontalShift;
			
			transform.localPosition = new Vector3(halfWidth, local.y, local.z);
		}
	
	}
	

}
