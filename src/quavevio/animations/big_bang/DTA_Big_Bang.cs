/*
 * Defines a touch-driven animation: an info class that builds its settings, a settings class with
 * defaults arranged in groups, and the animation itself. Initialize_Anim_To_Settings copies the
 * settings into public fields, loads the logo and background sprites and sizes the camera. Touch
 * callbacks spawn, move and tear down one bangPrefab instance per touch id in cachePrefabs. Start
 * doubles the time scale, and the quit and destroy paths restore it.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using quavevio.settings;
using quavevio.admin;
using quavevio.utils;
using quavevio.animations.lib;

namespace quavevio.animations.big_bang 
{
	public class DTA_Big_Bang_Info : DTAnimationInfo
	{
		public override DTSettings create_settings_instance ()
		{
			UnityEngine.Debug.Log("creat an instance of settings");
			var settings = new DTS_Big_Bang();
			settings.initialize();
			return settings;
		}
	}


	[Serializable]
	public class DTS_Big_Bang : DTSettings
	{
		public DTS_Image_Path backgroundImage ;
		
		public DTS_Int particle_count;
		public DTS_Int glow_particle_count;
		
		public DTS_Int explosion_speed; // 50
		public DTS_Int follow_speed; // 40
		public DTS_Int implosion_speed; // 50
		
		public DTS_Float_Range sizeAnim; // 80

		public DTS_Float_Range orbit_distance; // 15
		public DTS_Float_Range bloom_amount; //0.182f
		public DTS_Float_Range dirt_amount;// 0.45f

		public DTS_Bool enable_center_cube; // true

		public DTS_Bool showLogo;

		public DTS_Image_Path logoImage ;

		public DTS_Image_Path bgImage ;
		/// <summary>
		/// Builds each item afresh, so calling it again discards earlier values. For float ranges,
		/// valueMin and valueMax bound the value; for example, orbit distance defaults to 15 within
		/// 2–40.
		/// </summary>
		public override void setToStartValues ()
		{
			particle_count = new DTS_Int();
			particle_count.item_name = "Particle Count";
			particle_count.value  = 15;

			glow_particle_count = new DTS_Int();
			glow_particle_count.item_name = "Glowing Particle Count";
			glow_particle_count.value  = 8;

			explosion_speed = new DTS_Int();
			explosion_speed.item_name = "Explosion Speed";
			explosion_speed.value  = 50;

			follow_speed = new DTS_Int();
			follow_speed.item_name = "Follow Speed";
			follow_speed.value  = 40;

			implosion_speed = new DTS_Int();
			implosion_speed.item_name = "Implosion Speed";
			implosion_speed.value  = 50;


			sizeAnim = new DTS_Float_Range();
			sizeAnim.item_name = "Animation Size";
			sizeAnim.valueMin = 70.0f;
			sizeAnim.valueMax = 120.0f;
			sizeAnim.value  = 80.0f;


			orbit_distance = new DTS_Float_Range();
			orbit_distance.item_name = "Orbit Distance";
			orbit_distance.valueMin = 2.0f;
			orbit_distance.valueMax = 40.0f;
			orbit_distance.value = 15.0f;


			bloom_amount = new DTS_Float_Range();
			bloom_amount.item_name = "Bloom Amount";
			bloom_amount.valueMin = 0.0f;
			bloom_amount.valueMax = 0.4f;
			bloom_amount.value = 0.182f;

			dirt_amount = new DTS_Float_Range();
			dirt_amount.item_name = "Dirt Amount";
			dirt_amount.valueMin = 0.0f;
			dirt_amount.valueMax = 0.95f;
			dirt_amount.value = 0.45f;


			enable_center_cube = new DTS_Bool();
			enable_center_cube.item_name = "Enable Center Cube";
			enable_center_cube.value = true;




			showLogo = new DTS_Bool();
			showLogo.item_name = "Show logo";
			showLogo.value  = true;


			logoImage = new DTS_Image_Path();
			logoImage.item_name = "Logo Image";
			// Default images resolve under Application.dataPath, which points to different folders
			// in the editor and in a built player.
			logoImage.value  = Application.dataPath + "/default_images/bb_logo.png";


			bgImage = new DTS_Image_Path();
			bgImage.item_name = "Background Image";
			bgImage.value  = Application.dataPath + "/default_images/bb_bg.jpg";
			
		}
		/// <summary>
		/// The order of the addSettingsItem calls sets the order of the items. Each
		/// DTS_Horizontal_Group bundles two or three related items, while the center-cube toggle
		/// and the background image are added alone.
		/// </summary>
		public override void registerSettingsItems ()
		{
			DTS_Horizontal_Group hg = new DTS_Horizontal_Group();
			hg.item_name = "hg";
			hg.listSettingsItems.Add(sizeAnim);
			hg.listSettingsItems.Add(orbit_distance);
			
			addSettingsItem (hg);
			
			hg = new DTS_Horizontal_Group();
			hg.item_name = "hg";
			hg.listSettingsItems.Add(particle_count);
			hg.listSettingsItems.Add(glow_particle_count);
			
			addSettingsItem (hg);
			
			hg = new DTS_Horizontal_Group();
			hg.item_name = "hg";
			hg.listSettingsItems.Add(explosion_speed);
			hg.listSettingsItems.Add(follow_speed);
			hg.listSettingsItems.Add(implosion_speed);
			
			addSettingsItem (hg);
			
			hg = new DTS_Horizontal_Group();
			hg.item_name = "hg";
			hg.listSettingsItems.Add(bloom_amount);
			hg.listSettingsItems.Add(dirt_amount);
			
			addSettingsItem (hg);

			addSettingsItem (enable_center_cube);
			
			hg = new DTS_Horizontal_Group();
			hg.item_name = "hg";
			hg.listSettingsItems.Add(showLogo);
			hg.listSettingsItems.Add(logoImage);
			
			addSettingsItem (hg);

			addSettingsItem (bgImage);
		}
	}

	public class DTA_Big_Bang : DTA_Touchables_Points
	{
		/// <summary>
		/// Maps a touch id to its live bangPrefab instance. An entry is added on spawn and removed
		/// on touch end, on cancel, or all at once during full teardown.
		/// </summary>
		[HideInInspector]
		public Dictionary<int , GameObject > cachePrefabs = new Dictionary<int, GameObject> ();

		public GameObject bangPrefab;
		
		public int z = 0;
		
		Root root;

		public Camera sceneCamera;

		float camera_size_init = 3f;
		public float camera_size_anim= 50f; 


		public SpriteFromFile LogoSprite;
		public SpriteFromFile bgSprite;
		public int settings_particle_count ;
		public int settings_glow_particle_count ;

		public float settings_bloom_amount ;
		public float settings_dirt_amount;
		public float settings_orbit_distance;

		public int  settings_explosion_speed; // 50
		public int  settings_implosion_speed; // 50
		public int settings_follow_speed; // 40

		public bool settings_enable_cube;
		
		public override System.Type getSettingsType ()
		{
			return typeof(DTS_Big_Bang);
		}
		void Start ()
		{
			// The game speed is doubled while this animation lives. destroy_big_bang_gameobject
			// and OnDestroy restore the saved value, so anything driven by Time runs twice as fast
			// until then.
			previousTimeScale = Time.timeScale;
			Time.timeScale = 2.0f;
		}
		void Update ()
		{
		}

		public override void Initialize_Anim_To_Settings ()
		{
			// The cast throws InvalidCastException if settings is any other DTSettings type.
			DTS_Big_Bang st = (DTS_Big_Bang)settings; 

			settings_particle_count = st.particle_count.value;
			settings_glow_particle_count = st.glow_particle_count.value;
			
			settings_explosion_speed = st.explosion_speed.value;
			settings_follow_speed  = st.follow_speed.value;
			settings_implosion_speed = st.implosion_speed.value;
			
			
			settings_orbit_distance = st.orbit_distance.value;

			settings_bloom_amount = st.bloom_amount.value;
			settings_dirt_amount = st.dirt_amount.value;
			
			settings_enable_cube = st.enable_center_cube.value;


			// When the logo is turned off, its object is deactivated and no logo file is loaded.
			if(st.showLogo.value ) {
				LogoSprite.filePath = st.logoImage.value ;
				LogoSprite.load (true );
				LogoSprite.targetImage.SetNativeSize();
			}else{
				LogoSprite.gameObject.SetActive (false);
			}

			bgSprite.filePath = st.bgImage.value ;
			bgSprite.load(true);
			bgSprite.targetImage.SetNativeSize();


			// The orthographic size is computed by Utility.range from sizeAnim's bounds and
			// current value, with the min and max passed in both orders.
			sceneCamera.orthographicSize = Utility.range (st.sizeAnim.valueMin , st.sizeAnim.valueMax , st.sizeAnim.valueMax, st.sizeAnim.valueMin,st.sizeAnim.value );

			root = FindObjectOfType<Root>();
		}
		public override void onTouchDown (int p, Vector2 vector2)
		{
			spawnPrefabAt (p, vector2);
		}
		/// <summary>
		/// Moves and continues both route through movePrefabAt, so either one can create an
		/// instance.
		/// </summary>
		public override void  onTouchMove(int p, Vector2 vector2){
			movePrefabAt (p, vector2);
		}
		public override void onTouchContinue (int p, Vector2 vector2)
		{
			movePrefabAt (p, vector2);
		}
		public override void onTouchEnd (int p, Vector2 vector2)
		{			
			destroyPrefabAt (p);
		}
		void spawnPrefabAt (int id, Vector2 position)
		{
			// With sceneCamera orthographic, z only sets the depth of the point along the view
			// axis; it defaults to 0.
			var worldPosition = sceneCamera.ScreenToWorldPoint (new Vector3 (position.x, position.y, z));
			var o = Instantiate (bangPrefab, worldPosition, Quaternion.identity) as GameObject;
			o.transform.SetParent(gameObject.transform);
			// Add throws ArgumentException if this id already has an instance.
			cachePrefabs.Add (id, o);
		}
		void movePrefabAt (int id , Vector2 position) {



			// A move for an id with no instance spawns one, so a touch whose down event was missed
			// still shows.
			if (cachePrefabs.ContainsKey (id)) {
				var o = cachePrefabs [id];

				var worldPosition = sceneCamera.ScreenToWorldPoint (new Vector3 (position.x, position.y, z));

				o.transform.position = worldPosition;

			} else {

				spawnPrefabAt (id, position);
			}
		}
		void destroyPrefabAt (int id )
		{
			if (cachePrefabs.ContainsKey (id)) {
				var o = cachePrefabs [id];
				// The instance tears itself down through SENBDLMainCube.destroyAll. The entry is
				// dropped at once, so a later move with the same id spawns a new instance.
				o.GetComponent<SENBDLMainCube>().destroyAll(delegate {
				});
				cachePrefabs.Remove(id);
			}
		}


		void destroyPrefabAll ()
		{
			// Counts the pending teardowns, and each destroyAll callback lowers the count. With no
			// instances, the animation quits at once.
			totalToDestroy =cachePrefabs.Keys.Count;
			if (totalToDestroy<=0) {
				destroy_big_bang_gameobject ();
				return;

			} else {
				foreach (var idx in cachePrefabs.Keys) {	
					try {				
						cachePrefabs [idx].GetComponent<SENBDLMainCube> ().destroyAll (delegate {
							totalToDestroy--;
						});
					} catch {
						// If an instance lacks SENBDLMainCube or destroyAll throws, the count is
						// zeroed so the wait below ends instead of stalling.
						totalToDestroy = 0;
					}
				}
				// The coroutine reads only totalToDestroy, so clearing the map right after it
				// starts does not affect the wait.
				StartCoroutine (check_all_prefabs_are_destroyed ());
				cachePrefabs.Clear ();
			}
		}
		int totalToDestroy ;
		float previousTimeScale;
		IEnumerator check_all_prefabs_are_destroyed(){
			// Skips one frame, then checks at each end of frame until the count drops to zero or
			// below.
			yield return 0;

			while (totalToDestroy>0) {
				yield return new WaitForEndOfFrame ();
			}
			destroy_big_bang_gameobject ();
		}
		/// <summary>
		/// Restores the time scale and calls fireEventQuitDone before destroying the object.
		/// OnDestroy then sets the same time scale again.
		/// </summary>
		void destroy_big_bang_gameobject(){
			Time.timeScale = previousTimeScale;
			fireEventQuitDone ();
			Destroy (gameObject);

		}

		/// <summary>
		/// Runs on every destruction path, restoring the saved time scale and releasing both
		/// sprites.
		/// </summary>
		void OnDestroy(){
			Time.timeScale = previousTimeScale;
			bgSprite.destroy ();
			LogoSprite.destroy ();
		}


		public override void cancelInteractions ()
		{			
			try {
				// ToList copies the keys first, because destroyPrefabAt removes entries from
				// cachePrefabs during the loop.
				foreach (var idx in cachePrefabs.Keys.ToList ()) {
					destroyPrefabAt(idx);
				}
			} catch (Exception e) {
				UnityEngine.Debug.LogError(e);
			}

		}
	}
	
}
