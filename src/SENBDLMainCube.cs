/*
 * Animates one burst of cubes around a center point. Start copies one cube template per particle
 * and gives each copy a random unit direction and a random rotation axis. Every Update moves a
 * shared center toward the object's position, grows or shrinks a shared distance, and puts each
 * cube at the center plus its direction, turned by its axis times orbitSpeed times age. destroyAll
 * only stores a callback; Update then shrinks the distance to zero, destroys the object and calls
 * the callback. With no DTA_Big_Bang on the parent, Start and Update do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using quavevio.animations.big_bang;
using Random = UnityEngine.Random;

/// <summary>
/// One Big Bang burst. Its cubes fly out to the orbit distance, orbit it and follow it; destroyAll pulls
/// them back in, then removes the burst. The settings come from the DTA_Big_Bang it is parented to.
/// </summary>
public class SENBDLMainCube : MonoBehaviour
{
	public GameObject cubePrefab;
	public GameObject glowingCubePrefab;
	public GameObject centerCube;
	public Color glowColor = Color.white;
	// in degrees per second
	public float orbitSpeed = 45;

	private DTA_Big_Bang bigBang;
	private List<Transform> cubes = new List<Transform> ();
	private List<Vector3> directions = new List<Vector3> ();
	private List<Vector3> axes = new List<Vector3> ();
	private Vector3 center;
	private float distance;
	private float age;
	private Action destroyDone;

	void Awake ()
	{
		// Each instance overwrites SENBDLGlobal.mainCube, so it holds whichever instance woke
		// last.
		SENBDLGlobal.mainCube = this;
	}

	void Start ()
	{
		center = transform.position;
		bigBang = transform.parent == null ? null : transform.parent.GetComponent<DTA_Big_Bang> ();
		if (bigBang == null) {
			return;
		}
		centerCube.SetActive (bigBang.settings_enable_cube);
		for (int i = 0; i < bigBang.settings_particle_count; i++) {
			// With 10 particles and a glow count of 3, copies 0 to 2 come from glowingCubePrefab
			// and copies 3 to 9 from cubePrefab.
			GameObject cube = Instantiate (i < bigBang.settings_glow_particle_count ? glowingCubePrefab : cubePrefab, center, Quaternion.identity) as GameObject;
			cube.transform.SetParent (transform, true);
			cube.SetActive (true);
			cubes.Add (cube.transform);
			directions.Add (RandomVector ().normalized);
			axes.Add (RandomVector ());
		}
	}

	void Update ()
	{
		if (bigBang == null) {
			return;
		}
		age += Time.deltaTime;
		center = Vector3.MoveTowards (center, transform.position, bigBang.settings_follow_speed * Time.deltaTime);
		if (destroyDone == null) {
			distance = Mathf.Min (distance + bigBang.settings_explosion_speed * Time.deltaTime, bigBang.settings_orbit_distance);
		} else {
			distance = Mathf.Max (distance - bigBang.settings_implosion_speed * Time.deltaTime, 0);
		}
		for (int i = 0; i < cubes.Count; i++) {
			// Quaternion.Euler reads the axis as Euler angles. After 2 s at 45 degrees per second,
			// an axis of (0.5, -1, 0) turns the direction by 45 degrees about x and by -90 degrees
			// about y.
			cubes [i].position = center + Quaternion.Euler (axes [i] * orbitSpeed * age) * directions [i] * distance;
		}
		if (destroyDone != null && distance <= 0) {
			// bigBang is cleared before Destroy so that any further Update call returns at once
			// and the callback runs only once.
			bigBang = null;
			Destroy (gameObject);
			destroyDone ();
		}
	}

	public void destroyAll (Action done)
	{
		destroyDone = done;
	}

	Vector3 RandomVector ()
	{
		return new Vector3 (Random.Range (-1.0F, 1.0F), Random.Range (-1.0F, 1.0F), Random.Range (-1.0F, 1.0F));
	}
}
