/*
 * A serializable asset holding one target object and a list of game objects. Objects are appended
 * one at a time, the list itself is handed out by objectList, and LogObjects prints each entry's
 * world position in list order.
 */
using UnityEngine;
 
 [System.Serializable]
public class LookAtScript : ScriptableObject 
{
	
	public GameObject target;
	 
	[SerializeField]
   	private System.Collections.Generic.List<GameObject> translatableObjects = new System.Collections.Generic.List<GameObject>();
 
   	public void AddTransObject(GameObject transObj) {      
        	translatableObjects.Add(transObj);
    	} 
	
	public void LogObjects()
	{
        for(int index=0; index<translatableObjects.Count; index++) {
            Debug.Log(translatableObjects[index].transform.position);
        }
    }
	
	 public System.Collections.Generic.List<GameObject> objectList {
        get { return translatableObjects; }
    }
}
