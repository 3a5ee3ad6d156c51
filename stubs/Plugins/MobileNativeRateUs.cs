// Stand-in for the mobile native pop-up plug-in's rate-us dialog: prints the request instead of showing it.
using UnityEngine;

public class MobileNativeRateUs
{
	private string title;
	private string message;
	private string appleId;
	private string androidAppUrl;

	public MobileNativeRateUs(string title, string message) { this.title = title; this.message = message; }

	public void SetAppleId(string id) { appleId = id; }

	public void SetAndroidAppUrl(string url) { androidAppUrl = url; }

	public void Start() { Debug.Log("Rate us: " + title + " " + message + " (Google Play: " + androidAppUrl + ", App Store id: " + appleId + ")"); }
}
