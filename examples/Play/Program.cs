/*
 * Plays one level headless and prints what happens to the console. It parses the arguments, calls
 * Game.Boot, refuses a locked theme unless it is played as a demo, and starts the level. It then
 * advances the host in fixed 1/60 s steps. After one Return starts the run, it replays the
 * scheduled key presses against time measured from that moment and prints speed-ups, deaths,
 * respawns and one status line per second. It stops at victory, game over, end of demo, the name
 * prompt, a restart or the time limit. It returns 2 for bad arguments or a locked theme, 1 when no
 * ship exists, and 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: plays one level as the engine would.
/// Play THEME story|endless DIFFICULTY [LEVEL] [--demo] [--seconds N] [KEY@SECONDS[:HOLD] ...]
/// KEY is left, right (the Horizontal axis) or a key name such as escape or return; times count from
/// the Return that starts the run, and a key is held for HOLD seconds (0.3 unless given).
/// </summary>
public static class Program {

	const float dt = 1f / 60f;

	public static int Main (string[] args) {
		CrossLevelVariables.gameMode mode;
		DifficultyManager.DifficultyLevel difficulty;
		// Mode and difficulty must name a defined value, matched case-sensitively. "quick" parses
		// to endless. A number such as "1" also passes as medium, but "7" fails IsDefined.
		if (args.Length < 3 || Array.IndexOf(Game.themes, args[0]) < 0 || !parse(args[1], false, out mode) || !parse(args[2], false, out difficulty)) {
			return usage();
		}
		int level = 0;
		bool demo = false;
		float limit = 60;
		List<(string key, float at, float hold)> presses = new List<(string, float, float)>();
		for (int i = 3; i < args.Length; i++) {
			if (args[i] == "--demo") {
				demo = true;
			} else if (args[i] == "--seconds") {
				limit = float.Parse(args[++i], CultureInfo.InvariantCulture);
			} else if (args[i].Contains("@")) {
				string[] p = args[i].Split('@', ':');
				string key = p[0].ToLowerInvariant();
				KeyCode code;
				if (key != "left" && key != "right" && !parse(key, true, out code)) {
					return usage();
				}
				presses.Add((key, float.Parse(p[1], CultureInfo.InvariantCulture), p.Length > 2 ? float.Parse(p[2], CultureInfo.InvariantCulture) : 0.3f));
			} else {
				// Any other argument is taken as the level number, and a later one overrides an
				// earlier one.
				level = int.Parse(args[i]);
			}
		}
		Game.Boot();
		// The store's lock stays: a theme not bought is played only as its demo, as ButtonTry plays it.
		if (!demo && !levelsDataManager.instance.isThemeUnlocked(args[0])) {
			Console.Error.WriteLine("{0} is not unlocked: the store has not sold it; play its demo with --demo", args[0]);
			return 2;
		}
		Game.Start(args[0], mode, difficulty, level, demo);
		MovePlayer ship = MovePlayer.TheInstance;
		if (ship == null) {
			return 1;
		}
		Host.Run(0.5f, dt);
		// Return is held for one step and then released. Timing starts just after, so every press
		// time counts from here.
		press("return", true);
		Host.Step(dt);
		press("return", false);
		float start = Time.realtimeSinceStartup, nextLine = 0, speed = ship.Speed;
		bool dead = false, moving = false;
		while (Time.realtimeSinceStartup - start < limit) {
			float t = Time.realtimeSinceStartup - start;
			foreach ((string key, float at, float hold) p in presses) {
				// A key is down if any entry for that key covers t. Overlapping entries for the
				// same key therefore never release each other early.
				press(p.key, presses.Exists(q => q.key == p.key && t >= q.at && t < q.at + q.hold));
			}
			Host.Step(dt);
			// Latches once the ship has moved, so the attract-mode check below only ends a run
			// that actually began.
			moving |= ship.isMoving;
			if (ship.Speed > speed && !ship.levelEnded) {
				Console.WriteLine("{0:F2}s speed up to {1:F1}", t, ship.Speed);
			}
			speed = ship.Speed;
			// Prints only on a change, so each death and each respawn appears once.
			if (ship.isDead != dead) {
				dead = ship.isDead;
				Console.WriteLine(dead ? "{0:F2}s {1} at row {2}" : "{0:F2}s respawn at row {2}", t, ship.causeOfDeath == MovePlayer.deadBy.falling ? "fall" : "crash", ship.Row);
			}
			// nextLine advances by 1, giving one status line per second of t.
			if (t >= nextLine) {
				Console.WriteLine("{0,5:F1}s row {1,4} x {2,5:F2} speed {3,4:F1} score {4,6} ships {5}", t, ship.Row, ship.transform.localPosition.x, ship.Speed, UpdateScore.TheInstance.currentScore, UpdateScore.TheInstance.shipsLeft);
				nextLine += 1;
			}
			if (ship.levelEnded && ship.causeOfDeath == MovePlayer.deadBy.victory && ship.victoryScreen.activeSelf) {
				Console.WriteLine("{0:F2}s victory: {1} stars, score {2}, best score saved {3}", t, ship.Stars, UpdateScore.TheInstance.currentScore,
					levelsDataManager.instance.getScore(args[0], CrossLevelVariables.instance.difficulty, level));
				return 0;
			}
			if (ship.gameOverScreen.activeSelf || ship.endOfDemoScreen.activeSelf) {
				Console.WriteLine("{0:F2}s {1}", t, ship.gameOverScreen.activeSelf ? "game over" : "end of demo");
				return 0;
			}
			if (NetworkScores.TheInstance.enterNamePanel.activeSelf) {
				Console.WriteLine("{0:F2}s top score: the game asks for a name before the restart", t);
				return 0;
			}
			if (moving && ship.AttractMode) {
				Console.WriteLine("{0:F2}s restart", t);
				return 0;
			}
		}
		Console.WriteLine("time limit");
		return 0;
	}

	static int usage () {
		Console.Error.WriteLine("usage: Play THEME story|endless DIFFICULTY [LEVEL] [--demo] [--seconds N] [KEY@SECONDS[:HOLD] ...]");
		return 2;
	}

	/// <summary>A name of one of the enum's values.</summary>
	static bool parse<T> (string name, bool ignoreCase, out T value) where T : struct, Enum {
		return Enum.TryParse(name, ignoreCase, out value) && Enum.IsDefined(value);
	}

	static void press (string key, bool down) {
		if (key == "left" || key == "right") {
			// A release resets the axis only if it still holds this key's direction. Releasing
			// left while right holds 1 leaves the axis at 1.
			if (down || Input.GetAxisRaw("Horizontal") == (key == "left" ? -1 : 1)) {
				Input.SetAxis("Horizontal", down ? (key == "left" ? -1 : 1) : 0);
			}
		} else {
			Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), key, true), down);
		}
	}
}
