/*
 * Validates and persists the app's license state. Start loads the stored key and sends
 * partner-prefixed keys to a local count check, and all others to a server lookup. The lookup may
 * chain into an activation request. The public flags give callers the status: isLicenseFetching
 * while a request runs, then isLicenseFetched with isError. A failed request restores the last
 * values saved in PlayerPrefs, and every successful path saves them again.
 */
using System;
using System.Collections;
using SimpleJSON;
using UnityEngine;
using quavevio.admin;

public class LicenseChecker : MonoBehaviour {

	[HideInInspector]
	public string company_name;
	[HideInInspector]
	public string user_first_name;
	[HideInInspector]
	public string user_last_name;
	/// <summary>
	/// These flags and names are filled from the server response or from PlayerPrefs, and Watermark
	/// reads them.
	/// </summary>
	[HideInInspector]
    public bool isLicenseKeyPresent;
	[HideInInspector]
	public bool isLicenseActive;
	[HideInInspector]
	public bool isError;
	[HideInInspector]
	public bool isLicenseFetched;
	[HideInInspector]
	public bool isLicenseFetching;
	[HideInInspector]
	public bool isInstalledInAnotherPC;
	[HideInInspector]
	public bool isLicenseSpecial;
	[HideInInspector]
	public int license_special_count;
	[HideInInspector]
	public int userAppID;

	/// <summary>
	/// Any value set in the Inspector is replaced in Start by the stored key, which may be null.
	/// </summary>
	public string License_Key;

	/// <summary>
	/// PlayerPrefs keys; saveLicenseInformation and loadLicenseInformation must use the same key
	/// for each field.
	/// </summary>
	private string prefs_license_key_special = "prefs_license_key_special";
	private string prefs_license_key_special_count = "prefs_license_key_specialc";
	private string prefs_license_key 		= "prefs_license_key";
	private string prefs_user_appid 		= "prefs_user_appid";
	private string prefs_license_present 	= "prefs_license_present";
	private string prefs_license_active 	= "prefs_license_active";
	private string prefs_name_company 		= "prefs_license_company";
	private string prefs_name_user_first 	= "prefs_name_user_first";
	private string prefs_name_user_last 	= "prefs_name_user_last";
	private string prefs_is_installed_in_other_pc 	= "prefs_inst_other_pc";

	void Start() {
		// The checker survives scene loads, so objects in later scenes can find it with
		// FindObjectOfType.
		DontDestroyOnLoad(this.gameObject);
		loadLicenseKey();

		// Null means no key was ever saved, because loadLicenseKey reads with a null default.
		if (License_Key != null) {
			// There is no return here, so an empty key still reaches the branch below and is sent
			// to checkLicense.
			if (License_Key.Equals(String.Empty)) {
				Debug.LogError("license key empty");
				error_in_fetch();
			}

			// The prefix depends on Root.version, so a partner key only matches builds of one
			// version.
			if (License_Key.StartsWith(getPartnerLicenseString())) {
				checkLicenseSpecial(License_Key);
			} else {
				checkLicense(License_Key, false);
				Debug.LogError("license key : checking");
			}
		} else {
			Debug.LogError("license key : ");
		}
	}

	/// <summary>
	/// The result arrives later through callback: true once local license data is cleared, false on
	/// any request or parse failure.
	/// </summary>
	public void deactivateLicense(Action<bool> callback) {
		StartCoroutine(routineDeactivateLicense(License_Key, userAppID, callback));	
	}

	IEnumerator routineDeactivateLicense(string licenseKey, int userAppId, Action<bool> callback) {
		// Special licenses have no server record; the one-frame wait keeps the callback
		// asynchronous on both paths.
		if (isLicenseSpecial) {
			yield return new WaitForEndOfFrame();
			removeLicenseInfo();
			callback(true);
		} else {
			string url = "http://appplatform.example/API/UserApplication?LicenseKey=" + licenseKey + "&UserAppId=" + userAppId + "&IsInstalled=false";
			WWW www = new WWW(url);
			yield return www;

			if (www.error == null && www.text != null) {
				Debug.Log("WWW Ok!: " + www.text);

				try {
					JSONNode json =  JSON.Parse(www.text);
					// Any response that parses as JSON counts as success; its fields are not read.
					if (json != null) {
						removeLicenseInfo();
						callback(true);
					} else {
						callback(false);
					}
				} catch (Exception e) {
					Debug.LogException(e);
					callback(false);
				}
			} else {
				Debug.Log("WWW Error: " + www.error);
				callback(false);
			}
		}
	}

	/// <summary>
	/// Clears the license and persists the cleared state, including an empty stored key; userAppID
	/// and isInstalledInAnotherPC keep their values.
	/// </summary>
	private void removeLicenseInfo() {
		isLicenseSpecial = false;
		isLicenseActive = false;
		isLicenseKeyPresent = false;
		license_special_count = 0;

		company_name = String.Empty;
		user_first_name = String.Empty;
		user_last_name = String.Empty;

		saveLicenseKey(string.Empty);
		saveLicenseInformation();
	}

	/// <summary>
	/// A full license needs a present and active key that is not flagged as installed on another
	/// machine.
	/// </summary>
	public bool isLienseFull() {
		return isLicenseKeyPresent && isLicenseActive && !isInstalledInAnotherPC;
	}

	/// <summary>
	/// A partner license only counts while its count is above zero.
	/// </summary>
	public bool isLicensePartner() {
		return isLicenseSpecial && license_special_count > 0;
	}

	/// <summary>
	/// newKey is true for a freshly entered key; only then can the server's IsInstalled flag block
	/// activation.
	/// </summary>
	public void checkLicense(string licenseKey, bool newKey) {
		string url = "http://appplatform.example/API/License?LicenseKey=" + licenseKey;
		WWW www = new WWW(url);
		StartCoroutine(WaitForRequest(www, licenseKey, newKey));
	}

	string getPartnerLicenseString() {
		string licenseString = "parc4sT" + FindObjectOfType<Root>().version.Replace(".", String.Empty);
		return licenseString;
	}

	/// <summary>
	/// Does nothing unless the key carries the partner prefix.
	/// </summary>
	public void checkLicenseSpecial(string licenseKey) {
		if (licenseKey.StartsWith(getPartnerLicenseString())) {
			isLicenseSpecial = true;

			try {
				// Parses everything after the first 'T' in the key; non-numeric or overflowing
				// text falls back to a count of 10.
				license_special_count = int.Parse(licenseKey.Substring(1 + licenseKey.IndexOf('T')));
			} catch (Exception) {
				license_special_count = 10;
			}
			Debug.LogError("license_special_count: " + license_special_count);

			// Persisted at once because Start does not call saveLicenseInformation on the partner
			// path.
			PlayerPrefs.SetInt(prefs_license_key_special, isLicenseSpecial ? 1 : 0);
			PlayerPrefs.SetInt(prefs_license_key_special_count, license_special_count);
			PlayerPrefs.Save();
		}

	}

    /// <summary>
    /// Sets the flags to fetching before waiting; every exit either leaves completion to
    /// activateLicense or sets the final flags itself.
    /// </summary>
    IEnumerator WaitForRequest(WWW www, string licenseKey, bool newKey)
    {
		isError = false;
		isLicenseFetched = false;
		isLicenseFetching = true;

        yield return www;

        // check for errors
        if (www.error == null && www.text != null)
        {
            Debug.Log("WWW Ok!: " + www.text);

			try {
				JSONNode json =  JSON.Parse(www.text);
				if (json != null) {
					isLicenseKeyPresent = json["IsLicenseKeyPresent"].AsBool;

					company_name = (string) json["UserCompany"];
					user_first_name = (string) json["UserFirstName"];
					user_last_name = (string) json["UserLastName"];
					isLicenseActive = json["Active"].AsBool;
					bool isInstalled = json["IsInstalled"].AsBool;
					userAppID = (json["UserAppID"].AsInt);

					// When the stored key is re-checked, isInstalledInAnotherPC is always cleared,
					// whatever the server reports.
					if (newKey) {
						isInstalledInAnotherPC = isInstalled;
					} else {
						isInstalledInAnotherPC = false;
					}

					// On success, activateLicense sets the final flags and saves, so this
					// coroutine must not do so.
					if (isLicenseActive && !isInstalledInAnotherPC) {
						StartCoroutine(activateLicense(licenseKey, (int) userAppID));
					} else {
						Debug.Log("isInstalledInAnotherPC: " + isInstalledInAnotherPC);
						Debug.Log("IsLicenseKeyPresent: " + isLicenseKeyPresent);
						Debug.Log("IsLicenseActive: " + isLicenseActive);
						Debug.Log("UserFirstName: " + user_first_name);
						Debug.Log("UserLastName: " + user_last_name);
						Debug.Log("UserCompany: " + company_name);

						isError = false;
						isLicenseFetched = true;
						isLicenseFetching = false;

						saveLicenseInformation();
					}
				} else {
					error_in_fetch();
				}
			} catch (Exception e) {
				Debug.LogException(e);
				error_in_fetch();
			}

        }
		else
		{
			Debug.Log("WWW Error: " + www.error);
            error_in_fetch();
		}
    }

	/// <summary>
	/// Records this installation against the license; like deactivation, any parseable JSON reply
	/// counts as success.
	/// </summary>
	IEnumerator activateLicense(string licenseKey, int userAppId) {
		string url = "http://appplatform.example/API/UserApplication?LicenseKey=" + licenseKey + "&UserAppId=" + userAppId + "&IsInstalled=true";
		WWW www = new WWW(url);
		yield return www;

		if (www.error == null && www.text != null) {
			Debug.Log("WWW Ok!: " + www.text);

			try {
				JSONNode json =  JSON.Parse(www.text);
				if (json != null) {

					isError = false;
					isLicenseFetched = true;
					isLicenseFetching = false;

					saveLicenseInformation();
				} else {
					error_in_fetch();
				}
			} catch (Exception e) {
				Debug.LogException(e);
				error_in_fetch();
			}
		} else
		{
			Debug.Log("WWW Error: " + www.error);
			error_in_fetch();
		}
	}

    /// <summary>
    /// Marks the fetch finished with an error, then reloads the last saved state so a failed or
    /// offline check keeps the earlier license status.
    /// </summary>
    private void error_in_fetch() {
		isError = true;
		isLicenseFetched = true;
		isLicenseFetching = false;

		loadLicenseInformation();
    }


	public void saveLicenseKey(string key) {
		License_Key = key;
		PlayerPrefs.SetString(prefs_license_key, key);
		PlayerPrefs.Save();
	}

	public string loadLicenseKey() {
		// A null default lets callers tell "never saved" apart from the empty string that
		// removeLicenseInfo stores.
		License_Key = PlayerPrefs.GetString(prefs_license_key, null);
		return License_Key;
	}

	/// <summary>
	/// No PlayerPrefs.Save call follows, so the value is written to disk only when PlayerPrefs is
	/// next flushed.
	/// </summary>
	public void saveSpecialCount() {
		PlayerPrefs.SetInt(prefs_license_key_special_count, license_special_count);
	}

	public void saveLicenseInformation() {
		PlayerPrefs.SetInt(prefs_user_appid, userAppID);

		PlayerPrefs.SetInt(prefs_license_key_special_count, license_special_count);
		PlayerPrefs.SetInt(prefs_license_active, isLicenseActive ? 1 : 0);
		PlayerPrefs.SetInt(prefs_license_present, isLicenseKeyPresent ? 1 : 0);
		PlayerPrefs.SetInt(prefs_license_key_special, isLicenseSpecial ? 1 : 0);
		PlayerPrefs.SetInt(prefs_is_installed_in_other_pc, isInstalledInAnotherPC ? 1 : 0);

		PlayerPrefs.SetString(prefs_name_company, company_name);
		PlayerPrefs.SetString(prefs_name_user_first, user_first_name);
		PlayerPrefs.SetString(prefs_name_user_last, user_last_name);

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Missing keys load as zero, false or empty, which makes isLienseFull and isLicensePartner
	/// false.
	/// </summary>
	public void loadLicenseInformation() {
		license_special_count = PlayerPrefs.GetInt(prefs_license_key_special_count, 0);
		isLicenseSpecial = PlayerPrefs.GetInt(prefs_license_key_special, 0) == 0 ? false : true;
		isLicenseActive = PlayerPrefs.GetInt(prefs_license_active, 0) == 0 ? false : true;
		isLicenseKeyPresent = PlayerPrefs.GetInt(prefs_license_present, 0) == 0 ? false : true;
		isInstalledInAnotherPC = PlayerPrefs.GetInt(prefs_is_installed_in_other_pc, 0) == 0 ? false : true;

		company_name = PlayerPrefs.GetString(prefs_name_company, string.Empty);
		user_first_name = PlayerPrefs.GetString(prefs_name_user_first, string.Empty);
		user_last_name = PlayerPrefs.GetString(prefs_name_user_last, string.Empty);

		userAppID = PlayerPrefs.GetInt(prefs_user_appid, 0);
	}

	public void loadLicenseSpecialKey() {
		license_special_count = PlayerPrefs.GetInt(prefs_license_key_special_count, 0);
		isLicenseSpecial = PlayerPrefs.GetInt(prefs_license_key_special, 0) == 0 ? false : true;
	}
}
