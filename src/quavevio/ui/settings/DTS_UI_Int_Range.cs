using UnityEngine;
using quavevio.timeline;
using quavevio.settings;
using UnityEngine.UI;

namespace quavevio.ui.settings
{
    /// <summary>
    /// Settings row that edits a bounded whole number with a slider.
    /// </summary>
    public class DTS_UI_Int_Range : DTS_UI
    {
        public Text textVariableName;
        public Slider slider;
        DTS_Int_Range settingsItem;

        public override string getItemType()
        {
            return typeof(DTS_Int_Range).Name;
        }
        void Start()
        {
            var eventSum = new Slider.SliderEvent();
            eventSum.AddListener(SubmitName);
            slider.onValueChanged = eventSum;
        }

        public override void present(DTS_Item_Base item)
        {
            settingsItem = item as DTS_Int_Range;
            textVariableName.text = item.item_name;
            // Min and max are set before value so the slider clamps to the item's own range, not
            // the range of the last item shown. Setting them can clamp the slider and submit into
            // the item, so its value is read first.
            int value = settingsItem.value;
            slider.minValue = settingsItem.valueMin;
            slider.maxValue = settingsItem.valueMax;
            slider.value = value;
        }

        void SubmitName(float arg0)
        {
            Debug.Log("submit slider");
            // The cast truncates toward zero, so 3.9 gives 3.
            settingsItem.value = (int)arg0;
            triggerGotDirty();
        }
    }
}
