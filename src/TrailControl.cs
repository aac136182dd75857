using UnityEngine;
using System.Collections.Generic;
using quavevio.animations.energy_trails;

/// <summary>
/// Test helper: one random trail per touch id, removed without a fade.
/// </summary>
public class TrailControl : MonoBehaviour
{

  public TrailCollection trailCollection;
  public Transform trail_holder;
  public Camera cam;
  public Vector3 delZ = new Vector3(0, 0, 10);

  Dictionary<int, CTrail> trails = new Dictionary<int, CTrail>();

  // Use this for initialization
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }

  public void addPos(int id, Vector3 position)
  {

    // The screen point has z 0, so the offset puts the trail 10 units in front of the camera.
    position = cam.ScreenToWorldPoint(position);
    position += delZ;
    if (trails.ContainsKey(id))
    {
      trails[id].transform.position = position;
    }
    else
    {
      // The random id 0..12 covers random mode (0) and trails 1..12.
      CTrail prefabSpawned = Instantiate(trailCollection.getTrailPrefab(UnityEngine.Random.Range(0, 13)), position, Quaternion.identity) as CTrail;
      prefabSpawned.transform.SetParent(trail_holder, false);
      // Parenting with worldPositionStays=false moves the object, so the world position is set
      // again afterwards.
      prefabSpawned.transform.position = position;
      prefabSpawned.gameObject.SetActive(true);
      prefabSpawned.ball.SetActive(false);
      trails.Add(id, prefabSpawned);
    }
  }

  public void removePos(int id)
  {

    // An id that was never added, such as a touch that began before this animation, has no trail.
    if (trails.ContainsKey(id))
    {
      Destroy(trails[id].gameObject);
      trails.Remove(id);
    }
  }
}
