/*
 * Static settings and run state that the scripts read and write directly: speeds and rates, the
 * run and double-coin flags, and the store and share links.
 */
using UnityEngine;

/// <summary>
/// Game-wide settings and run state shared by the scenes' scripts.
/// </summary>
public class Config {
	public static bool isDoubleCoin = false;
	// Set by whatever starts and ends a run.
	public static bool isPlaying = false;

	public static float enemySpeedExtra = 0;
	public static float heroMovingSpeed = 0.2f;
	public static float platformRate = 1;
	public static float heroStartX = -6;

	public static string rateiOSURL = "itms-apps://itunes.apple.com/app/id000000000";
	public static string rateAndroidURL = "market://details?id=com.example.game";
	public static string rateWebURL = "https://play.google.com/store/apps/details?id=com.example.game";
	/// <summary>
	/// Built once when the class initializes, so later changes to rateWebURL don't reach it.
	/// </summary>
	public static string facebookShareURL = "https://www.facebook.com/sharer/sharer.php?u=" + rateWebURL;

	public static void setupDoubleCoin(){
		// Only a saved value of exactly 1 turns the bonus on; a missing key gives 0, so it stays
		// off.
		isDoubleCoin = PlayerPrefs.GetInt ("double_coin", 0) == 1;
	}

	public static bool isPlayingGame(){
		return isPlaying;
	}

	public static bool isIOS(){
		return Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public static bool isAndroid(){
		return Application.platform == RuntimePlatform.Android;
	}
}
