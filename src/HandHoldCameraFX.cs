/*
 * Gives the camera a hand-held wobble. It picks a random target rotation and local position within
 * the drunkRotation and drunkPosition ranges around the starting pose, then smooth-damps toward
 * them in each LateUpdate. When a target is nearly reached, a new one is picked, so the motion
 * never settles. Setting isEnabled to false freezes the camera at its current pose; the follow
 * camera does this when the intro ends and then zeroes the local pose itself. originalRot is
 * stored as a world rotation, while originalPos is local.
 */
using System;
using UnityEngine;

public class HandHoldCameraFX : MonoBehaviour {

    public Vector3 drunkRotation, drunkPosition;

    protected Quaternion originalRot, desiredDrunkRot;
    protected Vector3 originalPos, desiredPos;

    private float xDrunkVel = 0, yDrunkVel = 0, zDrunkVel = 0, wDrunkVel = 0;
    private float xPosVel = 0, yPosVel = 0, zPosVel = 0;

    public float angSmooth = 1, posSmooth = 1;
    public bool isEnabled = true;

    // Use this for initialization
    void Start() {
        // Registering this transform as the main camera lets LensFlareLight turn its flares toward
        // it and fade them.
        Globals.mainCamera = transform;
        originalRot = transform.rotation;
        originalPos = transform.localPosition;
        nextDir();
        nextPos();
    }

    // Update is called once per frame
    void LateUpdate() {
        if (isEnabled)
        {
            Quaternion c = transform.rotation;
            float xx = Mathf.SmoothDampAngle(c.x, desiredDrunkRot.x, ref xDrunkVel, angSmooth);
            float yy = Mathf.SmoothDampAngle(c.y, desiredDrunkRot.y, ref yDrunkVel, angSmooth);
            float zz = Mathf.SmoothDampAngle(c.z, desiredDrunkRot.z, ref zDrunkVel, angSmooth);
            float ww = Mathf.SmoothDampAngle(c.w, desiredDrunkRot.w, ref wDrunkVel, angSmooth);

            transform.rotation = new Quaternion(xx, yy, zz, ww);

            // A new rotation target is picked once the camera is within 0.1 degrees of the current
            // one. Position works the same way below, with a threshold of 0.01 units.
            float angDiff = Quaternion.Angle(transform.rotation, desiredDrunkRot);
            if (angDiff < 0.1f)
            {
                nextDir();
            }

            float xp = Mathf.SmoothDamp(transform.localPosition.x, desiredPos.x, ref xPosVel, posSmooth);
            float yp = Mathf.SmoothDamp(transform.localPosition.y, desiredPos.y, ref yPosVel, posSmooth);
            float zp = Mathf.SmoothDamp(transform.localPosition.z, desiredPos.z, ref zPosVel, posSmooth);
            transform.localPosition = new Vector3(xp, yp, zp);

            if (Vector3.Distance(transform.localPosition, desiredPos) < 0.01f)
            {
                nextPos();
            }
        }
    }

    void nextDir()
    {
        Quaternion currentRot = transform.rotation;

        //gets original orientation
        transform.rotation = originalRot;

        // Each axis gets a random angle between minus and plus that axis's drunkRotation; for
        // example, with drunkRotation.x 4 and Random.value 0.75, the angle is 4 × (1.5 − 1) = 2
        // degrees.
        transform.Rotate(drunkRotation.x * (UnityEngine.Random.value * 2 - 1),
            drunkRotation.y * (UnityEngine.Random.value * 2 - 1),
            drunkRotation.z * (UnityEngine.Random.value * 2 - 1));

        desiredDrunkRot = transform.rotation;

        //restore camera rotation
        transform.rotation = currentRot;
    }

    void nextPos()
    {
        Vector3 currentPos = transform.localPosition;

        // Translate moves the camera from originalPos along its current local axes. The real
        // position is then put back, so the only change is to desiredPos.
        transform.localPosition = originalPos;

        transform.Translate(drunkPosition.x * (UnityEngine.Random.value * 2 - 1),
            drunkPosition.y * (UnityEngine.Random.value * 2 - 1),
            drunkPosition.z * (UnityEngine.Random.value * 2 - 1));

        desiredPos = transform.localPosition;

        transform.localPosition = currentPos;
    }

    /// <summary>
    /// Both setters only affect targets picked after the call; the current target stays until it is
    /// reached.
    /// </summary>
    public void setOriginalRotation(Quaternion r)
    {
        originalRot = r;
    }

    public void setOriginalPosition(Vector3 p)
    {
        originalPos = p;
    }

}
