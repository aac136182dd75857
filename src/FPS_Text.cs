/*
 * Shows an averaged frames-per-second reading on this object's UI Text, refreshed every
 * updateInterval seconds and tinted by speed. Each Update adds the frame's instantaneous rate to
 * accum and counts the frame. When timeleft runs out, the mean is displayed and all three counters
 * restart.
 */
using UnityEngine;
using System;

public class FPS_Text : MonoBehaviour {
    public float updateInterval = 0.5f;
    
    private float accum = 0;
    private int frames = 0;
    private float timeleft;
    
	// Use this for initialization
	void Start () {
		timeleft = updateInterval;
	}
	
	// Update is called once per frame
	void Update () {
        timeleft -= Time.deltaTime;
        // Time.deltaTime is already scaled by timeScale, so dividing timeScale by it gives the
        // real per-frame rate; for example, 30 frames of 1/60 s give accum 1800, frames 30, fps
        // 60.
        accum += Time.timeScale/Time.deltaTime;
        ++frames;
        // Interval ended - update GUI text and start new interval
        if( timeleft <= 0.0 )
        {
            // display two fractional digits (f2 format)
            float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS",fps);
			GetComponent<UnityEngine.UI.Text>().text = format;
            
			// Below 10 shows red, 10 up to under 30 shows yellow, and 30 or more shows green.
			if(fps < 10) {
				GetComponent<UnityEngine.UI.Text> ().color = Color.red;
			} else if(fps < 30) {
				GetComponent<UnityEngine.UI.Text> ().color = Color.yellow;
			} else {
				GetComponent<UnityEngine.UI.Text> ().color = Color.green;
			}
			
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}
