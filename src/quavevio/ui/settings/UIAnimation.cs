/*
 * Small animation UI pieces. One is a list row that asks the scene's Timeline to add an instance
 * of its animation id. One is a list that spawns such rows. One is a set that pairs an animation
 * title with its settings widgets and shows or hides them together.
 */
using System.Collections.Generic;
using UnityEngine;
using quavevio.timeline;
using quavevio.settings;
using UnityEngine.UI;

namespace quavevio.ui.settings
{
    public class UIAnimationItem : MonoBehaviour
    {
        public Text ui_text;
        public int animation_id;

        public void addInstance()
        {
            FindObjectOfType<quavevio.timeline.Timeline>().addNewAnimInstance(animation_id);
        }
    }

    public class UIAnimationList : MonoBehaviour
    {
        public UIAnimationItem prefabAnimationItem;
        public void addTextAnimationName(string anim_name, int id)
        {
            // The field is overwritten with each new copy, so every later call clones the previous
            // row and not the original prefab.
            prefabAnimationItem = Instantiate(prefabAnimationItem) as UIAnimationItem;
            prefabAnimationItem.transform.SetParent(transform,false);
            prefabAnimationItem.ui_text.text = anim_name;
            prefabAnimationItem.animation_id = id;
        }
    }

    public class Animation_Settings_UI_SET
    {
        public DTS_UI_Animation uiAnimation;
        /// <summary>
        /// Keyed by settings item, including horizontal groups and their members.
        /// </summary>
        public Dictionary<DTS_Item_Base, DTS_UI> dictSettingsUI = new Dictionary<DTS_Item_Base, DTS_UI>();
        internal void expand(bool isExpanded)
        {
            if (isExpanded)
            {
                foreach (DTS_UI ui_item in dictSettingsUI.Values)
                    ui_item.gameObject.SetActive(true);
            }
            else
            {
                foreach (DTS_UI ui_item in dictSettingsUI.Values)
                    ui_item.gameObject.SetActive(false);
            }
        }
    }
}
