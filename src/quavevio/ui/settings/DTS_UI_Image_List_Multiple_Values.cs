/*
 * Shows a multi-choice image setting as a row of selectable image tiles and keeps the item's
 * values list in step with clicks. present clears the old tiles, builds one tile per image path
 * loaded from Resources, and marks the tiles whose index is already in values. A click on a tile
 * calls select, which toggles that index and raises the dirty event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using quavevio.settings;
using UnityEngine.UI;

namespace quavevio.ui.settings
{
    public class DTS_UI_Image_List_Multiple_Values : DTS_UI
    {
        public Text textVariableName;

        DTS_Image_List_Multiple_Values settingsItem;
        public DTS_UI_Image_List_Item prefabImage;

        public GameObject holderImages;

        [HideInInspector]
        public List<DTS_UI_Image_List_Item> list_ui_items = new List<DTS_UI_Image_List_Item>();

        void Awake()
        {
            
        }

        public override string getItemType()
        {
            return typeof(DTS_Image_List_Multiple_Values).Name;
        }
        public override void present(DTS_Item_Base item)
        {
            settingsItem = item as DTS_Image_List_Multiple_Values;
            textVariableName.text = item.item_name;

            // The prefab is skipped in case it sits under the holder, because every new tile is
            // copied from it.
            foreach (Transform t in holderImages.transform)
            {
                if (t != prefabImage.transform)
                    Destroy(t.gameObject);
            }

            list_ui_items.Clear();
            int idx = 0;
            foreach (string img in settingsItem.ImageList)
            {
                var image = Instantiate(prefabImage) as DTS_UI_Image_List_Item;
                list_ui_items.Add(image);
                image.transform.SetParent(holderImages.transform,false);
                image.setImage(Resources.Load<Sprite>(img));
                // A tile's id is its position in ImageList: the third path gets id 2, and values
                // stores these ids.
                image.id = idx++;
                if(settingsItem.values.Contains(image.id))
                    image.select();

                image.eventSelected +=select;
            }
            foreach(DTS_UI_Image_List_Item it in list_ui_items)
                it.gameObject.SetActive(true);
        }

        IEnumerator activateItems()
        {
            yield return new WaitForEndOfFrame();
            foreach (DTS_UI_Image_List_Item it in list_ui_items)
                it.gameObject.SetActive(true);
        }
        /// <summary>
        /// Removal is refused when it would drop below the minimum count. For example, with
        /// is_none_enabled false and values {2}, Count 1 is not greater than 1, so tile 2 stays
        /// selected. The dirty event fires whether or not anything changed.
        /// </summary>
        internal void select(DTS_UI_Image_List_Item selected_item)
        {
            if (settingsItem.values.Contains(selected_item.id))
            {
                if (settingsItem.values.Count>(settingsItem.is_none_enabled?0:1))
                {
                    selected_item.deselect();
                    settingsItem.values.Remove(selected_item.id);
                }
            }
            else
            {
                settingsItem.values.Add(selected_item.id);
            }
            triggerGotDirty();
        }
    }
}
