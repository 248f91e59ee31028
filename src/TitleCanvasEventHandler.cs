/*
 * Handles the title screen: it loads the Main, Market or Help scenes and opens rating or share
 * links from Config. It also manages the sound and music toggles. The toggle logic uses the same
 * "sound_on" and "music_on" PlayerPrefs keys and values as SoundManager, so settings made here
 * carry into the game. It keeps its own copies of the flags; the sound flag is saved but plays
 * nothing here.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleCanvasEventHandler : MonoBehaviour {
	public GameObject toggleSoundOb;
	public GameObject toggleMusicOb;

	public AudioSource background;
	private bool isSound = true;
	private bool isMusic = true;
	
	void Start () {
		initSound ();
	}

	public void initSound(){
		string valSound = PlayerPrefs.GetString ("sound_on", "empty");
		// A missing key returns "empty", so the default is on; any other value than "on" turns it
		// off.
		if (valSound == "empty" || valSound == "on") {
			isSound = true;
		} else {
			isSound = false;
		}

		string valMusic = PlayerPrefs.GetString ("music_on", "empty");
		if (valMusic == "on" || valMusic == "empty") {
			isMusic = true;
		} else {
			isMusic = false;
		}
		playBgMusic ();

		Toggle tSound = toggleSoundOb.GetComponent <Toggle> ();
		Toggle tMusic = toggleMusicOb.GetComponent <Toggle> ();
		tSound.isOn = isSound;
		tMusic.isOn = isMusic;
	}

	public void playBgMusic(){
		if(isMusic){
			background.Play();
		}
	}

	public void ClickPlay(){
		Application.LoadLevel ("Main");
	}

	public void ClickToRate(){
		// iOS is checked first, then Android; any other platform gets the web link.
		if(Config.isIOS()){
			Application.OpenURL (Config.rateiOSURL);
		}else if(Config.isAndroid()){
			Application.OpenURL (Config.rateAndroidURL);
		}else{
			Application.OpenURL (Config.rateWebURL);
		}
	}

	public void ClickShareFacebook(){
		Application.OpenURL (Config.facebookShareURL);
	}

	public void ClickToMarket(){
		// Stores "title" in a static field on the target handler before the scene loads; static
		// fields persist across scene loads.
		MarketEventHandler.fromScene = "title";
		Application.LoadLevel ("Market");
	}
	public void ClickHelp(){
		HelpEventHandler.fromScene = "title";
		Application.LoadLevel ("Help");
	}

	public void ClickToggleSound(){
		Toggle tSound = toggleSoundOb.GetComponent <Toggle> ();
		// Unlike SoundManager, no click sound plays here.
		toggleSound (tSound.isOn);
	}

	public void ClickToggleMusic(){
		Toggle tMusic = toggleMusicOb.GetComponent <Toggle> ();
		toggleMusic (tMusic.isOn);
	}
	public void toggleSound(bool onOff){
		isSound = onOff;
		if (isSound) {
			PlayerPrefs.SetString("sound_on","on");
		} else {
			PlayerPrefs.SetString("sound_on","off");
		}
	}
	
	public void toggleMusic(bool onOff){
		isMusic = onOff;
		if (isMusic) {
			PlayerPrefs.SetString("music_on","on");
			playBgMusic();
		} else {
			PlayerPrefs.SetString("music_on","off");
			pauseBgMusic();
		}
	}
	
	public void pauseBgMusic(){
		if (background.isPlaying) {
			background.Pause();
		}
	}
}
