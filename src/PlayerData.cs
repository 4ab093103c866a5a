/*
 * Tracks one car's race progress along RaceData's waypoint loop: Update advances the current
 * waypoint once the car passes it, adds race and lap time while the race is on, and computes
 * destination, a lap-and-waypoint progress number. Crossing waypoint 0 completes a lap in
 * nextWaypoint, which also handles finishing, finish order, end-of-race GUI and saved championship
 * or time-trial records. A scene helper object is repositioned each frame to measure how far the
 * car is along the current segment.
 */
using UnityEngine;
using System;

public class PlayerData : MonoBehaviour
{
	protected float _destination;
	protected RaceData _raceData;
	
	protected int _lap;
	protected float _lapTime = -1;
	/// <summary>
	/// 1e7 marks that no lap has been recorded yet; bestLap then reports -1.
	/// </summary>
	protected float _bestLap = 1e+07f;
	
	protected float _raceTime;
	
	protected float _nextDIR;
	
	public Vector3 stagaznam;
	
	protected bool _playerFinished;
	
	
	protected MCar _car;

	
	protected GameObject helper;
	public Transform currentWP;
	protected Transform prevWP;
	
	protected int prevWP_ind;
	protected int currentWP_index;
	
	
	
	
	public Vector3 relTr;
	protected Vector3 relativePos;
	
	public float dist1;
	
	
	public float destination
	{
		get
		{
			return _destination;
		}
	}
	public int lap
	{
		get
		{
			return _lap;
		}
	}
	public float lapTime
	{
		get
		{
			return _lapTime;
		}
	}
	public float raceTime
	{
		get
		{
			return _raceTime;
		}
	}
	public float bestLap
	{
		get
		{
			if (_bestLap == 1e+07f)
			{
				return -1;
			}
			return _bestLap;
		}
	}
	public float nextDIR
	{
		get
		{
			return _nextDIR;
		}
	}
	public bool playerFinished
	{
		get
		{
			return _playerFinished;
		}
	}
	public Transform CurrentWaypoint
	{
		get
		{
			return currentWP;
		}
	}
	public Transform NextWaypoint
	{
		get
		{
			// Wraps past the last waypoint to 0, using the stored index rather than an array
			// search.
			int ind = currentWP_index + 1;
			if (ind >= _raceData.waypoints.Length)
			{
				ind = 0;
			}
			return _raceData.waypoints[ind];
		}
	}
	
	void Start()
	{		
		// Needs an object tagged WaypointMaster with RaceData; in time trials only the player's
		// car stays active.
		_raceData = GameObject.FindGameObjectWithTag("WaypointMaster").GetComponent<RaceData>();
		helper = GameObject.Find("DummyHelper");
		_car = transform.GetComponent<MCar>();
		if (_raceData.raceType == RaceData.RaceType.TimeTrial && !_car.is_player)
		{
			gameObject.SetActive(false);
		}
		RestartRace();
	}
	
	void Update()
	{
		if (currentWP)
		{
			relTr = currentWP.InverseTransformPoint(transform.position);
			if (relTr.z < 0)
			{
				nextWaypoint();
			}
			
			relativePos = transform.InverseTransformPoint(currentWP.position);
			// Heading from the previous to the current waypoint, measured from the z axis toward
			// x, in 0..360 degrees.
			float angle = MathExt.Atan2Deg(currentWP.position.x - prevWP.position.x, currentWP.position.z - prevWP.position.z);
			float to = Vector2.Distance(new Vector2(currentWP.position.x,currentWP.position.z), new Vector2(prevWP.position.x,prevWP.position.z));
			
			// stagaznam was set at the end of the previous Update, so this progress fraction lags
			// one frame.
			to = stagaznam.z/to;
			
			// E.g. 10 waypoints, lap 2, previous index 3 and 5 units into a 20-unit segment give
			// 20 + 3 + 0.25 = 23.25.
			_destination = (_lap * _raceData.waypoints.Length) + prevWP_ind + to;
			
			
			if (helper != null)
			{
				// The helper sits at the previous waypoint facing the current one, so the car's
				// local z in its frame is the distance travelled along the segment.
				helper.transform.position = prevWP.position;
				helper.transform.eulerAngles = new Vector3(0, angle, 0);
				
				stagaznam = helper.transform.InverseTransformPoint(transform.position);
			}
		}
		
		if (Globals.raceIsOn)
		{
			_raceTime += Time.deltaTime;
			if (_lap > 0)
			{
				_lapTime += Time.deltaTime;
			}
		}
	}
	
	public void RestartRace()
	{
		// Only waypoint state is reset; lap, times and the finish flag keep their values.
		currentWP_index = 0;
		currentWP = _raceData.waypoints[0];
		prevWP_ind = getPrevWP_index();
		prevWP = getPrevWP();
	}

	private int getPrevWP_index()
	{
		if (_raceData.waypoints != null && currentWP != null)
		{
			// Finds currentWP in the array and wraps index 0 to the last index.
			int ind = MathExt.IndexOf(_raceData.waypoints, currentWP);
			int ret = ind - 1;
			if (ret < 0)
			{
				ret = _raceData.waypoints.Length - 1;
			}
			return ret;
		}
		else
		{
			return -1;
		}
	}
	
	public Transform getPrevWP()
	{
		return _raceData.waypoints[getPrevWP_index()];
	}
	
	private int getNextWP_index()
	{
		if (_raceData.waypoints != null && currentWP != null)
		{
			int ind = MathExt.IndexOf(_raceData.waypoints, currentWP);
			int ret = ind + 1;
			if (ret >= _raceData.waypoints.Length)
			{
				ret = 0;
			}
			return ret;
		}
		else
		{
			return -1;
		}
	}
	
	public Transform getNextWP()
	{
		return _raceData.waypoints[getNextWP_index()];
	}

	public void nextWaypoint()
	{
		currentWP_index++;
		if (currentWP_index >= _raceData.waypoints.Length)
		{
			currentWP_index = 0;
		}
		
		// Index 1 is reached just after passing waypoint 0, so this is the lap line; the first
		// crossing raises lap from 0 to 1 and starts lap timing.
		if (currentWP_index == 1)
		{
			_lap++;
			// Lap 1 is the first timed lap, so best lap is only compared from lap 2 on, when
			// _lapTime holds a complete lap.
			if (_lapTime < _bestLap && _lap > 1)
			{
				_bestLap = _lapTime;
			}
			if (_lap > 0)
			{
				_lapTime = 0;
			}
			
			_raceData.checkElimination();

			// Finishing needs one more lap-line crossing than numberOfLaps, since the first
			// crossing only starts lap 1.
			if (_lap > Globals.numberOfLaps  && _playerFinished == false)
			{
				_playerFinished = true;
				Globals.lastFinished++;
				
				Color carColor = transform.FindChild("CarGraphics").renderer.materials[0].color;
				
				if (Globals.lastFinished <= Globals.numberOfPlayers)
				{
					Globals._inGameGui.DisplayNotification(_car._DriverName + " finished:"+Globals.lastFinished, carColor + new Color(0.2f,0.2f,0.2f), true);
					
					if (Globals.RaceType != RaceData.RaceType.TimeTrial)
					{
						Globals._inGameGui.Endrace.setTime(Globals.lastFinished, _raceTime, _bestLap, carColor + new Color(0.2f,0.2f,0.2f), _car._DriverName, _car.is_player);
					}
				}
				
				// Adds 10 minus finish order, e.g. 9 for the first finisher and 8 for the second,
				// so earlier finishers stay ahead in destination.
				_lap = _lap + 10 - Globals.lastFinished;
				
				if (_car.is_player)
				{
					Globals.playerFinishedRace();
					
					_car.is_player = false;
					
					if (Globals.RaceType == RaceData.RaceType.Championship)
					{
						if (_raceData.positions[0] > 1)
						{
							Globals._inGameGui.ChampWon(false);
						}
						else
						{
							// The saved value is the next level, 4 higher on reversed tracks.
							int champLevel = Globals.level + 1;
							if(Globals.Reversed) champLevel+=4;
							PlayerPrefs.SetInt("ChampLevel", champLevel);
							PlayerPrefs.Save();	
							
							Globals._inGameGui.ChampWon(true);
						}
					}
					else if (Globals.RaceType == RaceData.RaceType.TimeTrial)
					{
						// Record keys combine level and the Reversed flag; a stored 0 means no
						// record yet.
						string label = "Best Time " + Globals.level + " " + Globals.Reversed;
						
						float oldTime = PlayerPrefs.GetFloat(label, 0);
						float oldLap = PlayerPrefs.GetFloat(label + " Lap" + Globals.level, 0);
						bool newRecord = false;
						
						if (oldTime == 0)
						{
							newRecord = true;
							PlayerPrefs.SetFloat(label, _raceTime);
							PlayerPrefs.SetFloat(label + " Lap" + Globals.level, _bestLap);
						}
						else
						{
							if (_raceTime < oldTime)
							{
								newRecord = true;
								PlayerPrefs.SetFloat(label, _raceTime);
								PlayerPrefs.SetFloat(label + " Lap" + Globals.level, _bestLap);
							}
						}
						PlayerPrefs.Save();
						
						if (newRecord)
						{
							Globals._inGameGui.Endrace.setTime(1, _raceTime, _bestLap, carColor + new Color(0.2f,0.2f,0.2f), "Your Time", true);
							
							Globals._inGameGui.Endrace.setTime(2, oldTime, oldLap, Color.black, "Old Record", false);
							Globals._inGameGui.FinishedTimeTrial(true);
						}
						else
						{
							Globals._inGameGui.Endrace.setTime(1, oldTime, oldLap, Color.black, "Record", false);
							
							Globals._inGameGui.Endrace.setTime(2, _raceTime, _bestLap, carColor + new Color(0.2f,0.2f,0.2f), "Your Time", true);
							Globals._inGameGui.FinishedTimeTrial(false);
						}
					}
				}
			}
		}
		
		currentWP = _raceData.waypoints[currentWP_index];
		prevWP_ind = getPrevWP_index();
		prevWP = getPrevWP();
		// Read from the new current waypoint's Waypoint component, which each waypoint must have.
		_nextDIR = currentWP.GetComponent<Waypoint>().nextDir;
	}
}
