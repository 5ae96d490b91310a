/*
 * Holds one theme's menu flags and name.
 */
using UnityEngine;

public class themeMenu : MonoBehaviour {
	public bool enableEndless = false;
	public bool enableStory = false;
	public bool[] enabledDifficulties;

	public string themeName = "default";
}
