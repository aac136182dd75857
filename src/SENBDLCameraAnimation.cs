/*
 * Orbits the camera around the world origin on a random axis picked at start. It looks at the
 * origin every frame while its distance rises and falls between 15 and 50.
 */
using UnityEngine;

public class SENBDLCameraAnimation : MonoBehaviour
{
	private Vector3 randomRotation;
	private Vector3 randomModRotation;
	
	// Use this for initialization
	void Start ()
	{
		randomRotation = new Vector3 (Random.Range (-1.0F, 1.0F), Random.Range (-1.0F, 1.0F), Random.Range (-1.0F, 1.0F));
		randomRotation = Vector3.Normalize (randomRotation);
		
		randomModRotation = new Vector3 (Random.Range (-1.0F, 1.0F), Random.Range (-1.0F, 1.0F), Random.Range (-1.0F, 1.0F));
		randomModRotation = Vector3.Normalize (randomModRotation);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The cosine term runs from 0 to 1 with a 30-second period. At t=0 this gives 15+1³·35=50,
		// and at t=15 it gives 15. Cubing the term keeps the camera near 15 for most of the cycle.
		float distance = 15.0f + Mathf.Pow ((Mathf.Cos (Time.time * Mathf.PI / 15.0f) * 0.5f + 0.5f), 3) * 35;
		
		Vector3 newPosition = (Quaternion.Euler (randomRotation * Time.time * 25) * (Vector3.up * distance));
		
		transform.position = newPosition;
		transform.LookAt (Vector3.zero);
	}
}
