/*
 * Holds a waypoint's radius and its nextDir value. That value is set either by calculateNextDir,
 * as the heading toward the following waypoint in RaceData's list, or by setNextDir from RaceData.
 * Gizmos draw six stacked lines across the waypoint and a sphere of its radius.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour
{

	public float radius = 10.0f;
	
	public float _nextDir = 0.0f;
	public float nextDir
	{
		get{
			return _nextDir;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	public void OnDrawGizmos()
	{
		for (int i = 0; i<=5; i++) {
			Gizmos.DrawLine(
				transform.position + transform.up * i + 10 * transform.right * transform.localScale.x,
				transform.position + transform.up * i - 10 * transform.right * transform.localScale.x);
			}
		Gizmos.DrawWireSphere(transform.position, radius);
	}
	
	public void calculateNextDir ()
	{
		RaceData wMaster = GameObject.FindGameObjectWithTag("WaypointMaster").GetComponent<RaceData>();
		
		if (wMaster != null)
		{
			int index = MathExt.IndexOf(wMaster.waypoints, transform);
			
			// A transform missing from the list gives -1 and leaves _nextDir unchanged; the last
			// index wraps to waypoint 0.
			if (index > -1)
			{
				int nextIndex = index+1;
				
				if (nextIndex >= wMaster.waypoints.Length)
				{
					nextIndex = 0;
				}
				
				_nextDir = MathExt.Atan2Deg(wMaster.waypoints[nextIndex].position.x - wMaster.waypoints[index].position.x, wMaster.waypoints[nextIndex].position.z - wMaster.waypoints[index].position.z);
				 
			}
		}
	}
	
	public void setNextDir (float ndir)
	{
		_nextDir = ndir;
	}
	
}
