/*
 * Scrolls the texture of the renderer's second shared material by 0.125 every spd seconds, eight
 * steps per cycle, and mirrors it horizontally in reversed races. Because the material is shared,
 * the change reaches every renderer using it.
 */
using UnityEngine;

public class StreliceAnim : MonoBehaviour {
	
	
	
	private float tme = 0;
	
	public float spd = 0.125f;
	
	private float shift = 0;
	
	// Use this for initialization
	void Start () {
		if (GameObject.Find("WaypointMaster").GetComponent<RaceData>().reversed)
		{
			renderer.sharedMaterials[1].SetTextureScale("_MainTex", new Vector2(-1, 1));
			renderer.sharedMaterials[1].SetTextureScale("_Illum", new Vector2(-1, 1));
		}
		else
		{
			renderer.sharedMaterials[1].SetTextureScale("_MainTex", new Vector2(1, 1));
			renderer.sharedMaterials[1].SetTextureScale("_Illum", new Vector2(1, 1));
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		
		tme += Time.deltaTime;
		
		if (tme > spd)
		{
			// Subtracting spd instead of zeroing keeps the leftover time, so steps stay evenly
			// spaced at uneven frame rates.
			tme -= spd;
			shift += 0.125f;
			if (shift >= 1)
			{
				shift = 0;
			}
		}
			
		
		renderer.sharedMaterials[1].SetTextureOffset("_MainTex", new Vector2(shift,0));
		renderer.sharedMaterials[1].SetTextureOffset("_Illum", new Vector2(shift,0));
		
	}
}
