using UnityEngine;

/// <summary>
/// The car controller: drives the car on its MWheels, by the keys for the player and along the
/// waypoints otherwise.
/// </summary>
public class MCar : MonoBehaviour
{
	public bool is_player = false;
	public string _DriverName = "Player";
	public bool dead = false;
	public float highSpeed = 60f;
	public float nitro = 100f;
	public float damage = 0f;
	public float forwardSpeed;
	public float nitroUsing;
	public PlayerData pData;

	public void SetColor(Material c, Material d, int lightsPres)
	{
	}

	public void startEngine()
	{
	}

	public void AddForceOnMotor(float f)
	{
	}

	public void shootSmoke(Vector3 point, int n)
	{
	}

	public bool isGrounded()
	{
		return false;
	}
}
