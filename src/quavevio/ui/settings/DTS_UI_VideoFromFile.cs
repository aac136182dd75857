/*
 * Shows a video-path setting and lets the user pick a new file through a Windows Forms open
 * dialog. present fills the path field and reloads the preview through bgIcon. browse opens the
 * dialog in the folder of the current path; on OK it writes the chosen path into the field and the
 * item, reloads the preview and raises the dirty event.
 */
using System;
using System.Windows.Forms;
using quavevio.settings;
using UnityEngine;
using UnityEngine.UI;

namespace quavevio.ui.settings
{
    public class DTS_UI_VideoFromFile : DTS_UI
    {
        public Text textVariableName;
        public InputField textFilePath;
        DTS_Video_Path settingsItem;
        public VideoFromFile bgIcon;

        public override string getItemType()
        {
            return typeof(DTS_Video_Path).Name;
        }

        void Awake()
        {
        }

        public override void present(DTS_Item_Base item)
        {
            settingsItem = item as DTS_Video_Path;
            textVariableName.text = item.item_name;
            textFilePath.text = settingsItem.value;
            updateBgIcon();
        }

        void updateBgIcon()
        {
            bgIcon.filePath = settingsItem.value;
            bgIcon.load(true);
        }

        void save()
        {
            triggerGotDirty();
        }
        public void browse()
        {
            var openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = UnityEngine.Application.dataPath;
            if (settingsItem != null && settingsItem.value != null)
            {
                // Cuts the path at its last separator of either kind, so for clips\a.mp4 the
                // dialog opens in clips. A path with no separator leaves the dialog in the data
                // folder.
                int idx = settingsItem.value.LastIndexOfAny(new[] { '/', '\\' });
                if (idx >= 0)
                    openFileDialog.InitialDirectory = settingsItem.value.Substring(0, idx);
            }

            openFileDialog.RestoreDirectory = true;
            openFileDialog.Filter = "Videos (*.ogg;*.mp4)|*.OGG;*.MP4";
            DialogResult res = openFileDialog.ShowDialog();
            if (res == DialogResult.OK)
            {
                textFilePath.text = openFileDialog.FileName;

                // When no item has been presented, the field still shows the chosen file, but
                // nothing is stored or marked dirty.
                if (settingsItem != null)
                {
                    settingsItem.value = openFileDialog.FileName;
                    updateBgIcon();
                    save();
                }
            }
            Debug.Log(res);
            openFileDialog.Dispose();
        }
    }
}
