using UnityEngine;

public class NitroLines : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// A fresh random roll each frame makes the nitro lines flicker.
		transform.localEulerAngles = new Vector3 (0, 180, Random.value * 360);
	}
}
