/*
 * Drives one story level button. Refresh looks up the level's data for the current theme and
 * difficulty, locks or unlocks the button with a padlock, and paints the star sprites. startLevel
 * records the chosen level and difficulty and loads the scene.
 */
using UnityEngine;

public class levelSelectButton : MonoBehaviour {
	public UISprite[] stars;
	public int levelNumber;
	int i;
	public Color emptyStarColor;
	public Color fullStarColor;
	public Color platinumStarColor;
	public string normalSprite = "star";
	public string platinumSprite = "platinumStarSmall";
	Color myColor;
	
	levelData lD;
	
	UIButton myButton;
	UISprite mySprite;
	
	public GameObject padlock;
	
	void Awake(){
		myButton = GetComponent <UIButton>();
		mySprite = GetComponent <UISprite>();
		// Cached so that an unlocked button can get its own color back after being tinted as
		// disabled.
		myColor = mySprite.color;
	}
	
	public void Refresh (){
		lD = levelsDataManager.instance.GetLevel (CrossLevelVariables.instance.theme, CrossLevelVariables.instance.difficulty, levelNumber);
		
		if (myButton != null){
			myButton.isEnabled = lD.unlocked;
			myButton.UpdateColor (myButton.isEnabled, false);
			if (!myButton.isEnabled){
				mySprite.color = myButton.disabledColor;
				padlock.SetActive (true);
				setStars (0);
			} else {
				mySprite.color = myColor;
				padlock.SetActive (false);
				setStars (lD.stars);
			}
		}
	}
	
	void setStars (int num){
		for (i=0; i<stars.Length; i++){
			// Stars before index num are filled, and a num above the star count paints every star
			// platinum. With three stars, num 2 gives two full stars and one empty, while num 4
			// gives three platinum.
			if (i >= num){
				stars[i].spriteName = normalSprite;
				stars[i].color = emptyStarColor;
			} else {
				if (num > stars.Length){
					stars [i].spriteName = platinumSprite;
					stars[i].color = platinumStarColor;
				} else {
					stars[i].spriteName = normalSprite;
					stars[i].color = fullStarColor;
				}
			}
		}
	}
	
	public void startLevel(){
		CrossLevelVariables.instance.storyLevelNumber = levelNumber;
		// Read back by the story level select screen to reopen on this difficulty.
		PlayerPrefs.SetInt ("lastDifficulty", (int)CrossLevelVariables.instance.difficulty);
		loadingScreen.instance.loadLevel (CrossLevelVariables.instance.getLevelString (), true, true);
	}
}
