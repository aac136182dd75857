/*
 * Shows an integer setting in a text field and, when editing ends, writes a parsed entry back into
 * the item and raises the dirty event.
 */
using System; 
using UnityEngine;
using quavevio.timeline;
using quavevio.settings;
using UnityEngine.UI;

namespace quavevio.ui.settings
{
    public class DTS_UI_Int : DTS_UI
    {
        public Text textVariableName;
        public InputField inputValue;
        DTS_Int settingsItem;

        public override string getItemType()
        {
            return typeof(DTS_Int).Name;
        }

        void Awake()
        {
            var eventSum = new InputField.SubmitEvent();
            eventSum.AddListener(Submit);
            // Assigning a new SubmitEvent replaces onEndEdit as a whole, so any listeners set on
            // the field before are dropped and Submit is its only handler.
            inputValue.onEndEdit = eventSum;
        }
        public override void present(DTS_Item_Base item)
        {
            settingsItem = item as DTS_Int;
            textVariableName.text = item.item_name;
            inputValue.text = settingsItem.value+String.Empty;
        }

        void Submit(string arg0)
        {
            Debug.Log("submit");
            int value;
            // Empty or non-numeric text leaves the value and dirty flag as they were, and the field
            // shows the value again.
            if (!int.TryParse(arg0, out value))
            {
                inputValue.text = settingsItem.value + String.Empty;
                return;
            }
            settingsItem.value = value;
            triggerGotDirty();
        }

    }
}
