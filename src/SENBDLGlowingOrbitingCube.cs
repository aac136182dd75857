/*
 * Pulses each cube's emission and light with the inverted glow colour of the main cube, at a
 * random speed and phase of its own.
 */
using UnityEngine;

public class SENBDLGlowingOrbitingCube : MonoBehaviour
{
	private float pulseSpeed;
	private float phase;
	
	// Use this for initialization
	void Start ()
	{
		transform.localScale = Vec3 (1.5f);
		
		pulseSpeed = Random.Range (4.0f, 8.0f);
		phase = Random.Range (0, Mathf.PI * 2);
	}
	
	// Update is called once per frame
	void Update ()
	{
		Color color = SENBDLGlobal.mainCube.glowColor;
		color.r = 1.0f - color.r;
		color.g = 1.0f - color.g;
		color.b = 1.0f - color.b;
		color = Color.Lerp (color, Color.white, 0.1f);
		
		// The inverted colour is pushed 10% toward white, then scaled by a squared sine term that
		// runs from 0.0004 to 1.
		color *= Mathf.Pow ((Mathf.Sin (Time.time * pulseSpeed + phase) * 0.49f + 0.51f), 2);
		
		renderer.material.SetColor ("_EmissionColor", color);
		light.color = color;
	}
	
	Vector3 Vec3 (float x)
	{
		return new Vector3 (x, x, x);
	}
}
