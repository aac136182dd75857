/*
 * Keeps one world-space point per touch id and draws all of them as a single LineRenderer
 * polyline, in the order the ids first arrived. addPos and removePos only queue work, and Update
 * applies it before rebuilding the renderer, so callers may use them at any time during a frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class LineControl : MonoBehaviour
{
  public Camera cam;
  public LineRenderer lr;
  public List<Vector3> positions = new List<Vector3>();

  public Dictionary<int, int> mapIndex = new Dictionary<int, int>();

  public Vector3 delZ = new Vector3(0,0,10);

  public void clear()
  {
    positions.Clear();
    mapIndex.Clear();

  }

  Dictionary<int, Vector3> toBeAdded = new Dictionary<int, Vector3>();
  public void addPos(int id, Vector3 pos)
  {
    // The queue is keyed by id, so several moves of one touch within a frame collapse to the last
    // position.
    toBeAdded[id] = pos;
  }

  public void taskAddPosListed()
  {
    foreach (int id in toBeAdded.Keys)
    {
      Vector3 pos = toBeAdded[id];

      int position_id;
      if (mapIndex.ContainsKey(id))
      {
        position_id = mapIndex[id];

        positions[position_id] = (cam.ScreenToWorldPoint(pos));

      }
      else
      {
        positions.Add(cam.ScreenToWorldPoint(pos));
        position_id = positions.Count - 1;
        mapIndex.Add(id, position_id);
      }

      positions[position_id] = positions[position_id] + delZ;
    }

    toBeAdded.Clear();
  }

  List<int> toBeRemoved = new List<int>();

  public void removePos(int id)
  {
    toBeRemoved.Add(id);
  }

  public void taskRemovedListed()
  {
    foreach (int id in toBeRemoved)
    {

      // An id that was never added, or was cleared since, has no point to remove.
      if (!mapIndex.ContainsKey(id))
        continue;
      int index_to_remove = mapIndex[id];

      // Indices above the removed one shift down by one to match RemoveAt. With ids 7, 8 and 9 at
      // indices 0, 1 and 2, removing 8 leaves 7 at 0 and 9 at 1.
      foreach (int i in new List<int>(mapIndex.Keys))
      {
        if (mapIndex[i] > index_to_remove)
          mapIndex[i]--;

      }

      positions.RemoveAt(index_to_remove);

   
      mapIndex.Remove(id);

    }
    toBeRemoved.Clear();
  }
  void Start()
  {
   

  }
  void Update()
  {
    // Adds run before removals, so a touch that begins and ends in the same frame is added and
    // then removed again.
    taskAddPosListed();

    taskRemovedListed();

    if (positions.Count > 0)
    {
      lr.SetVertexCount(0);


      int no = 0;
      foreach (Vector3 v in positions)
      {
        lr.SetVertexCount(no+1);
        lr.SetPosition(no++, v);
      }
    }
    else
    {
      lr.SetVertexCount(0);
    }
    
  }


}
