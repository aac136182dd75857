/*
 * Builds the settings panel for the timeline's play-animation keyframes and saves it back. Init
 * maps each widget prefab by the settings type it handles and hooks the Timeline, exit and
 * switch-to-player events. Whenever timeline data loads, presentTimeline parks every existing
 * widget in a cache holder. For each ActionPlayAnimation keyframe it then loads that instance's
 * settings and builds a collapsed title plus widgets, reusing cached widgets before instantiating
 * new ones. Widgets report edits through setSettingsDirty, and saveSettingsImmediate writes each
 * loaded instance and the timeline. Slow actions run through task, which waits two frames behind a
 * loading status.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using quavevio.lib;
using quavevio.settings;
using quavevio.timeline;
using UnityEngine;
using quavevio.admin;
using UnityEngine.UI;
namespace quavevio.ui.settings
{
    public class UI_Settings : MonoBehaviour
    {

        public DTS_UI prefabGroupHorizontal;
        public GameObject settingsHolder;
        public GameObject settingsCacheHolder;

        public StatusFullscreen LoadingSymbol;

        /// <summary>
        /// Loaded settings keyed by package id. saveSettingsImmediate writes exactly these entries,
        /// and presentSettings finds an instance's id here by reference.
        /// </summary>
        public Dictionary<string, DTSettings> dictSettings = new Dictionary<string, DTSettings>();
        public Dictionary<string, Animation_Settings_UI_SET> dict_settings_ui = new Dictionary<string, Animation_Settings_UI_SET>();
        /// <summary>
        /// Parked widgets keyed by their full runtime type name. createSettingsItemUI takes the
        /// first widget of a list and drops the key once the list is empty, so any key present has
        /// at least one widget.
        /// </summary>
        public Dictionary<string, List<DTS_UI>> dict_settings_ui_cache = new Dictionary<string, List<DTS_UI>>();
        public List<DTS_UI_Animation> cache_settings_anim_title_ui = new List<DTS_UI_Animation>();
        /// <summary>
        /// Widget prefabs keyed by the short type name returned by getItemType, matched against
        /// item.GetType().Name.
        /// </summary>
        public Dictionary<string, DTS_UI> dict_settings_ui_modules = new Dictionary<string, DTS_UI>();

        public DTS_UI[] settingsItems;

        public DTS_UI_Animation uiAnimation;

        private bool isDirty;

        public void Init()
        {
            // If two prefabs report the same item type, the first one in settingsItems is kept.
            foreach (DTS_UI module in settingsItems)
            {
                if (!dict_settings_ui_modules.ContainsKey(module.getItemType()))
                    dict_settings_ui_modules.Add(module.getItemType(), module);
            }
            // connectEventHandlers looks up Timeline, ApplicationExit and SwitchAdminPlayer with
            // FindObjectOfType, so these must already exist in the scene when Init runs.
            connectEventHandlers();
        }

        /// <summary>
        /// The two end-of-frame waits let the status show before action runs on the main thread. If
        /// action throws, the hide step is skipped.
        /// </summary>
        public IEnumerator task(Action action, bool showLoadingSymbol, bool deactivateLoadingSymbolAfterDone)
        {
            if (showLoadingSymbol)
                LoadingSymbol.showStatus("Working");
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            action();
            if (showLoadingSymbol && deactivateLoadingSymbolAfterDone)
                LoadingSymbol.hideStatus();
        }

        public void presentTimeline()
        {
            Action action = delegate ()
                            {
                                try
                                {
                                    // Children are copied to a list first, because reparenting
                                    // while enumerating the transform would change the sequence
                                    // being walked.
                                    List<Transform> list = new List<Transform>();
                                    foreach (Transform t in settingsHolder.transform)
                                    {
                                        list.Add(t);
                                    }
                                    foreach (Transform t in list)
                                    {
                                        t.SetParent(settingsCacheHolder.transform);
                                    }

                                    // Title bars and item widgets from the last build go to the
                                    // caches before dict_settings_ui is cleared, so the rebuild
                                    // below can reuse them.
                                    foreach (KeyValuePair<string, Animation_Settings_UI_SET> kvp in dict_settings_ui)
                                    {
                                        cache_settings_anim_title_ui.Add(kvp.Value.uiAnimation);
                                        foreach (DTS_UI ui in kvp.Value.dictSettingsUI.Values)
                                        {
                                            if (!dict_settings_ui_cache.ContainsKey(ui.GetType().ToString()))
                                                dict_settings_ui_cache.Add(ui.GetType().ToString(), new List<DTS_UI>());
                                            dict_settings_ui_cache[ui.GetType().ToString()].Add(ui);
                                            // Group members leave their group row, which may
                                            // be reused without them.
                                            ui.transform.SetParent(settingsCacheHolder.transform);
                                        }
                                    }
                                    dict_settings_ui.Clear();
                                    dictSettings.Clear();
                                    var timeline = FindObjectOfType<Timeline>();
                                    var tld = timeline.timelineData;

                                    // order counts every keyframe, not only animation ones. With
                                    // keyframes [play, other, play], the two titles get orders 0
                                    // and 2.
                                    var order = 0;
                                    foreach (KeyFrameData kd in tld.ListKeyframes)
                                    {
                                        if (kd.action is ActionPlayAnimation)
                                        {
                                            presentKeyframeAction(order, kd);
                                        }
                                        order++;
                                    }
                                }
                                catch (Exception e)
                                {
                                    // Any failure during the rebuild is logged and clears the
                                    // timeline data on the next frame.
                                    Debug.LogError(e);
                                    // Clearing is put off to the next end of frame through a
                                    // coroutine instead of running inside this action.
                                    StartCoroutine(taskClearCorruptedData());
                                }
                            };

            StartCoroutine(task(action, true, true));
        }

        public IEnumerator taskClearCorruptedData()
        {
            yield return new WaitForEndOfFrame();
            FindObjectOfType<Timeline>().clearData();
        }
        void clearAllUI()
        {
            dict_settings_ui.Clear();
            dictSettings.Clear();
        }

        void presentKeyframeAction(int order, KeyFrameData kd)
        {
            var action = kd.action as ActionPlayAnimation;
            // The id from Root keys both dictSettings and dict_settings_ui. Dictionary.Add throws
            // if two keyframes yield the same id, and presentTimeline's catch then clears the
            // data.
            string id = FindObjectOfType<Root>().getPackageID(action.animation_id, action.instance_id);
            DTSettings settings = DTAnimation.loadInstance(id);

            // A null result is still stored under its id, while no UI is built for it.
            dictSettings.Add(id, settings);

            if (settings != null)
            {
                Animation_Settings_UI_SET ui_set = new Animation_Settings_UI_SET();

                if (uiAnimation != null) ui_set.uiAnimation = createAnimationUI(ui_set, order, uiAnimation, settings, kd);

                presentSettings(settings, ui_set);
                // Sets every widget of the set inactive, so each animation starts collapsed until
                // its title toggles it.
                ui_set.expand(false);

                dict_settings_ui.Add(id, ui_set);
            }
        }

        public void presentSettings(DTSettings settings, Animation_Settings_UI_SET ui_set)
        {
            // Looks the instance id up by reference in dictSettings. Settings not stored there
            // leave it empty, and if one object sits under several keys, the last key seen wins.
            string instanceID = string.Empty;
            foreach (string key in dictSettings.Keys)
            {
                if (dictSettings[key] == settings)
                    instanceID = key;
            }
            foreach (DTS_Item_Base item in settings.ListSettingsItems)
            {
                // A group gets a row from prefabGroupHorizontal, and its supported members are
                // parented under that row. Members without a matching prefab are skipped, as are
                // top-level items without one.
                if (item is DTS_Horizontal_Group)
                {
                    var group = item as DTS_Horizontal_Group;
                    ui_set.dictSettingsUI.Add(item, createSettingsItemUI(instanceID, prefabGroupHorizontal, item));
                    foreach (DTS_Item_Base item_in_group in group.listSettingsItems)
                    {

                        if (dict_settings_ui_modules.ContainsKey(item_in_group.GetType().Name))
                            ui_set.dictSettingsUI.Add(item_in_group,
                                    createSettingsItemUI(instanceID, dict_settings_ui_modules[item_in_group.GetType().Name], item_in_group, ui_set.dictSettingsUI[item].transform));
                    }
                }
                else if (dict_settings_ui_modules.ContainsKey(item.GetType().Name))
                    ui_set.dictSettingsUI.Add(item, createSettingsItemUI(instanceID, dict_settings_ui_modules[item.GetType().Name], item));
            }
        }

        /// <summary>
        /// Re-presents existing widgets in place. Each item whose type has a prefab must already be
        /// in ui_set.dictSettingsUI, or the indexer throws. Members inside horizontal groups are
        /// not visited.
        /// </summary>
        public void updateSettings(DTSettings settings, Animation_Settings_UI_SET ui_set)
        {
            foreach (DTS_Item_Base item in settings.ListSettingsItems)
            {
                if (dict_settings_ui_modules.ContainsKey(item.GetType().Name))
                    ui_set.dictSettingsUI[item].present(item);
            }
        }

        public DTS_UI createSettingsItemUI(string instanceID, DTS_UI ui, DTS_Item_Base item)
        {
            return createSettingsItemUI(instanceID, ui, item, settingsHolder.transform);
        }

        /// <summary>
        /// Pooled widgets are used first. Only newly instantiated ones subscribe to eventGotDirty,
        /// so a reused widget keeps the single subscription from its creation. The false argument
        /// to SetParent keeps the widget's local layout under the new parent.
        /// </summary>
        public DTS_UI createSettingsItemUI(string instanceID, DTS_UI ui, DTS_Item_Base item, Transform parent)
        {
            DTS_UI ui_i;
            if (dict_settings_ui_cache.ContainsKey(ui.GetType().ToString()))
            {
                var list = dict_settings_ui_cache[ui.GetType().ToString()];
                ui_i = list[0];
                list.RemoveAt(0);
                if (list.Count == 0)
                    dict_settings_ui_cache.Remove(ui.GetType().ToString());
            }
            else
            {
                ui_i = Instantiate(ui) as DTS_UI;
                ui_i.eventGotDirty += setSettingsDirty;
            }
            ui_i.gameObject.SetActive(true);
            ui_i.transform.SetParent(parent,false);
            ui_i.animationInstanceId = instanceID;
            ui_i.present(item);
            return ui_i;
        }

        /// <summary>
        /// Title bars are pooled the same way. Move and delete handlers are attached only when a
        /// bar is instantiated, while eventToggle is attached to this set's expand after
        /// clearEventHandler on every call.
        /// </summary>
        public DTS_UI_Animation createAnimationUI(Animation_Settings_UI_SET ui_set, int order, DTS_UI_Animation ui, DTSettings settings, KeyFrameData kd)
        {
            DTS_UI_Animation ui_i;
            if (cache_settings_anim_title_ui.Count > 0)
            {
                ui_i = cache_settings_anim_title_ui[0];
                cache_settings_anim_title_ui.RemoveAt(0);
            }
            else
            {
                ui_i = Instantiate(ui) as DTS_UI_Animation;
                ui_i.eventMoveUP += moveUp;
                ui_i.eventMoveDown += moveDown;
                ui_i.eventDelete += deleteInstance;
            }
            ui_i.clearEventHandler();
            ui_i.eventToggle += ui_set.expand;
            ui_i.gameObject.SetActive(true);
            ui_i.transform.SetParent(settingsHolder.transform,false);
            ui_i.present(order, settings, kd);
            return ui_i;
        }

        internal void deleteInstance(DTS_UI_Animation d)
        {
            Action action = delegate ()
                            {
                                FindObjectOfType<quavevio.timeline.Timeline>().removeInstance(d.myID);

                            };
            // With false, the loading status stays shown after the Timeline call returns. moveUp
            // and moveDown work the same way.
            StartCoroutine(task(action, true, false));
        }

        internal void moveUp(DTS_UI_Animation d)
        {
            Action action = delegate ()
                            {
                                FindObjectOfType<quavevio.timeline.Timeline>().moveUP(d.myID);
                            };
            StartCoroutine(task(action, true, false));
        }

        internal void moveDown(DTS_UI_Animation d)
        {
            Action action = delegate ()
                            {
                                FindObjectOfType<quavevio.timeline.Timeline>().moveDown(d.myID);
                            };
            StartCoroutine(task(action, true, false));
        }

        /// <summary>
        /// Set by every widget's eventGotDirty and reset by a save or a clear.
        /// </summary>
        public void setSettingsDirty()
        {
            isDirty = true;
        }

        public void saveSettings()
        {
            Action action = delegate ()
                            {
                                saveSettingsImmediate();
                            };

            StartCoroutine(task(action, true, true));
        }

        public void play()
        {
            FindObjectOfType<SwitchAdminPlayer>().switchToPlayer();
        }
        public void backToAdmin()
        {
            FindObjectOfType<SwitchAdminPlayer>().switchToAdmin();
        }

        /// <summary>
        /// Writes every instance in dictSettings, including ones that have no UI, then the
        /// timeline, and then resets the dirty flag.
        /// </summary>
        public void saveSettingsImmediate()
        {
            foreach (string key in dictSettings.Keys)
            {
                DTAnimation.saveInstance(key, dictSettings[key]);
            }
            FindObjectOfType<Timeline>().saveTimeLine();
            isDirty = false;
        }

        public void clearSettings()
        {
            Action action = delegate ()
                            {
                                FindObjectOfType<Timeline>().clearData();
                                // The flag is reset inside the action, after clearData has run.
                                isDirty = false;
                            };

            StartCoroutine(task(action, true, true));
        }

        public void exit()
        {
            Application.Quit();
        }

        void connectEventHandlers()
        {
            // Each load of timeline data rebuilds the whole panel through presentTimeline.
            FindObjectOfType<Timeline>().eventTimelineDataLoaded += presentTimeline;
            // Exit and switching to the player save synchronously, not through task, so the write
            // is done before each handler returns.
            FindObjectOfType<ApplicationExit>().eventApplicationExit += delegate ()
                          {
                              saveSettingsImmediate();
                          };
            FindObjectOfType<SwitchAdminPlayer>().eventSwitchToPlayer += delegate ()
                       {
                           saveSettingsImmediate();
                       };
        }
    }
}
