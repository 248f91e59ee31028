/*
 * A behaviour with only a static string, which the title sets to "title".
 */
using UnityEngine;

public class HelpEventHandler : MonoBehaviour {
	public static string fromScene;
}
