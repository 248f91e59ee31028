/*
 * Fires the hero's three attacks from pooled GameObjects and reports their damage values. Ki
 * blasts and continuous blasts reuse fixed arrays, and a cycling index makes each shot reactivate
 * the next object near the hero. The Kamehameha drives three objects with timed Invoke calls: the
 * start effect shows at once, the beam and impact at 1.2 s, and all are hidden at 3.2 s.
 * isWeaponFiring is true only between fireKamehameha and fireKamehamehaEnd. Awake keeps the first
 * instance in the static field.
 */
using UnityEngine;


public class WeaponManager : MonoBehaviour {
	public GameObject hero;

	public GameObject[] weaponKiBlast;
	public int weaponKiBlastPower;
	private int weaponKiBlastIndex = 0;
	
	public GameObject[] weaponConKameha;
	public int weaponConKamehaPower;
	private int weaponConKamehaIndex = 0;

	public GameObject weaponKamehamehaStart;
	public GameObject weaponKamehamehaBomp;
	public GameObject weaponKamehamehaLine;
	public int weaponKamehamehaPower;

	public static WeaponManager instance = null;

	private bool isWeaponFiring = false;

	void Awake(){
		if(instance == null){
			instance = this;
		}else if(instance != this){
			Destroy(gameObject);
		}
	}
	
	// Use this for initialization
	void Start () {
		weaponKamehamehaStart.SetActive (false);
		weaponKamehamehaBomp.SetActive (false);
		weaponKamehamehaLine.SetActive (false);
	}

	public bool isFiring(){
		return isWeaponFiring;
	}

	public int getKiBlastPower(){
		return weaponKiBlastPower;
	}

	public int getConKamehamehaPower(){
		// Returns four times the inspector value, while getPowerByTag returns it unscaled; power 5
		// gives 20 here and 5 there.
		return weaponConKamehaPower * 4;
	}

	public int getKamehamehaPower(){
		return weaponKamehamehaPower;
	}

	public void fireKamehameha(){
		// Cancels pending invokes from an earlier shot and hides its objects, so firing again
		// restarts the 1.2 s and 3.2 s timeline.
		fireKamehamehaEnd ();
		isWeaponFiring = true;
		// Resets the beam's x and z scale to 1 and keeps its y.
		weaponKamehamehaLine.transform.localScale = new Vector3 (1, weaponKamehamehaLine.transform.localScale.y, 1);
		Vector3 p = hero.transform.position;
		// x comes from Config.heroStartX rather than the hero's x, and y follows the hero; the
		// three objects get distinct z values.
		GameHelper.showObject (weaponKamehamehaStart, new Vector3 (Config.heroStartX + 1.2f, p.y, -3));
		weaponKamehamehaStart.GetComponent <Animation> ().Play();
        SoundManager.instance.playKamehameha ();
        Invoke ("fireKamehamehaStart", 1.2f);
		Invoke ("fireKamehamehaEnd", 3.2f);
	}
	
	private void fireKamehamehaStart(){
		// The hero's position is read again at 1.2 s, so the beam appears at the hero's height at
		// that moment.
		Vector3 p = hero.transform.position;
		GameHelper.showObject (weaponKamehamehaLine, new Vector3 (Config.heroStartX + 1.2f, p.y, -1));
		GameHelper.showObject (weaponKamehamehaBomp, new Vector3 (Config.heroStartX + 2.2f, p.y, -2));
	}
	
	public void fireKamehamehaEnd(){
		CancelInvoke ("fireKamehamehaStart");
		CancelInvoke ("fireKamehamehaEnd");
		isWeaponFiring = false;
		weaponKamehamehaStart.SetActive (false);
		weaponKamehamehaBomp.SetActive (false);
		weaponKamehamehaLine.SetActive (false);
	}

	public void fireKiBlast(){
		// The index advances before use, so the first shot uses element 1; with 3 elements the
		// order is 1, 2, 0, 1.
		weaponKiBlastIndex = _getNextIndex (weaponKiBlastIndex, weaponKiBlast.Length);
		GameObject weapon = weaponKiBlast [weaponKiBlastIndex];
		// The weapon keeps its own z.
		Vector3 posWeapon = new Vector3 (hero.transform.position.x + 0.2f, hero.transform.position.y, weapon.transform.position.z);
		GameHelper.showObject (weapon, posWeapon);
	}

	public int getPowerByTag(string weaponTag){
		int power = 0;
		switch (weaponTag) {
		case "weapon_kiblast":
			power = weaponKiBlastPower;
			break;
		case "weapon_conkameha":
			power = weaponConKamehaPower;
			break;
		case "weapon_kamehameha":
			power = weaponKamehamehaPower;
			break;
		default:
			break;
		}
		return power;
	}

	public void fireContinuousKamehameha(){
		int totalWeapon = weaponConKameha.Length;
		for (int i = 0; i < totalWeapon; i++) {
			// Schedules one delayed call per pooled object, each at a random 0 to 0.5 s. All the
			// calls share one index, so from index 0 a burst over 4 objects uses 1, 2, 3, 0.
			float rand = Random.Range(0,0.5f);
			Invoke("fireConKamehamehaStart",rand);
		}
	}


	private void fireConKamehamehaStart(){
		Vector3 pos;
		int totalWeapon = weaponConKameha.Length;
		weaponConKamehaIndex ++;
		if (weaponConKamehaIndex >= totalWeapon) {
			weaponConKamehaIndex = 0;
		}
		// Spawns within one unit ahead of the hero and one unit above or below it.
		float x = Random.Range(hero.transform.position.x, hero.transform.position.x + 1);
		float y = Random.Range(hero.transform.position.y - 1, hero.transform.position.y + 1f);
		pos = new Vector3 (x, y, -2);
		GameHelper.showObject (weaponConKameha [weaponConKamehaIndex], pos);
		SoundManager.instance.playWeaponFire ();
	}

	private int _getNextIndex(int currentIndex, int total){
		int nextIndex = 0;
		// Wraps to 0 after the last slot, so with total 3: 0 gives 1, 1 gives 2, 2 gives 0.
		if (currentIndex < total - 1) {
			nextIndex = currentIndex + 1;
		} else {
			nextIndex = 0;
		}
		return nextIndex;
	}
}
