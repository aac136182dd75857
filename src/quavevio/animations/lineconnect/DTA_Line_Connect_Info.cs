/*
 * Creates and initializes the settings object for the line-connect animation.
 */
using UnityEngine;
using quavevio.settings;

namespace quavevio.animations.lineconnect
{
  public class DTA_Line_Connect_Info : DTAnimationInfo
  {
   
    public override DTSettings create_settings_instance()
    {
      DTS_Line_Connect settings = new DTS_Line_Connect();
      settings.initialize();
      return settings;
    }
  }
}
