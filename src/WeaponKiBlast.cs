/*
 * Starts hidden. While playing it advances each frame by moveSpeed scaled by Config.platformRate,
 * and it switches off from x 20 on or when play ends.
 */
using UnityEngine;

public class WeaponKiBlast : Weapon {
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
