/*
 * Plays whole levels through a simulated host and checks what players would see: power-ups,
 * weapons, stars and saved progress, the demo of a locked theme, score submission, track
 * generation, labels, audio and leaderboard arrows. The helpers boot the game, register a level
 * scene whose build runs a wiring action before any Awake, start the run and press Return. Tests
 * then move simulated time forward with Host.Run or Host.RunUntil and assert on live scene
 * objects. The name lookups search every object in the scene, so they need clip names and grid
 * positions to be unique.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Mode = CrossLevelVariables.gameMode;
using Level = DifficultyManager.DifficultyLevel;

public class RunTests : GameTest {

	const string floor = "111111111", block = "111121111", multiplier = "111171111";

	/// <summary>As play, with wire run inside the level scene's build (before any Awake).</summary>
	static MovePlayer play (Action wire, Level difficulty = Level.easy, int level = 0) {
		Game.Boot();
		// The "music" scene build is replaced so that wire runs after BuildLevel has placed the
		// level objects but before they wake, which lets wire swap level data or links first.
		Host.RegisterScene("music", () => { Game.BuildLevel(); wire(); });
		Game.Start("music", Mode.story, difficulty, level);
		// Half a second passes before Return is tapped. The returned ship is the static instance
		// that the loaded scene set.
		Host.Run(0.5f);
		tap(KeyCode.Return);
		return MovePlayer.TheInstance;
	}

	/// <summary>Inside wire: the difficulty's story level given by its rows.</summary>
	static Action story (Level difficulty, int level, params string[] rows) {
		// Indexes the found DifficultySettings by the enum's integer value, so it depends on the
		// array order matching the enum order. It only builds a closure, which must run inside
		// wire, once the settings exist and before the level reads its rows.
		return () => UnityEngine.Object.FindObjectsOfType<DifficultySettings>()[(int)difficulty].storyLevels[level] = new TextAsset("custom", string.Join("\n", rows));
	}

	static AudioSource source (string clip) {
		// First throws if no source has that clip name, so a missing sound fails the test here
		// rather than at a later assert.
		return UnityEngine.Object.FindObjectsOfType<AudioSource>().First(a => a.clip != null && a.clip.name == clip);
	}

	static GameObject[] placed (string name) {
		return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ToArray();
	}

	static GameObject obstacle (float x, float z) {
		// Positions are compared exactly, so x and z must be the whole-number grid coordinates at
		// which cells are laid.
		return placed("obstacle").First(o => o.transform.localPosition.x == x && o.transform.localPosition.z == z);
	}

	/// <summary>
	/// Components in first are added before T, so T can find them when it starts. setup runs
	/// straight after T is added, still inside the scene build.
	/// </summary>
	static T build<T> (Action<T> setup, params Type[] first) where T : Component {
		T made = null;
		Host.BuildScene(() => {
			GameObject go = new GameObject(typeof(T).Name);
			foreach (Type t in first) {
				go.AddComponent(t);
			}
			made = go.AddComponent<T>();
			setup(made);
		});
		return made;
	}

	static GameObject button (Action onClick) {
		GameObject go = make("button", typeof(UIButton));
		// The action is wired to onClick, so UICamera.Click on the returned object calls it.
		go.GetComponent<UIButton>().onClick.Add(new EventDelegate(onClick));
		return go;
	}

	public override void Dispose () {
		// The NGUI sound volume is static and outlives the test, so it is reset to 1 before the
		// shared teardown.
		NGUITools.soundVolume = 1;
		base.Dispose();
	}

	[Fact]
	public void shieldAbsorbsOneHitThenGhostAndInvulnerabilityPassThrough () {
		// A 20-row extreme level has blocks on rows 0, 7 and 16 and floor between them. The later
		// Row checkpoints are reached only if the ship survives the block before each one.
		string[] rows = new string[20].Select((r, i) => i == 0 || i == 7 || i == 16 ? block : floor).ToArray();
		MovePlayer ship = play(story(Level.extreme, 0, rows), Level.extreme);
		Assert.True(Host.RunUntil(() => ship.isMoving, 2));
		ship.powerUpShield.Activate();
		Assert.True(Host.RunUntil(() => ship.Row >= 11, 2));
		// One hit uses up the shield, and its breaking sound plays.
		Assert.False(ship.powerUpShield.isActive);
		Assert.True(source("shield broken").isPlaying);
		ship.powerUpGhostShip.Activate();
		Assert.True(Host.RunUntil(() => ship.Row >= 18, 2));
		// Ghost is switched off first, so the last block is passed through invulnerability alone.
		ship.powerUpGhostShip.Deactivate();
		ship.powerUpInvulnerability.Activate();
		Assert.True(Host.RunUntil(() => ship.Row >= 27, 2));
		Assert.False(ship.isDead);
	}

	[Fact]
	public void timeManipulationAndShrinkActWithCountdownUntilDeathOrRestart () {
		UISprite countdown = null;
		// The countdown sprite is linked to the ship before Awake. A single block row makes the
		// ship crash soon after it starts.
		MovePlayer ship = play(() => {
			countdown = new GameObject("time countdown").AddComponent<UISprite>();
			UnityEngine.Object.FindObjectOfType<MovePlayer>().TimeCountdownSprite = countdown;
			story(Level.easy, 0, block)();
		});
		Assert.True(Host.RunUntil(() => ship.isMoving, 2));
		ship.powerUpTimeManipulation.Activate();
		ship.powerUpShrink.Activate();
		float z = ship.transform.localPosition.z;
		Host.Run(0.5f);
		// Slowed time halves forward travel. At Speed 10, 0.5 s would move 5 units, but 2.5 is
		// expected.
		Assert.Equal(0.5f * ship.Speed * 0.5f, ship.transform.localPosition.z - z, 0.01);
		Assert.Equal(55, Camera.main.fieldOfView);
		Assert.Equal(0.6f, ship.transform.localScale.x, 3);
		Assert.Equal(0.5f, source("song").pitch);
		// SoundMixer's count of sources plus one must match the number of its AudioSources at
		// pitch 0.5.
		Assert.Equal(SoundMixer.TheInstance.sources + 1, SoundMixer.TheInstance.GetComponents<AudioSource>().Count(a => a.pitch == 0.5f));
		Assert.True(countdown.enabled);
		Assert.Equal("32", countdown.spriteName);
		// Death must end both effects: the countdown hides, and field of view, scale, time factor
		// and song pitch return to their normal values.
		Assert.True(Host.RunUntil(() => ship.isDead, 3));
		Host.Run(0.5f);
		Assert.False(countdown.enabled);
		Assert.Equal(1, ship.TimeManipulation);
		Assert.Equal(60, Camera.main.fieldOfView);
		Assert.Equal(0.9f, ship.transform.localScale.x, 3);
		Assert.Equal(1, source("song").pitch);
		ship.powerUpTimeManipulation.Activate();
		// Restarting resets the time factor to 1 even though slowed time was switched on just
		// before.
		ship.RestartLevelNow();
		Assert.Equal(1, ship.TimeManipulation);
	}

	[Fact]
	public void machineGunAndChargedLaserClearObstaclesAhead () {
		// Level rows appear at z equal to row plus 10, so blocks on rows 0, 4, 26 and 28 sit at z
		// 10, 14, 36 and 38. Row 27 has its '2' in cell 6, two cells right of the middle cell 4,
		// which gives obstacle(2, 37).
		string[] rows = new string[30].Select((r, i) => i == 0 || i == 4 || i == 26 || i == 28 ? block : i == 27 ? "111111211" : floor).ToArray();
		MovePlayer ship = play(story(Level.easy, 0, rows));
		Assert.True(Host.RunUntil(() => ship.isMoving, 2));
		ship.powerUpLaser.Activate();
		ship.powerUpMachinegun.Activate();
		// The machine gun fires for 0.6 s and clears the near blocks at z 10 and 14. The laser is
		// then switched on again so it charges.
		Host.Run(0.6f);
		ship.powerUpMachinegun.Deactivate();
		ship.powerUpLaser.Activate();
		Assert.Equal(10, obstacle(0, 10).layer);
		Assert.Equal(10, obstacle(0, 14).layer);
		Host.Run(2.3f);
		// At 2.3 s the charge has not fired and the block at z 36 is still on layer 8. By 0.2 s
		// later it has fired and cleared both middle-column blocks, but not the off-centre one.
		Assert.Equal(8, obstacle(0, 36).layer);
		Host.Run(0.2f);
		Assert.Equal(10, obstacle(0, 36).layer);
		Assert.Equal(10, obstacle(0, 38).layer);
		Assert.Equal(8, obstacle(2, 37).layer);
		Assert.False(ship.isDead);
	}

	[Fact]
	public void perfectStoryRunWinsFourStarsSavesBestUnlocksNextAndShowsVictory () {
		MovePlayer ship = play(Mode.story);
		// The ship steers one unit left, then input is centred again before the run goes on to the
		// end.
		Input.SetAxis("Horizontal", -1);
		Host.RunUntil(() => ship.transform.localPosition.x <= -1, 2);
		Input.SetAxis("Horizontal", 0);
		Assert.True(Host.RunUntil(() => ship.levelEnded, 4));
		Assert.True(UnityEngine.Object.FindObjectOfType<FadeInCheckpoint>().renderer.sharedMaterial.GetFloat("_Alpha") > 0);
		int score = UpdateScore.TheInstance.currentScore;
		// A score equal to the level maximum earns the top rating of 4 stars, which is saved along
		// with the score, unlocks the next level and adds one stats record with victory as the
		// cause.
		Assert.Equal(GenerateCubes.TheInstance.currentLevelMaxScore, score);
		Assert.Equal(4, ship.Stars);
		levelsDataManager data = levelsDataManager.instance;
		Assert.Equal(score, data.getScore("music", Level.easy, 0));
		Assert.Equal(4, data.GetLevel("music", Level.easy, 0).stars);
		Assert.True(data.GetLevel("music", Level.easy, 1).unlocked);
		Assert.Equal(MovePlayer.deadBy.victory, ScoreServer.stats.Single().causeOfDeath);
		Assert.True(Host.RunUntil(() => ship.victoryScreen.activeSelf, 1));
		starsManager stars = ship.victoryScreen.GetComponent<starsManager>();
		// With 4 stars, every victory star shows its platinum colour.
		Assert.All(stars.GetComponentsInChildren<VictoryStar>(), s => Assert.Equal(s.platinumColor, s.GetComponent<UISprite>().color));
		Assert.Equal(score.ToString(), stars.scoreLabel.text);
		Assert.True(stars.nextLevelButton.isEnabled);
	}

	[Fact]
	public void starsThresholdsCappedMultiplierAndUnlockOnlyOnNewBestBeforeLastLevel () {
		// A 15-row extreme level has multiplier rows 1 to 6. The run scores 1750, which equals the
		// level maximum.
		string[] rows = new string[15].Select((r, i) => i >= 1 && i <= 6 ? multiplier : floor).ToArray();
		MovePlayer ship = play(story(Level.extreme, 1, rows), Level.extreme, 1);
		Assert.True(Host.RunUntil(() => ship.levelEnded, 4));
		Assert.Equal(1750, UpdateScore.TheInstance.currentScore);
		Assert.Equal(1750, GenerateCubes.TheInstance.currentLevelMaxScore);
		Assert.Equal(4, ship.Stars);
		levelsDataManager data = levelsDataManager.instance;
		// Finishing extreme level 1 unlocks no level 2, and the victory screen's next-level button
		// stays off.
		Assert.False(data.GetLevel("music", Level.extreme, 2).unlocked);
		starsManager screen = ship.victoryScreen.GetComponent<starsManager>();
		Host.Run(0.6f);
		Assert.False(screen.nextLevelButton.isEnabled);
		// Raising the maximum by one above the 1750 score drops the result to 3 stars, shown in
		// the lit colour.
		GenerateCubes.TheInstance.currentLevelMaxScore = 1751;
		ship.levelCompleted(0);
		Host.Step();
		Assert.Equal(3, ship.Stars);
		Assert.All(screen.GetComponentsInChildren<VictoryStar>(), s => Assert.Equal(s.litColor, s.GetComponent<UISprite>().color));
		// Score 1750 against these maxima traces the thresholds: 1750/2500 is 0.7 and gives 3
		// stars, just below it gives 2, 1750/4375 is 0.4 and gives 2, and just below that gives 1.
		int[] maxima = { 2500, 2501, 4375, 4376 }, stars = { 3, 2, 2, 1 };
		for (int i = 0; i < maxima.Length; i++) {
			GenerateCubes.TheInstance.currentLevelMaxScore = maxima[i];
			ship.levelCompleted(0);
			Assert.Equal(stars[i], ship.Stars);
		}
		// The worse replays leave the stored 4 stars as they were.
		Assert.Equal(4, data.GetLevel("music", Level.extreme, 1).stars);
		// With a saved best of 100000, completing level 0 again with a lower score neither unlocks
		// level 1 nor overwrites the best.
		data.setScore("music", Level.extreme, 0, 100000);
		Game.Start("music", Mode.story, Level.extreme, 0);
		Host.Step();
		MovePlayer.TheInstance.levelCompleted(0);
		Assert.False(data.GetLevel("music", Level.extreme, 1).unlocked);
		Assert.Equal(100000, data.getScore("music", Level.extreme, 0));
		// The same level index on hard enables the next-level button, unlike on extreme above.
		Game.Start("music", Mode.story, Level.hard, 1);
		Host.Step();
		MovePlayer.TheInstance.levelCompleted(0);
		Host.Step();
		Assert.True(MovePlayer.TheInstance.victoryScreen.GetComponent<starsManager>().nextLevelButton.isEnabled);
	}

	[Fact]
	public void tryingALockedThemePlaysAnEndlessDemoUntilTheEndOfDemoScreen () {
		Game.Boot();
		Assert.False(levelsDataManager.instance.isThemeUnlocked("laserdance"));
		CrossLevelVariables.instance.theme = "laserdance";
		// Clicking Try on a locked theme loads that theme's scene directly.
		UICamera.Click(button(make("try", typeof(ButtonTry)).GetComponent<ButtonTry>().startTrial));
		Assert.Equal("laserdance", Application.loadedLevelName);
		// With zero demo segments, the demo ends quickly and shows its end screen.
		GenerateCubes.TheInstance.demoSegments = 0;
		MovePlayer ship = MovePlayer.TheInstance;
		Host.Run(0.5f);
		tap(KeyCode.Return);
		Assert.True(Host.RunUntil(() => ship.endOfDemoScreen.activeSelf, 3));
		// The demo runs at medium with the watermark shown, and a second later it has shown
		// neither game over nor attract mode.
		Assert.Equal(Level.medium, DifficultyManager.TheInstance.currentDifficulty);
		Assert.True(ship.demoWatermark.activeSelf);
		Host.Run(1);
		Assert.False(ship.gameOverScreen.activeSelf);
		Assert.False(ship.AttractMode);
	}

	[Fact]
	public void topEndlessScoreWaitsForANonEmptyNameAndCheatsSendNoStats () {
		MovePlayer ship = play(Mode.endless);
		Assert.True(Host.RunUntil(() => ship.isDead, 4));
		// An endless death sends one stats record with the ship's cause of death and the final
		// score.
		ScoreServer.Stats stats = ScoreServer.stats.Single();
		Assert.Equal(ship.causeOfDeath, stats.causeOfDeath);
		Assert.Equal(UpdateScore.TheInstance.currentScore, stats.score);
		GameObject panel = NetworkScores.TheInstance.enterNamePanel;
		Assert.True(Host.RunUntil(() => panel.activeSelf, 3));
		GameObject ok = button(panel.GetComponent<loginFromUIInput>().doLogin);
		UIInput input = panel.GetComponent<UIInput>();
		// A name of only spaces is refused: the panel stays open, nothing pauses and no score is
		// submitted, even after the app resumes.
		input.value = "  ";
		UICamera.Click(ok);
		Host.ApplicationPause(false);
		Host.Run(1);
		Assert.True(panel.activeSelf);
		Assert.False(ship.AttractMode);
		Assert.False(ship.IsPaused);
		Assert.Empty(ScoreServer.scores);
		// Spaces around the name are trimmed before the score is submitted, and attract mode then
		// follows.
		input.value = " ace ";
		UICamera.Click(ok);
		Assert.Equal("ace", ScoreServer.scores.Single().name);
		Assert.Equal(stats.score, ScoreServer.scores[0].score);
		Assert.True(Host.RunUntil(() => ship.AttractMode, 1));
		// With obstacles turned off, the second run still dies but sends no further stats record.
		ship.noObstaclesMode = true;
		Host.Run(0.5f);
		tap(KeyCode.Return);
		Assert.True(Host.RunUntil(() => ship.isDead, 5));
		Assert.Single(ScoreServer.stats);
	}

	[Fact]
	public void trackFollowsDifficultyFlipsOddTilesPoolsBehindAndGeneratesCylinders () {
		MovePlayer ship = play(Mode.endless, Level.hard);
		ship.invincibleMode = true;
		DifficultySettings hard = DifficultyManager.TheInstance.difficultySettings[2];
		hard.staticObstacleMaterials = new[] { hard.staticObstacleMaterials[0], new Material("obstacle2") };
		hard.staticObstacleDisintegrateMaterials = new[] { hard.staticObstacleDisintegrateMaterials[0], new Material("disintegrate2") };
		hard.cylinderTexture = new Texture2D(1, 1);
		hard.toroideColor = Color.red;
		Material toroide = new Material("toroide");
		build<SetCylinderColorFromDifficulty>(c => c.toroideMaterial = toroide);
		AudioClip voice = AudioClip.Create("laser voice", 441000, 1, 44100, false);
		// The voice object sits at z 6 with a collider, and its clip is expected to play once the
		// ship has passed.
		build<playVoice>(v => { v.voice = voice; v.transform.position = new Vector3(0, 0.5f, 6); }, typeof(BoxCollider));
		MoveForward mover = build<MoveForward>(m => m.transform.position = new Vector3(0, 0.5f, 3));
		MoveForward turned = build<MoveForward>(m => { m.transform.position = new Vector3(0, 0.5f, 3); m.transform.eulerAngles = new Vector3(0, 90, 0); });
		Host.Run(0.5f);
		Assert.True(mover.transform.position.z > 3);
		// MoveForward moves along the object's own forward direction: turned 90° it moves along +x
		// while z stays at 3.
		Assert.True(turned.transform.position.x > 0.3f && Math.Abs(turned.transform.position.z - 3) < 0.01f);
		Host.RunUntil(() => ship.Row >= 30, 3);
		Host.Run(1);
		// Unity's equality treats a destroyed object as null, so this checks that the mover left
		// behind has been destroyed.
		Assert.True(mover == null);
		Assert.True(source("laser voice").isPlaying);
		Assert.Same(hard.cylinderTexture, hard.cylinderMaterials[0].GetTexture("_MainTex"));
		Assert.Equal(Color.red, toroide.GetColor("_Color"));
		GameObject[] tiles = placed("tile");
		Assert.All(tiles, t => Assert.Same(hard.groundMaterials[0], t.GetComponent<Renderer>().sharedMaterial));
		// Tiles on odd z rows are turned 90° and tiles on even rows are not.
		Assert.All(tiles, t => Assert.Equal(t.transform.localPosition.z % 2 == 1 ? 90 : 0, t.transform.localEulerAngles.y, 1));
		GameObject[] obstacles = placed("obstacle");
		// There are fewer obstacle objects than '2' cells in the whole level, so objects are
		// reused rather than one made per cell.
		Assert.True(obstacles.Length < Enumerable.Range(0, GenerateCubes.TheInstance.totRows).Sum(r => GenerateCubes.TheInstance.getRow(r).Count(c => c == '2')));
		Assert.All(obstacles.Where(o => o.activeSelf), o => {
			int index = o.GetComponent<SetFixedMaterialFromDifficulty>().materialIndex;
			Assert.Same(hard.staticObstacleMaterials[index], o.GetComponent<Renderer>().sharedMaterial);
			Assert.Same(hard.staticObstacleDisintegrateMaterials[index], o.GetComponent<DisintegrateMaterial>().disintegrateMaterial);
		});
		Assert.Contains(obstacles, o => o.GetComponent<SetFixedMaterialFromDifficulty>().materialIndex == 1);
		// Nothing remains more than 35 rows behind the ship.
		Assert.DoesNotContain(tiles.Concat(placed("obstacle")), t => t.transform.localPosition.z < ship.Row - 35);
		Transform track = tiles[0].transform.parent;
		int laid = Enumerable.Range(0, GenerateCubes.TheInstance.totRows).Sum(r => GenerateCubes.TheInstance.getRow(r).Count(c => c != '0'));
		Assert.True(Enumerable.Range(0, track.childCount).Count(i => track.GetChild(i).name == "tile") < laid);
		GameObject[] cylinders = placed("cylinder");
		// Cylinders are placed every 10 z, and generation has reached the last 10 rows.
		Assert.All(cylinders, c => Assert.Equal(0, c.transform.localPosition.z % 10));
		Assert.Contains(cylinders, c => c.transform.localPosition.z >= GenerateCubes.TheInstance.totRows - 10);
		// Alpha is clamp01((20 − distance ahead) / 10). A cylinder 15 ahead gives 0.5, one 10 or
		// less ahead gives 1, and one 20 or more ahead gives 0.
		Assert.All(cylinders, c => Assert.Equal(Mathf.Clamp01((20 - c.transform.position.z + ship.transform.position.z) / 10), c.GetComponent<Renderer>().sharedMaterial.GetFloat("_Alpha"), 0.1f));
	}

	[Fact]
	public void labelsAndEffectsFollowModeInputTypeAndSettings () {
		// With additional effects on, effects marked simple are disabled and full ones are kept.
		PlayerPrefs.SetInt("additionalEffects", 1);
		MovePlayer ship = play(Mode.story, Level.hard, 1);
		GameObject simple = build<DisableAdditionalEffect>(e => e.isSimpleEffect = true).gameObject;
		GameObject full = build<DisableAdditionalEffect>(e => { }).gameObject;
		UILabel byMode = build<SetLocalizationKeyByGameMode>(s => { s.endlessKey = "butEndless"; s.levelsKey = "butStory"; }, typeof(UILabel), typeof(UILocalize)).GetComponent<UILabel>();
		UILabel byInput = build<SetLocalizationKeyByInputType>(s => { s.keyboardKey = "buy"; s.joypadKey = "try"; s.touchKey = "butStory"; }, typeof(UILabel), typeof(UILocalize)).GetComponent<UILabel>();
		Assert.True(Host.RunUntil(() => ship.isMoving, 2));
		Assert.False(simple.activeSelf);
		Assert.True(full.activeSelf);
		Assert.Equal("Story", byMode.text);
		Assert.Equal("Buy", byInput.text);
		// Pausing shows the level overlay. Level index 1 of two reads "2/2".
		tap(KeyCode.Escape);
		Assert.Equal("MUSIC Hard 2/2", ship.currentLevelOverlay.GetComponent<UILabel>().text);
		CrossLevelVariables.instance.mode = Mode.endless;
		Input.SetJoystickNames("pad");
		// The labels pick their key when enabled, so each one is toggled to read the new mode and
		// input type.
		foreach (GameObject go in new[] { byMode.gameObject, byInput.gameObject, ship.currentLevelOverlay }) {
			go.SetActive(false);
			go.SetActive(true);
		}
		Assert.Equal("Endless", byMode.text);
		Assert.Equal("Try", byInput.text);
		Assert.Equal("MUSIC Hard", ship.currentLevelOverlay.GetComponent<UILabel>().text);
		// On Android the label uses the touch key, which is butStory, so it shows "Story".
		Application.platform = RuntimePlatform.Android;
		byInput.gameObject.SetActive(false);
		byInput.gameObject.SetActive(true);
		Assert.Equal("Story", byInput.text);
	}

	[Fact]
	public void musicAndVoicesPlayTheDifficultysClipsAtTheSavedVolumesAndFollowPause () {
		Game.Boot();
		foreach (VolumeSet.SoundType type in new[] { VolumeSet.SoundType.music, VolumeSet.SoundType.sfx }) {
			VolumeSet set = null;
			// Sliders set music to 0.5 and sfx to 0.25. Their targets are empty, so the saved
			// values are what reach the sources created later.
			UISlider slider = build<UISlider>(s => set = s.gameObject.AddComponent<VolumeSet>());
			set.type = type;
			set.sliderController = slider;
			set.targets = new AudioSource[0];
			slider.onChange.Add(new EventDelegate(set.SetValue));
			slider.value = type == VolumeSet.SoundType.music ? 0.5f : 0.25f;
		}
		Game.Start("music", Mode.story, Level.hard, 0);
		DifficultySettings hard = DifficultyManager.TheInstance.currentDifficultySettings;
		Host.Step();
		AudioSource track = source("intro");
		Assert.Same(hard.introSong, track.clip);
		Assert.Equal(0.5f, track.volume);
		Host.Run(0.5f);
		tap(KeyCode.Return);
		Assert.Equal(0.25f, source("begin").volume);
		Host.Run(0.2f);
		// After the intro, the difficulty's first song replaces the intro clip on the same source
		// at music volume.
		Assert.Same(hard.songs[0], track.clip);
		Assert.Equal(0.5f, track.volume);
		Assert.True(track.isPlaying);
		MovePlayer ship = MovePlayer.TheInstance;
		Assert.True(Host.RunUntil(() => ship.isMoving, 2));
		ship.powerUpShield.Activate();
		Assert.True(Host.RunUntil(() => !ship.powerUpShield.isActive, 3));
		Assert.Equal(0.25f, source("shield broken").volume);
		// The first Escape pauses the music. The second one plays the "3" countdown at sfx volume,
		// and music resumes within 3 s.
		tap(KeyCode.Escape);
		Assert.False(track.isPlaying);
		tap(KeyCode.Escape);
		Assert.Equal(0.25f, source("3").volume);
		Assert.False(track.isPlaying);
		Host.Run(3);
		Assert.True(track.isPlaying);
	}

	[Fact]
	public void leaderboardArrowsStepTheTypeBothWaysAndWrap () {
		Game.Boot();
		// The old entry is eight days old and the new one is current. Type 0 lists the old one
		// first.
		ScoreServer.scores.Add(new ScoreServer.Score { theme = "music", name = "old", score = 900, time = DateTime.Now.AddDays(-8) });
		ScoreServer.submitScore("music", Level.easy, Mode.story, "ace", 500);
		UILabel first = make("first", typeof(UILabel)).GetComponent<UILabel>();
		LeaderboardsManager boards = build<LeaderboardsManager>(l => l.labels = new[] { first });
		NetworkScores scores = make("scores", typeof(NetworkScores)).GetComponent<NetworkScores>();
		leaderboardSwitchArrow left = build<leaderboardSwitchArrow>(a => a.dir = leaderboardSwitchArrow.direction.left);
		leaderboardSwitchArrow right = build<leaderboardSwitchArrow>(a => { });
		GameObject leftButton = button(left.switchLeaderboard), rightButton = button(right.switchLeaderboard);
		boards.refresh();
		Assert.Equal("1. old 900", first.text);
		// The arrow built without setting dir steps forward. Three types wrap: right goes 1, 2, 0,
		// and left from 0 goes 2, then 1.
		var expected = new[] { (rightButton, 1), (rightButton, 2), (rightButton, 0), (leftButton, 2), (leftButton, 1) };
		foreach ((GameObject arrow, int type) in expected) {
			UICamera.Click(arrow);
			Assert.Equal(type, (int)boards.type);
			Assert.Equal(type, (int)scores.typeOfLeaderboard);
		}
		// Once the arrows stop on type 1, the first label shows the new score and not the
		// eight-day-old one.
		Assert.Equal("1. ace 500", first.text);
	}
}
