/*
 * Static helpers that show or hide a weapon object, or place an object and then show it.
 */
using UnityEngine;

public class GameHelper {
	public static void hideWeapon(GameObject weapon, bool isHide){
		weapon.SetActive (!isHide);
	}

	public static void showObject(GameObject ob, Vector3 pos){
		ob.transform.position = pos;
		ob.SetActive (true);
	}
}
