/*
 * Test screen for the trail collection. It loads an optional background image at start, lets the
 * arrow keys step through the trails with a toast showing the choice, and lets UI toggles switch
 * TouchScript input sources on and off.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using quavevio.animations.energy_trails;
using quavevio.lib;

namespace quavevio.animation.energy_trails.trial
{
	public class TestUI : MonoBehaviour
	{
    public Toast trailNo;

    public TrailCollection trailCollection;
    public Text textCurrentTrail;

    public Image spriteBackgroud;

    public GameObject touchSettings;

    public TouchScript.InputSources.Win7TouchInput win7TouchInput;
    public TouchScript.InputSources.MouseInput mouseInput;
    public TouchScript.InputSources.Win8TouchInput win8TouchInput;


    public Toggle toggleMouse;
    public Toggle toggleWin7;
    public Toggle toggleWin8;

    // Use this for initialization
    void Awake ()
    {
      string filePath = Application.dataPath +"/BG.jpg";

      if (File.Exists(filePath))
      {
        byte[] byteFile = File.ReadAllBytes(filePath);

        // The 1x1 texture is only a placeholder: LoadImage resizes it to the file's dimensions, so
        // the sprite rectangle covers the whole image, with its pivot at the centre.
        Texture2D texture = new Texture2D(1,1);
        texture.LoadImage(byteFile);
        spriteBackgroud.sprite =  Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
      }
    }
	
    void Update()
    {
      if (Input.GetKeyDown(KeyCode.LeftArrow))
      {
        trailCollection.switchToPrevTrail();

        trailNo.showStatus("Current trail: " + (trailCollection.currentTrailID + 1));

      }
      else if (Input.GetKeyDown(KeyCode.RightArrow))
      {
        trailCollection.switchToNextTrail();

        trailNo.showStatus("Current trail: " + (trailCollection.currentTrailID + 1));
      }
    }

    public void onToggleChangedMouse()
    {
      // Each toggle callback flips the source's current enabled state and does not read the
      // toggle's value, so the two stay in step only while every change goes through the toggle.
      mouseInput.enabled = !mouseInput.enabled;
    }
    
    public void onToggleChangedWin8()
    {
      win8TouchInput.enabled = !win8TouchInput.enabled;
    }
    
    public void onToggleChangedWin7()
    {
      win7TouchInput.enabled = !win7TouchInput.enabled;
    }
	}
}
