/*
 * Builds small NGUI scenes in code through Host.BuildScene and checks the game's option, store,
 * language, keyboard, layout and save scripts by clicking, tapping keys, stepping or running
 * frames, then asserting on labels, colours, positions, PlayerPrefs and service state. The helpers
 * create one GameObject per component and wire each button's onClick to a method of the script on
 * that same object. Most tests call Game.Boot before building a scene, and the language tests call
 * it inside the build callback. restart reboots against the same data path, so values written
 * before it must be read back from storage. The story, restore, pass and padlock fields are filled
 * only by themePage and read only by the store test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Level = DifficultyManager.DifficultyLevel;

public class OptionsTests : GameTest {

	/// <summary>
	/// Sets the parent first and the active flag last, so passing active false gives an object that
	/// starts hidden, as the hint and the second ship do.
	/// </summary>
	static GameObject node (string name, GameObject parent = null, bool active = true) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Each call makes a new GameObject, so components share an object only when a caller adds them
	/// with AddComponent.
	/// </summary>
	static T add<T> (string name, GameObject parent = null) where T : Component {
		return node(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Every button gets a UISprite on its own object, and the keyboard test reads that sprite's
	/// colour for hover and default checks. onClick is wired only when a handler is passed.
	/// </summary>
	static UIButton button (string name, Action onClick = null) {
		UIButton b = add<UISprite>(name).gameObject.AddComponent<UIButton>();
		if (onClick != null) b.onClick.Add(new EventDelegate(onClick));
		return b;
	}

	/// <summary>A button whose click runs a method of its own script, as the scene wires it.</summary>
	static T scripted<T> (string name, Func<T, Action> onClick) where T : Component {
		// The script is added after the button exists so the lambda can pick a method on that
		// exact instance, for example s => s.changeTheme.
		UIButton b = button(name);
		T script = b.gameObject.AddComponent<T>();
		b.onClick.Add(new EventDelegate(onClick(script)));
		return script;
	}

	/// <summary>
	/// Clicks the component's GameObject through UICamera, so the handlers on that object's
	/// UIButton run, whichever component is passed.
	/// </summary>
	static void click (Component c) {
		UICamera.Click(c.gameObject);
	}

	/// <summary>
	/// persistentDataPath is set back to the test's dataPath after Host.Reset and before Game.Boot.
	/// The reboot then reads what the earlier run saved, as the volume and progress tests expect.
	/// </summary>
	void restart () {
		Host.Reset();
		Application.persistentDataPath = dataPath;
		Game.Boot();
	}

	/// <summary>
	/// Set by themePage and read by the store test after Host.BuildScene(themePage).
	/// </summary>
	ButtonStoryBuySwitch story;
	ButtonRestorePurchases restore;
	ButtonBuySeasonPass pass;
	GameObject padlock;

	/// <summary>The theme page: preview, theme buttons, story/buy, restore, season pass and the page's keyboard control.</summary>
	void themePage () {
		ThemePreviewManager preview = add<ThemePreviewManager>("preview");
		preview.previewTexture = add<UITexture>("texture");
		preview.arrow = add<UISprite>("arrow");
		preview.blackBar = add<UISprite>("bar");
		List<GameObject> themes = new List<GameObject>();
		// One theme button per Game.themes entry, named after its theme with a "previews/"
		// resource of that name. The back button is appended after them, and together they form
		// the vertical keyboard list.
		foreach (string theme in Game.themes) {
			ButtonChangeTheme b = scripted<ButtonChangeTheme>(theme, s => s.changeTheme);
			b.themeName = theme;
			b.previewImageResource = "previews/" + theme;
			themes.Add(b.gameObject);
		}
		themes.Add(button("back").gameObject);
		restore = scripted<ButtonRestorePurchases>("restore", s => s.restorePurchases);
		pass = scripted<ButtonBuySeasonPass>("season pass", s => s.buySeasonPass);
		pass.restorePurchasesButton = restore;
		// The story button holds a label localized by key "butStory", a ButtonBuy and the switch
		// script, and its click goes to doRightAction. The test expects its text to read "Buy"
		// while the theme is locked and "Story" once it is owned.
		UIButton buy = button("story");
		buy.gameObject.AddComponent<UILabel>();
		buy.gameObject.AddComponent<UILocalize>().key = "butStory";
		buy.gameObject.AddComponent<ButtonBuy>();
		story = buy.gameObject.AddComponent<ButtonStoryBuySwitch>();
		story.restorePurchasesButton = restore.gameObject;
		buy.onClick.Add(new EventDelegate(story.doRightAction));
		// The padlock is the only lock notification object, and the test expects it to hide once
		// the theme is bought.
		padlock = node("padlock");
		themeSelectKeyboardControl keys = add<themeSelectKeyboardControl>("theme keys");
		keys.verticalButtons = themes.ToArray();
		keys.horizontalButtons = new[] { buy.gameObject, button("endless").gameObject, button("scores").gameObject };
		keys.backIndex = 3;
		keys.backDisable = new GameObject[0];
		keys.lockNotificationObjects = new[] { padlock };
	}

	[Fact]
	public void storeAnswersUnpaidOnlyBoughtItemsUnlockAndTheBuyButtonsRefresh () {
		// The platform is set before booting, so the store setup runs as on Android.
		Application.platform = RuntimePlatform.Android;
		Game.Boot();
		// laserdance is the current theme, so the story button and padlock reflect that theme's
		// ownership.
		CrossLevelVariables.instance.theme = "laserdance";
		Host.BuildScene(themePage);
		Host.Step();
		UILabel label = story.GetComponent<UILabel>();
		UIButton passButton = pass.GetComponent<UIButton>(), restoreButton = restore.GetComponent<UIButton>();
		// Clicking story and pass with nothing bought must unlock nothing and keep the buy label,
		// the padlock, the restore button and an enabled pass button.
		click(story);
		click(pass);
		Assert.False(levelsDataManager.instance.isThemeUnlocked("laserdance"));
		Assert.Equal("Buy", label.text);
		Assert.True(padlock.activeSelf && restore.gameObject.activeSelf && passButton.isEnabled);
		// markPurchased only records the purchase; the unlock and refresh are asserted only after
		// restore is clicked.
		ServicesManager.instance.markPurchased(ServicesManager.AvoidIAP.laserDance);
		click(restore);
		Assert.Equal("Story", label.text);
		Assert.False(padlock.activeSelf || restore.gameObject.activeSelf);
		// Owning laserdance must leave synthrock locked.
		Assert.False(levelsDataManager.instance.isThemeUnlocked("synthrock"));
		// After the season pass is bought and pass is clicked, both pass and restore are disabled
		// and every theme is unlocked, in Game.themes order.
		ServicesManager.instance.markPurchased(ServicesManager.AvoidIAP.seasonPass);
		click(pass);
		Assert.False(passButton.isEnabled || restoreButton.isEnabled);
		Assert.Equal(Game.themes, levelsDataManager.instance.getUnlockedThemes());
		// On a desktop platform, a new season pass button is gone after one step. The == null
		// check uses Unity's overloaded equality, which is true for destroyed objects.
		Application.platform = RuntimePlatform.LinuxPlayer;
		GameObject desktop = make("season pass", typeof(UIButton), typeof(ButtonBuySeasonPass));
		Host.Step();
		Assert.True(desktop == null);
	}

	[Fact]
	public void shipColoursFollowTheSlidersSaveResetAndTheChosenShipIsFlown () {
		Game.Boot();
		ShipsManager ships = null;
		UIButton next = null, prev = null, reset = null;
		Host.BuildScene(() => {
			ships = add<ShipsManager>("ships");
			UISlider[] rgb = { add<UISlider>("r"), add<UISlider>("g"), add<UISlider>("b") };
			// Every slider change pushes all three slider values back into the manager.
			foreach (UISlider s in rgb) s.onChange.Add(new EventDelegate(ships.setValuesFromSliders));
			ships.redSlider = rgb[0];
			ships.greenSlider = rgb[1];
			ships.blueSlider = rgb[2];
			ships.colorButtons = new UIWidget[5];
			ships.colorButtonsBorders = new UIButton[5];
			// Five colour slots, each a clickable border with a swatch sprite child, indexed 0 to
			// 4.
			for (int i = 0; i < 5; i++) {
				ButtonSelectColor slot = scripted<ButtonSelectColor>("slot", s => s.selectColor);
				slot.colorIndex = i;
				ships.colorButtonsBorders[i] = slot.GetComponent<UIButton>();
				ships.colorButtons[i] = add<UISprite>("swatch", slot.gameObject);
			}
			ships.shipNameLabel = add<UILabel>("name");
			ships.saveButton = button("save", ships.save);
			next = button("next", ships.nextShip);
			prev = button("prev", ships.prevShip);
			reset = button("reset", ships.reset);
			ships.ships = new shipColorsManager[2];
			// Two ships, of which only the first (named Game.shipName) starts active. Default red
			// is 0.1 × (i + 1), so slot 2 has red 0.3 with green and blue at 0.5.
			for (int s = 0; s < 2; s++) {
				string name = s == 0 ? Game.shipName : "ship2";
				shipColorsManager ship = ships.ships[s] = node(name, null, s == 0).AddComponent<shipColorsManager>();
				ship.shipName = name;
				ship.defaultColors = new Color[5];
				for (int i = 0; i < 5; i++) ship.defaultColors[i] = new Color(0.1f * (i + 1), 0.5f, 0.5f);
				ship.shipMaterial = new[] { new Material(name) };
			}
		});
		Host.Step();
		Material material = ships.ships[0].shipMaterial[0];
		UIButton save = ships.saveButton;
		// Save stays disabled until a colour is edited.
		Assert.False(save.isEnabled);
		// Selecting slot 2 loads its default red, 0.3, into the red slider, compared to four
		// decimal places.
		click(ships.colorButtonsBorders[2]);
		Assert.Equal(0.3f, ships.redSlider.value, 4);
		// The edit reaches the material at once: slot index 2 maps to material colour "_C3", while
		// the saved key below is "ship_c2_r".
		ships.redSlider.value = 0.25f;
		Assert.Equal(0.25f, material.GetColor("_C3").r);
		Assert.True(save.isEnabled);
		// Saving writes the channel to PlayerPrefs and disables save until the next edit.
		click(save);
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("ship_c2_r"));
		Assert.False(save.isEnabled);
		// This 0.75 is never saved, so moving to another ship must discard it.
		ships.redSlider.value = 0.75f;
		click(prev); // wraps to the last ship and rolls back the unsaved edit
		Assert.Equal(0.25f, material.GetColor("_C3").r);
		Assert.Equal("ship2", ships.shipNameLabel.text);
		// next returns to the first ship. reset restores the default 0.3 and deletes the saved
		// key.
		click(next);
		click(reset);
		Assert.Equal(0.3f, material.GetColor("_C3").r, 4);
		Assert.False(PlayerPrefs.HasKey("ship_c2_r"));
		// Moving to ship2 again makes it the chosen ship for the level below.
		click(next);
		// The level's first model is renamed "ship2" and a Game.shipName prefab is put in front of
		// it. The flown ship is then named ship2(Clone) only if the saved choice, index 1, is
		// used.
		Host.RegisterScene("music", () => {
			Game.BuildLevel();
			MovePlayer move = UnityEngine.Object.FindObjectOfType<MovePlayer>();
			move.ShipModels[0].name = "ship2";
			move.ShipModels = new[] { Host.Prefab(Game.shipName), move.ShipModels[0] };
		});
		Game.Start("music", CrossLevelVariables.gameMode.story, Level.easy, 0);
		Assert.Equal("ship2(Clone)", MovePlayer.TheInstance.GetComponentInChildren<SteerShip>().name);
	}

	/// <summary>
	/// Builds a volume slider with keyboard control whose VolumeSet drives one AudioSource on every
	/// change.
	/// </summary>
	static UISlider volume (VolumeSet.SoundType type, AudioSource target) {
		UISlider slider = add<UISlider>(type + " volume");
		slider.gameObject.AddComponent<sliderKeyboardController>().mySlider = slider;
		VolumeSet set = slider.gameObject.AddComponent<VolumeSet>();
		set.type = type;
		set.sliderController = slider;
		set.targets = new[] { target };
		slider.onChange.Add(new EventDelegate(set.SetValue));
		return slider;
	}

	/// <summary>
	/// The toggle saves under key through its link on every change, with byDefault as the link's
	/// default value.
	/// </summary>
	static UIToggle toggle<T> (string key, bool byDefault) where T : PlayerPrefsToggleLink {
		UIToggle t = add<UIToggle>(key);
		T link = t.gameObject.AddComponent<T>();
		link.keyName = key;
		link.defaultValue = byDefault;
		t.onChange.Add(new EventDelegate(link.saveCurrentValue));
		return t;
	}

	[Fact]
	public void volumesVsyncAndEffectsAreSavedAndAppliedAgainAfterARestart () {
		Game.Boot();
		AudioSource music = null;
		UISlider musicSlider = null, sfxSlider = null;
		UIToggle vsync = null, effects = null;
		Host.BuildScene(() => {
			musicSlider = volume(VolumeSet.SoundType.music, music = add<AudioSource>("music"));
			sfxSlider = volume(VolumeSet.SoundType.sfx, add<AudioSource>("sfx"));
			vsync = toggle<VSyncToggle>("vsync", true);
			effects = toggle<AdditionalEffectsToggle>("additionalEffects", false);
		});
		Host.Step();
		// With nothing saved, music starts at full volume and additional effects are on, both on
		// the toggle and in CrossLevelVariables.
		Assert.Equal(1, music.volume);
		Assert.True(effects.value && CrossLevelVariables.instance.additionalEffects);
		// Holding the vertical axis down moves the focused slider only while it is selected. Of
		// the half second held, only the first quarter counts, taking music from 1 to 0.85.
		UICamera.selectedObject = musicSlider.gameObject;
		Input.SetAxis("Vertical", -1);
		Host.Run(0.25f);
		UICamera.selectedObject = null; // losing focus stops the repeat
		Host.Run(0.25f);
		Input.SetAxis("Vertical", 0);
		Assert.Equal(0.85f, music.volume, 4);
		// Turning vsync off sets vSyncCount to 0 at once, and turning effects off clears the
		// shared flag.
		sfxSlider.value = 0.3f;
		vsync.value = false;
		effects.value = false;
		Assert.Equal(0, QualitySettings.vSyncCount);
		Assert.False(CrossLevelVariables.instance.additionalEffects);
		// The live values are overwritten before the restart, so the asserts after it can pass
		// only if boot restores the saved settings.
		QualitySettings.vSyncCount = 1;
		NGUITools.soundVolume = 1;
		restart();
		// Boot alone restores vsync and effects, before any toggle is rebuilt.
		Assert.Equal(0, QualitySettings.vSyncCount);
		Assert.False(CrossLevelVariables.instance.additionalEffects);
		// Only the sliders are rebuilt. Their first step applies the saved 0.85 to music and the
		// saved 0.3 to NGUITools.soundVolume.
		Host.BuildScene(() => {
			volume(VolumeSet.SoundType.music, music = add<AudioSource>("music"));
			volume(VolumeSet.SoundType.sfx, add<AudioSource>("sfx"));
		});
		Host.Step();
		Assert.Equal(0.85f, music.volume, 4);
		Assert.Equal(0.3f, NGUITools.soundVolume, 4);
		PlayerPrefs.DeleteKey("additionalEffects"); // a listed slow GPU starts with the effects off
		// The assert follows the build with no Host.Step, so loadGraphicSettings writes the key
		// while the scene is being built.
		Host.BuildScene(() => add<loadGraphicSettings>("gfx").slowAndroidGpus = new List<string> { "Stand-in Graphics" });
		Assert.Equal(0, PlayerPrefs.GetInt("additionalEffects"));
	}

	[Fact]
	public void languageStartsFromTheSystemThenFollowsTheTogglesAndOptionPagesSwitch () {
		// With Italian as the system language and no saved choice, languageAutoSelect starts the
		// game in Italian.
		Application.systemLanguage = SystemLanguage.Italian;
		Host.BuildScene(() => {
			add<languageAutoSelect>("language");
			Game.Boot();
		});
		UILabel label = null;
		BoxCollider box = null;
		List<languageData> languages = new List<languageData>();
		ButtonOptionCategory[] pages = new ButtonOptionCategory[2];
		GameObject[] tabs = new GameObject[2];
		GameObject arrow = null, backArrow = null;
		Host.BuildScene(() => {
			add<UICamera>("UI");
			label = add<UILabel>("story label");
			label.gameObject.AddComponent<UILocalize>().key = "butStory";
			// The two language toggles share group 1, so choosing one clears the other, and each
			// change goes to selectionChanged.
			foreach (string name in new[] { "English", "Italiano" }) {
				languageData data = add<UIToggle>(name).gameObject.AddComponent<languageData>();
				data.language = name;
				data.GetComponent<UIToggle>().group = 1;
				languages.Add(data);
			}
			languageToggleManager manager = add<languageToggleManager>("languages");
			manager.languageToggles = languages.ToArray();
			foreach (languageData data in languages) {
				data.GetComponent<UIToggle>().onChange.Add(new EventDelegate(manager.selectionChanged));
			}
			// The collider is 100 by 40, and under Italiano its object is scaled to 0.8 in x.
			box = add<BoxCollider>("scaled");
			box.size = new Vector3(100, 40, 1);
			languageSpecificScale scale = box.gameObject.AddComponent<languageSpecificScale>();
			scale.language = new[] { "Italiano" };
			scale.xScale = new[] { 0.8f };
			scale.yScale = new[] { 1f };
			// The tabs array is handed over while still empty and filled in place by the loop, so
			// the manager sees the tab nodes.
			add<OptionTabManager>("tabs").optionTabs = tabs;
			arrow = node("arrow");
			for (int i = 0; i < 2; i++) {
				tabs[i] = node("tab");
				pages[i] = scripted<ButtonOptionCategory>("page", s => s.selectOption);
				pages[i].optionID = i;
				pages[i].startSelected = i == 0;
				pages[i].arrow = arrow.transform;
				pages[i].arrowOffset = 5;
				// Pages are 40 apart starting at 0. With arrowOffset 5, selecting page 1 puts the
				// arrow at -40 + 5 = -35.
				pages[i].transform.localPosition = new Vector3(0, -40 * i, 0);
			}
			ButtonOptionsBack back = scripted<ButtonOptionsBack>("back", s => s.OnKeyboardSelect);
			back.arrow = backArrow = node("back arrow");
			// Key down from page 1 leads to the back button.
			pages[1].gameObject.AddComponent<myUIButtonKeys>().selectOnDown = back.gameObject.AddComponent<myUIButtonKeys>();
		});
		Host.Step();
		Assert.Equal("Storia", label.text);
		// The object scale drops to 0.8 while the collider grows to 100 / 0.8 = 125, so its scaled
		// width stays at 100.
		Assert.Equal(0.8f, box.transform.localScale.x);
		Assert.Equal(125, box.size.x, 3);
		// Choosing English relocalizes the label at once.
		languages[0].GetComponent<UIToggle>().value = true;
		Assert.Equal("Story", label.text);
		Assert.True(tabs[0].activeSelf && !tabs[1].activeSelf);
		// Selecting page 1 swaps which tab is active and moves the arrow next to that page.
		click(pages[1]);
		Assert.True(tabs[1].activeSelf && !tabs[0].activeSelf);
		Assert.Equal(-35, arrow.transform.localPosition.y, 3);
		// Moving down from page 1 onto the back button leaves the back arrow hidden.
		UICamera.selectedObject = pages[1].gameObject;
		tap(KeyCode.DownArrow);
		Assert.False(backArrow.activeSelf);
	}

	[Fact]
	public void forcedKoreanOnMobileOverridesTheSavedLanguageAndRemovesWhatItsFontsCannotShow () {
		// Android platform, a saved Italiano choice and forceKorean together must still end in
		// Korean.
		Application.platform = RuntimePlatform.Android;
		PlayerPrefs.SetString("Language", "Italiano");
		Host.BuildScene(() => {
			add<languageAutoSelect>("language").forceKorean = true;
			Game.Boot();
		});
		// The DestroyChineseKorean object is gone after one step once Korean is active.
		GameObject gone = make("flag", typeof(DestroyChineseKorean));
		Host.Step();
		Assert.Equal("Korean", Localization.instance.currentLanguage);
		Assert.True(gone == null);
	}

	[Fact]
	public void keysAndAxesMoveTheSelectionPastDisabledButtonsAndBindingsClick () {
		Game.Boot();
		UIButton top = null, bottom = null;
		UISprite arrow = null;
		TweenPosition tween = null, panel = null;
		int clicks = 0, submits = 0;
		Host.BuildScene(() => {
			add<UICamera>("UI");
			add<keyboardControlImprove>("keyboard").keyboardSelectColor = Color.yellow;
			top = button("top", () => submits++);
			UIButton off = button("off");
			bottom = button("bottom", () => submits++);
			// Down links run top to off to bottom, and clicking bottom leads back to top. Both
			// right links name off, which is disabled below, so navigation has to skip it.
			top.gameObject.AddComponent<myUIButtonKeys>().selectOnDown = off.gameObject.AddComponent<myUIButtonKeys>();
			off.GetComponent<myUIButtonKeys>().selectOnDown = bottom.gameObject.AddComponent<myUIButtonKeys>();
			bottom.GetComponent<myUIButtonKeys>().selectOnClick = top.GetComponent<myUIButtonKeys>();
			top.GetComponent<myUIButtonKeys>().selectOnRight = off.GetComponent<myUIButtonKeys>().selectOnRight = off.GetComponent<myUIButtonKeys>();
			off.isEnabled = false;
			top.gameObject.AddComponent<ButtonStartSelected>();
			keyboardNotifier notifier = add<keyboardNotifier>("notifier");
			notifier.objectsToNotify = new[] { top.gameObject };
			notifier.onlyReturn = new GameObject[0];
			// The start button counts its own clicks and is bound to JoystickButton0.
			button("start", () => clicks++).gameObject.AddComponent<myKeyBinding>().keyCodes = new List<KeyCode> { KeyCode.JoystickButton0 };
			arrow = add<UISprite>("arrow");
			arrow.gameObject.AddComponent<arrowRecolor>();
			// The tested tween moves to x 10 in 0.1 seconds. Its TabData lists the disabled panel
			// tween, which only the S key is expected to enable.
			panel = add<TweenPosition>("panel");
			panel.enabled = false;
			tween = add<TweenPosition>("tested");
			tween.to = new Vector3(10, 0, 0);
			tween.duration = 0.1f;
			tween.enabled = false;
			tween.gameObject.AddComponent<TweenTester>().tD = tween.gameObject.AddComponent<TabData>();
			tween.GetComponent<TabData>().movingPanels = new[] { panel };
		});
		// The right tap ends on top, not on the disabled button its right link names.
		tap(KeyCode.RightArrow);
		Assert.Same(top.gameObject, UICamera.selectedObject);
		// After a step the arrow takes the keyboard colour and the selected button shows its hover
		// colour.
		Host.Step();
		Assert.Equal(Color.yellow, arrow.color);
		Assert.Equal(top.hover, top.GetComponent<UISprite>().color);
		// A tenth of a second on the axis moves the selection from top past the disabled button to
		// bottom, and top returns to its default colour.
		Input.SetAxis("Vertical", -1);
		Host.Run(0.1f);
		Input.SetAxis("Vertical", 0);
		Assert.Same(bottom.gameObject, UICamera.selectedObject);
		Assert.Equal(bottom.hover, bottom.GetComponent<UISprite>().color);
		Assert.Equal(top.defaultColor, top.GetComponent<UISprite>().color);
		Host.Step();
		// Clearing the selection restores the last selected button on the next step.
		UICamera.selectedObject = null;
		Host.Step();
		Assert.Same(bottom.gameObject, UICamera.selectedObject);
		// One joystick press fires the start binding and also submits bottom once, and bottom's
		// click link then selects top.
		tap(KeyCode.JoystickButton0);
		Assert.Equal(1, clicks);
		Assert.Equal(1, submits);
		Assert.Same(top.gameObject, UICamera.selectedObject);
		UICamera.selectedObject = bottom.gameObject;
		tap(KeyCode.Return);
		Assert.Equal(2, submits);
		UICamera.selectedObject = bottom.gameObject;
		// A disabled button takes no submit, and the selection stays on it.
		bottom.isEnabled = false;
		tap(KeyCode.Return);
		Assert.Equal(2, submits);
		Assert.Same(bottom.gameObject, UICamera.selectedObject);
		// A starts the tested tween, and 0.2 seconds is longer than its 0.1 second duration, so it
		// reaches x 10.
		tap(KeyCode.A);
		Host.Run(0.2f);
		Assert.Equal(10, tween.transform.localPosition.x, 3);
		tap(KeyCode.S);
		Assert.True(panel.enabled);
	}

	[Fact]
	public void layoutHelpersPlaceRotateHintShowAndRemoveObjects () {
		Game.Boot();
		GameObject right = null, panel = null, hint = null, keep = null, mobileGone = null, iosGone = null;
		RepositionX between = null;
		UIWidget box = null;
		myWidgetMiddleAnchor edge = null;
		myRightAnchor anchor = null;
		rotateMenu menu = null;
		UIInput input = null;
		UIButton show = null;
		Host.BuildScene(() => {
			// Left stays at 0 and right is at 100, so the midpoint plus offset 10 gives 60. After
			// right moves to 200 it gives 110.
			between = add<RepositionX>("between");
			between.left = node("left");
			between.right = right = node("right");
			right.transform.localPosition = new Vector3(100, 0, 0);
			between.offset = 10;
			// With rightPivot set, the edge child sits half the 200 width to the left, at -100.
			box = add<UIWidget>("box");
			box.width = 200;
			edge = add<myWidgetMiddleAnchor>("edge", box.gameObject);
			edge.containingWidget = box;
			edge.rightPivot = true;
			UIRoot root = add<UIRoot>("root");
			root.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			anchor = add<myRightAnchor>("anchor", root.gameObject);
			menu = add<rotateMenu>("menu");
			menu.speed = 100;
			// The label text "|" with an empty input leaves the hint shown after the first step.
			// Typing a value hides it.
			input = add<UIInput>("input");
			input.label = add<UILabel>("typed");
			input.label.text = "|";
			textBoxHint h = input.gameObject.AddComponent<textBoxHint>();
			h.labeltoCheck = input.label;
			h.labelToWrite = hint = node("hint", null, false);
			panel = node("panel");
			// The show button toggles the panel, and one click deactivates it.
			show = button("show", panel.AddComponent<toggleEnabled>().toggle);
			// The object with default settings is kept, while both objects whose flag is set to
			// false are destroyed after one step.
			keep = add<DestroyIfMobile>("desktop").gameObject;
			(mobileGone = node("mobile")).AddComponent<DestroyIfMobile>().ifMobile = false;
			(iosGone = node("iOS only")).AddComponent<DestoryIfIOS>().ifIOS = false;
			add<GarbageCollectManager>("gc");
		});
		// The collection count is taken before the first step, and after a one-second run it must
		// have grown.
		int collections = GC.CollectionCount(GC.MaxGeneration);
		Host.Step();
		Assert.Equal(60, between.transform.localPosition.x, 3);
		Assert.Equal(-100, edge.transform.localPosition.x, 3);
		Assert.Equal(320, anchor.transform.position.x, 2);
		Assert.True(hint.activeSelf);
		Assert.True(keep != null && mobileGone == null && iosGone == null);
		right.transform.localPosition = new Vector3(200, 0, 0);
		input.value = "name";
		Assert.False(hint.activeSelf);
		click(show);
		Assert.False(panel.activeSelf);
		menu.SendMessage("rotateLeft");
		Host.Run(1);
		Assert.Equal(110, between.transform.localPosition.x, 3);
		Assert.Equal(50, menu.transform.localEulerAngles.y, 2);
		Assert.True(GC.CollectionCount(GC.MaxGeneration) > collections);
		menu.SendMessage("rotateLeft");
		Host.Run(0.2f);
		menu.SendMessage("rotateRight"); // reversing goes back to the last stop
		Host.Run(1);
		Assert.Equal(50, menu.transform.localEulerAngles.y, 2);
	}

	[Fact]
	public void statusIconSignsInThenShowsLeaderboardsAndTestScriptsReachTheServices () {
		Application.platform = RuntimePlatform.Android;
		Game.Boot();
		ServicesManager services = ServicesManager.instance;
		SetServicesStatusIcon status = null;
		SetAchievementsIcon achievements = null;
		UIPanel lockPanel = null;
		leaderboardSwitchArrow left = null, right = null;
		Host.BuildScene(() => {
			add<LeaderboardsManager>("leaderboards");
			left = scripted<leaderboardSwitchArrow>("left", s => s.switchLeaderboard);
			left.dir = leaderboardSwitchArrow.direction.left;
			right = scripted<leaderboardSwitchArrow>("right", s => s.switchLeaderboard);
			status = scripted<SetServicesStatusIcon>("status", s => s.StatusIconClicked);
			status.associatedButton = status.GetComponent<UIButton>();
			achievements = scripted<SetAchievementsIcon>("achievements", s => s.IconClicked);
			lockPanel = add<UIPanel>("lock");
			add<SetLockInputPanel>("lock input").lockPanel = lockPanel;
		});
		Host.Step();
		UISprite icon = status.GetComponent<UISprite>();
		// Before sign-in the icon is "loggedOut", and the achievements icon shows nothing.
		Assert.Equal("loggedOut", icon.spriteName);
		click(achievements);
		Assert.Null(services.lastShown);
		// The first status click signs in, turns the icon to "loggedIn", enables the achievements
		// sprite and hides the lock panel. Later clicks open the leaderboards.
		click(status);
		Assert.True(services.isLoggedIn && achievements.GetComponent<UISprite>().enabled);
		Assert.Equal("loggedIn", icon.spriteName);
		Assert.False(lockPanel.gameObject.activeSelf);
		click(status);
		Assert.Equal("leaderboards", services.lastShown);
		click(achievements);
		Assert.Equal("achievements", services.lastShown);
		// The left arrow switches the manager to daily and the right one to allTime.
		click(left);
		Assert.Equal(LeaderboardsManager.leaderboardType.daily, LeaderboardsManager.instance.type);
		click(right);
		Assert.Equal(LeaderboardsManager.leaderboardType.allTime, LeaderboardsManager.instance.type);
		// The interstitial count is taken before the test scripts are made, so exactly one new
		// request is expected.
		int ads = Chartboost.CBBinding.interstitialRequests;
		GameObject tests = make("tests", typeof(testAchievements), typeof(testServicesScript), typeof(testRatingPopup), typeof(testChartboost));
		tests.GetComponent<testAchievements>().themesToTest = new[] { "music" };
		// The platform changes before the step, so the status icon made now is deactivated as on
		// desktop. The counts below are checked after that same step, once the test scripts have
		// run.
		Application.platform = RuntimePlatform.LinuxPlayer;
		GameObject desktop = make("status", typeof(UISprite), typeof(SetServicesStatusIcon));
		Host.Step();
		Assert.False(desktop.activeSelf);
		Assert.Equal(13, services.unlockedAchievements.Count);
		Assert.Equal(2, Debug.logs.FindAll(l => l.EndsWith("signed in")).Count);
		Assert.Contains("Rating stand-in: popup would be shown", Debug.logs);
		Assert.Equal(ads + 1, Chartboost.CBBinding.interstitialRequests);
	}

	[Fact]
	public void urlButtonOpensThePlatformLinkOrTheFallbackAndQuitButtonQuits () {
		Application.platform = RuntimePlatform.Android;
		Game.Boot();
		ButtonOpenURL site = null, store = null;
		ButtonQuit quit = null;
		Host.BuildScene(() => {
			// site has only the general URL. store also has an Android URL, which wins on Android.
			// openedURLs keeps the click order.
			site = scripted<ButtonOpenURL>("site", s => s.openURL);
			site.URLToOpen = "https://example.org/avoid";
			store = scripted<ButtonOpenURL>("rate", s => s.openURL);
			store.URLToOpen = site.URLToOpen;
			store.URL_Android = "market://details?id=avoid";
			quit = button("quit").gameObject.AddComponent<ButtonQuit>();
		});
		click(site);
		click(store);
		Assert.Equal(new[] { site.URLToOpen, store.URL_Android }, Application.openedURLs);
		Assert.False(Application.quitRequested);
		click(quit);
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void progressIsSavedEncryptedAndReadBackAfterARestartButNotFromPlainText () {
		Game.Boot();
		levelsDataManager data = levelsDataManager.instance;
		// On a fresh boot only the first hard level of music is unlocked.
		Assert.True(data.GetLevel("music", Level.hard, 0).unlocked);
		Assert.False(data.GetLevel("music", Level.hard, 1).unlocked);
		data.setScore("music", Level.hard, 0, 4321);
		data.setStars("music", Level.hard, 0, 3);
		data.unlockLevel("music", Level.hard, 1, true);
		data.SaveToFile();
		// The saved file must not contain the theme name in readable text.
		string file = Path.Combine(dataPath, "levelsData");
		Assert.DoesNotContain("music", File.ReadAllText(file));
		restart();
		data = levelsDataManager.instance;
		Assert.Equal(4321, data.getScore("music", Level.hard, 0));
		Assert.Equal(3, data.GetLevel("music", Level.hard, 0).stars);
		Assert.True(data.GetLevel("music", Level.hard, 1).unlocked);
		// Unlocking hard level 1 leaves easy level 1 locked, so unlocks are kept per difficulty.
		Assert.False(data.GetLevel("music", Level.easy, 1).unlocked);
		// Readable text written over the file is not loaded, so the score falls back to 0 after
		// the restart.
		File.WriteAllText(file, "music|hard|0|1|3|9999\n");
		restart();
		Assert.Equal(0, levelsDataManager.instance.getScore("music", Level.hard, 0));
	}

	[Fact]
	public void lockedDifficultiesAndModesDisableTheLevelSetButtons () {
		Game.Boot();
		// The test edits themes[2] while reading results for synthrock, so its asserts depend on
		// that entry being synthrock's. Disabling index 3 is what turns the extreme button off.
		themeMenu synth = levelsDataManager.instance.themes[2];
		synth.enabledDifficulties[3] = false;
		CrossLevelVariables.instance.theme = "synthrock";
		UIButton hard = null, extreme = null;
		Host.BuildScene(() => {
			ButtonSelectLevelSet h = scripted<ButtonSelectLevelSet>("hard", s => s.selectOption), e = scripted<ButtonSelectLevelSet>("extreme", s => s.selectOption);
			h.difficulty = Level.hard;
			e.difficulty = Level.extreme;
			hard = h.GetComponent<UIButton>();
			extreme = e.GetComponent<UIButton>();
		});
		// These checks follow the build with no step, so the buttons set their state while the
		// scene is built.
		Assert.True(hard.isEnabled);
		Assert.False(extreme.isEnabled);
		// Deactivating and reactivating the hard button makes it read the changed story flag, and
		// it is then disabled.
		synth.enableStory = false;
		hard.gameObject.SetActive(false);
		hard.gameObject.SetActive(true);
		Assert.False(hard.isEnabled);
		// With story disabled, the false query lists nothing, while the true query still lists
		// easy, medium and hard without extreme.
		Assert.Empty(levelsDataManager.instance.getUnlockedDifficulties("synthrock", false));
		Assert.Equal(new[] { Level.easy, Level.medium, Level.hard }, levelsDataManager.instance.getUnlockedDifficulties("synthrock", true));
	}
}
