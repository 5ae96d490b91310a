/*
 * On enable, fills a UILabel with the upper-cased theme and the localized difficulty, plus the
 * story level position in story mode.
 */
using UnityEngine;

/*
 * set the label to "MUSIC hard 1/25", "FACEBERRY easy", etc
 */
public class SetCurrentLevelLabel : MonoBehaviour {

	UILabel myLabel;
	
	public string[] difficultyLangKeys = new string[]{"butEasy", "butMedium", "butHard", "butExtreme"};
	public string endlessKey = "endless";
	
	void Awake () {
		myLabel = gameObject.GetComponent<UILabel>();
	}

	void OnEnable() {
		switch(CrossLevelVariables.instance.mode) {
			case CrossLevelVariables.gameMode.endless:
				myLabel.text = string.Format("{0} {1}", CrossLevelVariables.instance.theme.ToUpper(), difficultyString, Localization.Localize(endlessKey));
				break;
			case CrossLevelVariables.gameMode.story:
				// storyLevelNumber is shown plus one, so 0 with 25 story levels reads 1/25.
				myLabel.text = string.Format("{0} {1} {2}/{3}", CrossLevelVariables.instance.theme.ToUpper(), difficultyString, CrossLevelVariables.instance.storyLevelNumber+1, DifficultyManager.TheInstance.currentDifficultySettings.storyLevels.Length);
				break;
		}
	}
	
	string difficultyString { get {
		// The difficulty's integer value indexes the key array; with the defaults, 2 selects
		// butHard.
		return Localization.Localize(difficultyLangKeys[(int)CrossLevelVariables.instance.difficulty]);
	}}
}
