/*
 * Joins the active touches into one line through LineControl and gives each touch a trail through
 * TrailControl. Touch down and touch move both update the point for that touch id, and touch end
 * removes it. Continue events for stationary touches are ignored.
 */
using UnityEngine;
using quavevio.animations.lib;
using quavevio.settings;
using quavevio.animations;
using quavevio.animations.lineconnect;
using quavevio.animations.energy_trails;
using TouchScript;
using System;

public class DTA_Line_Connect : DTA_Touchables_Points
{


  public LineControl lineControl;
  public TrailControl trailControl;

  public bool isTestMode;

	// Use this for initialization
	void Start ()
  {
    if (isTestMode)
    {
      // In test mode, three fake touches with ids 0, 1 and 2 are fed in at start, giving a
      // three-point line without real input.
      onTouchDown(0, new Vector2(100, 100));
      onTouchDown(1, new Vector2(200, 200));
      onTouchDown(2, new Vector2(100, 400));
    }
	}
	
	// Update is called once per frame
	void Update ()
  {
    
	}

  #region touch handling

  public override void onTouchDown(int p, UnityEngine.Vector2 vector2)
  {
    lineControl.addPos(p, vector2);
    trailControl.addPos(p, vector2); 
  }

  public override void onTouchMove(int p, UnityEngine.Vector2 vector2)
  {
    lineControl.addPos(p, vector2);
    trailControl.addPos(p, vector2); 
  }

  public override void onTouchContinue(int p, UnityEngine.Vector2 vector2)
  {
   
  }

  public override void onTouchEnd(int p, UnityEngine.Vector2 vector2)
  {
    lineControl.removePos(p);
    trailControl.removePos(p);
  }

  #endregion

  #region DTAnimation
  public override Type getSettingsType()
  {
    return typeof(DTS_Line_Connect);
  }

  public override void Initialize_Anim_To_Settings()
  {
   
  }

  public override void cancelInteractions()
  {
    // Only the line points are cleared here; trails already spawned by TrailControl stay in place.
    lineControl.clear();
  }
  #endregion
}
