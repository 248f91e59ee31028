/*
 * Plays sound effects and background music from assigned AudioSources, gated by a sound flag and a
 * music flag. These flags are stored in PlayerPrefs as "on" or "off" strings. initSound, run from
 * Start, loads the flags, starts the music if allowed and sets two UI Toggles to match; the Click
 * handlers read those toggles back and save them. Other classes reach it through the static
 * instance, which Awake sets to the first copy while later copies destroy their GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour {
	public AudioSource heroHu;
	public AudioSource heroFly;
	public AudioSource heroDie;
	public AudioSource background;
	public AudioSource scoreCoin;
	public AudioSource scoreNewBestScore;
	public AudioSource buttonTouch;

	public AudioSource weaponBomp;
	public AudioSource weaponFire;
    
	public AudioSource powerRefill;
	public AudioSource kameFire;
	public AudioSource transformStart;

	public GameObject toggleSoundOb;
	public GameObject toggleMusicOb;
	
	private bool isSound = true;
	private bool isMusic = true;

	public static SoundManager instance = null;
	
	void Awake(){
		if(instance == null){
			instance = this;
		}else if(instance != this){
			Destroy(gameObject);
		}
	}
	
	void Start(){
		initSound ();
	}
	
	public void initSound(){
		string valSound = PlayerPrefs.GetString ("sound_on", "empty");
		// A missing key returns "empty", so a first launch defaults to on; any stored value other
		// than "on" or "empty" turns it off.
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

	public void playBgMusic(){
		if(isMusic){
			background.Play();
		}
	}
	public void pauseBgMusic(){
		// Pausing ignores the music flag and acts only if the clip is playing.
		if (background.isPlaying) {
			background.Pause();
		}
	}
	
	public void playCoin(){
		if (isSound) {
			scoreCoin.Play ();
		}
	}
	
	public void playBestScore(){
		if (isSound) {
			scoreNewBestScore.Play ();
		}
	}
	
	public void playButtonTouch(){
		if (isSound) {
			buttonTouch.Play ();
		}
	}
	
	public void playHeroHu(){
		if (isSound) {
			heroHu.Play();
		}
	}
	
	public void playHeroFly(){
		if (isSound) {
			heroFly.Play();
		}
	}
	
	public void playWeaponBomp(){
		if (isSound) {
			weaponBomp.Play ();
		}
	}
	
	public void playWeaponFire(){
		if (isSound) {
			weaponFire.Play ();
		}
	}

	public void playPowerRefill(){
		if (isSound) {
			powerRefill.Play ();
		}
	}

	/// <summary>
	/// Both this and playKamehameha use the kameFire source, so calling either while that clip
	/// sounds restarts it.
	/// </summary>
	public void playTransform(){
		if (isSound) {
			kameFire.Play ();
			transformStart.Play ();
		}
	}

	public void playKamehameha(){
		if (isSound) {
			kameFire.Play ();
		}
	}

	public void playDie(){
		if (isSound) {
			heroDie.Play ();
		}
	}

	public void ClickToggleSound(){
		Toggle tSound = toggleSoundOb.GetComponent <Toggle> ();
		// The toggle already holds its new state. Saving comes before the click sound, so
		// switching sound off mutes the click that did it.
		toggleSound (tSound.isOn);
		playButtonTouch ();
	}
	public void ClickToggleMusic(){
		Toggle tMusic = toggleMusicOb.GetComponent <Toggle> ();
		toggleMusic (tMusic.isOn);
		playButtonTouch ();
	}
}
