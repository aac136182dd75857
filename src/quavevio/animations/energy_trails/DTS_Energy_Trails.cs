/*
 * Holds the energy-trails options: trail sizes, which trails to use, the background and logo
 * images, and the ball toggles. setToStartValues builds every item with its defaults and
 * registerSettingsItems lays the items out, so they must be built before they are registered.
 */
using UnityEngine;
using System.Collections.Generic;
using quavevio.settings;

namespace quavevio.animations.energy_trails
{
  [System.Serializable]
  public class DTS_Energy_Trails : DTSettings
  {
   
    public DTS_Float_Range size;
    public DTS_Image_Path backgroundImage;
    public DTS_Image_Path logoImage;
    public DTS_Image_List_Multiple_Values trails;
    public DTS_Image_List_Multiple_Values trailsDual;

    public DTS_Float_Range sizePoolBall;
    public DTS_Bool enablePoolBall;
    public DTS_Bool enableLogo;

    public DTS_Bool enableBall;


    /// <summary>
    /// These icon paths are supplied from outside before the start values are built; both trail
    /// pickers are created from trailIcons.
    /// </summary>
    public List<string> trailIcons;
    public List<string> trailIconsDual;


    public override void setToStartValues()
    {
      trails = new DTS_Image_List_Multiple_Values(trailIcons);
      trails.item_name = "Selected Trail(s)";
      // Trail ID 1, the first trail in TrailCollection, is preselected. The dual list starts
      // empty, so no extra trails are spawned until some are chosen.
      trails.values.Add(1);

      trailsDual = new DTS_Image_List_Multiple_Values(trailIcons);
      trailsDual.is_none_enabled = true;
      trailsDual.item_name = "Multiple Trail(s)";
  


      size = new DTS_Float_Range();
      size.valueMin = 2;
      size.valueMax = 5;
      size.item_name = "Trail size";
      size.value = 3;

      sizePoolBall = new DTS_Float_Range();
      sizePoolBall.valueMin = 2;
      sizePoolBall.valueMax = 5;
      sizePoolBall.item_name = "3DObject size";
      // The default is the middle of the 2 to 5 range, which is 3.5.
      sizePoolBall.value = (sizePoolBall.valueMin + sizePoolBall.valueMax) / 2; 


      backgroundImage = new DTS_Image_Path();
      backgroundImage.item_name = "Background Image";
      // The default images are read from a default_images folder under the application's data
      // path.
      backgroundImage.value = Application.dataPath + "/default_images/et_bG.jpg";



      logoImage = new DTS_Image_Path();
      logoImage.item_name = "Logo Image";
      logoImage.value =Application.dataPath + "/default_images/et_logo.png";

      enableBall = new DTS_Bool();
      enableBall.item_name = "Meteors";
      enableBall.value = false;

      enablePoolBall = new DTS_Bool();
      enablePoolBall.item_name = "Pool ball";
      enablePoolBall.value = false;

      enableLogo = new DTS_Bool();
      enableLogo.item_name = "Enable Logo";
      enableLogo.value = true;


    }

    public override void registerSettingsItems()
    {
      //add pool ball to group
      DTS_Horizontal_Group hg = new DTS_Horizontal_Group();
      hg.item_name = "hg";
      hg.listSettingsItems.Add(enableBall);
      hg.listSettingsItems.Add(enablePoolBall);
      this.addSettingsItem(hg);


      hg = new DTS_Horizontal_Group();
      hg.item_name = "hg";
      hg.listSettingsItems.Add(size);
      hg.listSettingsItems.Add(sizePoolBall);
      this.addSettingsItem(hg);

      this.addSettingsItem(trails);
      this.addSettingsItem(trailsDual);

      hg = new DTS_Horizontal_Group();
      hg.item_name = "hg";
      hg.listSettingsItems.Add(enableLogo);
      hg.listSettingsItems.Add(logoImage);
      this.addSettingsItem(hg);

      this.addSettingsItem(backgroundImage);
    }
  }


}
