using System;
using quavevio.timeline;
using quavevio.ui;
using quavevio.ui.settings;
using UnityEngine;
using quavevio.lib;
using quavevio.admin;
using Random = UnityEngine.Random;


/// <summary>
/// Fade in and fade out modes, some started only after a collision.
/// </summary>
public enum FadeInOutStatus
{
    In,
    Out,
    InOut,
    In_OutAfterCollision,
    InAfterCollision,
    OutAfterCollision,
    InOutAfterCollision
}
/// <summary>
/// Axes used for random movement; None turns it off.
/// </summary>
public enum RandomMoveCoordinates
{
    None,
    XY,
    XZ,
    YZ,
    XYZ
}
public static class SENBDLGlobal
{
    public static Quaternion sphereOfCubesRotation; //maintain the overall rotation of cube ball
    public static SENBDLMainCube mainCube; //communicate to the main cube as well
    public static float timeScale; //slow down the whole cube system say when camera is zoomed in
}
