using UnityEngine;

/// <summary>
/// The car controller: runs its MWheels in the fixed step, drives by the keys for the player and
/// along the waypoints otherwise, and keeps its speed, nitro and damage.
/// </summary>
public class MCar : MonoBehaviour
{
	public bool is_player = false;
	public string _DriverName = "Player";
	public bool dead = false;
	public float highSpeed = 40f;
	public float nitro = 100f;
	public float damage = 0f;
	public float forwardSpeed;
	public float nitroUsing;
	public PlayerData pData;

	// The first two wheels steer, the others are driven by the motor.
	public MWheel[] wheels;
	public float maxSteer = 30f;
	// The autopilot's line: this far to the waypoints' right.
	public float lane = 0f;
	public float motorAccel = 12f;
	public float brakeAccel = 30f;
	public float nitroAccel = 8f;
	public float nitroDrain = 20f;
	public AudioClip engineSnd;
	public CarCrashSnd crashSnd;
	public Transform smoke;

	/// <summary>
	/// The motor's speed at the driven wheels' rim; their friction with the ground pulls it toward
	/// the car's speed through AddForceOnMotor.
	/// </summary>
	protected float motorSpeed = 0f;
	protected float smokeTime = 0f;
	protected AudioSource engineSrc;
	// Stop lights left and right, then reverse lights left and right.
	protected LensFlareLight[] lights;

	void Awake ()
	{
		pData = GetComponent<PlayerData>();
		engineSrc = gameObject.AddComponent<AudioSource>();
		engineSrc.clip = engineSnd;
	}

	public void SetColor(Material c, Material d, int lightsPres)
	{
		Renderer body = transform.FindChild("CarGraphics").renderer;
		Material[] mat = body.materials;
		mat[0] = c;
		mat[2] = d;
		body.materials = mat;

		Transform lightsT = transform.FindChild("Lights").FindChild("LightsCar" + (lightsPres + 1));
		lightsT.gameObject.SetActive(true);
		string[] names = {"StopLightL", "StopLightR", "ReverseLightL", "ReverseLightR"};
		lights = new LensFlareLight[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			Transform l = lightsT.FindChild(names[i]);
			l.gameObject.SetActive(true);
			lights[i] = l.GetComponent<LensFlareLight>();
			// The lights fade out unless ForceLightOn keeps them lit.
			lights[i].autoOff = true;
		}
	}

	public void startEngine()
	{
		engineSrc.Play();
	}

	public void AddForceOnMotor(float f)
	{
		motorSpeed += f * 0.05f;
	}

	public void shootSmoke(Vector3 point, int n)
	{
		if (smoke)
		{
			smoke.position = point;
			smoke.gameObject.SetActive(true);
			smokeTime = 0.3f * n;
		}
		crashSnd.playTireSnd();
	}

	public bool isGrounded()
	{
		foreach (MWheel w in wheels)
		{
			if (w.isGrounded()) return true;
		}
		return false;
	}

	void Update ()
	{
		smokeTime -= Time.deltaTime;
		if (smoke && smokeTime <= 0) smoke.gameObject.SetActive(false);
	}

	void FixedUpdate ()
	{
		float steer = 0, throttle = 0;
		bool boost = false;
		forwardSpeed = transform.InverseTransformDirection(rigidbody.velocity).z;

		if (Globals.raceIsOn && !dead)
		{
			if (is_player)
			{
				steer = Input.GetAxis("Horizontal");
				throttle = Input.GetAxis("Vertical");
				boost = Input.GetKey(KeyCode.LeftShift);
			}
			else
			{
				Autopilot(out steer, out throttle);
			}
		}

		// Down brakes while rolling forward and reverses once the car has stopped.
		bool braking = throttle < 0 && forwardSpeed > 1f;
		if (braking)
		{
			motorSpeed = Mathf.MoveTowards(motorSpeed, 0, brakeAccel * Time.fixedDeltaTime);
		}
		else if (throttle != 0)
		{
			motorSpeed = Mathf.Clamp(motorSpeed + throttle * motorAccel * Time.fixedDeltaTime, -highSpeed / 3f, boost && nitro > 0 ? highSpeed * 1.3f : highSpeed);
		}
		else
		{
			motorSpeed = Mathf.MoveTowards(motorSpeed, 0, 2f * Time.fixedDeltaTime);
		}

		nitroUsing = 0;
		if (boost && nitro > 0)
		{
			nitroUsing = 1;
			motorSpeed = Mathf.Min(motorSpeed + nitroAccel * Time.fixedDeltaTime, highSpeed * 1.3f);
			nitro -= nitroDrain * Time.fixedDeltaTime;
			if (nitro <= 0)
			{
				nitro = 0;
				crashSnd.playNitroEmpty();
			}
		}

		for (int i = 0; i < wheels.Length; i++)
		{
			MWheel w = wheels[i];
			w.car = this;
			if (i < 2)
			{
				w.transform.localEulerAngles = new Vector3(0, steer * maxSteer, 0);
			}
			else
			{
				w.driven = true;
				w.speed = motorSpeed;
			}
			w.CarUpdate();
		}

		// A wrecked or eliminated car rolls to a stop.
		if (dead) rigidbody.AddForce(-rigidbody.velocity, ForceMode.Acceleration);

		if (lights != null)
		{
			if (braking)
			{
				lights[0].ForceLightOn();
				lights[1].ForceLightOn();
			}
			if (throttle < 0 && forwardSpeed < 0)
			{
				lights[2].ForceLightOn();
				lights[3].ForceLightOn();
			}
		}
	}

	/// <summary>
	/// Steers toward the current waypoint, or the next one once close, and slows into a sharp turn.
	/// </summary>
	void Autopilot (out float steer, out float throttle)
	{
		Transform wp = pData.CurrentWaypoint;
		Vector3 local = transform.InverseTransformPoint(wp.position + wp.right * lane);
		if (local.magnitude < 8f)
		{
			wp = pData.NextWaypoint;
			local = transform.InverseTransformPoint(wp.position + wp.right * lane);
		}
		steer = Mathf.Clamp(Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg / maxSteer, -1f, 1f);
		throttle = 1f;
		if (Mathf.Abs(pData.nextDIR) > 45f && local.magnitude < 30f && forwardSpeed > highSpeed * 0.6f)
		{
			throttle = 0f;
		}
	}

	void OnCollisionEnter (Collision c)
	{
		float impact = c.relativeVelocity.magnitude;
		damage += impact;
		crashSnd.playCrashSnd(impact);
		if (damage >= 100f)
		{
			damage = 100f;
			if (!dead)
			{
				dead = true;
				if (is_player) Globals.displayBadNewsMessage(true);
			}
		}
	}

	void OnTriggerEnter (Collider other)
	{
		Powerups p = other.GetComponent<Powerups>();
		if (!p) return;
		if (p.pupType == Powerups.powerupType.Nitro)
		{
			nitro = 100f;
			if (is_player) Globals._inGameGui.playSFX(inGameGui.sfxEnum.nitro);
		}
		else
		{
			damage = 0f;
			if (is_player) Globals._inGameGui.playSFX(inGameGui.sfxEnum.repair);
		}
		p.PickUp();
	}
}
