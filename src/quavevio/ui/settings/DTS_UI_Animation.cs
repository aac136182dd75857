/*
 * Title row that forwards its move, delete and toggle button actions as events carrying itself, so
 * the holder can tell which block acted.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using quavevio.settings;
using quavevio.timeline;

namespace quavevio.ui.settings
{
    /// <summary>
    /// Title row of one instance's block: its name, its move and delete buttons, and the toggle that
    /// expands the block. myID is the order of its keyframe.
    /// </summary>
    public class DTS_UI_Animation : MonoBehaviour
    {
        public Text textInstanceName;
        public Toggle toggleExpand;

        [HideInInspector]
        public int myID;

        public event Action<DTS_UI_Animation> eventMoveUP;
        public event Action<DTS_UI_Animation> eventMoveDown;
        public event Action<DTS_UI_Animation> eventDelete;
        public event Action<bool> eventToggle;

        /// <summary>
        /// Fills the row for a rebuilt list: order becomes myID, the name is shown and the block
        /// starts collapsed.
        /// </summary>
        public void present(int order, DTSettings settings, KeyFrameData kd)
        {
            myID = order;
            textInstanceName.text = settings.instance_name;
            toggleExpand.isOn = false;
        }

        /// <summary>
        /// Only eventToggle loses its handlers; move and delete handlers stay attached.
        /// </summary>
        public void clearEventHandler()
        {
            eventToggle = null;
        }

        public void moveUp()
        {
            if (eventMoveUP != null)
                eventMoveUP(this);
        }

        public void moveDown()
        {
            if (eventMoveDown != null)
                eventMoveDown(this);
        }

        public void delete()
        {
            if (eventDelete != null)
                eventDelete(this);
        }

        public void toggle(bool isExpanded)
        {
            // isOn is set here too, so a call from code shows the same state the event reports.
            toggleExpand.isOn = isExpanded;
            if (eventToggle != null)
                eventToggle(isExpanded);
        }
    }
}
