using UnityEngine;

namespace quavevio.animations.energy_trails
{
  /// <summary>
  /// Holds the trail templates found under this object. They are switched off on Awake so that only
  /// instantiated copies become visible.
  /// </summary>
  public class TrailCollection : MonoBehaviour
  {
    public CTrail[] trails;

    public int currentTrailID = 0;

    // Use this for initialization
    void Awake()
    {
      trails = GetComponentsInChildren<CTrail>();

      foreach (CTrail trail in trails)
      {
        trail.gameObject.SetActive(false);
      }
    }


    /// <summary>
    /// Gets the trail prefab.
    /// </summary>
    /// <returns>The trail prefab.</returns>
    public CTrail getTrailPrefab()
    {
      // Ids are 1-based and 0 means random. An id larger than the count returns null.
      if (currentTrailID == 0)
      {
        return trails[UnityEngine.Random.Range(0, trails.Length)];
      }
      else if (trails.Length >= currentTrailID)
      {
        return trails[currentTrailID - 1];
      }

      return null;
    }

    /// <summary>
    /// Gets the trail prefab.
    /// </summary>
    /// <returns>The trail prefab.</returns>
    public CTrail getTrailPrefab(int trailID)
    {
      if (trailID == 0)
      {
        return trails[UnityEngine.Random.Range(0, trails.Length)];
      }
      else if (trails.Length >= trailID)
      {
        return trails[trailID - 1];
      }

      return null;
    }

    /// <summary>
    /// Switchs to next trail.
    /// </summary>
    public void switchToNextTrail()
    {
      // Cycles 0,1..N,0, where 0 is the random choice.
      currentTrailID += 1;

      if (currentTrailID >= trails.Length+1)
      {
        currentTrailID = 0;
      }
    }

    /// <summary>
    /// Switchs to prev trail.
    /// </summary>
    public void switchToPrevTrail()
    {
      currentTrailID -= 1;

      if (currentTrailID < 0)
      {
        currentTrailID = trails.Length;
      }
    }

    /// <summary>
    /// Sets the trail.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void setTrail(int id)
    {
      currentTrailID = id;
    }
  }
}
