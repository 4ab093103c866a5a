using UnityEngine;

public class FrontScreenCamera : MonoBehaviour {

    // Use this for initialization
    void Start() {
        Globals.mainCamera = transform.FindChild("Main Camera").transform;
    }

    // Update is called once per frame
    void Update() {
        // Slowly spins the front-screen rig about the world up axis.
        transform.RotateAround(Vector3.up, -Time.deltaTime * 0.5f);
    }
}
