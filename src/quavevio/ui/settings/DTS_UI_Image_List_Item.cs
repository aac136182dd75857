using System;
using UnityEngine;
using UnityEngine.UI;

namespace quavevio.ui.settings
{
    /// <summary>
    /// One image of an image list row. A click marks it and reports it to the row, which adds its id
    /// to the values or removes it.
    /// </summary>
    public class DTS_UI_Image_List_Item : MonoBehaviour
    {
        public Image image;
        public GameObject selectedMark;

        [HideInInspector]
        public int id;

        public event Action<DTS_UI_Image_List_Item> eventSelected;

        public void setImage(Sprite sprite)
        {
            image.sprite = sprite;
        }

        public void select()
        {
            selectedMark.SetActive(true);
        }

        public void deselect()
        {
            selectedMark.SetActive(false);
        }

        public void click()
        {
            if (!selectedMark.activeSelf)
                select();
            if (eventSelected != null)
                eventSelected(this);
        }
    }
}
