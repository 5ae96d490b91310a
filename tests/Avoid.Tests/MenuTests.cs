/*
 * Builds splash and menu scenes by hand inside Host.BuildScene, using the child, button and tween
 * helpers. It checks how the menu scripts respond to clicks, arrow keys and saved preferences.
 * Clicks go through UICamera.Click and keys through tap, so both pass through frame stepping. The
 * themePage, tabManager, mainMenu and rotating builders fill in the fields their scripts need and
 * are shared by several tests. Results are read from CrossLevelVariables.instance, PlayerPrefs,
 * UICamera.selectedObject, widget states and the level loaded, and some tests end with a level
 * whose MovePlayer must exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Level = DifficultyManager.DifficultyLevel;

public class MenuTests : GameTest {

	themeSelectKeyboardControl keys;
	ButtonChangeTheme[] themes = new ButtonChangeTheme[3];
	GameObject story, endless, restore, locked;
	ThemePreviewManager preview;

	static CrossLevelVariables chosen { get { return CrossLevelVariables.instance; } }

	/// <summary>
	/// With a null parent the object stays at the scene root. The y value sets its local height,
	/// from which later arrow and bar positions are derived.
	/// </summary>
	static GameObject child (GameObject parent, string name, float y = 0) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(0, y, 0);
		return go;
	}

	/// <summary>
	/// Makes a clickable widget, a UISprite plus a UIButton on a new child.
	/// </summary>
	static UIButton button (GameObject parent, string name, float y = 0) {
		GameObject go = child(parent, name, y);
		go.AddComponent<UISprite>();
		return go.AddComponent<UIButton>();
	}

	/// <summary>
	/// The click function receives the new script and returns the method to run, so b =&gt;
	/// b.changeTheme wires the button to that script's changeTheme. The function is called here
	/// once, at build time.
	/// </summary>
	static T button<T> (GameObject parent, string name, float y = 0, Func<T, Action> click = null) where T : Component {
		UIButton b = button(parent, name, y);
		T script = b.gameObject.AddComponent<T>();
		if (click != null) b.onClick.Add(new EventDelegate(click(script)));
		return script;
	}

	/// <summary>
	/// Sends the click to the widget's GameObject through UICamera, as a user click would be.
	/// </summary>
	static void click (Component c) {
		UICamera.Click(c.gameObject);
	}

	static bool enabled (Component c) {
		return c.GetComponent<UIButton>().isEnabled;
	}

	/// <summary>
	/// The tween is added disabled, so nothing moves until a script plays it. Its 0.25 s duration
	/// lets Host.Run(1) finish any transition.
	/// </summary>
	static T tween<T> (GameObject go) where T : UITweener {
		T t = go.AddComponent<T>();
		t.enabled = false;
		t.duration = 0.25f;
		return t;
	}

	/// <summary>The splash scene over the kept objects, a menu scene at index 1; its first frame is run.</summary>
	static SplashScreen splash (int frames, int expireYear) {
		Game.Boot();
		// Registers the menu scene so that the splash's level load resolves to a scene named menu.
		Host.RegisterScene(1, "menu", () => new GameObject("menu"));
		SplashScreen s = null;
		Host.BuildScene(() => {
			GameObject go = child(null, "Splash");
			go.AddComponent<GUITexture>();
			go.AddComponent<AudioSource>();
			PlayVideo video = go.AddComponent<PlayVideo>();
			// Ten frames at 10 fps make a one-second video.
			video.numOfFrames = frames;
			video.frameRate = 10;
			// 44100 * 30 samples at 44100 Hz is a 30 s jingle, far longer than the video. Audio
			// stopping when the video ends therefore shows the splash cuts it off.
			video.sound = AudioClip.Create("jingle", 44100 * 30, 1, 44100, false);
			s = go.AddComponent<SplashScreen>();
			s.expires = true;
			s.expireYear = expireYear;
			s.DelayTime = 1;
			// A 100x50 image fitted to the 1280x720 screen becomes 1280x640, centred at y (720 -
			// 640) / 2 = 40.
			s.images = new List<Texture> { new Texture2D(100, 50), new Texture2D(64, 64) };
			// There is one sound for two images, so only the first image plays a clip.
			s.sounds = new List<AudioClip> { AudioClip.Create("logo", 44100, 1, 44100, false) };
			s.expiredImage = new Texture2D(8, 8);
		});
		Host.Step();
		return s;
	}

	/// <summary>TabManager over two pages of one sliding panel each, and the background camera.</summary>
	static TabManager tabManager () {
		TabManager tabs = child(null, "Tabs").AddComponent<TabManager>();
		GameObject cam = child(null, "Background Camera");
		tween<TweenPosition>(cam);
		tween<TweenRotation>(cam);
		tabs.backgroundCamera = cam.AddComponent<backgroundCameraTweenManager>();
		tabs.menuTabs = new TabData[2];
		for (int i = 0; i < 2; i++) {
			TabData tab = tabs.menuTabs[i] = child(tabs.gameObject, "page" + i).AddComponent<TabData>();
			tab.movingPanels = new[] { tween<TweenPosition>(child(tab.gameObject, "panel")) };
			// Each page's panel slides in from x -500 to 0.
			tab.movingPanels[0].from = new Vector3(-500, 0, 0);
			// Page i places the background camera at y 10i with yaw 45i, so page 1 gives (0, 10,
			// 0) and page 0 the origin.
			tab.cameraPosition = new Vector3(0, 10 * i, 0);
			tab.cameraRotation = new Vector3(0, 45 * i, 0);
		}
		return tabs;
	}

	/// <summary>mainMenuTabManager over two panels, each with a first button opening the other.</summary>
	static mainMenuTabManager mainMenu () {
		mainMenuTabManager main = child(null, "Main").AddComponent<mainMenuTabManager>();
		main.panels = new UITweener[2];
		main.startingButtons = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			GameObject panel = child(main.gameObject, "panel" + i);
			main.panels[i] = tween<TweenPosition>(panel);
			mainMenuTabInfo info = button<mainMenuTabInfo>(panel, "first");
			info.myID = i;
			// Each panel's first button targets the other panel, 0 to 1 and 1 to 0.
			info.targetID = 1 - i;
			main.startingButtons[i] = info.gameObject;
			// Only panel 0 starts active.
			panel.SetActive(i == 0);
		}
		return main;
	}

	/// <summary>The theme page: theme buttons and back, story/endless/leaderboard buttons, preview, keyboard control.</summary>
	void themePage () {
		child(null, "UI Camera").AddComponent<UICamera>();
		GameObject page = child(null, "Themes");
		preview = page.AddComponent<ThemePreviewManager>();
		preview.previewTexture = child(page, "preview").AddComponent<UITexture>();
		preview.arrow = child(child(page, "arrows", 100), "arrow").AddComponent<UISprite>();
		preview.blackBar = child(page, "bar").AddComponent<UISprite>();
		for (int i = 0; i < 3; i++) {
			// Theme buttons sit at y 0, -50 and -100. With arrowOffset 5, the arrow for synthrock
			// at index 2 lands at -100 + 5 = -95.
			themes[i] = button<ButtonChangeTheme>(page, Game.themes[i], -50 * i, b => b.changeTheme);
			themes[i].themeName = Game.themes[i];
			themes[i].previewImageResource = "previews/" + Game.themes[i];
			themes[i].arrowOffset = 5;
		}
		GameObject[] modes = { story = child(page, "story"), endless = child(page, "endless") };
		for (int i = 0; i < 2; i++) {
			modes[i].AddComponent<UISprite>();
			modes[i].AddComponent<UILabel>();
			modes[i].AddComponent<UILocalize>();
			modes[i].AddComponent<ButtonChangeTab>().targetTab = 1;
			modes[i].AddComponent<ButtonSaveThemeOrDifficulty>();
			// The i-th mode button sets the gameMode whose value is i and opens tab 1.
			modes[i].AddComponent<ButtonSetGameMode>().mode = (CrossLevelVariables.gameMode)i;
		}
		story.AddComponent<ButtonBuy>();
		ButtonStoryBuySwitch buy = story.AddComponent<ButtonStoryBuySwitch>();
		buy.restorePurchasesButton = restore = child(page, "restore");
		// On click, each mode button runs its switch script's doRightAction, which picks between
		// playing and the buy or try action for the current theme.
		story.AddComponent<UIButton>().onClick.Add(new EventDelegate(buy.doRightAction));
		endless.AddComponent<ButtonTry>();
		endless.AddComponent<UIButton>().onClick.Add(new EventDelegate(endless.AddComponent<ButtonEndlessTrySwitch>().doRightAction));
		keys = page.AddComponent<themeSelectKeyboardControl>();
		// backIndex 3 is the back button's position in verticalButtons.
		keys.verticalButtons = new[] { themes[0].gameObject, themes[1].gameObject, themes[2].gameObject, button(page, "back").gameObject };
		keys.backIndex = 3;
		keys.horizontalButtons = new[] { story, endless };
		keys.backDisable = new GameObject[0];
		// locked is the notice shown for a theme that is not owned.
		keys.lockNotificationObjects = new[] { locked = child(page, "locked") };
		keyboardNotifier notifier = page.AddComponent<keyboardNotifier>();
		notifier.objectsToNotify = new[] { page };
		notifier.onlyReturn = new GameObject[0];
	}

	/// <summary>The rotating theme preview, facing its theme.</summary>
	static rotatingPreview rotating (int count) {
		rotatingPreview p = child(null, "Preview").AddComponent<rotatingPreview>();
		tween<TweenPosition>(p.gameObject);
		tween<TweenRotation>(p.gameObject);
		p.numberOfThemes = count;
		p.currentState = rotatingPreview.state.preview;
		// Every duration is 0.5 s, so Host.Run(1) completes a turn or transition.
		p.rotationDuration = p.transitionDuration = p.idleDuration = 0.5f;
		p.idleTo = Vector3.up;
		p.hiddenPosition = new Vector3(0, -20, 0);
		p.themeNameLabel = child(p.gameObject, "label").AddComponent<UILabel>();
		return p;
	}

	[Fact]
	public void splashPlaysVideoThenFadesImagesWithSoundsAndLoadsMenu () {
		// A 200x100 background rescaled to fill the 720-pixel height becomes 1440x720, wider than
		// the 1280 screen.
		GUITexture background = make("Background", typeof(GUITexture), typeof(resizeTexture)).GetComponent<GUITexture>();
		background.pixelInset = new Rect(0, 0, 200, 100);
		SplashScreen s = splash(10, 2999);
		GUITexture gui = s.GetComponent<GUITexture>();
		AudioSource audio = s.GetComponent<AudioSource>();
		PlayVideo video = s.GetComponent<PlayVideo>();
		Assert.True(video.isPlaying && audio.isPlaying);
		// The video is fitted at 960x720, centred at x (1280 - 960) / 2 = 160.
		Assert.Equal(new Rect(160, 0, 960, 720), gui.pixelInset);
		Assert.Equal(new Rect(0, 0, 1440, 720), background.pixelInset);
		// The first one-shot marks the logo image and its sound, which come after the one-second
		// video has stopped both the video and the jingle.
		Assert.True(Host.RunUntil(() => audio.oneShots.Count == 1, 3));
		Assert.False(video.isPlaying || audio.isPlaying);
		Assert.Equal(s.images[0], gui.texture);
		Assert.Equal(new Rect(0, 40, 1280, 640), gui.pixelInset);
		// Within ten seconds the second image fades fully in and the menu loads, with no second
		// sound.
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "menu", 10));
		Assert.Equal(s.images[1], gui.texture);
		Assert.True(gui.color.a >= 1);
		Assert.Single(audio.oneShots);
		// 2999 counts as not expired, so there is no quit and the loading panel stays hidden.
		Assert.False(Application.quitRequested || loadingScreen.instance.loadingPanel.activeSelf);
	}

	[Fact]
	public void splashIgnoresFirstFrameKeySkipsVideoThenImagesAndWhenExpiredShowsImageAndQuits () {
		// Escape is pressed for one frame and released on the splash's first frame. That key-up
		// must not skip the video.
		Input.SetKey(KeyCode.Escape, true);
		Host.Step();
		Input.SetKey(KeyCode.Escape, false);
		SplashScreen s = splash(100, 2000);
		GUITexture gui = s.GetComponent<GUITexture>();
		Host.Step();
		Assert.True(s.GetComponent<PlayVideo>().isPlaying);
		// Later presses do skip: Escape ends the video and a click ends the images.
		tap(KeyCode.Escape);
		Assert.False(s.GetComponent<PlayVideo>().isPlaying);
		Assert.Equal(s.images[0], gui.texture);
		tap(KeyCode.Mouse0);
		// expireYear 2000 counts as expired, so the expired image is shown. After 5.1 s the app
		// quits without loading the menu.
		Assert.Equal(s.expiredImage, gui.texture);
		Host.Run(5.1f);
		Assert.True(Application.quitRequested);
		Assert.Null(Application.loadedLevelName);
	}

	[Fact]
	public void mainMenuOpensEntryPageThenSwitchesPagesAndPanelsOnClick () {
		Game.Boot();
		// An entry page of themeSelect opens page 1 directly and moves the camera there. It is
		// reset to main once used.
		chosen.menuEntryPage = TabManager.menuPages.themeSelect;
		TabManager tabs = null;
		ButtonChangeTab back = null;
		mainMenuTabManager main = null;
		Host.BuildScene(() => {
			tabs = tabManager();
			back = button<ButtonChangeTab>(tabs.menuTabs[1].gameObject, "back", 0, b => b.changeTab);
			main = mainMenu();
		});
		Host.Step();
		GameObject page0 = tabs.menuTabs[0].gameObject, page1 = tabs.menuTabs[1].gameObject;
		Transform cam = tabs.backgroundCamera.transform;
		Assert.True(page1.activeSelf && !page0.activeSelf);
		Assert.Equal(new Vector3(0, 10, 0), cam.localPosition);
		Assert.Equal(TabManager.menuPages.main, chosen.menuEntryPage);
		Assert.Equal(main.startingButtons[0], UICamera.selectedObject);
		Host.Run(0.5f);
		// Two clicks on back, the second possibly while the first change still runs, must still
		// end on page 0 with panel and camera at the origin.
		click(back);
		click(back);
		Host.Run(1);
		Assert.True(page0.activeSelf && !page1.activeSelf);
		Assert.Equal(Vector3.zero, tabs.menuTabs[0].movingPanels[0].transform.localPosition);
		Assert.Equal(Vector3.zero, cam.localPosition);
		Assert.Equal(Quaternion.identity, cam.localRotation);
		// The click starts a panel switch, and acting stays true until the 0.25 s tweens end.
		// Panel 1 is then shown with its first button selected.
		click(main.startingButtons[0].transform);
		Assert.True(main.acting);
		Host.Run(1);
		Assert.False(main.panels[0].gameObject.activeSelf || main.acting);
		Assert.True(main.panels[1].gameObject.activeSelf);
		Assert.Equal(main.startingButtons[1], UICamera.selectedObject);
	}

	[Fact]
	public void chooseThemeRestoresLastThemeMovesArrowByClickOrKeyAndShowsItsInstructions () {
		Game.Boot();
		// A saved lastTheme of synthrock is restored as the chosen theme on start.
		PlayerPrefs.SetString("lastTheme", "synthrock");
		instructionsSwitch help = null;
		Host.BuildScene(() => {
			themePage();
			help = child(null, "Instructions").AddComponent<instructionsSwitch>();
			help.instructionsPages = new[] { child(help.gameObject, "0"), child(help.gameObject, "1"), child(help.gameObject, "2") };
			help.gameObject.SetActive(false);
		});
		Host.Step();
		Assert.Equal("synthrock", chosen.theme);
		Assert.Equal(-95, preview.arrow.transform.localPosition.y);
		Assert.Equal(5, preview.blackBar.transform.position.y);
		click(themes[0]);
		Assert.Equal("music", chosen.theme);
		// The black bar follows the chosen button: 105 for music at y 0 and 5 for synthrock at y
		// -100, the same 100 apart.
		Assert.Equal(105, preview.blackBar.transform.position.y);
		UICamera.selectedObject = keys.gameObject;
		// With the keyboard control selected, DownArrow moves from music to laserdance, the next
		// theme.
		tap(KeyCode.DownArrow);
		Assert.Equal("laserdance", chosen.theme);
		// Enabling the instructions shows only the page at the chosen theme's index, 1 for
		// laserdance.
		help.gameObject.SetActive(true);
		Assert.Equal(new[] { false, true, false }, Array.ConvertAll(help.instructionsPages, p => p.activeSelf));
	}

	[Fact]
	public void previewArrowsTurnPreviewOnlyWhenFocusedAndNotDuringTabChangeSavingLastTheme () {
		Game.Boot();
		PlayerPrefs.SetString("lastTheme", "synthrock");
		rotatingPreview p = null;
		previewArrows arrows = null;
		mainMenuTabManager main = null;
		Host.BuildScene(() => {
			main = mainMenu();
			p = rotating(3);
			arrows = button<previewArrows>(null, "arrows");
			UIButton[] sides = new UIButton[2];
			for (int i = 0; i < 2; i++) {
				// button<T> calls this lambda during the same iteration, so the shared loop
				// variable i is read before it changes. arrow0 gets leftPressed and arrow1 gets
				// rightPressed.
				myKeyBinding kb = button<myKeyBinding>(null, "arrow" + i, 0, k => i == 0 ? (Action)p.leftPressed : p.rightPressed);
				kb.keyCodes = new List<KeyCode> { i == 0 ? KeyCode.LeftArrow : KeyCode.RightArrow };
				// The key bindings start disabled, so RightArrow does nothing until the arrows are
				// focused.
				kb.enabled = false;
				sides[i] = kb.GetComponent<UIButton>();
			}
			arrows.leftArrow = sides[0];
			arrows.rightArrow = sides[1];
		});
		Host.Step();
		Assert.Equal("synthrock", p.themeNameLabel.text);
		// Three themes are 360 / 3 = 120 degrees apart, so synthrock at index 2 faces 240.
		Assert.Equal(240, p.transform.rotation.eulerAngles.y, 2);
		tap(KeyCode.RightArrow);
		Assert.Equal(rotatingPreview.state.preview, p.currentState);
		// Selecting a side arrow hands focus to the previewArrows object on the next frame.
		// RightArrow then turns the preview.
		UICamera.selectedObject = arrows.rightArrow.gameObject;
		Host.Step();
		Assert.Equal(arrows.gameObject, UICamera.selectedObject);
		Host.Step();
		tap(KeyCode.RightArrow);
		Host.Run(1);
		// Right from synthrock wraps to music at 0 degrees and saves it as lastTheme.
		Assert.Equal("music", p.themeNameLabel.text);
		Assert.Equal("music", PlayerPrefs.GetString("lastTheme"));
		Assert.Equal(0, p.transform.rotation.eulerAngles.y, 2);
		// A tab change in progress blocks the arrows, so the preview stays still. Once the change
		// ends, left from music wraps back to synthrock.
		click(main.startingButtons[0].transform);
		click(arrows.leftArrow);
		Assert.Equal(rotatingPreview.state.preview, p.currentState);
		Host.Run(1);
		click(arrows.leftArrow);
		Host.Run(1);
		Assert.Equal("synthrock", chosen.theme);
		Assert.Equal(240, p.transform.rotation.eulerAngles.y, 2);
	}

	[Fact]
	public void rotatingPreviewFacesSeventhThemeAtEvenAngleAndHideStopsIdleBob () {
		Game.Boot();
		// Four extra themes make seven.
		availableThemesManager.instance.availableThemes.AddRange(new[] { "t4", "t5", "t6", "t7" });
		PlayerPrefs.SetString("lastTheme", "t7");
		rotatingPreview p = null;
		Host.BuildScene(() => {
			mainMenu();
			p = rotating(7);
		});
		Host.Step();
		// Seven themes are 360 / 7 = 51.43 degrees apart, so t7 at index 6 faces 6 x 51.43 =
		// 308.571.
		Assert.Equal(308.571, p.transform.rotation.eulerAngles.y, 2);
		p.setIdle();
		Host.Run(0.1f);
		// Hiding after a short idle must stop the idle motion and leave the preview exactly at
		// hiddenPosition.
		p.hide();
		Host.Run(2);
		Assert.Equal(rotatingPreview.state.hidden, p.currentState);
		Assert.Equal(p.hiddenPosition, p.transform.position);
	}

	[Fact]
	public void themePopupListsUnlockedThemesAndEnablesModesOfChoice () {
		Game.Boot();
		// Buying laserDance adds laserdance to the popup, and story is turned off for music, the
		// first theme.
		ServicesManager.instance.markPurchased(ServicesManager.AvoidIAP.laserDance);
		levelsDataManager.instance.themes[0].enableStory = false;
		themesMenuManager menu = null;
		Host.BuildScene(() => {
			menu = child(null, "Themes").AddComponent<themesMenuManager>();
			menu.ThemePopUpList = child(menu.gameObject, "popup").AddComponent<UIPopupList>();
			menu.ThemePopUpList.eventReceiver = menu.gameObject;
			menu.StoryButton = button(menu.gameObject, "story");
			menu.EndlessButton = button(menu.gameObject, "endless");
			menu.difficultyButtons = new UIButton[0];
		});
		Host.Step();
		Assert.Equal(new[] { "music", "laserdance" }, menu.ThemePopUpList.items);
		// With no saved theme, music is chosen and saved, and it allows only endless.
		Assert.Equal("music", PlayerPrefs.GetString("lastTheme"));
		Assert.False(menu.StoryButton.isEnabled);
		Assert.True(menu.EndlessButton.isEnabled);
		// Setting the popup's value selects laserdance, enables story and saves the theme.
		menu.ThemePopUpList.value = "laserdance";
		Assert.True(menu.StoryButton.isEnabled);
		Assert.Equal("laserdance", chosen.theme);
		Assert.Equal("laserdance", PlayerPrefs.GetString("lastTheme"));
	}

	[Fact]
	public void modeButtonsPlayFreeThemeAndOfferPurchaseOrTrialForStoreTheme () {
		Game.Boot();
		TabManager tabs = null;
		Host.BuildScene(() => {
			tabs = tabManager();
			themePage();
		});
		Host.Step();
		UILabel storyLabel = story.GetComponent<UILabel>(), endlessLabel = endless.GetComponent<UILabel>();
		// A free theme labels its buttons Story and Endless and shows neither restore nor the lock
		// notice.
		click(themes[0]);
		Assert.Equal("Story", storyLabel.text);
		Assert.Equal("Endless", endlessLabel.text);
		Assert.False(restore.activeSelf || locked.activeSelf);
		UICamera.selectedObject = keys.gameObject;
		// RightArrow moves to endless and Return presses it. This chooses endless mode and opens
		// tab 1 once the tween ends.
		tap(KeyCode.RightArrow);
		tap(KeyCode.Return);
		Assert.Equal(CrossLevelVariables.gameMode.endless, chosen.mode);
		Assert.Equal("music", PlayerPrefs.GetString("lastTheme"));
		Host.Run(1);
		Assert.True(tabs.menuTabs[1].gameObject.activeSelf);
		// A store theme not yet bought turns the buttons into Buy and Try and shows restore and
		// the lock notice.
		click(themes[1]);
		Assert.Equal("Buy", storyLabel.text);
		Assert.Equal("Try", endlessLabel.text);
		Assert.True(restore.activeSelf && locked.activeSelf);
		// Buy only logs a purchase request, so the label stays Buy. Try loads the laserdance level
		// in demo mode.
		click(story.transform);
		Assert.Contains(Debug.logs, l => l.Contains("purchase of laserDance"));
		Assert.Equal("Buy", storyLabel.text);
		click(endless.transform);
		Assert.Equal("laserdance", Application.loadedLevelName);
		Assert.True(chosen.demoMode && MovePlayer.TheInstance != null);
	}

	[Fact]
	public void arrowKeysBeforeAnyThemeOrDifficultyIsChosenSelectAnEntry () {
		Game.Boot();
		// A theme of "default" counts as no choice, so DownArrow selects the first entry, music.
		chosen.theme = "default";
		Host.BuildScene(themePage);
		Host.Step();
		UICamera.selectedObject = keys.gameObject;
		tap(KeyCode.DownArrow);
		Assert.Equal("music", chosen.theme);
		// Difficulty 3 is disabled yet saved as the last one, and UpArrow selects hard rather than
		// the locked entry.
		levelsDataManager.instance.themes[0].enabledDifficulties[3] = false;
		PlayerPrefs.SetInt("lastDifficulty", 3);
		difficultySelectKeyboardControl control = null;
		Host.BuildScene(() => {
			child(null, "Leaderboards").AddComponent<LeaderboardsManager>().labels = new UILabel[0];
			control = child(null, "Difficulties").AddComponent<difficultySelectKeyboardControl>();
			control.verticalButtons = new GameObject[4];
			for (int i = 0; i < 4; i++) {
				ButtonChangeDifficulty level = button<ButtonChangeDifficulty>(control.gameObject, "level" + i);
				level.difficulty = (Level)i;
				level.arrow = control.transform;
				control.verticalButtons[i] = level.gameObject;
			}
			control.horizontalButtons = new[] { button(control.gameObject, "play").gameObject };
			control.backIndex = 4;
			control.backDisable = new GameObject[0];
		});
		Host.Step();
		UICamera.selectedObject = control.gameObject;
		tap(KeyCode.UpArrow);
		Assert.Equal(Level.hard, chosen.difficulty);
	}

	[Fact]
	public void difficultyMenuDisablesLockedRestoresLastRefreshesLeaderboardsAndLoadsLevel () {
		Game.Boot();
		levelsDataManager.instance.themes[0].enabledDifficulties[3] = false;
		PlayerPrefs.SetInt("lastDifficulty", 1);
		// A stored medium story score of 900 appears as the first leaderboard line while medium is
		// chosen.
		ScoreServer.submitScore("music", Level.medium, CrossLevelVariables.gameMode.story, "ann", 900);
		chosen.theme = "music";
		ButtonChangeDifficulty[] levels = new ButtonChangeDifficulty[4];
		buttonSetDifficulty[] quick = new buttonSetDifficulty[2];
		difficultySelectKeyboardControl control = null;
		UILabel top = null;
		Host.BuildScene(() => {
			child(null, "UI Camera").AddComponent<UICamera>();
			child(null, "Buttons").AddComponent<DisableButtons>();
			LeaderboardsManager board = child(null, "Leaderboards").AddComponent<LeaderboardsManager>();
			board.labels = new[] { top = child(board.gameObject, "first").AddComponent<UILabel>() };
			control = child(null, "Difficulties").AddComponent<difficultySelectKeyboardControl>();
			Transform arrow = child(control.gameObject, "arrow").transform;
			for (int i = 0; i < 4; i++) {
				// The difficulty buttons are 50 apart, and the arrow moves to the chosen one, at
				// -50 for medium.
				levels[i] = button<ButtonChangeDifficulty>(control.gameObject, "level" + i, -50 * i, b => b.selectDifficulty);
				levels[i].difficulty = (Level)i;
				levels[i].arrow = arrow;
			}
			control.verticalButtons = Array.ConvertAll(levels, b => b.gameObject);
			control.backIndex = 4;
			control.horizontalButtons = new[] { button<ButtonStart>(control.gameObject, "play", 0, b => b.Begin).gameObject };
			control.backDisable = new GameObject[0];
			for (int i = 0; i < 2; i++) {
				quick[i] = button<buttonSetDifficulty>(null, "quick" + i);
				// Quick buttons for difficulties 2 and 3 load the level directly.
				quick[i].difficulty = (Level)(i + 2);
				quick[i].loadLevel = true;
			}
		});
		Host.Step();
		// Difficulty 3 is disabled for music on both kinds of button.
		Assert.False(enabled(levels[3]) || enabled(quick[1]));
		Assert.True(enabled(levels[2]) && enabled(quick[0]));
		Assert.Equal(Level.medium, chosen.difficulty);
		Assert.Equal(-50, levels[0].arrow.localPosition.y);
		Assert.Equal("1. ann 900", top.text);
		// Clicking the disabled difficulty leaves medium chosen. Clicking hard then empties the
		// leaderboard line, as hard has no scores.
		click(levels[3]);
		Assert.Equal(Level.medium, chosen.difficulty);
		click(levels[2]);
		Assert.Equal(Level.hard, chosen.difficulty);
		Assert.Equal("", top.text);
		UICamera.selectedObject = control.gameObject;
		// UpArrow from hard goes to medium.
		tap(KeyCode.UpArrow);
		Assert.Equal(Level.medium, chosen.difficulty);
		// The disabled quick button loads nothing, while the enabled one loads music at hard.
		click(quick[1]);
		Assert.Null(Application.loadedLevelName);
		click(quick[0]);
		Assert.Equal("music", Application.loadedLevelName);
		Assert.True(MovePlayer.TheInstance != null);
		Assert.Equal(Level.hard, DifficultyManager.TheInstance.currentDifficulty);
	}

	[Fact]
	public void storyLevelsShowStarsAndPadlocksOfChosenDifficultyAndStartLevel () {
		Game.Boot();
		levelsDataManager data = levelsDataManager.instance;
		// Only easy and medium are enabled.
		data.themes[0].enabledDifficulties = new[] { true, true, false, false };
		// Two stars on medium level 0 show as two of three sprites in the full colour. Four stars
		// on easy show three platinum sprites instead.
		data.setStars("music", Level.medium, 0, 2);
		data.setStars("music", Level.easy, 0, 4);
		// A saved difficulty that is disabled falls back to medium, and medium's set button is
		// selected.
		PlayerPrefs.SetInt("lastDifficulty", 3);
		ButtonSelectLevelSet[] sets = new ButtonSelectLevelSet[4];
		levelSelectButton[] grid = new levelSelectButton[2];
		Host.BuildScene(() => {
			GameObject ui = child(null, "UI");
			ui.AddComponent<UICamera>();
			GameObject levels = child(null, "Levels");
			for (int l = 0; l < 2; l++) {
				grid[l] = button<levelSelectButton>(levels, "level" + l, 0, b => b.startLevel);
				grid[l].levelNumber = l;
				grid[l].padlock = child(grid[l].gameObject, "padlock");
				grid[l].stars = new UISprite[3];
				for (int s = 0; s < 3; s++) grid[l].stars[s] = child(grid[l].gameObject, "star").AddComponent<UISprite>();
				grid[l].fullStarColor = Color.yellow;
			}
			Transform arrow = child(null, "arrow").transform;
			for (int d = 0; d < 4; d++) {
				sets[d] = button<ButtonSelectLevelSet>(null, "set" + d, -50 * d, b => b.selectOption);
				sets[d].difficulty = (Level)d;
				sets[d].arrow = arrow;
				sets[d].levels = levels;
				sets[d].selectOnEnter = grid[0].gameObject;
			}
			storyLevelSelectKeyBoardControl control = child(null, "Story").AddComponent<storyLevelSelectKeyBoardControl>();
			control.difficultyButtons = Array.ConvertAll(sets, s => s.gameObject);
			control.buttonKeys = levels.AddComponent<myUIButtonKeys>();
			keyboardNotifier notifier = ui.AddComponent<keyboardNotifier>();
			notifier.objectsToNotify = new GameObject[0];
			notifier.onlyReturn = control.difficultyButtons;
		});
		// These hold with no Host.Step, as soon as the scene is built.
		Assert.Equal(sets[1].gameObject, UICamera.selectedObject);
		Assert.Equal(Level.medium, chosen.difficulty);
		Assert.Equal(new[] { Color.yellow, Color.yellow, Color.clear }, Array.ConvertAll(grid[0].stars, s => s.color));
		// Level 1 is locked, with its padlock shown and its button disabled, so clicking it loads
		// nothing.
		Assert.False(grid[0].padlock.activeSelf || enabled(grid[1]));
		Assert.True(grid[1].padlock.activeSelf);
		click(sets[2]);
		Assert.Equal(Level.medium, chosen.difficulty);
		click(sets[0]);
		Assert.Equal(new[] { "platinumStarSmall", "platinumStarSmall", "platinumStarSmall" }, Array.ConvertAll(grid[0].stars, s => s.spriteName));
		click(grid[1]);
		Assert.Null(Application.loadedLevelName);
		UICamera.selectedObject = sets[0].gameObject;
		// Return on a level set moves selection to its selectOnEnter button, level 0. A second
		// Return starts that level and saves easy (0) as lastDifficulty.
		tap(KeyCode.Return);
		Assert.Same(grid[0].gameObject, UICamera.selectedObject);
		Assert.Null(Application.loadedLevelName);
		tap(KeyCode.Return);
		Assert.Equal("music", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("lastDifficulty"));
		Assert.Equal(Level.easy, DifficultyManager.TheInstance.currentDifficulty);
	}

	[Fact]
	public void startButtonLoadsChosenLevelThroughLoadingScreen () {
		Game.Boot();
		ButtonStart start = null;
		Host.BuildScene(() => start = button<ButtonStart>(null, "start", 0, b => b.Begin));
		chosen.theme = "synthrock";
		chosen.difficulty = Level.hard;
		click(start);
		Assert.Equal("synthrock", Application.loadedLevelName);
		// Loading the level clears the start button's scene, so start compares equal to null while
		// the level's MovePlayer exists.
		Assert.True(MovePlayer.TheInstance != null && start == null);
		Assert.False(loadingScreen.instance.loadingPanel.activeSelf);
		Assert.Equal(Level.hard, DifficultyManager.TheInstance.currentDifficulty);
	}
}
