/*
 * A settings row for one DTS_Bool. present keeps the item and shows its name and value. toggle
 * writes the new state to both the toggle and the item, then reports the change through
 * triggerGotDirty.
 */
using UnityEngine;
using quavevio.settings;
using UnityEngine.UI;

namespace quavevio.ui.settings
{
    /// <summary>
    /// Settings row that turns an option on or off with a toggle.
    /// </summary>
    public class DTS_UI_Bool : DTS_UI
    {
        public Text textVariableName;
        public Toggle toggleValue;
        DTS_Bool settingsItem;

        public override string getItemType()
        {
            return typeof(DTS_Bool).Name;
        }

        public override void present(DTS_Item_Base item)
        {
            // present must run before toggle, since settingsItem starts as null.
            settingsItem = item as DTS_Bool;
            textVariableName.text = item.item_name;
            toggleValue.isOn = settingsItem.value;
        }

        public void toggle(bool isOn)
        {
            Debug.Log("submit toggle");
            toggleValue.isOn = isOn;
            settingsItem.value = isOn;
            triggerGotDirty();
        }
    }
}
