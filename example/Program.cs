// The host's part, as Unity and the player would play it: builds each scene's objects, runs the
// stand-in engine's frames, starts and ends the run, clicks the buttons and prints what the scripts wrote.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	/// <summary>
	/// Builds one object as a loaded scene would: AddComponent runs the behaviour's Awake at once,
	/// and only then does Engine.fill give its unset public GameObject, Text and AudioSource fields
	/// new objects named after them, so Awake still sees those fields as null while Start, on the
	/// first frame, sees them filled.
	/// </summary>
	static T load<T> () where T : MonoBehaviour, new () {
		T behaviour = new GameObject (typeof (T).Name).AddComponent<T> ();
		Engine.fill (behaviour);
		return behaviour;
	}

	/// <summary>
	/// Makes count objects named name plus index, for example kiBlast0 to kiBlast2, each with a T
	/// component; moveSpeed is set after AddComponent has already run that component's Awake.
	/// </summary>
	static GameObject[] pool<T> (string name, int count, Vector3 moveSpeed) where T : Weapon, new () {
		GameObject[] objects = new GameObject[count];
		for (int i = 0; i < count; i++) {
			objects[i] = new GameObject (name + i);
			objects[i].AddComponent<T> ().moveSpeed = moveSpeed;
		}
		return objects;
	}

	static void showActive (GameObject[] objects){
		foreach (GameObject o in objects) {
			if (o.activeSelf) {
				Console.WriteLine ("  " + o.name + " at " + o.transform.position);
			}
		}
	}

	public static void Main (){
		Console.WriteLine ("== Title screen (saved sound_on = off)");
		// Saved before the title loads, so the title's Start on the first frame runs with sound
		// already saved off.
		PlayerPrefs.SetString ("sound_on", "off");
		TitleCanvasEventHandler title = load<TitleCanvasEventHandler> ();
		// Engine.fill creates bare GameObjects, so the Toggle components have to be added by hand
		// before the first frame.
		Toggle soundToggle = title.toggleSoundOb.AddComponent<Toggle> ();
		Toggle musicToggle = title.toggleMusicOb.AddComponent<Toggle> ();
		Engine.frame ();
		Console.WriteLine ("sound toggle " + soundToggle.isOn + ", music toggle " + musicToggle.isOn);
		// Each toggle is changed first and its click handler is called after, as the UI would do.
		soundToggle.isOn = true;
		title.ClickToggleSound ();
		musicToggle.isOn = false;
		title.ClickToggleMusic ();
		Console.WriteLine ("saved sound_on " + PlayerPrefs.GetString ("sound_on", "") + ", music_on " + PlayerPrefs.GetString ("music_on", "") + ", music playing " + title.background.isPlaying);
		foreach (RuntimePlatform platform in new RuntimePlatform[] { RuntimePlatform.IPhonePlayer, RuntimePlatform.Android, RuntimePlatform.LinuxPlayer }) {
			Application.platform = platform;
			Console.Write ("rate on " + platform + ": ");
			title.ClickToRate ();
		}
		title.ClickShareFacebook ();
		title.ClickToMarket ();
		Console.WriteLine ("Market fromScene " + MarketEventHandler.fromScene);
		title.ClickHelp ();
		Console.WriteLine ("Help fromScene " + HelpEventHandler.fromScene);
		title.ClickPlay ();

		Console.WriteLine ("== Main scene");
		// Drops the title's behaviours and pending invokes and sets the clock back to zero;
		// PlayerPrefs and Config keep their values across the switch.
		Engine.reset ();
		ScoreManager score = load<ScoreManager> ();
		SoundManager sound = load<SoundManager> ();
		sound.toggleSoundOb.AddComponent<Toggle> ();
		sound.toggleMusicOb.AddComponent<Toggle> ();
		WeaponManager weapons = load<WeaponManager> ();
		weapons.hero.transform.position = new Vector3 (Config.heroStartX, 0, 0);
		// Engine.fill makes no Animation and no arrays, so the animation and both weapon pools are
		// supplied here.
		weapons.weaponKamehamehaStart.AddComponent<Animation> ();
		weapons.weaponKiBlast = pool<WeaponKiBlast> ("kiBlast", 3, new Vector3 (0.3f, 0, 0));
		weapons.weaponConKameha = pool<WeaponConKameha> ("conKameha", 4, new Vector3 (0.2f, 0, 0));
		Engine.frame ();
		// The run flag is set before score counting starts, in the same order the tests use.
		Config.isPlaying = true;
		score.startScoreCounting ();
		Engine.run (2);
		Console.WriteLine ("after 2 s: distance " + score.txtFar.text);
		score.increaseCoin ();
		score.increaseCoin ();
		score.increaseCoin ();
		score.increaseEnemy ();
		score.increaseEnemy ();
		Console.WriteLine ("coins " + score.txtCoin.text + ", enemies " + score.txtEnemy.text);
		for (int shot = 1; shot <= 2; shot++) {
			weapons.fireKiBlast ();
			// 0.1 s is 5 frames, so each listing shows the blasts a few steps after firing.
			Engine.run (0.1);
			Console.WriteLine ("ki blast " + shot + ", 0.1 s later:");
			showActive (weapons.weaponKiBlast);
		}
		weapons.fireKamehameha ();
		Console.WriteLine ("kamehameha firing " + weapons.isFiring ());
		Engine.run (3.5);
		Console.WriteLine ("3.5 s later firing " + weapons.isFiring ());
		weapons.fireContinuousKamehameha ();
		Engine.run (1);
		Console.WriteLine ("continuous kamehameha, 1 s later:");
		showActive (weapons.weaponConKameha);
		// Ends the run before the panel is shown, then gives the panel 3.5 s of frames.
		Config.isPlaying = false;
		score.pauseScoreCounting ();
		score.showPanel ();
		Engine.run (3.5);
		Console.WriteLine ("HUD: distance " + score.txtFar.text + ", coins " + score.txtCoin.text + ", enemies " + score.txtEnemy.text);
		Console.WriteLine ("panel: distance " + score.txtPanelFar.text + ", coins " + score.txtPanelCoin.text + ", enemies " + score.txtPanelEnemy.text);
		Console.WriteLine ("panel: score " + score.txtScore.text + ", " + score.txtBestScore.text + ", " + score.txtTotalCoin.text);
		Console.WriteLine ("saved HiScore " + PlayerPrefs.GetInt ("HiScore", 0) + ", total_coin " + PlayerPrefs.GetInt ("total_coin", 0));

		Console.WriteLine ("== Store screen");
		Engine.reset ();
		StoreEventHandler store = load<StoreEventHandler> ();
		// Market.paid is still false, so the buy gets an unpaid answer and the stub raises no
		// purchased events.
		Engine.frame ();
		store.ClickBuyNoAds ();
		Console.WriteLine ("store text " + store.txt.text);
	}
}
