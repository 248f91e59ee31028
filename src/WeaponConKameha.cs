/*
 * Hidden on Awake, it moves by moveSpeed times Config.platformRate each frame while playing. It
 * deactivates at x 20 or beyond, or once play stops.
 */
using UnityEngine;

public class WeaponConKameha : Weapon {

	void Awake(){
		GameHelper.hideWeapon (gameObject, true);
	}
	// Update is called once per frame
	void Update () {
		if(Config.isPlayingGame ()){
			if(transform.position.x < 20){
				transform.position += moveSpeed * Config.platformRate;
			}else{
				gameObject.SetActive(false);
			}
		}else{
			gameObject.SetActive(false);
		}
	}
}
