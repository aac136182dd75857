/*
 * Base for animations driven by individual touch points. It forwards TouchScript's begin, move and
 * end events to the abstract handlers as a touch id and a screen position. It also raises
 * onTouchContinue for every active touch each frame. Handlers are attached in Init and detached in
 * OnDisable, and isTouchEnabled gates all forwarding.
 */
using UnityEngine;
using quavevio.animation;
using TouchScript;

namespace quavevio.animations.lib
{
  public abstract class DTA_Touchables_Points : DTAnimation
  {
    bool isTouchEnabled;

    public abstract void onTouchDown(int p, Vector2 vector2);

    public abstract void onTouchMove(int p, Vector2 vector2);

    public abstract void onTouchContinue(int p, Vector2 vector2);

    public abstract void onTouchEnd(int p, Vector2 vector2);

    public override void Init()
    {
      base.Init();


      // Without a TouchManager, nothing is attached and isTouchEnabled stays false, so no touch
      // handler or continue event ever runs.
      if (TouchScript.TouchManager.Instance != null)
      {
        isTouchEnabled = true;
        TouchScript.TouchManager.Instance.TouchesBegan += touchBeganHandler;
        TouchScript.TouchManager.Instance.TouchesMoved += touchMoveHandler;

        TouchScript.TouchManager.Instance.TouchesEnded += touchEndHandler;
      }
    }

    public void OnDisable()
    {
     
      // Handlers are attached only in Init, so once the object is disabled they stay detached
      // until Init runs again.
      if (TouchScript.TouchManager.Instance != null)
      {
        isTouchEnabled = false;
        TouchScript.TouchManager.Instance.TouchesBegan -= touchBeganHandler;
        TouchScript.TouchManager.Instance.TouchesMoved -= touchMoveHandler;
        TouchScript.TouchManager.Instance.TouchesEnded -= touchEndHandler;
      }
    }

    #region TouchScript events
    void touchBeganHandler(object sender, TouchScript.TouchEventArgs e)
    {
      if (!isTouchEnabled)
      {
        return;
      }


      // iterate over received touch points
      foreach (TouchScript.ITouch t in e.Touches)
      {
        onTouchDown(t.Id, t.Position);

      }
    }


    void touchEndHandler(object sender, TouchScript.TouchEventArgs e)
    {
      if (!isTouchEnabled)
      {
        return;
      }


      // iterate over received touch points
      foreach (TouchScript.ITouch t in e.Touches)
      {
        onTouchEnd(t.Id, t.Position);

      }


    }

    void touchMoveHandler(object sender, TouchScript.TouchEventArgs e)
    {
      if (!isTouchEnabled)
      {
        return;
      }


      // iterate over received touch points
      foreach (TouchScript.ITouch t in e.Touches)
      {
        onTouchMove(t.Id, t.Position);
      }
    }
    #endregion

    void Update()
    {
      // The flag is checked first, so TouchManager.Instance is read only after Init has found it.
      // A moving touch gets continue events every frame in addition to its move events.
      if (isTouchEnabled && TouchManager.Instance.ActiveTouches.Count > 0)
      {
        //  make continues touch event for App
        foreach (TouchScript.ITouch t in TouchManager.Instance.ActiveTouches)
        {
          onTouchContinue(t.Id, t.Position);
        }

      }
    }
  }
}
