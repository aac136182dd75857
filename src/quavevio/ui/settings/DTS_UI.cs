using System;
using UnityEngine;
using quavevio.settings;

namespace quavevio.ui.settings
{
    /// <summary>
    /// Settings row: shows one settings item of an instance and reports when the user changes it.
    /// </summary>
    public abstract class DTS_UI : MonoBehaviour
    {
        [HideInInspector]
        public string animationInstanceId;

        public event Action eventGotDirty;

        public abstract string getItemType();

        public abstract void present(DTS_Item_Base item);

        protected void triggerGotDirty()
        {
            if (eventGotDirty != null)
                eventGotDirty();
        }
    }
}
