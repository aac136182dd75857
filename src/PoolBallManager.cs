/*
 * Creates ball prefabs under this object, keyed by an id the caller chooses, and hides, shows or
 * destroys them by that id.
 */
using UnityEngine;
using System.Collections.Generic;
public class PoolBallManager : MonoBehaviour {
	public GameObject prefabBall;
	Dictionary<int, GameObject> dictBalls = new Dictionary<int, GameObject>();
	public GameObject addPoolBall(int id, Vector3 v){
		GameObject balli = Instantiate (prefabBall, v, Quaternion.identity)as GameObject;
		balli.transform.SetParent (transform);
		balli.SetActive (true);
		dictBalls [id] = balli;
		return balli;
	}
	public void removePoolBall(int id ){
		// Throws KeyNotFoundException for an id never added. The object is destroyed at the end of
		// the frame, but its entry is removed at once.
		Destroy (dictBalls [id]);
		dictBalls.Remove (id);
	}
	public void hideBall(int id){
		dictBalls [id].SetActive (false);
	}
	public void showBall(int id){
		dictBalls [id].SetActive (true);
	}
	public void removeAll(){
		foreach (var v in dictBalls.Values) {
			Destroy (v);
		}
		dictBalls.Clear ();
	}
}
