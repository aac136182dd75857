using UnityEngine;

namespace quavevio.data {
	/// <summary>
	/// Keeps an object in a file.
	/// </summary>
	public abstract class DT_SaveLoad : MonoBehaviour {
		public abstract void save(string filepath, object obj);

		public abstract object load(string filepath);
	}
}
