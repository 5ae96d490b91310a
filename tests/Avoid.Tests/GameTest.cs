using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the player afresh with its own save folder, and fails if the game logged an error.
/// </summary>
public abstract class GameTest : IDisposable {

	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "avoid-tests", Guid.NewGuid().ToString("N"));

	protected GameTest () {
		Host.Reset();
		Application.persistentDataPath = dataPath;
		ScoreServer.clear();
	}

	public virtual void Dispose () {
		Assert.Empty(Debug.errors);
	}

	/// <summary>Boots the kept objects, loads the level and presses Return once the track is laid.</summary>
	protected static MovePlayer play (CrossLevelVariables.gameMode mode, DifficultyManager.DifficultyLevel difficulty = DifficultyManager.DifficultyLevel.easy, int level = 0, string theme = "music", bool demo = false) {
		Game.Boot();
		Game.Start(theme, mode, difficulty, level, demo);
		Host.Run(0.5f);
		tap(KeyCode.Return);
		return MovePlayer.TheInstance;
	}

	/// <summary>Presses and releases a key over two frames.</summary>
	protected static void tap (KeyCode key) {
		Input.SetKey(key, true);
		Host.Step();
		Input.SetKey(key, false);
		Host.Step();
	}

	/// <summary>A scene object with the given components, built as a scene file would (Awake after all are added).</summary>
	protected static GameObject make (string name, params Type[] components) {
		GameObject go = null;
		Host.BuildScene(() => {
			go = new GameObject(name);
			foreach (Type t in components) {
				go.AddComponent(t);
			}
		});
		return go;
	}
}
