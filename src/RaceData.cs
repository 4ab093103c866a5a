/*
 * Sets up and runs a race scene from one waypoint-holding object. Awake registers the object in
 * Globals, copies race type and direction from Globals, picks the time budget and start slots, and
 * reverses waypoint order for reversed races. It then measures and orients the waypoints before
 * placing the cars. Each frame it either counts down the time-trial clock or reranks the cars by
 * PlayerData.destination into positions, which checkElimination reads to drop the last car.
 */
using UnityEngine;

public class RaceData : MonoBehaviour {

	public int numberOfLaps;
	public float raceTime;
	public float raceTimeBack = 115;
	public float raceTimeForward = 115;
	
	public RaceType raceType = RaceType.Championship;
	
	public Transform[] waypoints;
	

	public MCar[] players;
	
	public int [] positions;
	
	protected float realDeltaT;
	protected float lastDeltaT;
	
	public float trackLength;
	
	public bool reversed;
	
	public Transform StartFowrad;
	public Transform StartReverse;
	
	
	void Awake ()
	{
		Globals._raceData = this;
		raceType = Globals.RaceType;
		reversed = Globals.Reversed;
		
        if (reversed)
        {
            raceTime = raceTimeBack;
        }
        else {
            raceTime = raceTimeForward;
        }
		
		Transform [] startPos = new Transform[players.Length];
		
		// Reversing happens before calculateTrackLength and updateWaypointRotations so both work
		// on the reversed order.
		if (reversed)
		{
			MakeTreckReverse();
			
			for (int i = 0; i<StartFowrad.childCount; i++)
			{
				startPos[i] = StartReverse.GetChild(i);
			}
		}
		else
		{
			for (int i = 0; i<StartFowrad.childCount; i++)
			{
				startPos[i] = StartFowrad.GetChild(i);
			}
		}
		
		calculateTrackLength();
		
		// Elimination races run one lap fewer than the car count, e.g. 4 cars give 3 laps.
		if (raceType == RaceType.Elimination) 
		{
			numberOfLaps = players.Length - 1;
		}
		
		positions = new int[players.Length];
		Globals.numberOfPlayers = players.Length;
		
		Globals.numberOfLaps = numberOfLaps;
		
		realDeltaT = 0;
		lastDeltaT = Time.realtimeSinceStartup;
		
		updateWaypointRotations();
		
		// Slot i-1 belongs to AI car players[i] and holds the color or decal index it was given;
		// -1 matches no index.
		int[] colorsAlreadySet = {-1,-1,-1,-1};
		int[] decalsAlreadySet = {-1,-1,-1,-1};
		
		// players[0] gets the menu's chosen color and model and the first start slot.
		players[0].SetColor(Globals.playerColors[Globals.chosenColor], Globals.playerDecals[Globals.chosenModel], Globals.chosenModel);
		players[0].transform.position = startPos[0].position;
		players[0].transform.rotation = startPos[0].rotation;
		
		if (raceType == RaceType.TimeTrial)
		{
			// The clock starts at the saved best time for this level and direction, or at the
			// direction's budget when none is saved.
			raceTime = 	PlayerPrefs.GetFloat("Best Time " + Globals.level + " " + Globals.Reversed ,raceTime);
		}
		else
		{
			for (int i =1; i<players.Length; i++)
			{
				bool overlap = true;
				
				int colorIndex = 0;
				// Redraws until the index equals neither an earlier AI pick nor the player's
				// color; slot i-1 is rewritten on each attempt, so it ends holding the accepted
				// index.
				while (overlap)
				{
					colorIndex = Mathf.FloorToInt(Random.value*Globals.playerColors.Length);
					overlap = false;
					for (int j = 0; j<colorsAlreadySet.Length; j++)
					{
						if (colorIndex == colorsAlreadySet[j] || colorIndex == Globals.chosenColor)
						{
							overlap = true;
						}
					}
					colorsAlreadySet[(i-1)] = colorIndex;
				}
				
				overlap = true;
				int decalIndex = 0;
				
				while (overlap)
				{
					decalIndex = Mathf.FloorToInt(Random.value*Globals.playerDecals.Length);
					overlap = false;
					for (int j = 0; j<decalsAlreadySet.Length; j++)
					{
						if (decalIndex == decalsAlreadySet[j] || decalIndex == Globals.chosenModel)
						{
							overlap = true;
						}
					}
					decalsAlreadySet[(i-1)] = decalIndex;
				}
				
				players[i].SetColor(Globals.playerColors[colorIndex], Globals.playerDecals[decalIndex], decalIndex);
				players[i].transform.position = startPos[i].position;
				players[i].transform.rotation = startPos[i].rotation;
			}
		}
	}

	// Update is called once per frame
	public void Update ()
	{
		
		
		if (raceType == RaceType.TimeTrial)
		{
			
			// Counting stops once raceTime reaches 0 or the player finishes, so the failure notice
			// shows once.
			if (Globals.raceIsOn && raceTime>0 && !Globals.playerFinished)
			{
				raceTime -= Time.deltaTime;
				
				if (raceTime <= 0)
				{
					raceTime = 0;
					
					Globals._inGameGui.DisplayNotification("Failed to beat Record", Color.red, true);
				}
				
			}
		}
		else
		{
			updatePlayerPositions();
		}
	}
	
	public void OnDrawGizmos ()
	{
		for (int i=0; i < waypoints.Length; i++)
		{
			int next = (i + 1);
			
			if (next >= waypoints.Length)
			{
				next = 0;
			}
			
			Gizmos.color = Color.red;
			Gizmos.DrawLine (waypoints[i].position, waypoints[next].position);
		}
	}
	
	
	/// <summary>
	/// Two passes over the closed loop, each taking neighbours on both sides with wraparound. The
	/// first sets each waypoint's yaw to the mean of the heading from it to the previous point and
	/// the heading from the next point to it. The second stores the signed turn angle at each point
	/// through setNextDir.
	/// </summary>
	private void updateWaypointRotations ()
	{
		
		for (int i=0; i < waypoints.Length; i++)
		{
			Transform prev;
			Transform current = waypoints[i];
			
			if (i > 0)
			{
				prev = waypoints[i - 1];
			}
			
			else
			{
				prev = waypoints[waypoints.Length - 1];
			}
			
			Transform next;
			
			if (i < waypoints.Length - 1)
			{
				next = waypoints[i + 1];
			}
			
			else
			{
				next = waypoints[0];
			}
			
			float prevDir = MathExt.Atan2Deg (prev.position.x - current.position.x, prev.position.z - current.position.z);
			float nextDir = MathExt.Atan2Deg (current.position.x - next.position.x, current.position.z - next.position.z);
			
			// When the headings straddle the ±180 seam, one is raised by 360 so the mean goes the
			// short way: 170 and -170 become 170 and 190, giving 180 instead of 0.
			if (Mathf.Abs(prevDir - nextDir) > 180)
			{
				if (prevDir < nextDir)
				{
					prevDir = prevDir + 360;
				}
				
				else
				{
					nextDir = nextDir + 360;
				}
			}
			
			float dir = (prevDir + nextDir) / 2;
			
			
			
			waypoints[i].eulerAngles = new Vector3 (0, dir, 0);
			
			
			
			
		}
		
		for (int i=0; i < waypoints.Length; i++)
		{
			Transform prev;
			Transform current = waypoints[i];
			
			if (i > 0)
			{
				prev = waypoints[i - 1];
			}
			
			else
			{
				prev = waypoints[waypoints.Length - 1];
			}
			
			Transform next;
			
			if (i < waypoints.Length - 1)
			{
				next = waypoints[i + 1];
			}
			
			else
			{
				next = waypoints[0];
			}
			
			float prevDir = MathExt.Atan2Deg (prev.position.x - current.position.x, prev.position.z - current.position.z);
			float nextDir = MathExt.Atan2Deg (current.position.x - next.position.x, current.position.z - next.position.z);
			
			// The difference is wrapped into -180..180, e.g. 170 - (-170) = 340 becomes -20.
			float dir = prevDir - nextDir;
			
			if (dir < -180)
			{
				dir += 360;
			}
			
			if (dir > 180)
			{
				dir -= 360;
			}
			
			waypoints[i].GetComponent<Waypoint>().setNextDir(dir);
			
			
		}
	}
	
	/// <summary>
	/// Rank is 1 plus the number of cars with a greater destination, so destinations 5, 8, 8 give
	/// ranks 3, 1, 1; equal values share a rank.
	/// </summary>
	private void updatePlayerPositions ()
	{
		for (int i=0; i < players.Length; i++)
		{
			int index = 1;
			
			for (int j=0; j < players.Length; j++)
			{
				if (players[i].GetComponent<PlayerData>().destination < players[j].GetComponent<PlayerData>().destination)
				{
					index++;
				}
			}
			
			positions[i] = index;
		}
	}
	
	void calculateTrackLength ()
	{
		float length = 0;
		
		for (int i=0; i < waypoints.Length; i++)
		{
			if (i == waypoints.Length-1)
			{
				length += Vector3.Distance(waypoints[i].position, waypoints[0].position);
			}
			else
			{
				length += Vector3.Distance(waypoints[i].position, waypoints[i+1].position);
			}
		}
		
		// The loop length, including the closing segment from the last waypoint back to the first,
		// is scaled by 60/54.
		trackLength = length * 60/54;
	}
	
	/// <summary>
	/// Acts only in elimination races, only once every car has a lap above 0, and only while more
	/// than one player is counted. The last-ranked car is eliminated only when its lap is below the
	/// next-to-last car's lap.
	/// </summary>
	public void checkElimination()
	{
		if (raceType == RaceType.Elimination)
		{
			int lastPlaced = -1;
			int nextToLast = -1;
			
			bool eliminate = true;
			
			for (int i = 0; i < positions.Length; i++)
			{
				if (positions[i] == Globals.numberOfPlayers)
				{
					lastPlaced = i;
				}
				
				if (positions[i] == Globals.numberOfPlayers - 1)
				{
					nextToLast = i;
				}
				
				if (players[i].pData.lap <=0)
				{
					eliminate = false;
				}
			}
			
			if (eliminate && Globals.numberOfPlayers > 1)
			{
				if (players[lastPlaced].pData.lap < players[nextToLast].pData.lap)
				{
					players[lastPlaced].dead = true;
					Globals.numberOfPlayers--;
					
					Globals._inGameGui.DisplayNotification(players[lastPlaced]._DriverName + " Eliminated!", Color.red, true);
					
					// Index 0 is the car set up from the menu choices, so its elimination also
					// shows the bad-news message.
					if (lastPlaced == 0)
					{
						Globals.displayBadNewsMessage(false);
					}
				}
				
			}
		}
	}
	
	/// <summary>
	/// Swaps inward from both ends starting at index 1, so waypoint 0 stays first: A, B, C, D
	/// becomes A, D, C, B.
	/// </summary>
	public void MakeTreckReverse()
	{
		for (int i= 1, j = waypoints.Length-1; i < j; i++, j--)
		{
			Transform temp = waypoints[i];
			waypoints[i] = waypoints[j];
			waypoints[j] = temp;
		}
	}
	
	public enum RaceType {Championship, TimeTrial, Elimination, Single};
}
