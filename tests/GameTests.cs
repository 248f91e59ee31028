using System;
using System.IO;
using System.Text.RegularExpressions;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game and the stand-ins keep static state, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests {
	/// <summary>
	/// Collects everything written to Console, including the stubs' Play lines that count matches.
	/// </summary>
	private StringWriter output = new StringWriter ();

	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before each one; Application.platform
	/// and Market.paid are not reset here, so a test that changes them puts them back itself, as
	/// the store test does in its finally.
	/// </summary>
	public GameTests (){
		newScene ();
		PlayerPrefs.DeleteAll ();
		Config.isPlaying = false;
		Config.platformRate = 1;
		Console.SetOut (output);
	}

	/// <summary>
	/// Clearing the static instances lets the next load become the instance; the last test shows
	/// that a later load does not replace an instance that is already set.
	/// </summary>
	private static void newScene (){
		Engine.reset ();
		ScoreManager.instance = null;
		SoundManager.instance = null;
		WeaponManager.instance = null;
	}

	/// <summary>
	/// AddComponent runs Awake before fill, so only Start, on the first frame, sees the filled
	/// fields.
	/// </summary>
	private static T load<T> () where T : MonoBehaviour, new () {
		T behaviour = new GameObject (typeof (T).Name).AddComponent<T> ();
		Engine.fill (behaviour);
		return behaviour;
	}

	/// <summary>
	/// Engine.fill creates bare GameObjects, so the toggles are added here, before the first frame.
	/// </summary>
	private static SoundManager loadSound (){
		SoundManager sound = load<SoundManager> ();
		sound.toggleSoundOb.AddComponent<Toggle> ();
		sound.toggleMusicOb.AddComponent<Toggle> ();
		return sound;
	}

	/// <summary>
	/// One frame runs Start on both managers before the test drives them.
	/// </summary>
	private static ScoreManager loadMain (){
		loadSound ();
		ScoreManager score = load<ScoreManager> ();
		Engine.frame ();
		return score;
	}

	private static WeaponManager loadWeapons (){
		loadSound ();
		WeaponManager weapons = load<WeaponManager> ();
		// The ki blast test's expected positions are worked from this hero position, (-6, 1).
		weapons.hero.transform.position = new Vector3 (-6, 1, 0);
		weapons.weaponKamehamehaStart.AddComponent<Animation> ();
		// Blasts move 0.5 per frame before platformRate; continuous shots get zero speed, so their
		// positions stay where they were placed next to the hero.
		weapons.weaponKiBlast = pool<WeaponKiBlast> (3, new Vector3 (0.5f, 0, 0));
		weapons.weaponConKameha = pool<WeaponConKameha> (4, new Vector3 (0, 0, 0));
		Engine.frame ();
		return weapons;
	}

	/// <summary>
	/// Objects are named after the type, for example WeaponKiBlast0.
	/// </summary>
	private static GameObject[] pool<T> (int count, Vector3 moveSpeed) where T : Weapon, new () {
		GameObject[] objects = new GameObject[count];
		for (int i = 0; i < count; i++) {
			objects[i] = new GameObject (typeof (T).Name + i);
			objects[i].AddComponent<T> ().moveSpeed = moveSpeed;
		}
		return objects;
	}

	/// <summary>
	/// Returns the output so far and clears it, so the next check sees only later lines.
	/// </summary>
	private string take (){
		string text = output.ToString ();
		output.GetStringBuilder ().Clear ();
		return text;
	}

	/// <summary>
	/// Counts whole lines equal to line over the output since the last take; line is used as a
	/// regex pattern, and Multiline makes ^ and $ match at each line.
	/// </summary>
	private int count (string line){
		return Regex.Matches (output.ToString (), "^" + line + "$", RegexOptions.Multiline).Count;
	}

	private static void startRun (ScoreManager score){
		Config.isPlaying = true;
		score.startScoreCounting ();
	}

	[Fact]
	public void runScoreCountsDistanceOnlyWhilePlaying (){
		ScoreManager score = loadMain ();
		startRun (score);
		Engine.run (1);
		Assert.Equal ("10", score.txtFar.text);
		Config.isPlaying = false;
		Engine.run (0.5);
		Assert.Equal ("10", score.txtFar.text);
		Config.isPlaying = true;
		score.pauseScoreCounting ();
		Engine.run (0.5);
		Assert.Equal ("10", score.txtFar.text);
		score.continueScoreCounting ();
		Engine.run (0.5);
		Assert.Equal ("15", score.txtFar.text);
	}

	[Fact]
	public void speedRisesEachHundredPointsUntilFifteenHundred (){
		ScoreManager score = loadMain ();
		startRun (score);
		Engine.run (9.9);
		Assert.Equal (0.2, Config.heroMovingSpeed, 4);
		Engine.run (0.1);
		Assert.Equal (0.23, Config.heroMovingSpeed, 4);
		Assert.Equal (0.023, Config.enemySpeedExtra, 4);
		Engine.run (139.9);
		Assert.Equal ("1499", score.txtFar.text);
		Assert.Equal (0.62, Config.heroMovingSpeed, 4);
		Engine.run (10);
		Assert.Equal (0.62, Config.heroMovingSpeed, 4);
	}

	[Fact]
	public void pickupsCountOnTheHudAndCoinsDoubleWithSavedDoubleCoin (){
		ScoreManager score = loadMain ();
		score.increaseCoin ();
		score.increaseEnemy ();
		score.increaseEnemy ();
		Assert.Equal ("1", score.txtCoin.text);
		Assert.Equal ("2", score.txtEnemy.text);

		newScene ();
		// Saved before the scene loads, so the new ScoreManager gets the bonus and one coin shows
		// 2.
		PlayerPrefs.SetInt ("double_coin", 1);
		score = loadMain ();
		score.increaseCoin ();
		Assert.Equal ("2", score.txtCoin.text);
	}

	[Fact]
	public void panelSavesTheBestScoreAndCountsUpToIt (){
		PlayerPrefs.SetInt ("HiScore", 10);
		PlayerPrefs.SetInt ("total_coin", 5);
		ScoreManager score = loadMain ();
		startRun (score);
		Engine.run (2);
		// With the saved 5, these 3 coins make the total_coin of 8 checked below.
		score.increaseCoin (3);
		score.increaseEnemy (2);
		Config.isPlaying = false;
		score.pauseScoreCounting ();
		// Clears the output, so the Play counts below come only from the panel.
		take ();
		score.showPanel ();
		Assert.Equal (30, PlayerPrefs.GetInt ("HiScore", 0));
		Assert.Equal (8, PlayerPrefs.GetInt ("total_coin", 0));
		Assert.Equal ("Best Score: " + 30.ToString ("### ###"), score.txtBestScore.text);
		Assert.Equal ("Total Coin: " + 8.ToString ("### ###"), score.txtTotalCoin.text);
		// The count-up is not done 2.9 s after showPanel but is done at 3.1 s, having printed Play
		// scoreCoin 30 times and the new-best sound once.
		Engine.run (2.9);
		Assert.NotEqual (30.ToString ("### ###"), score.txtScore.text);
		Assert.Equal (0, count ("Play scoreNewBestScore"));
		Engine.run (0.2);
		Assert.Equal (30.ToString ("### ###"), score.txtScore.text);
		Assert.Equal (30, count ("Play scoreCoin"));
		Assert.Equal (1, count ("Play scoreNewBestScore"));

		// A new scene loads the saved best and total; a run below the best keeps it.
		newScene ();
		score = loadMain ();
		startRun (score);
		Engine.run (0.5);
		score.pauseScoreCounting ();
		take ();
		score.showPanel ();
		Assert.Equal (30, PlayerPrefs.GetInt ("HiScore", 0));
		Assert.Equal ("Best Score: " + 30.ToString ("### ###"), score.txtBestScore.text);
		Assert.Equal ("Total Coin: " + 8.ToString ("### ###"), score.txtTotalCoin.text);
		Engine.run (1);
		// Hiding the panel after 1 s freezes the count-up: the text is unchanged 3 s later, it is
		// not the formatted 5, and no new-best sound plays.
		score.hidePanel ();
		string shown = score.txtScore.text;
		Engine.run (3);
		Assert.Equal (shown, score.txtScore.text);
		Assert.NotEqual (5.ToString ("### ###"), shown);
		Assert.Equal (0, count ("Play scoreNewBestScore"));
	}

	[Fact]
	public void soundSettingsFollowSavedPrefsAndClicks (){
		PlayerPrefs.SetString ("music_on", "off");
		SoundManager sound = loadSound ();
		Toggle soundToggle = sound.toggleSoundOb.GetComponent<Toggle> ();
		Toggle musicToggle = sound.toggleMusicOb.GetComponent<Toggle> ();
		// No sound_on is saved and the sound toggle comes out on, while the saved music off leaves
		// the toggle off and the music stopped.
		Engine.frame ();
		Assert.True (soundToggle.isOn);
		Assert.False (musicToggle.isOn);
		Assert.False (sound.background.isPlaying);
		sound.playCoin ();
		Assert.Equal (1, count ("Play scoreCoin"));

		musicToggle.isOn = true;
		sound.ClickToggleMusic ();
		Assert.Equal ("on", PlayerPrefs.GetString ("music_on", ""));
		Assert.True (sound.background.isPlaying);
		musicToggle.isOn = false;
		sound.ClickToggleMusic ();
		Assert.False (sound.background.isPlaying);

		soundToggle.isOn = false;
		sound.ClickToggleSound ();
		Assert.Equal ("off", PlayerPrefs.GetString ("sound_on", ""));
		sound.playCoin ();
		Assert.Equal (1, count ("Play scoreCoin"));
		// There are three clicks but only two buttonTouch lines, and after sound is turned off
		// playCoin prints nothing.
		Assert.Equal (2, count ("Play buttonTouch"));
	}

	[Fact]
	public void titleScreenLoadsScenesOpensUrlsAndSavesSettings (){
		PlayerPrefs.SetString ("sound_on", "off");
		TitleCanvasEventHandler title = load<TitleCanvasEventHandler> ();
		Toggle soundToggle = title.toggleSoundOb.AddComponent<Toggle> ();
		Toggle musicToggle = title.toggleMusicOb.AddComponent<Toggle> ();
		// With sound_on saved as off, the first frame leaves the sound toggle off, the music
		// toggle on and the music playing.
		Engine.frame ();
		Assert.False (soundToggle.isOn);
		Assert.True (musicToggle.isOn);
		Assert.True (title.background.isPlaying);
		soundToggle.isOn = true;
		title.ClickToggleSound ();
		musicToggle.isOn = false;
		title.ClickToggleMusic ();
		Assert.Equal ("on", PlayerPrefs.GetString ("sound_on", ""));
		Assert.Equal ("off", PlayerPrefs.GetString ("music_on", ""));
		Assert.False (title.background.isPlaying);
		// Clears the output, so each click below is checked against its own lines only.
		take ();

		title.ClickPlay ();
		Assert.Equal ("LoadLevel Main", take ().Trim ());
		// Cleared first, so the asserts see the values set by these clicks.
		MarketEventHandler.fromScene = null;
		HelpEventHandler.fromScene = null;
		title.ClickToMarket ();
		Assert.Equal ("LoadLevel Market", take ().Trim ());
		Assert.Equal ("title", MarketEventHandler.fromScene);
		title.ClickHelp ();
		Assert.Equal ("LoadLevel Help", take ().Trim ());
		Assert.Equal ("title", HelpEventHandler.fromScene);

		// iOS and Android each get their own link; any other platform, here LinuxPlayer, gets the
		// web link. The platform is left on LinuxPlayer afterwards.
		Application.platform = RuntimePlatform.IPhonePlayer;
		title.ClickToRate ();
		Assert.Equal ("OpenURL " + Config.rateiOSURL, take ().Trim ());
		Application.platform = RuntimePlatform.Android;
		title.ClickToRate ();
		Assert.Equal ("OpenURL " + Config.rateAndroidURL, take ().Trim ());
		Application.platform = RuntimePlatform.LinuxPlayer;
		title.ClickToRate ();
		Assert.Equal ("OpenURL " + Config.rateWebURL, take ().Trim ());
		title.ClickShareFacebook ();
		Assert.Equal ("OpenURL " + Config.facebookShareURL, take ().Trim ());
	}

	// The only test that initializes the store, so its first click comes before any Initialize.
	[Fact]
	public void storePurchaseStartsAndEndsOnlyWhenPaid (){
		StoreEventHandler store = load<StoreEventHandler> ();
		// Before the first frame the click prints a line starting SOOMLA/UNITY and sets no text.
		store.ClickBuyNoAds ();
		Assert.StartsWith ("SOOMLA/UNITY", take ());
		Assert.Null (store.txt.text);

		// Unpaid, the stub fires only OnItemPurchaseStarted and the text reads B2; paid, it also
		// fires OnMarketPurchase and OnItemPurchased, after which the text reads B1.
		Engine.frame ();
		store.ClickBuyNoAds ();
		Assert.Equal ("B2", store.txt.text);
		Market.paid = true;
		try {
			store.ClickBuyNoAds ();
			Assert.Equal ("B1", store.txt.text);
		} finally {
			// Market.paid is static, so it is put back even when an assert fails.
			Market.paid = false;
		}
	}

	[Fact]
	public void kiBlastFiresFromThePoolAndFliesUntilOffScreenOrRunEnds (){
		WeaponManager weapons = loadWeapons ();
		GameObject[] blasts = weapons.weaponKiBlast;
		Config.isPlaying = true;
		Config.platformRate = 2;
		// With platformRate 2, the first shot uses blasts[1] and starts 0.2 right of the hero at
		// -6, at the hero's y of 1. One frame moves it by 0.5 × 2 = 1.0, to -4.8.
		weapons.fireKiBlast ();
		Assert.True (blasts[1].activeSelf);
		Assert.False (blasts[0].activeSelf || blasts[2].activeSelf);
		Assert.Equal (-5.8f, blasts[1].transform.position.x, 4);
		Assert.Equal (1, blasts[1].transform.position.y);
		Engine.frame ();
		Assert.Equal (-4.8f, blasts[1].transform.position.x, 4);
		weapons.fireKiBlast ();
		weapons.fireKiBlast ();
		Assert.True (blasts[0].activeSelf && blasts[2].activeSelf);

		// Placed near the right edge, the blast is still active after one 1.0 step and inactive
		// after the second.
		blasts[0].transform.position = new Vector3 (19.5f, 0, 0);
		Engine.frame ();
		Assert.True (blasts[0].activeSelf);
		Engine.frame ();
		Assert.False (blasts[0].activeSelf);
		// Once the run ends, the next frame hides the blasts still in flight.
		Config.isPlaying = false;
		Engine.frame ();
		Assert.False (blasts[1].activeSelf || blasts[2].activeSelf);
	}

	[Fact]
	public void kamehamehaShowsItsPartsOnItsTimelineAndRestartsOnRefire (){
		WeaponManager weapons = loadWeapons ();
		// Start shows at once; line and bomp are hidden at 1.1 s and shown at 1.3 s; firing lasts
		// past 3.1 s, ends by 3.3 s, and all three parts are hidden then.
		weapons.fireKamehameha ();
		Assert.True (weapons.isFiring ());
		Assert.True (weapons.weaponKamehamehaStart.activeSelf);
		Engine.run (1.1);
		Assert.False (weapons.weaponKamehamehaLine.activeSelf || weapons.weaponKamehamehaBomp.activeSelf);
		Engine.run (0.2);
		Assert.True (weapons.weaponKamehamehaLine.activeSelf && weapons.weaponKamehamehaBomp.activeSelf);
		Engine.run (1.8);
		Assert.True (weapons.isFiring ());
		Engine.run (0.2);
		Assert.False (weapons.isFiring ());
		Assert.False (weapons.weaponKamehamehaStart.activeSelf || weapons.weaponKamehamehaLine.activeSelf || weapons.weaponKamehamehaBomp.activeSelf);

		// Firing again after 1 s restarts the timeline: 2.1 s after the first shot the line is
		// still hidden, and firing ends between 3.1 and 3.3 s after the second shot.
		weapons.fireKamehameha ();
		Engine.run (1);
		weapons.fireKamehameha ();
		Engine.run (1.1);
		Assert.False (weapons.weaponKamehamehaLine.activeSelf);
		Engine.run (2);
		Assert.True (weapons.isFiring ());
		Engine.run (0.2);
		Assert.False (weapons.isFiring ());
	}

	[Fact]
	public void continuousKamehamehaFiresEachPooledObjectNearTheHero (){
		WeaponManager weapons = loadWeapons ();
		Config.isPlaying = true;
		// Within 0.5 s, all four pooled shots have fired (four weaponFire lines) and are active,
		// placed in x -6 to -5 and y 0 to 2 around the hero at (-6, 1).
		weapons.fireContinuousKamehameha ();
		Engine.run (0.5);
		Assert.Equal (4, count ("Play weaponFire"));
		foreach (GameObject shot in weapons.weaponConKameha) {
			Assert.True (shot.activeSelf);
			Assert.InRange (shot.transform.position.x, -6, -5);
			Assert.InRange (shot.transform.position.y, 0, 2);
		}

		weapons.weaponKiBlastPower = 1;
		weapons.weaponConKamehaPower = 2;
		weapons.weaponKamehamehaPower = 3;
		Assert.Equal (1, weapons.getPowerByTag ("weapon_kiblast"));
		Assert.Equal (2, weapons.getPowerByTag ("weapon_conkameha"));
		Assert.Equal (3, weapons.getPowerByTag ("weapon_kamehameha"));
		// A tag that is not a weapon gives power 0.
		Assert.Equal (0, weapons.getPowerByTag ("enemy"));
	}

	[Fact]
	public void aSecondManagerDestroysItselfAndTheFirstStaysInstance (){
		ScoreManager score = loadMain ();
		SoundManager sound = SoundManager.instance;
		WeaponManager weapons = loadWeapons ();
		// newScene is not called, so the first managers still hold the static instances when the
		// second ones load.
		ScoreManager secondScore = load<ScoreManager> ();
		load<SoundManager> ();
		WeaponManager secondWeapons = load<WeaponManager> ();
		Engine.frame ();
		Assert.Same (score, ScoreManager.instance);
		Assert.Same (sound, SoundManager.instance);
		Assert.Same (weapons, WeaponManager.instance);
		// The second ScoreManager's distance text is still null, and the second WeaponManager's
		// start object is still active, as it was when Engine.fill created it.
		Assert.Null (secondScore.txtFar.text);
		Assert.True (secondWeapons.weaponKamehamehaStart.activeSelf);
	}
}
