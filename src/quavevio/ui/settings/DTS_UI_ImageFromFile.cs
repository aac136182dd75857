/*
 * A settings row for one DTS_Image_Path. present shows the item's name and path and loads that
 * path into the preview. browse lets the user pick another image in a Windows Forms dialog. A
 * confirmed choice always goes into the path field. Once present has set an item, the choice also
 * goes into the item, reloads the preview and calls triggerGotDirty.
 */
using System.Windows.Forms;
using quavevio.settings;
using quavevio.utils;
using UnityEngine;
using UnityEngine.UI;

namespace quavevio.ui.settings
{
    /// <summary>
    /// Settings row that picks an image file through a Windows Forms dialog and previews it.
    /// </summary>
    public class DTS_UI_ImageFromFile : DTS_UI
    {
        public Text textVariableName;
        public InputField textFilePath;
        DTS_Image_Path settingsItem;
        public SpriteFromFile bgIcon;

        public override string getItemType()
        {
            return typeof(DTS_Image_Path).Name;
        }

        public override void present(DTS_Item_Base item)
        {
            settingsItem = item as DTS_Image_Path;
            textVariableName.text = item.item_name;
            textFilePath.text = settingsItem.value;
            updateBgIcon();
        }

        void updateBgIcon()
        {
            bgIcon.filePath = settingsItem.value;
            bgIcon.load(true);
        }

        public void browse()
        {
            var openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = UnityEngine.Application.dataPath;
            if (settingsItem != null && settingsItem.value != null)
            {
                // The dialog opens in the folder of the current path.
                int idx = settingsItem.value.LastIndexOfAny(new[] { '/', '\\' });
                // For a value of C:/pics/a.png the index is that of the last slash, so the dialog
                // starts in C:/pics. A bare file name has no separator and keeps the data folder.
                if (idx >= 0)
                    openFileDialog.InitialDirectory = settingsItem.value.Substring(0, idx);
            }

            openFileDialog.RestoreDirectory = true;
            openFileDialog.Filter = "Images (*.jpg;*.png)|*.jpg;*.png;*.JPG;*.PNG";
            DialogResult res = openFileDialog.ShowDialog();
            if (res == DialogResult.OK)
            {
                textFilePath.text = openFileDialog.FileName;
                if (settingsItem != null)
                {
                    settingsItem.value = openFileDialog.FileName;
                    updateBgIcon();
                    triggerGotDirty();
                }
            }
            Debug.Log(res);
            // The dialog is disposed whether the user chose a file or cancelled.
            openFileDialog.Dispose();
        }
    }
}
