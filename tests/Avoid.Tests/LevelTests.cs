/*
 * Plays whole levels through GameTest's play helper and checks the ship, score, track and voice
 * clips as Host advances frames. Each test starts a mode, waits with Host.RunUntil for a state
 * such as moving or dead, then reads rows, speeds, positions and audio. Input comes only through
 * the Input setters and tap. A set axis or touch keeps acting on every later frame until it is
 * changed. The helpers at the end read the ship's x, the model's roll as a signed angle, the
 * looping music source and the name of a playing voice clip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest {

	[Fact]
	public void startRunFillsTrackThenMovesAtStartSpeedAndScores () {
		MovePlayer ship = play(CrossLevelVariables.gameMode.story, DifficultyManager.DifficultyLevel.medium);
		Assert.True(Host.RunUntil(() => ship.isMoving, 5));
		// Once the ship moves, the generator must already have laid at least rowsAhead rows.
		Assert.True(GenerateCubes.TheInstance.totRows >= GenerateCubes.TheInstance.rowsAhead);
		Assert.Equal(10, ship.Speed);
		Host.Run(0.5f);
		Assert.True(UpdateScore.TheInstance.currentScore > 0);
	}

	[Fact]
	public void steerByAxisBeyondDeadZoneAndByTouchHalvesWithinBoundsAndRolls () {
		MovePlayer ship = play(CrossLevelVariables.gameMode.quick);
		Host.RunUntil(() => ship.isMoving, 5);
		Transform model = ship.GetComponentInChildren<SteerShip>().transform;
		// An axis of 0.4 must leave the ship at x 0 while 0.5 moves it, so the dead zone lies
		// between the two values.
		Input.SetAxis("Horizontal", 0.4f);
		Host.Run(0.2f);
		Assert.Equal(0, x(ship));
		Input.SetAxis("Horizontal", 0.5f);
		Host.Run(0.3f);
		Assert.True(x(ship) > 1);
		// A positive axis steers right and banks the model to -30 degrees, read through roll as a
		// signed angle.
		Assert.Equal(-30, roll(model), 2);
		// Invulnerability keeps the ship from falling off the side, so a further second of right
		// input must stop it exactly at the x 5 bound.
		ship.powerUpInvulnerability.Activate();
		Host.Run(1);
		Assert.Equal(5, x(ship));
		Input.SetAxis("Horizontal", 0);
		// With the axis back at 0, a touch at pixel x 100 on the 1280-wide screen steers left and
		// banks to +30.
		Input.SetTouches(new Touch { position = new Vector2(100, 300), phase = TouchPhase.Stationary });
		Host.Run(0.4f);
		Assert.True(x(ship) < 4);
		Assert.Equal(30, roll(model), 2);
		float before = x(ship);
		// A touch at (1000, 700), near the top of the 720-pixel screen, must neither steer, roll
		// nor pause the ship.
		Input.SetTouches(new Touch { position = new Vector2(1000, 700), phase = TouchPhase.Stationary });
		Host.Run(0.3f);
		Assert.Equal(before, x(ship));
		Assert.Equal(0, roll(model), 2);
		Assert.False(ship.IsPaused);
	}

	[Fact]
	public void escapePausesAndResumesAfterCountdownWhileTopHoldAndAppResumePause () {
		MovePlayer ship = play(CrossLevelVariables.gameMode.story);
		Host.RunUntil(() => ship.isMoving, 5);
		tap(KeyCode.Escape);
		Assert.True(ship.pauseMenu.activeSelf && ship.currentLevelOverlay.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.False(music().isPlaying);
		float z = ship.transform.localPosition.z;
		tap(KeyCode.Escape);
		Assert.False(ship.pauseMenu.activeSelf || ship.currentLevelOverlay.activeSelf);
		Host.Run(1);
		// A mouse press at y 700, in the top band of the screen, pauses the game but shows no
		// countdown sprite.
		Input.mousePosition = new Vector3(640, 700, 0);
		tap(KeyCode.Mouse0);
		Assert.True(ship.IsPaused && ship.pauseMenu.activeSelf);
		Assert.False(ship.countdownSprite.enabled);
		// The pause holds, because three more seconds leave timeScale at 0.
		Host.Run(3);
		Assert.Equal(0, Time.timeScale);
		// Released on a frame where realtime + 3 rounds up, so the countdown starts at 4.
		Input.SetKey(KeyCode.Escape, true);
		Host.Step();
		// The predicate assumes the next Step adds 1/60 s of real time. It waits up to 2 s for a
		// realtime at which float rounding makes (next + 3) - next exceed 3, so Ceil returns 4.
		Host.RunUntil(() => { float next = Time.realtimeSinceStartup + 1f / 60f, resumeAt = next + 3; return Mathf.Ceil(resumeAt - next) == 4; }, 2);
		Input.SetKey(KeyCode.Escape, false);
		Host.Step();
		// Each frame records any new sprite name and voice clip until the countdown sprite hides.
		// The countdown therefore shows four sprites but speaks only three numbers.
		List<string> sprites = new List<string>(), voices = new List<string>();
		Assert.True(Host.RunUntil(() => {
			if (!sprites.Contains(ship.countdownSprite.spriteName)) sprites.Add(ship.countdownSprite.spriteName);
			if (!voices.Contains(voice())) voices.Add(voice());
			return !ship.countdownSprite.enabled;
		}, 4));
		Assert.Equal(new[] { "4a", "3a", "2a", "1a" }, sprites);
		Assert.Equal(new[] { "3", "2", "1" }, voices);
		// The ship has not advanced during the countdown.
		Assert.Equal(z, ship.transform.localPosition.z);
		Host.Run(0.2f);
		Assert.True(music().isPlaying);
		Assert.True(ship.transform.localPosition.z > z);
		// Pausing and resuming the application while playing leaves the game in the pause menu.
		Host.ApplicationPause(true);
		Host.ApplicationPause(false);
		Assert.True(ship.IsPaused && ship.pauseMenu.activeSelf);
	}

	[Fact]
	public void endlessSpeedsUpOnIncrementSegmentsUpToMaximumWithTrailAndCollider () {
		MovePlayer ship = play(CrossLevelVariables.gameMode.quick);
		Host.RunUntil(() => ship.isMoving, 5);
		// Invulnerability stops obstacles from ending the run. The 10.5 cap makes the second
		// increase stop short of a full step.
		ship.powerUpInvulnerability.Activate();
		ship.MaximumSpeed = 10.5f;
		TrailRenderer trail = ship.GetComponentInChildren<TrailRenderer>();
		BoxCollider box = ship.GetComponentInChildren<PlayerResizableCollider>().GetComponent<BoxCollider>();
		Assert.True(Host.RunUntil(() => ship.Speed > 9, 5));
		// Speed first passes 9 at row 22, with the faster voice and a trail 2 wide.
		Assert.Equal(22, ship.Row);
		Assert.Equal("faster", voice());
		Assert.Equal(2, trail.startWidth);
		Assert.Equal(2, box.size.z, 3);
		Assert.True(Host.RunUntil(() => ship.Speed > 10, 5));
		// Speed passes 10 at row 58 and is held at the 10.5 cap. The collider depth grows from 2
		// to 2.05 along with it.
		Assert.Equal(58, ship.Row);
		Assert.Equal(10.5f, ship.Speed);
		Assert.Equal(2.05f, box.size.z, 3);
		Host.Run(0.2f);
		Assert.Equal(0.525f, trail.time, 3);
	}

	[Fact]
	public void storyCrashWithShipsLeftPenalisesAndRespawnsEightRowsBackInvulnerable () {
		MovePlayer ship = play(CrossLevelVariables.gameMode.story);
		Assert.True(Host.RunUntil(() => ship.isDead, 5));
		Assert.Equal(MovePlayer.deadBy.collision, ship.causeOfDeath);
		Assert.Equal("explode", voice());
		// One crash costs one ship, leaving 2.
		Assert.Equal(2, UpdateScore.TheInstance.shipsLeft);
		// Rows 1-14 scored 170; a tenth of the level's maximum is taken off.
		Assert.Equal(170 - GenerateCubes.TheInstance.currentLevelMaxScore / 10, UpdateScore.TheInstance.currentScore);
		Assert.True(Host.RunUntil(() => !ship.isDead, 5));
		// The crash was at row 14, so respawning eight rows back gives 14 - 8 = 6. Invulnerability
		// then carries the ship past row 15 without dying.
		Assert.Equal(6, ship.Row);
		Assert.Equal("2", UpdateScore.TheInstance.shipsLabel.text);
		Assert.True(ship.powerUpInvulnerability.isActive);
		Assert.True(Host.RunUntil(() => ship.Row > 15, 2));
		Assert.False(ship.isDead);
	}

	[Fact]
	public void storyCrashOnLastShipShowsGameOver () {
		MovePlayer ship = play(CrossLevelVariables.gameMode.story);
		// With one ship left, this crash is the last.
		UpdateScore.TheInstance.shipsLeft = 1;
		Assert.True(Host.RunUntil(() => ship.isDead, 5));
		Assert.Equal("explodeAndGameOver", voice());
		Assert.True(ship.gameOverScreen.activeSelf && ship.currentLevelOverlay.activeSelf && ship.levelEnded);
		Host.Run(2);
		Assert.True(ship.isDead);
		// Two seconds later the ship is still dead at row 14, with no respawn.
		Assert.Equal(14, ship.Row);
	}

	[Fact]
	public void endlessCrashRestartsAtOnceOnEscape () {
		MovePlayer ship = play(CrossLevelVariables.gameMode.quick);
		Host.RunUntil(() => ship.isMoving, 5);
		// An obstacle at x 0, z 4 sits in the ship's path, so the endless run crashes early.
		UnityEngine.Object.Instantiate(GenerateCubes.TheInstance.obstaclePrefab, new Vector3(0, 0.5f, 4), Quaternion.identity);
		Assert.True(Host.RunUntil(() => ship.isDead, 2));
		Assert.Equal("explodeAndGameOver", voice());
		// Escape after an endless game over restarts at once, in attract mode at z 0 with a zero
		// score.
		tap(KeyCode.Escape);
		Assert.False(ship.isDead || ship.IsPaused || ship.pauseMenu.activeSelf);
		Assert.True(ship.AttractMode);
		Assert.Equal(0, ship.transform.localPosition.z);
		Assert.Equal(0, UpdateScore.TheInstance.currentScore);
	}

	[Fact]
	public void storyGapFallRespawnsEightRowsBackAndFliesOverGapInvulnerable () {
		MovePlayer ship = play(CrossLevelVariables.gameMode.story, level: 1);
		Assert.True(Host.RunUntil(() => ship.isDead, 5));
		Assert.Equal(MovePlayer.deadBy.falling, ship.causeOfDeath);
		Assert.Equal("fall", voice());
		// On level 1 the ship drops into a gap at row 17 and tumbles. It respawns at 17 - 8 = 9,
		// level again, and must fly past row 19 alive.
		Assert.Equal(17, ship.Row);
		Host.Run(0.5f);
		Assert.NotEqual(Quaternion.identity, ship.transform.localRotation);
		Assert.True(Host.RunUntil(() => !ship.isDead, 5));
		Assert.Equal(9, ship.Row);
		Assert.Equal(Quaternion.identity, ship.transform.localRotation);
		Assert.True(Host.RunUntil(() => ship.Row > 19, 2));
		Assert.False(ship.isDead);
	}

	[Fact]
	public void sideFallInEndlessTumblesThenRestarts () {
		// A kept best above this run's score, so no name is asked before the restart.
		PlayerPrefs.SetInt("best_music_0", 100000);
		MovePlayer ship = play(CrossLevelVariables.gameMode.quick);
		Host.RunUntil(() => ship.isMoving, 5);
		// Full right input without invulnerability carries the ship past x 4.5 and off the side.
		Input.SetAxis("Horizontal", 1);
		Assert.True(Host.RunUntil(() => ship.isDead, 2));
		Assert.Equal(MovePlayer.deadBy.falling, ship.causeOfDeath);
		Assert.Equal("fallAndGameOver", voice());
		Assert.True(x(ship) > 4.5f);
		Host.Run(0.5f);
		Assert.NotEqual(Quaternion.identity, ship.transform.localRotation);
		// After the tumble, the endless run restarts in attract mode at the origin.
		Assert.True(Host.RunUntil(() => !ship.isDead, 3));
		Assert.True(ship.AttractMode);
		Assert.Equal(Vector3.zero, new Vector3(x(ship), 0, ship.transform.localPosition.z));
	}

	[Fact]
	public void speedIncrementSegmentsGrowAndSpeedNeverDropsBelowStart () {
		MovePlayer ship = play(CrossLevelVariables.gameMode.quick);
		List<int> segments = new List<int>();
		// Increments fall on segments 2, 5, 9, 14 and 20. The gaps between them are 3, 4, 5 and 6,
		// each one longer than the last, and segment -1 gives none.
		for (int s = -1; s <= 20; s++) {
			if (ship.isSpeedIncrement(s)) segments.Add(s);
		}
		Assert.Equal(new[] { 2, 5, 9, 14, 20 }, segments);
		// A setting of 0 or -1 turns increments off for every segment checked.
		foreach (int setting in new[] { 0, -1 }) {
			ship.SpeedIncrementSegments = setting;
			for (int s = -1; s <= 3; s++) {
				Assert.False(ship.isSpeedIncrement(s));
			}
		}
		// From 10, a decrease of 2 stops at 9, the floor here, and a second call leaves it at 9.
		ship.Speed = 10;
		ship.SpeedIncrement = 2;
		ship.decreaseSpeed();
		Assert.Equal(9, ship.Speed);
		ship.decreaseSpeed();
		Assert.Equal(9, ship.Speed);
	}

	[Fact]
	public void earlyStoryDeathRespawnsAtRowZero () {
		MovePlayer ship = play(CrossLevelVariables.gameMode.story);
		Host.RunUntil(() => ship.isMoving, 5);
		UnityEngine.Object.Instantiate(GenerateCubes.TheInstance.obstaclePrefab, new Vector3(0, 0.5f, 3), Quaternion.identity);
		Assert.True(Host.RunUntil(() => ship.isDead, 2));
		// The crash at row 2 is fewer than eight rows in, so the respawn lands at z 0 rather than
		// behind the start.
		Assert.Equal(2, ship.Row);
		Assert.True(Host.RunUntil(() => !ship.isDead, 5));
		Assert.Equal(0, ship.transform.localPosition.z);
	}

	static float x (MovePlayer ship) {
		return ship.transform.localPosition.x;
	}

	static float roll (Transform model) {
		float z = model.localEulerAngles.z;
		// Euler z lies between 0 and 360, and values above 180 are shifted down, so 330 reads as
		// -30.
		return z > 180 ? z - 360 : z;
	}

	static AudioSource music () {
		foreach (AudioSource a in SoundtrackManager.TheInstance.GetComponents<AudioSource>()) {
			// The music is the looping AudioSource on the soundtrack object, or null if none
			// loops.
			if (a.loop) return a;
		}
		return null;
	}

	static string voice () {
		foreach (AudioSource a in Voices.TheInstance.GetComponents<AudioSource>()) {
			// Returns the name of the first clip on a Voices source that is one of its effect or
			// countdown clips, otherwise null.
			if (a.clip != null && (Array.IndexOf(Voices.TheInstance.effectClips, a.clip) >= 0 || Array.IndexOf(Voices.TheInstance.countdownClips, a.clip) >= 0)) return a.clip.name;
		}
		return null;
	}
}
