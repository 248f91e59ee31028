/*
 * Base projectile component whose moveSpeed subclasses add to position each frame.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
	public Vector3 moveSpeed;
}
