/*
 * Saves and loads whole object graphs with BinaryFormatter. save ignores a null object and creates
 * or overwrites the file. load returns null both for a missing file and for any read or
 * deserialisation error, after logging the error, so callers must check File.Exists to tell these
 * apart.
 */
using quavevio.data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;

namespace quavevio.os {
	class DT_SaveLoad_Common : DT_SaveLoad
	{
		#region implemented abstract members of DT_SaveLoad

		public override void save (string filepath, object obj)
		{
			if (obj == null) {
				return;
			}

			BinaryFormatter bf = new BinaryFormatter();
			// File.Create truncates any existing file, so a failed Serialize can leave it partly
			// written.
			FileStream file = File.Create (filepath);
			bf.Serialize (file, obj);
			file.Close ();
		}

		public override object load (string filepath) {
			FileStream file = null;

			try {
				if(File.Exists (filepath)) 
				{
					BinaryFormatter bf = new BinaryFormatter ();
					file = File.Open(filepath, FileMode.Open);
					object data = bf.Deserialize (file);
					file.Close ();

					return data;

				}

				return null;
			} catch (Exception e) {
				UnityEngine.Debug.LogError(e);
				if (file != null) {
					file.Close();
				}

				return null;
			}
		}

		#endregion

	}
}
