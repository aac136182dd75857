/*
 * Spawns a Prefab copy and an outerFlex copy at each TouchScript touch, moves the Prefab copy with
 * the touch, and destroys both when the touch ends. Handlers are attached in OnEnable and detached
 * in OnDisable. Both dictionaries are keyed by touch id.
 */
using System.Collections.Generic;
using UnityEngine;

public class TouchScriptTest : MonoBehaviour {
	public GameObject Prefab;
	public GameObject outerFlex;
	public int z = 5;
	public Dictionary<int , GameObject > listPrefabs = new Dictionary<int, GameObject> ();
	public Dictionary<int , GameObject > listPrefabsOthers = new Dictionary<int, GameObject> ();
	
	void OnEnable ()
	{
		// If no TouchManager exists at enable time, nothing is subscribed and the handlers never
		// run until the next enable.
		if (TouchScript.TouchManager.Instance != null) {
			TouchScript.TouchManager.Instance.TouchesBegan += touchBeganHandler;
			TouchScript.TouchManager.Instance.TouchesMoved += touchMoveHandler;
			TouchScript.TouchManager.Instance.TouchesEnded += touchEndHandler;
		}
	}
	void OnDisable ()
	{	
		if (TouchScript.TouchManager.Instance != null) {
			TouchScript.TouchManager.Instance.TouchesBegan -= touchBeganHandler;
			TouchScript.TouchManager.Instance.TouchesMoved -= touchMoveHandler;
			TouchScript.TouchManager.Instance.TouchesEnded -= touchEndHandler;
		}
	}
	void spawnPrefabAt (int id, Vector2 position)
	{
		// ScreenToWorldPoint uses z as the distance from Camera.main, so with z=5 the objects sit
		// 5 units in front of the camera.
		var worldPosition = Camera.main.ScreenToWorldPoint (new Vector3 (position.x , position.y , z  ));
		var o = Instantiate ( Prefab , worldPosition , Quaternion.identity) as GameObject;
		// Add throws ArgumentException for an id already tracked, and it does so before outerFlex
		// is created.
		listPrefabs.Add (id, o);
		
		o =  Instantiate ( outerFlex , worldPosition , Quaternion.identity) as GameObject;
		listPrefabsOthers.Add (id, o);
	}
	
	void movePrefabAt (int id, Vector2 position) {
		if (listPrefabs.ContainsKey (id)) {
			var o = listPrefabs [id];
			
			var worldPosition = Camera.main.ScreenToWorldPoint (new Vector3 (position.x , position.y , z ));
			
			// Only the Prefab copy follows the touch; the outerFlex copy stays where it spawned.
			o.transform.position = worldPosition;
			
		}
	}

	
	void destroyPrefabAt (int id)
	{
		// Each map is checked on its own, so an id found in only one of them is still cleaned up.
		if (listPrefabs.ContainsKey (id)) {
			var o = listPrefabs [id];
			Destroy (o);
			listPrefabs.Remove (id);
		}
		
		if (listPrefabsOthers.ContainsKey (id)) {
			var o = listPrefabsOthers [id];
			Destroy (o);
			listPrefabsOthers.Remove (id);
		}
		
	}
	
	void touchBeganHandler (object sender, TouchScript.TouchEventArgs e)
	{
		foreach (TouchScript.ITouch t in e.Touches) {
			spawnPrefabAt (t.Id, t.Position);
		}
	}
	
	void touchEndHandler (object sender, TouchScript.TouchEventArgs e)
	{
		foreach (TouchScript.ITouch t in e.Touches) {
			destroyPrefabAt (t.Id);
		}
	}
	
	void touchMoveHandler (object sender, TouchScript.TouchEventArgs e)
	{
		foreach (TouchScript.ITouch t in e.Touches) {
			movePrefabAt (t.Id, t.Position);
		}
	}
}
