using System;
using System.Collections.Generic;

namespace quavevio.settings {
	/// <summary>
	/// One value of an instance's settings, shown as one row on the admin screen.
	/// </summary>
	[Serializable()]
	public class DTS_Item_Base {
		public string item_name;
	}

	[Serializable()]
	public class DTS_Int : DTS_Item_Base {
		public int value;
	}

	[Serializable()]
	public class DTS_Int_Range : DTS_Item_Base {
		public int value;
		public int valueMin;
		public int valueMax;
	}

	[Serializable()]
	public class DTS_Float_Range : DTS_Item_Base {
		public float value;
		public float valueMin;
		public float valueMax;
	}

	[Serializable()]
	public class DTS_Bool : DTS_Item_Base {
		public bool value;
	}

	[Serializable()]
	public class DTS_Image_Path : DTS_Item_Base {
		public string value;
	}

	[Serializable()]
	public class DTS_Video_Path : DTS_Item_Base {
		public string value;
	}

	/// <summary>
	/// Picks among the images of ImageList; values holds the indices of the picked ones.
	/// </summary>
	[Serializable()]
	public class DTS_Image_List_Multiple_Values : DTS_Item_Base {
		public List<string> ImageList;
		public List<int> values = new List<int>();
		public bool is_none_enabled;

		public DTS_Image_List_Multiple_Values(List<string> imageList) {
			ImageList = imageList;
		}
	}

	/// <summary>
	/// Items shown side by side on one row.
	/// </summary>
	[Serializable()]
	public class DTS_Horizontal_Group : DTS_Item_Base {
		public List<DTS_Item_Base> listSettingsItems = new List<DTS_Item_Base>();
	}
}
