/*
 * Gives each touch a set of trail effects, moves the set with the touch and fades it out on
 * release. A set holds one trail picked at random from the selected trails, one trail per selected
 * dual trail and, if enabled, a pool ball. Trails are placed through cameraTrail, while balls and
 * pool balls go through cameraCustomElements, so each camera's size scales its own layer.
 * cachePrefabs, keyed by touch id, holds the sets; a released set stays cached, with isDestroyed
 * set, until its last trail has finished fading.
 */
using quavevio.utils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using quavevio.settings;
using quavevio.admin;
using quavevio.animations;
using quavevio.animations.lib;

namespace quavevio.animations.energy_trails
{
  public class DTA_Energy_Trails : DTA_Touchables_Points
  {
    /// <summary>
    /// Holds one touch's effects: its trails, other objects such as a pool ball, and whether the
    /// touch has been released.
    /// </summary>
    public class TrailContainer
    {
      public List<CTrail> trails = new List<CTrail>();
      public List<GameObject> listOtherElement = new List<GameObject>();
      public bool isDestroyed = false;
    }
    public TrailCollection trailCollection;

    public Transform trail_holder;
    public Camera cameraTrail;
    public Camera cameraCustomElements;
    Root root;

    /// <summary>
    /// Distance from each camera used when converting touch positions to world points.
    /// </summary>
    public int z = 5;
    float camera_size_init;
    float camera_size_anim;

    [HideInInspector]
    public Dictionary<int, TrailContainer> cachePrefabs = new Dictionary<int, TrailContainer>();

    public override Type getSettingsType()
    {
      return typeof(DTS_Energy_Trails);
    }

    public override void Initialize_Anim_To_Settings()
    {
      DTS_Energy_Trails settings = (DTS_Energy_Trails)this.settings;

      root = FindObjectOfType<Root>();

      root.BG.filePath = settings.backgroundImage.value;
      root.BG.load(true);
      root.BG.targetImage.SetNativeSize();


      if (settings.enableLogo.value)
      {
        root.Logo.gameObject.SetActive(true);
        root.Logo.filePath = settings.logoImage.value;
        root.Logo.load(true);
        root.Logo.targetImage.SetNativeSize();
      }
      else
      { 
        root.Logo.gameObject.SetActive(false);
      }


      float sizeValue = settings.size.value;

      //size reverse calculation (just in case)
      sizeValue = Utility.range(settings.size.valueMin, settings.size.valueMax, settings.size.valueMax, settings.size.valueMin, sizeValue);
      // A non-positive size falls back to an orthographic size of 3, the default trail size.
      if (sizeValue <= 0)
      {
        sizeValue = 3;
      }
      cameraTrail.orthographicSize = sizeValue;
      camera_size_anim = sizeValue;
      //poolball reverse calculation
      sizeValue = Utility.range(settings.sizePoolBall.valueMin,
                                 settings.sizePoolBall.valueMax,
                                 settings.sizePoolBall.valueMax,
                                 settings.sizePoolBall.valueMin, settings.sizePoolBall.value);
      if (sizeValue <= 0)
      {
        // A non-positive pool-ball size falls back to the middle of its range, which is 3.5 for
        // the default range of 2 to 5.
        sizeValue = (settings.sizePoolBall.valueMax + settings.sizePoolBall.valueMin) / 2;
      }

      cameraCustomElements.orthographicSize = sizeValue;
    }

    void spawnPrefabAt(int id, Vector2 position)
    {
      TrailContainer container = new TrailContainer();
      Vector3 positionInWorld = cameraTrail.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
      Vector3 positionInWorldOther = cameraCustomElements.ScreenToWorldPoint(new Vector3(position.x, position.y, z));


      DTS_Energy_Trails settings = (DTS_Energy_Trails)this.settings;
      // One ID is drawn uniformly from the selected trails. In TrailCollection, ID 0 means a
      // random trail and ID n means the nth trail.
      int current_trail_id = settings.trails.values[UnityEngine.Random.Range(0, settings.trails.values.Count)];
      CTrail prefabSpawned = Instantiate(trailCollection.getTrailPrefab(current_trail_id), positionInWorld, Quaternion.identity) as CTrail;
      // Parenting with true keeps the world position just computed.
      prefabSpawned.transform.SetParent(trail_holder, true);
      prefabSpawned.gameObject.SetActive(true);
      prefabSpawned.ball.SetActive(settings.enableBall.value);
      container.trails.Add(prefabSpawned);

      prefabSpawned.ball.transform.position = positionInWorldOther;


      // Every selected dual trail joins the same set, so all of them follow this touch together.
      foreach (int di in settings.trailsDual.values)
      {
        prefabSpawned = Instantiate(trailCollection.getTrailPrefab(di), positionInWorld, Quaternion.identity) as CTrail;
        prefabSpawned.transform.SetParent(trail_holder, true);
        prefabSpawned.gameObject.SetActive(true);
        prefabSpawned.ball.SetActive(settings.enableBall.value);
        container.trails.Add(prefabSpawned);

        prefabSpawned.ball.transform.position = positionInWorldOther;
      }

      if (settings.enablePoolBall.value)
      {
        PoolBall poolBall = FindObjectOfType<PoolBallManager>().addPoolBall(id, positionInWorldOther).GetComponent<PoolBall>();
        poolBall.touch_id = id;
        // The pool ball's overlap events hide this set's trails while it overlaps and show them
        // again afterwards; the set is matched by touch_id.
        poolBall.event_overlap_in += otherElements_event_overlap_in;
        poolBall.event_overlap_out += otherElements_event_overlap_out;
        poolBall.transform.SetParent(transform, true);

        container.listOtherElement.Add(poolBall.gameObject);

      }

      // Add throws if the id is still cached, and that includes a released set whose trails are
      // still fading.
      cachePrefabs.Add(id, container);

    }

    void otherElements_event_overlap_in(int touch_id)
    {
      set_visibility(touch_id, false);
    }

    void otherElements_event_overlap_out(int touch_id)
    {
      set_visibility(touch_id, true);
    }

    void movePrefabAt(int id, Vector2 position)
    {


      if (cachePrefabs.ContainsKey(id))
      {
        Vector3 positionInWorld = cameraTrail.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
        Vector3 positionInWorldOther = cameraCustomElements.ScreenToWorldPoint(new Vector3(position.x, position.y, z));

        foreach (CTrail prefabCached in cachePrefabs[id].trails)
        {
          prefabCached.transform.position = positionInWorld;
          prefabCached.ball.transform.position = positionInWorldOther;
        }


        //change position for other gameobjects
        foreach (GameObject go in cachePrefabs[id].listOtherElement)
        {
          go.transform.position = positionInWorldOther;
        }



      }
      else
      {
        // An id with no cached set gets one here, so a move or continue event for an untracked
        // touch still shows trails.
        spawnPrefabAt(id, position);
      }
    }

    void destroyPrefabAt(int id)
    {

      if (cachePrefabs.ContainsKey(id))
      {
        // Marking the set as released stops pool-ball overlap events from changing its trails'
        // visibility while they fade.
        cachePrefabs[id].isDestroyed = true;
        // The set is removed from the cache once its last trail is gone: a fading trail counts down
        // in its callback, a hidden trail is destroyed straight away and counts down here.
        int trail_count = cachePrefabs[id].trails.Count;
        // For example, a set of three trails with one of them hidden destroys the hidden trail
        // now, leaving the count at 2. The set is removed when the two fades call back.
        foreach (CTrail prefabCached in cachePrefabs[id].trails)
        {

          /* if object is disabled than we should not destroy it using fadeOut(can get errors on terminal) */
          if (prefabCached.gameObject.activeSelf)
          {
            prefabCached.fadeOutAndDestroy(() =>
              {
                trail_count -= 1;
                if (trail_count == 0)
                {
                  cachePrefabs.Remove(id);
                }
              });
          }
          else
          {
            Destroy(prefabCached.gameObject);
            trail_count -= 1;
          }





        }

        // The set is still cached here: fades call back later, and a set of hidden trails is
        // removed below.
        if (cachePrefabs.ContainsKey(id))
        {
          //remove other gameobjects
          foreach (GameObject go in cachePrefabs[id].listOtherElement)
          {
            // Pool balls and other objects are destroyed half a second later instead of fading.
            Destroy(go, 0.5f);
          }

          if (trail_count == 0)
          {
            cachePrefabs.Remove(id);
          }
        }

      }
    }

   
    void set_visibility(int id, bool visible)
    {
      if (cachePrefabs.ContainsKey(id))
      {


        // A released set keeps its current visibility, so an overlap that ends after release
        // neither shows nor hides the fading trails.
        if(cachePrefabs[id].isDestroyed)
        {
          return;
        }
        foreach (CTrail prefabCached in cachePrefabs[id].trails)
        {
          // Hidden trails are deactivated objects, which is why release destroys them directly
          // instead of fading them.
          prefabCached.gameObject.SetActive(visible);
        }


      }
    }

    /// <summary>
    /// Number of sets that destroyPrefabAll is still waiting on; each set decrements it once, when
    /// its last trail is gone.
    /// </summary>
    int totalToDestroy = 0;

    void destroyPrefabAll()
    {
      totalToDestroy = cachePrefabs.Keys.Count;
      // The coroutine runs up to its first yield right away, so with no sets it fires the quit
      // event and destroys this object before the loop below runs.
      StartCoroutine(checkTrailDestroyDone());

      foreach (int id in new List<int>(cachePrefabs.Keys))
      {
        cachePrefabs[id].isDestroyed = true;

        foreach (GameObject go in cachePrefabs[id].listOtherElement)
        {
          Destroy(go, 0.5f);
        }
        int trail_count = cachePrefabs[id].trails.Count;
        foreach (CTrail prefabCached in cachePrefabs[id].trails)
        {
          // A hidden trail can't fade, so it is destroyed at once and counted down here.
          if (!prefabCached.isDestroyed && !prefabCached.gameObject.activeSelf)
          {
            Destroy(prefabCached.gameObject);
            trail_count -= 1;
            if (trail_count == 0)
            {
              totalToDestroy--;
            }
            continue;
          }
          prefabCached.fadeOutAndDestroy(() =>
          {
            trail_count -= 1;
            if (trail_count == 0)
            {
              cachePrefabs.Remove(id);
              totalToDestroy--;
            }
          });
        }

      }


      // The cache is emptied at once. The fade callbacks keep their own counters, so their Remove
      // calls find nothing and only totalToDestroy matters.
      cachePrefabs.Clear();
    }

    /// <summary>
    /// Polls once per frame until every set has counted down.
    /// </summary>
    IEnumerator checkTrailDestroyDone()
    {

      while (totalToDestroy > 0)
      {
        yield return new WaitForEndOfFrame();
      }

      fireEventQuitDone();

      // This runs only after every set has counted down, so no fade callback is still pending when
      // the object goes.
      Destroy(this.gameObject);
    }



    #region touch handling

    public override void onTouchDown(int p, Vector2 vector2)
    {
      spawnPrefabAt(p, vector2);
    }

    public override void onTouchMove(int p, Vector2 vector2)
    {
      movePrefabAt(p, vector2);
    }

    /// <summary>
    /// The base class calls this every frame for every active touch, so sets follow their touches
    /// even between move events.
    /// </summary>
    public override void onTouchContinue(int p, Vector2 vector2)
    {
      movePrefabAt(p, vector2);
    }

    public override void onTouchEnd(int p, Vector2 vector2)
    {

      destroyPrefabAt(p);

    }

    public override void cancelInteractions()
    {
      try
      {
        // Any exception raised while ending the sets is logged instead of propagating to the
        // caller.
        foreach (int fingerID in cachePrefabs.Keys)
        {
          destroyPrefabAt(fingerID);
        }
      }
      catch (Exception ex)
      {
        Debug.LogError(ex);
      }


    }
    #endregion
  }
}
