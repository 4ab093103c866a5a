using System;
using UnityEngine;

    // This camera smoothes out rotation around the y-axis.

    // There are many different ways to smooth the rotation but doing it this way gives you a lot of control over how the camera behaves.

    // For every of those smoothed values we calculate the wanted value and the current value.
    // Then we smooth it using the Lerp function.
    // Then we apply the smoothed values to the transform's position.
    public class CameraFollowAlt : MonoBehaviour
    {
        /// <summary>
        /// Intro-camera distance values are not read anywhere in this class.
        /// </summary>
        public float camdistintro = 0f;
        public float camIntroDistMax = 40f;

        public float GTA_cam_height = 20f;
        // The target we are following
        public Transform target;
        // The distance in the x-z plane to the target
        public float distance = 7.0f;
        /// <summary>
        /// Working follow distance, recomputed each frame from speed in the Behind and GTA views.
        /// </summary>
        private float dist2 = 7f;
        // the height we want the camera to be above the target
        public float height = 2.0f;
        public float heightDamping = 2.0f;
        public float rotationDamping = 3.0f;

        public float MinDistance = 5.0f;
        public float MaxDistance = 20f;
        public float DistanceIncrements = 0.1f;

        public float MinHeight = 2.0f;
        public float MaxHeight = 10.0f;
        public float HeightIncrements = 0.5f;

        public float targetHeight = 1.5f;

        public bool GTA_cam = false;
        /// <summary>
        /// Accumulated yaw offset in degrees for the orbit shown once the race ends for the player.
        /// </summary>
        protected float cameraRotateing = 0f;
        protected MCar _car = null;

        /// <summary>
        /// Divisor for speed-based distance; replaced by the car's highSpeed in Start, so a zero
        /// highSpeed would divide by zero.
        /// </summary>
        protected float hiSpeed = 100f;

        protected float nitroFovTime = 0f;

        private inGameGui _GUI;

        private Camera _cam;

        void Start()
        {
            // Every new camera starts in intro mode; the first key press leaves it and starts the
            // countdown.
            Globals.introCameraView = true;
            _GUI = GameObject.Find("_InGameGUI").GetComponent<inGameGui>();
            if (!_GUI)
            {
                Debug.LogError("GUI je NULL");
            }

            RaceData gm = GameObject.FindObjectOfType<RaceData>();

            if (!target)
            {
                // With no target assigned, the camera follows player 0 of the scene's RaceData.
                target = gm.players[0].transform;
            }

            if (gm.reversed)
            {
                // Reversed races turn the rig 180 degrees so the intro faces the reversed
                // direction.
                transform.Rotate(new Vector3(0f, 180f, 0f));
            }

            if (target)
            {
                _car = target.GetComponent<MCar>();
                hiSpeed = _car.highSpeed;
            }

            // The rig rotates while the child "CameraObj" holds the actual Camera whose field of
            // view is changed.
            _cam = transform.FindChild("CameraObj").GetComponent<Camera>();
        }

        public enum camType { Behind = 0, Hood, GTA }

        public camType cameraView = camType.Behind;

        void LateUpdate()
        {
            if (Input.GetKeyDown(KeyCode.C))
            {
                switch (cameraView)
                {
                    // Each view change resets the field of view to 60, dropping any nitro
                    // widening.
                    case camType.Behind: cameraView = camType.Hood; _cam.fieldOfView = 60f; break;
                    case camType.Hood: cameraView = camType.GTA; _cam.fieldOfView = 60f; break;
                    case camType.GTA: cameraView = camType.Behind; _cam.fieldOfView = 60f; break;
                }
            }

            // While the intro runs, no view below moves the rig.
            if (Globals.introCameraView)
            {
                if (Input.anyKeyDown)
                {
                    // The hand-held shake is switched off and the child snapped back so gameplay
                    // views start from the rig origin.
                    Transform camT = transform.FindChild("CameraObj");
                    camT.GetComponent<HandHoldCameraFX>().isEnabled = false;
                    camT.localPosition = Vector3.zero;
                    camT.localEulerAngles = Vector3.zero;

                    // Spusti casovac
                    _GUI.startCountDown();
                    // Time trials start no AI engines; other race types start engines for the
                    // first numberOfPlayers racers.
                    if (Globals.RaceType != RaceData.RaceType.TimeTrial)
                    {
                        for (Int32 x = 0; x < Globals.numberOfPlayers; x++)
                        {
                            GameObject.Find("WaypointMaster").GetComponent<RaceData>().players[x].startEngine();
                        }
                    }
                }
            }
            else if (cameraView == camType.GTA)
            {
                if (!target)
                    return;

                // Kamera je vyssie v zavislosti od rýchlosti
                if (_car)
                {
                    // Top-down height grows with speed: with height 20, hiSpeed 100 and speed 50,
                    // dist2 = 20 + 15 = 35.
                    dist2 = GTA_cam_height + (Mathf.Abs(_car.forwardSpeed) / hiSpeed * 30f);
                }
                // Kamera pozera zhora nadol
                transform.position = new Vector3(target.position.x, target.position.y + dist2, target.position.z);
                // Pitch of 90 degrees looks straight down with no yaw, so the map stays north-up
                // whatever the car's heading.
                transform.eulerAngles = new Vector3(90, 0, 0);
            }
            else if (cameraView == camType.Behind)
            {
                bool camFinishRace = false;

                if (Globals.playerFinished || _car.dead)
                {
                    camFinishRace = true;
                }

                // Kamera je trochu dalej ako vzdialenost ked rychlost pri max rychlosti
                if (_car)
                {
                    // Example: distance 7, speed 100, hiSpeed 100 gives dist2 8.5; reversing gives
                    // less than 7.
                    dist2 = distance + (_car.forwardSpeed / hiSpeed * 1.5f);
                }

                // Early out if we don't have a target
                if (!target)
                    return;

                // M toggles slow motion between a time scale of 1 and 0.1.
                if (Input.GetKeyDown(KeyCode.M))
                {
                    if (Time.timeScale == 1)
                    {
                        Time.timeScale = 0.1f;
                    }
                    else
                    {
                        Time.timeScale = 1f;
                    }
                }

                // Calculate the current rotation angles
                float wantedRotationAngle = target.eulerAngles.y;
                // Driving backwards faster than 15 swings the camera to face the car's rear.
                if (_car.forwardSpeed < -15f)
                {
                    wantedRotationAngle = wantedRotationAngle + 180f;
                }

                float wantedHeight = target.position.y + height;

                float currentRotationAngle = transform.eulerAngles.y;
                float currentHeight = transform.position.y;

                // View when the player almost Finished the race
                if (camFinishRace)
                {
                    // After the finish or a wreck, the camera slowly orbits the car at 50 degrees
                    // per second, at twice the height.
                    wantedRotationAngle = target.eulerAngles.y + cameraRotateing;
                    wantedHeight = target.position.y + (height * 2f);
                    cameraRotateing += Time.deltaTime * 50f;
                }

                // Damp the rotation around the y-axis
                currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

                // Height follows the target with no damping, so heightDamping has no effect here.
                currentHeight = wantedHeight;

                // Convert the angle into a rotation
                Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

                // Set the position of the camera on the x-z plane to:
                // distance meters behind the target
                transform.position = target.position;
                transform.position -= currentRotation * Vector3.forward * dist2;

                // Set the height of the camera/
                transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

                // Always look at the target
                Vector3 targetPoint = target.position;
                targetPoint.y += targetHeight;
                transform.LookAt(targetPoint);

                // Keep the camera in front of obstacles on layer 10
                int layerMask = 1 << 10;

                RaycastHit hit;

                // Casts from the look point back toward the camera; a hit on layer 10 moves the
                // camera to the hit point. Skipped during the finish orbit.
                if (!camFinishRace && Physics.Raycast(targetPoint, -transform.forward, out hit, Vector3.Distance(transform.position, targetPoint), layerMask))
                {
                    Vector3 b = hit.point;
                    Vector3 a = target.position - b;

                    float distDiff = dist2 - a.magnitude;
                    // The camera rises by 1.2 times the distance lost, so it looks over the
                    // obstacle rather than through it.
                    b.y += (distDiff * 1.2f);

                    transform.position = b;

                    transform.LookAt(targetPoint);
                }

                if (_car.nitroUsing > 0)
                {
                    // Nitro widens the view over 1 second and it narrows back twice as fast when
                    // nitro stops.
                    nitroFovTime += Time.deltaTime;
                    if (nitroFovTime > 1f)
                    {
                        nitroFovTime = 1f;
                    }
                }
                else
                {
                    nitroFovTime -= Time.deltaTime * 2f;
                    if (nitroFovTime < 0f)
                    {
                        nitroFovTime = 0f;
                    }
                }

                // Example: speed 100 with full nitro gives nitroAmount 1, so FOV 75; 0 restores 60.
                float nitroAmount = (_car.forwardSpeed / 100f) * nitroFovTime;

                if (_lastNitroAmount != nitroAmount)
                {
                    _cam.fieldOfView = 60f + 15f * nitroAmount;
                    Globals._inGameGui.updateNitroLines(nitroAmount);
                }
                // Nitro lines are hidden once, on the frame nitroAmount drops to zero.
                if (_lastNitroAmount != 0 && nitroAmount == 0)
                {
                    Globals._inGameGui.disableNitroLines();
                }

                _lastNitroAmount = nitroAmount;
            }
            else if (cameraView == camType.Hood)
            {
                transform.rotation = target.rotation;
                transform.position = target.position;

                // Fixed hood offset in the car's local space, at half of the listed vector.
                transform.Translate(new Vector3(0f, 2.143573f, 1.534241f) * 0.5f);
            }
        }

        /// <summary>
        /// Last nitroAmount, kept to skip FOV and HUD updates while it stays the same.
        /// </summary>
        private float _lastNitroAmount = 0f;
    }
