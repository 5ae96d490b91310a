/*
 * Steps both leaderboard selectors that exist one type left or right, wrapping around three types.
 */
using UnityEngine;

public class leaderboardSwitchArrow : MonoBehaviour {
	public enum direction{left = -1, right = +1};
	public direction dir = direction.right;
	

	public void switchLeaderboard(){
		if (LeaderboardsManager.instance != null) {
			int temp = (int)LeaderboardsManager.instance.type;
			// Adding 3 keeps the sum non-negative before the modulo; type 0 stepping left gives (0
			// - 1 + 3) % 3 = 2.
			LeaderboardsManager.instance.type = (LeaderboardsManager.leaderboardType)((temp + (int)dir + 3) % 3);
		}

		if (NetworkScores.TheInstance != null){
			int temp = (int)NetworkScores.TheInstance.typeOfLeaderboard;
			NetworkScores.TheInstance.typeOfLeaderboard = (NetworkScores.leaderboardType)((temp + (int)dir + 3) % 3);
		}
	}
}
