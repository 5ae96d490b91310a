/*
 * On Start, unlocks through ServicesManager, for each theme in themesToTest, three ids per
 * difficulty level plus one final id for the theme.
 */
using UnityEngine;
using System;

public class testAchievements : MonoBehaviour {

	public string[] themesToTest;

	// Use this for initialization
	void Start () 
	{
		unlockAllAchievements();
	}
	
	
	
	private void	unlockAllAchievements()
	{
		foreach(string theme in themesToTest)
		{
			unlockAchievementsForTheme(theme);
		}
	}
	
	private void	unlockAchievementsForTheme(string theme)
	{
		foreach(DifficultyManager.DifficultyLevel difficulty in Enum.GetValues(typeof(DifficultyManager.DifficultyLevel)))
		{
			// The level's integer value ends each id; theme forest and a level of value 2 give
			// levels_c_forest_2, levels_m_forest_2 and endless_forest_2.
			ServicesManager.instance.unlockAchievement(string.Format("levels_c_{0}_{1}", theme, (int)difficulty));
			ServicesManager.instance.unlockAchievement(string.Format("levels_m_{0}_{1}", theme, (int)difficulty));
			ServicesManager.instance.unlockAchievement(string.Format("endless_{0}_{1}", theme, (int)difficulty));
		}
		ServicesManager.instance.unlockAchievement(string.Format("levels_m_{0}_a", theme));
	}
}
