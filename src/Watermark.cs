/*
 * Each frame, shows the demo watermark, the partner watermark or neither, according to the
 * LicenseChecker state. A coroutine also shows a popup every watermark_popup_period minutes while
 * the license is not full. A partner license only triggers the popup once its count has dropped to
 * zero or below.
 */
using UnityEngine;
using System.Collections;

public class Watermark : MonoBehaviour {
	public GameObject watermarkDemo;
	public GameObject watermarkPartner;
	public PopupWatermark watermarkPopup;
	private LicenseChecker lc;
	/// <summary>
	/// Minutes; multiplied by 60 below, so 10 gives a 600-second wait.
	/// </summary>
	private float watermark_popup_period = 10; //in minute

	// Use this for initialization
	void Start () {
		lc = FindObjectOfType<LicenseChecker>();
		StartCoroutine(showWatermarkPopup(lc));
	}

	private IEnumerator showWatermarkPopup(LicenseChecker lc) {
		while (true) {
			yield return new WaitForSeconds(watermark_popup_period * 60);
			Debug.LogError("watermarkPopup");
			if (!lc.isLienseFull()) {
				// A partner license with a positive count suppresses the popup; without a partner
				// license, a license that is not full always gets the popup.
				if (lc.isLicenseSpecial) {
					if (lc.license_special_count <= 0) {
						watermarkPopup.show();
					}
                } else {
					watermarkPopup.show();
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		udpate_watermark_status();
	}

	/// <summary>
	/// A full license hides both watermarks; otherwise exactly one of the two is active.
	/// </summary>
	void udpate_watermark_status() {
		if (lc.isLienseFull()) {
			watermarkDemo.SetActive(false);
			watermarkPartner.SetActive(false);
        } else {
			if (lc.isLicensePartner())
			{
				watermarkDemo.SetActive(false);
				watermarkPartner.SetActive(true);
			} else {

				watermarkDemo.SetActive(true);
				watermarkPartner.SetActive(false);
			}
		}
	}
}
