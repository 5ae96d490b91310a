/*
 * Holds one ship's five editable colors, loads and saves them in PlayerPrefs, and mirrors them
 * into the ship materials, the five color buttons and the shared RGB sliders owned by
 * ShipsManager. colors is the working copy that the sliders edit, and loadedColors is the last
 * loaded or saved state. Comparing the two enables or disables the save button. Disabling the
 * component reverts the materials and buttons to loadedColors, so unsaved edits show only while it
 * is active.
 */
using UnityEngine;

public class shipColorsManager : MonoBehaviour {
	public string shipName;
	public Color[] defaultColors;

	/// <summary>
	/// Fixed at five entries to match material slots _C1 to _C5; defaultColors and colorButtons
	/// need at least five entries too.
	/// </summary>
	Color[] colors = new Color[5];

	int i,j;

	Color[] loadedColors = new Color[5];

	/// <summary>
	/// These getters read ShipsManager.instance, which must exist whenever the sliders or buttons
	/// are touched.
	/// </summary>
	public UISlider redSlider { get { return ShipsManager.instance.redSlider;}}
	public UISlider greenSlider { get { return ShipsManager.instance.greenSlider;}}
	public UISlider blueSlider { get { return ShipsManager.instance.blueSlider;}}

	int currentColor { get{ return ShipsManager.instance.currentColor;} }

	UIWidget[] colorButtons { get { return ShipsManager.instance.colorButtons;} }

	UILabel shipNameLabel { get { return ShipsManager.instance.shipNameLabel;} }

	UIButton saveButton { get { return ShipsManager.instance.saveButton;} }



	bool different;

	public Material[] shipMaterial;

	/// <summary>
	/// True while setupValues pushes values into the sliders, so that slider callbacks do not write
	/// back into colors.
	/// </summary>
	bool setup = false;

	void Awake(){
		loadFromUserPrefs ();
		setMaterialValues ();
	}

	public void setupValues () {
		setup = true;
		shipNameLabel.text = shipName;
		loadFromUserPrefs ();
		setSliderValues ();
		setMaterialValues ();
		setup = false;
	}

	void loadFromUserPrefs(){
		for (i = 0; i < colors.Length; i++){
			// Each channel is stored under shipName + "_c" + index + "_r", "_g" or "_b". A color
			// is loaded only when all three keys exist; otherwise the default is used.
			if (PlayerPrefs.HasKey (shipName + "_c" + i + "_r") && 
				PlayerPrefs.HasKey (shipName + "_c" + i + "_g") && 
				PlayerPrefs.HasKey (shipName + "_c" + i + "_b")){

				colors[i] = new Color(PlayerPrefs.GetFloat(shipName + "_c" + i + "_r"),
				                      PlayerPrefs.GetFloat(shipName + "_c" + i + "_g"),
				                      PlayerPrefs.GetFloat(shipName + "_c" + i + "_b")); 

				loadedColors[i] = colors[i];
			} else {
				colors[i] = defaultColors[i];
				loadedColors[i] = colors[i];
			}
		}
	}

	void reloadDefaults (){
		for (i = 0; i < colors.Length; i++){
			colors[i] = defaultColors[i];
			loadedColors[i] = colors[i];
			// Deleting the keys makes later loads fall back to the defaults as well.
			PlayerPrefs.DeleteKey (shipName + "_c" + i + "_r");
			PlayerPrefs.DeleteKey (shipName + "_c" + i + "_g");
			PlayerPrefs.DeleteKey (shipName + "_c" + i + "_b");
		}
	}

	public void saveToUserPrefs(){
		for (i = 0; i < colors.Length; i++){
			PlayerPrefs.SetFloat(shipName + "_c" + i + "_r",colors[i].r);
			PlayerPrefs.SetFloat(shipName + "_c" + i + "_g",colors[i].g);
			PlayerPrefs.SetFloat(shipName + "_c" + i + "_b",colors[i].b);
			
			// The saved colors become the new baseline, so checkDifferences then disables save.
			loadedColors[i] = colors[i];
		}

		checkDifferences ();
	}

	public void setSliderValues(){
		redSlider.value = colors [currentColor].r;
		greenSlider.value = colors [currentColor].g;
		blueSlider.value = colors [currentColor].b;
	}

	public void setValuesFromSliders(){
		// Edits only the color at currentColor, using the channel of whichever slider raised the
		// event.
		if (!setup) {
			if (UISlider.current == redSlider){
				colors [currentColor].r = UISlider.current.value;
			} else if (UISlider.current == greenSlider){
				colors [currentColor].g = UISlider.current.value;
			} else if (UISlider.current == blueSlider){
				colors [currentColor].b = UISlider.current.value;
			}
			
			setMaterialValues();
		}

		// Runs even during setup so that the save button state stays current.
		checkDifferences ();
	}

	void setMaterialValues (){
		foreach (Material m in shipMaterial) {
			m.SetColor ("_C1", colors [0]);
			m.SetColor ("_C2", colors [1]);
			m.SetColor ("_C3", colors [2]);
			m.SetColor ("_C4", colors [3]);
			m.SetColor ("_C5", colors [4]);
		}

		colorButtons [0].color = colors [0];
		colorButtons [1].color = colors [1];
		colorButtons [2].color = colors [2];
		colorButtons [3].color = colors [3];
		colorButtons [4].color = colors [4];
	}

	public void reset(){
		reloadDefaults ();
		setSliderValues ();
		setMaterialValues ();
	}

	void checkDifferences (){
		different = false;

		for (i = 0; i < colors.Length; i++) {
			// Colors are compared exactly, so any channel change, however small, counts as
			// different.
			if (colors [i] != loadedColors [i]) {
				different = true;
			}
		}

		enableSave (different);
	}

	void enableSave(bool enabled){
		// Before the save button is disabled while it holds keyboard selection, a left-arrow
		// message moves focus off it and its highlight is cleared.
		if (!enabled && UICamera.selectedObject == saveButton.gameObject){
			saveButton.gameObject.SendMessage ("OnKey", KeyCode.LeftArrow, SendMessageOptions.DontRequireReceiver);
			saveButton.gameObject.SendMessage ("keyboardHighLight", false);
		}

		saveButton.isEnabled = enabled;
		saveButton.UpdateColor (enabled, true);
	}

	public void resetLoadedColors(){
		foreach (Material m in shipMaterial) {
			m.SetColor ("_C1", loadedColors [0]);
			m.SetColor ("_C2", loadedColors [1]);
			m.SetColor ("_C3", loadedColors [2]);
			m.SetColor ("_C4", loadedColors [3]);
			m.SetColor ("_C5", loadedColors [4]);
		}
		
		colorButtons [0].color = loadedColors [0];
		colorButtons [1].color = loadedColors [1];
		colorButtons [2].color = loadedColors [2];
		colorButtons [3].color = loadedColors [3];
		colorButtons [4].color = loadedColors [4];
	}

	void OnDisable(){
		resetLoadedColors ();
	}
}
