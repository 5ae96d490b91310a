/*
 * Builds in code the objects a player would otherwise get from scene files, and starts a level
 * with them. Boot must run first: it builds the object that survives scene loads, carrying
 * CrossLevelVariables, one themeMenu per theme, levelsDataManager, the loading panel and services.
 * It then registers BuildLevel under each theme name. Start writes the player's choices into
 * CrossLevelVariables.instance and loads the scene named by getLevelString, which is the theme, so
 * it reaches a scene Boot registered. BuildLevel wires the camera, UI, managers, track prefabs,
 * generators and the player, with layers and sizes that the gameplay classes rely on.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Does the engine's part for a level: builds in code the objects that the splash and level scene
/// files would hold, from the project's own classes, and loads the level as the menu's start button does.
/// </summary>
public static class Game {

	/// <summary>
	/// Used as scene names, menu object names and the available themes. The first entry is the
	/// default theme, and Program accepts only these names.
	/// </summary>
	public static readonly string[] themes = { "music", "laserdance", "synthrock" };
	/// <summary>
	/// Used both as the ship model's prefab name and as CrossLevelVariables.defaultShipName, so the
	/// default ship resolves to that model.
	/// </summary>
	public const string shipName = "ship";

	/// <summary>
	/// The objects kept across scenes (the splash scene's), and a level scene registered for each theme.
	/// </summary>
	public static void Boot () {
		Host.BuildScene(() => {
			GameObject kept = new GameObject("Kept");
			kept.AddComponent<loadGraphicSettings>().slowAndroidGpus = new List<string>();
			CrossLevelVariables variables = kept.AddComponent<CrossLevelVariables>();
			variables.defaultShipName = shipName;
			variables.theme = themes[0];
			kept.AddComponent<availableThemesManager>().availableThemes = new List<string>(themes);
			List<themeMenu> menus = new List<themeMenu>();
			foreach (string theme in themes) {
				// Each menu is named after its theme and parented under kept, so it survives scene
				// loads along with it.
				themeMenu menu = new GameObject(theme).AddComponent<themeMenu>();
				menu.transform.parent = kept.transform;
				menu.themeName = theme;
				menu.enableStory = menu.enableEndless = true;
				// One flag for each DifficultyLevel value: easy, medium, hard and extreme.
				menu.enabledDifficulties = new bool[] { true, true, true, true };
				menus.Add(menu);
			}
			levelsDataManager data = kept.AddComponent<levelsDataManager>();
			data.themes = menus.ToArray();
			// This matches the two storyLevels texts that every DifficultySettings receives in
			// settings.
			data.numberOfLevels = 2;
			GameObject panel = new GameObject("Loading");
			panel.transform.parent = kept.transform;
			panel.SetActive(false);
			kept.AddComponent<loadingScreen>().loadingPanel = panel;
			kept.AddComponent<ServicesManager>();
			kept.AddComponent<Localization>();
			// Keeps kept and its children across scene loads, including the menus and the loading
			// panel.
			Object.DontDestroyOnLoad(kept);
		});
		foreach (string theme in themes) {
			// Every theme maps to the same builder, so the themes differ only in the value
			// CrossLevelVariables.theme holds while the level runs.
			Host.RegisterScene(theme, BuildLevel);
		}
	}

	/// <summary>
	/// Sets the choices and loads their level through loadingScreen, as ButtonStart does.
	/// </summary>
	public static void Start (string theme, CrossLevelVariables.gameMode mode, DifficultyManager.DifficultyLevel difficulty, int level, bool demo = false) {
		CrossLevelVariables.instance.theme = theme;
		CrossLevelVariables.instance.mode = mode;
		CrossLevelVariables.instance.difficulty = difficulty;
		CrossLevelVariables.instance.storyLevelNumber = level;
		CrossLevelVariables.instance.demoMode = demo;
		// The scene name comes from the theme just set, so it always names one of the scenes
		// registered in Boot.
		loadingScreen.instance.loadLevel(CrossLevelVariables.instance.getLevelString(), true, true);
	}

	static Material material (string name) {
		// Each call makes a separate material. Anything that must share one, such as ground and
		// obstacle in BuildLevel, is passed the same instance.
		return new Material(name);
	}

	static AudioClip clip (string name, float seconds) {
		// Mono at 44100 Hz with samples = seconds × 44100. For example, 0.5 s gives 22050 samples
		// and 120 s gives 5292000.
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	static TextAsset[] texts (params string[] paths) {
		List<TextAsset> assets = new List<TextAsset>();
		foreach (string path in paths) {
			// Resources.Load returns null for a missing path, and the cast keeps that null in the
			// array at its position.
			assets.Add((TextAsset)Resources.Load(path));
		}
		return assets.ToArray();
	}

	static GameObject child (GameObject parent, string name, bool active = true) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		// A child passed active = false starts inactive, for screens the game switches on later.
		go.SetActive(active);
		return go;
	}

	static void box (GameObject go, Vector3 size, bool trigger) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
	}

	/// <summary>
	/// A prefab with a renderer of its own material, on a layer, at a height.
	/// </summary>
	static GameObject prefab (string name, int layer, float y) {
		// GenerateCubes.place copies this object's y position and layer onto every copy it lays.
		// The height and layer set here therefore decide where track pieces sit and what hits
		// them.
		GameObject go = Host.Prefab(name);
		go.layer = layer;
		go.transform.localPosition = new Vector3(0, y, 0);
		// The material takes the prefab's name, so every prefab gets its own material.
		go.AddComponent<MeshRenderer>().sharedMaterial = material(name);
		return go;
	}

	static DifficultySettings settings (GameObject parent, DifficultyManager.DifficultyLevel level, Material ground, Material obstacle) {
		// The child is named by the level's ToString, for example "hard".
		DifficultySettings s = child(parent, level.ToString()).AddComponent<DifficultySettings>();
		// The speed runs from 9 for easy to 12 for extreme. The multiplier is 1, 1.5, 2 and 2.5
		// for easy through extreme.
		s.startSpeed = 9 + (int)level;
		s.scoreMultiplier = 1 + (int)level * 0.5f;
		s.groundMaterials = new Material[] { ground };
		s.groundDecorationPattern = new string[0];
		s.staticObstacleMeshes = new Mesh[] { new Mesh() };
		s.staticObstacleMaterials = new Material[] { obstacle };
		s.staticObstacleDisintegrateMaterials = new Material[] { material("disintegrate") };
		s.cylinderMaterials = new Material[] { material("cylinder") };
		s.songResources = new string[0];
		s.introSong = clip("intro", 20);
		s.songs = new AudioClip[] { clip("song", 120) };
		s.songEntryPoints = new float[] { 0 };
		s.musicMaterials = s.musicMaterials2 = new Material[0];
		// Every difficulty gets the same three patterns and two story levels; the difficulties
		// differ only in speed and multiplier.
		s.patterns = texts("patterns/p1", "patterns/p2", "patterns/p3");
		s.storyLevels = texts("levels/easy1", "levels/easy2");
		return s;
	}

	static UISprite sprite (GameObject parent, string name, bool active = true) {
		return child(parent, name, active).AddComponent<UISprite>();
	}

	/// <summary>
	/// The ship model MovePlayer instantiates: its collider on layer 9, the power-up effects, guns, trail.
	/// </summary>
	static GameObject shipModel () {
		// Layer 9 at height 0.
		GameObject ship = prefab(shipName, 9, 0);
		box(ship, new Vector3(0.6f, 0.3f, 1), true);
		ship.AddComponent<DisintegrateMaterial>().disintegrateMaterial = material("shipDisintegrate");
		ship.AddComponent<PlayerResizableCollider>();
		ship.AddComponent<SteerShip>();
		ship.AddComponent<TrailRenderer>();
		ship.AddComponent<PlayerTrail>();
		ship.AddComponent<FireLaser>();
		ship.AddComponent<FireCannon>();
		GameObject effects = child(ship, "effects");
		// One child per effect type, named after the type and given a renderer with its own
		// material. effectRenderer is pointed at that renderer so PlayerPowerUpEffect's show and
		// fade act on it.
		foreach (System.Type effect in new[] { typeof(PlayerShield), typeof(PlayerGhostShip), typeof(PlayerInvulnerability), typeof(PlayerEnergySphere) }) {
			GameObject look = child(effects, effect.Name);
			look.AddComponent<MeshRenderer>().sharedMaterial = material(effect.Name);
			((PlayerPowerUpEffect)look.AddComponent(effect)).effectRenderer = look.GetComponent<Renderer>();
		}
		return ship;
	}

	/// <summary>
	/// The level scene: camera, UI, generators, difficulty, score, sound and the ship.
	/// </summary>
	public static void BuildLevel () {
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 3, -4);
		cam.AddComponent<Camera>();

		GameObject ui = new GameObject("UI Root");
		// The UI root goes on the layer named "2D GUI".
		ui.layer = LayerMask.NameToLayer("2D GUI");
		ui.AddComponent<UIRoot>();
		ui.AddComponent<Camera>();
		ui.AddComponent<UICamera>();
		UISprite countdown = sprite(ui, "countdown");
		countdown.enabled = false;
		// Starts inactive. Program ends the run once this screen, with a victory, becomes active.
		GameObject victory = child(ui, "victory screen", false);
		starsManager stars = victory.AddComponent<starsManager>();
		for (int i = 0; i < 3; i++) {
			sprite(victory, "star" + i).gameObject.AddComponent<VictoryStar>();
		}
		stars.scoreLabel = child(victory, "score").AddComponent<UILabel>();
		stars.nextLevelButton = child(victory, "next level").AddComponent<UIButton>();
		GameObject overlay = child(ui, "current level", false);
		overlay.AddComponent<UILabel>();
		overlay.AddComponent<SetCurrentLevelLabel>();
		// Starts inactive. NetworkScores.showEnterName switches it on, and Program stops when it
		// does.
		GameObject namePanel = child(ui, "enter name", false);
		namePanel.AddComponent<UIInput>();
		namePanel.AddComponent<loginFromUIInput>();

		GameObject managers = new GameObject("Managers");
		managers.AddComponent<ObjectPool>();
		DifficultyManager difficulty = managers.AddComponent<DifficultyManager>();
		Material ground = material("ground"), obstacle = material("obstacle");
		List<DifficultySettings> all = new List<DifficultySettings>();
		// Built in DifficultyLevel order because DifficultyManager indexes difficultySettings by
		// (int)currentDifficulty. Index 2 must therefore be hard.
		for (int i = 0; i < 4; i++) {
			all.Add(settings(managers, (DifficultyManager.DifficultyLevel)i, ground, obstacle));
		}
		difficulty.difficultySettings = all.ToArray();
		// With this set, GenerateCubes calls Flip(true) on tiles in odd rows and Flip(false) on
		// even rows.
		difficulty.flipOddTiles = true;
		UpdateScore score = managers.AddComponent<UpdateScore>();
		score.scoreLabel = sprite(ui, "score label").gameObject.AddComponent<UILabel>();
		score.shipsLabel = sprite(ui, "ships label").gameObject.AddComponent<UILabel>();
		NetworkScores network = managers.AddComponent<NetworkScores>();
		network.enterNamePanel = namePanel;
		managers.AddComponent<SoundMixer>();
		managers.AddComponent<SoundtrackManager>();
		Voices voices = managers.AddComponent<Voices>();
		// lengths[i] becomes the clip for Voices.VoiceEffect value i, named after that value.
		// Seven entries cover values 0 to 6.
		float[] lengths = { 1, 1.5f, 2, 1.5f, 2, 0.5f, 2 };
		for (int i = 0; i < lengths.Length; i++) {
			voices.effectClips[i] = clip(((Voices.VoiceEffect)i).ToString(), lengths[i]);
		}
		for (int i = 0; i < 3; i++) {
			// The countdown clips are named "1", "2" and "3", each half a second long.
			voices.countdownClips[i] = clip("" + (i + 1), 0.5f);
		}

		GameObject tile = prefab("tile", 0, -0.5f);
		tile.AddComponent<SetGroundMaterialFromDifficulty>();
		tile.AddComponent<FlipOnAxis>();
		tile.AddComponent<DisappearWhenFar>().poolAfterComplete = true;
		// Gaps sit on layer 12, which MovePlayer's fallLayerMask (1 << 12) selects.
		GameObject gap = prefab("gap", 12, -0.5f);
		box(gap, Vector3.one, true);
		gap.AddComponent<DisappearWhenFar>().poolAfterComplete = true;
		// Obstacles sit on layer 8, the layer FireCannon and FireLaser raycast against.
		GameObject block = prefab("obstacle", 8, 0.5f);
		box(block, new Vector3(0.8f, 1, 0.8f), true);
		// Gives placeObstacle a MeshFilter to receive the chosen obstacle mesh.
		block.AddComponent<MeshFilter>();
		block.AddComponent<DisintegrateMaterial>();
		block.AddComponent<SetFixedMaterialFromDifficulty>();
		block.AddComponent<DisappearWhenFar>().poolAfterComplete = true;
		GameObject end = prefab("end", 0, 1);
		// GenerateCubes places the end trigger at column 4, which is x = 0. The 9-wide box
		// therefore spans x from -4.5 to 4.5 across the row.
		box(end, new Vector3(9, 2, 1), true);
		end.AddComponent<FadeInCheckpoint>();
		end.AddComponent<EndLevelTrigger>().soundEffect = clip("checkpoint", 1);
		GameObject cylinder = prefab("cylinder", 0, 0);
		cylinder.AddComponent<FadeInToroide>();
		cylinder.AddComponent<DisappearWhenFar>().poolAfterComplete = true;

		GameObject generator = new GameObject("Generator");
		// GenerateCubes lays rows up to this object's z, and GenerateCylinders follows its
		// totRows.
		GenerateCubes cubes = generator.AddComponent<GenerateCubes>();
		cubes.tilePrefab = tile;
		cubes.gapPrefab = gap;
		cubes.obstaclePrefab = block;
		cubes.endTriggerPrefab = end;
		generator.AddComponent<GenerateCylinders>().cylinderPrefab = cylinder;

		GameObject player = new GameObject("Player");
		player.transform.position = new Vector3(0, 0.5f, 0);
		player.AddComponent<Rigidbody>();
		MovePlayer move = player.AddComponent<MovePlayer>();
		// A single model, named shipName.
		move.ShipModels = new GameObject[] { shipModel() };
		move.fallLayerMask = 1 << 12;
		move.countdownSprite = countdown;
		// These screens start inactive except the "press start" label. Program reads pauseMenu's
		// siblings, victoryScreen, gameOverScreen and endOfDemoScreen, to end a run.
		move.pauseMenu = child(ui, "pause menu", false);
		move.victoryScreen = victory;
		move.gameOverScreen = child(ui, "game over", false);
		move.endOfDemoScreen = child(ui, "end of demo", false);
		move.attractModeLabel = child(ui, "press start");
		move.demoWatermark = child(ui, "demo", false);
		move.currentLevelOverlay = overlay;
		move.shieldBrokenSound = clip("shield broken", 0.5f);
	}
}
