using UnityEngine.UI;
using quavevio.settings;

namespace quavevio.ui.settings
{
    /// <summary>
    /// Row of a DTS_Horizontal_Group; UI_Settings parents the rows of its items under it.
    /// </summary>
    public class DTS_UI_Horizontal_Group : DTS_UI
    {
        public Text textVariableName;

        public override string getItemType()
        {
            return typeof(DTS_Horizontal_Group).Name;
        }

        public override void present(DTS_Item_Base item)
        {
            textVariableName.text = item.item_name;
        }
    }
}
