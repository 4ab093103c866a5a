/*
 * Drives a rotating circular minimap. Start finds the RaceData, links one marker child per AI car,
 * makes players[0] the default target and loads the race path texture. Each frame the texture is
 * panned and zoomed to the target's world position and the circle is turned against the target's
 * yaw. Nearby AI cars are placed relative to the target, and time trials show no AI markers.
 */
using UnityEngine;

public class gpsMinimap : MonoBehaviour {

    public Transform target;
    Transform circ;

    float mapscl = 1800;
    float radarScl = 0.053f;

    public float mapzoom = 0.25f;
    protected float maprotlast = 0;

    int aiPlayers;
    Transform[] aiPoint;
    Transform[] aiTarget;


    // Use this for initialization
    void Start ()
    {
        circ = transform.FindChild("circle");

		RaceData raceData = FindObjectOfType<RaceData>();
		
		aiPlayers = raceData.players.Length-1;
		
		aiPoint = new Transform[aiPlayers];
        aiTarget = new Transform[aiPlayers];
		
		if (Globals.RaceType != RaceData.RaceType.TimeTrial)
		{
	        for (int i = 0; i < aiPlayers; i++)
			{
	            aiPoint[i] = transform.FindChild("ai" + (i+1));
	            aiPoint[i].renderer.enabled = true;
	            aiTarget[i] = raceData.players[i+1].transform;
			}
		}
		

        if (!target)
        {
			target = raceData.players[0].transform;
        }
		
        circ.renderer.material.mainTexture = Globals.getRacePathTex();
		
    }
	
	// Update is called once per frame
	void Update () {

        if (target != null)
        {
            float mapZ = (target.transform.position.z + 485) / mapscl;

            float mapX = (target.transform.position.x - 225) / mapscl;

            // Centers the zoom window: zoom 0.25 gives an offset of 0.375, and 0.375 + 0.25/2 =
            // 0.5, the middle of the texture.
            float mapoff = (1 - mapzoom) / 2;

            circ.renderer.materials[0].SetTextureOffset("_MainTex", new Vector2(mapoff + mapX, mapoff + mapZ));
            circ.renderer.materials[0].SetTextureScale("_MainTex", new Vector2(mapzoom, mapzoom));

            // Rotation
            float rot = target.eulerAngles.y;

            // Counter-rotating by the target's yaw keeps its heading pointing up on the map.
            circ.transform.localEulerAngles = new Vector3(0, 0, -rot);
			
			
			if (Globals.RaceType != RaceData.RaceType.TimeTrial)
			{
			    for(int i = 0; i<aiPlayers; i++)
			    {
			        // AI cars 190 units or more away are hidden. Nearer ones are placed from their
			        // position in the target's local space, scaled by radarScl, with x mirrored
			        // and forward mapped to the marker's vertical axis.
			        if (Vector3.Distance(target.position, aiTarget[i].transform.position) < 190f)
			        {
			            aiPoint[i].renderer.enabled = true;
			
			            Vector3 tpos = target.transform.InverseTransformPoint(aiTarget[i].transform.position);
			
			            aiPoint[i].localPosition = new Vector3(-tpos.x * radarScl, tpos.z * radarScl, 0);
			
			    
			        } else {
			            aiPoint[i].renderer.enabled = false;
			        }
			    }
			}
        }

    }

}
