/*
 * A behaviour with only a static string, which the title sets to "title".
 */
using UnityEngine;

public class MarketEventHandler : MonoBehaviour {
	public static string fromScene;
}
