/*
 * Settings type for the line-connect animation; it sets no start values and registers no items.
 */
using UnityEngine;
using quavevio.settings;

namespace quavevio.animations.lineconnect
{
  [System.Serializable]
  public class DTS_Line_Connect : DTSettings
  {
    public override void setToStartValues()
    {
    
    }

    public override void registerSettingsItems()
    {
    
    }
  }


}
