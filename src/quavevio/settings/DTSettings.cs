using System;
using System.Collections.Generic;

namespace quavevio.settings {
	/// <summary>
	/// The settings of one animation instance. The items are listed in the order the admin screen shows
	/// them; the whole object is saved with BinaryFormatter.
	/// </summary>
	[Serializable()]
	public abstract class DTSettings {
		public string instance_name;
		private List<DTS_Item_Base> listSettingsItems = new List<DTS_Item_Base>();

		public List<DTS_Item_Base> ListSettingsItems {
			get {
				return listSettingsItems;
			}
		}

		public void addSettingsItem(DTS_Item_Base item) {
			listSettingsItems.Add(item);
		}

		public abstract void setToStartValues();

		public abstract void registerSettingsItems();

		public void initialize() {
			setToStartValues();
			registerSettingsItems();
		}
	}
}
