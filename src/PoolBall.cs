/*
 * Gives each ball a random texture and raises paired events when it starts and stops touching
 * another ball. The trigger starts the contact, and a sphere check in Update finds when it ends.
 */
using UnityEngine;
using System;

public class PoolBall : MonoBehaviour {

	public int touch_id;
	public string material_texture_id = "_MainTex";
	public Texture[] list_material_textures;
	bool check_overlap ;
	public event Action<int> event_overlap_in;
	public event Action<int> event_overlap_out;
	void Awake () {
		// Picks one texture at random for the instance, so list_material_textures needs at least
		// one entry.
		GetComponent<Renderer>().material.SetTexture(material_texture_id, list_material_textures [UnityEngine.Random.Range (0, list_material_textures.Length)]);
	}
	void Update(){
		if(check_overlap){
			Collider[] c = Physics.OverlapSphere (transform.position,GetComponent<SphereCollider>().radius);
			bool b = false;
			foreach (Collider collider in c) {
				if(collider.gameObject != gameObject && collider.transform.GetComponent<PoolBall>()!=null){
					b = true;break;
				}
			}
			if(b==false){
				if (event_overlap_out != null)
					event_overlap_out (touch_id);
				check_overlap = false;
			}
		}
	}
	void OnTriggerEnter(Collider collider){
		if(collider.transform.GetComponent<PoolBall>()!=null){
			// Only the lower-id ball of a touching pair reports, so each contact fires once;
			// polling starts only if event_overlap_in has a subscriber.
			if(collider.transform.GetComponent<PoolBall>().touch_id > touch_id ){
				if (event_overlap_in != null) {
					event_overlap_in (touch_id);
					check_overlap = true;
				}
			}
		}
	}
	void OnDestroy(){

	}
}
