/*
 * Spawns a trail for each touch that TouchScript reports, keeps the trail under the touch while it
 * moves, and fades it out when the touch ends. The handlers are attached in OnEnable and detached
 * in OnDisable. All of them share cachePrefabs, keyed by touch id, as the only record of which
 * trails are live. The trail is chosen from TrailCollection's current trail setting, where 0 means
 * a random trail.
 */
using UnityEngine;
using System.Collections.Generic;
using quavevio.animations.energy_trails;

namespace quavevio.animation.energy_trails.trial
{
public class ATouchTrail : MonoBehaviour
{
  public TrailCollection trailCollection;

  /// <summary>
  /// Touch positions are converted to world points at this distance from Camera.main.
  /// </summary>
  public int z = 5;

  [HideInInspector]
  public Dictionary<int, CTrail> cachePrefabs = new Dictionary<int, CTrail>();



  void OnEnable()
  {
    if (TouchScript.TouchManager.Instance != null)
    {
      TouchScript.TouchManager.Instance.TouchesBegan += touchBeganHandler;
      TouchScript.TouchManager.Instance.TouchesMoved += touchMoveHandler;

      TouchScript.TouchManager.Instance.TouchesEnded += touchEndHandler;
    }
  }

  void OnDisable()
  {
    if (TouchScript.TouchManager.Instance != null)
    {
      TouchScript.TouchManager.Instance.TouchesBegan -= touchBeganHandler;
      TouchScript.TouchManager.Instance.TouchesMoved -= touchMoveHandler;

      TouchScript.TouchManager.Instance.TouchesEnded -= touchEndHandler;
    }
  }

  void spawnPrefabAt(int id, Vector2 position)
  {
    Vector3 positionInWorld = Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, z));



    CTrail prefabSpawned = Instantiate(trailCollection.getTrailPrefab(), positionInWorld, Quaternion.identity) as CTrail;

    if (prefabSpawned != null)
    {
      prefabSpawned.gameObject.SetActive(true);
      // Only a trail that was actually spawned is cached. Add throws if the same id is still
      // cached, so an id must end before it begins again.
      cachePrefabs.Add(id, prefabSpawned);
    }

  }

  void movePrefabAt(int id, Vector2 position)
  {
    if (cachePrefabs.ContainsKey(id))
    {
      CTrail prefabCached = cachePrefabs[id];
      prefabCached.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
    }
  }

  void destroyPrefabAt(int id)
  {

    if (cachePrefabs.ContainsKey(id))
    {
      // The trail fades without a callback and leaves the cache at once, so a later touch with the
      // same id gets a new trail while the old one is still fading.
      cachePrefabs[id].fadeOutAndDestroy(null);
      cachePrefabs.Remove(id);
    }
  }

 

  #region TouchScript events
  void touchBeganHandler(object sender, TouchScript.TouchEventArgs e)
  {
    // iterate over received touch points
    foreach (TouchScript.ITouch t in e.Touches)
    {
      // ITouch.position holds touch position property
      spawnPrefabAt(t.Id, t.Position);

    }
  }


  void touchEndHandler(object sender, TouchScript.TouchEventArgs e)
  {
    // iterate over received touch points
    foreach (TouchScript.ITouch t in e.Touches)
    {
      // ITouch.position holds touch position property
      destroyPrefabAt(t.Id);

    }


  }

  void touchMoveHandler(object sender, TouchScript.TouchEventArgs e)
  {
    // iterate over received touch points
    foreach (TouchScript.ITouch t in e.Touches)
    {
      movePrefabAt(t.Id, t.Position);
    }
  }
  #endregion

}
}
