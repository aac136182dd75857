/*
 * Supplies the energy-trails settings with icon paths for the trail pickers. The main list is
 * numbered from 1 and the dual list from 0, and each has NumberOfThumbnails entries.
 */
using UnityEngine;
using System.Collections.Generic;
using quavevio.settings;


namespace quavevio.animations.energy_trails
{
  public class DTA_Energy_Trails_Info : DTAnimationInfo
  {
    #region fields and properties

    private List<string> _trailIconsPath;
    private List<string> _trailIconsPathDual;

    public int NumberOfThumbnails = 13;

    public int NumberOfThumbnailsDual = 13;

    public string folder_tumbnail_trails = "animations/energy_trails/images/";

    [HideInInspector]
    public List<string> trailIconsPath
    {
      get
      {


        // The list is rebuilt on every get, so a value assigned through the setter is replaced.
        // With 13 thumbnails, the paths end in 1 to 13, matching trail IDs 1 to 13.
        _trailIconsPath = new List<string>();
        for (int i = 0; i < NumberOfThumbnails; i++)
        {
          _trailIconsPath.Add(folder_tumbnail_trails + (i + 1));
        }
        return _trailIconsPath;
      }
      set
      {
        _trailIconsPath = value;
      }
    }

    [HideInInspector]
    public List<string> trailIconsPathDual
    {
      get
      {


        // Unlike the main list, this one is built once and kept, unless it is emptied or set to
        // null.
        if (_trailIconsPathDual == null || _trailIconsPathDual.Count == 0)
        {
          //dual
          _trailIconsPathDual = new List<string>();
          for (int i = 0; i < NumberOfThumbnails; i++)
          {
            _trailIconsPathDual.Add(folder_tumbnail_trails + i);
          }
        }

        return _trailIconsPathDual;


      }
      set
      {
        _trailIconsPathDual = value;
      }
    }
    #endregion


    public override DTSettings create_settings_instance()
    {
      Debug.Log("creat an instance of settings");
      DTS_Energy_Trails settings = new DTS_Energy_Trails();
      settings.trailIcons = trailIconsPath;
      settings.trailIconsDual = trailIconsPathDual;
      settings.initialize();
      return settings;
    }
  }
}
