/*
 * Singleton for the ship color editor, keeping one active ship and one highlighted color slot.
 * Start, and each later enable, restores the ship named under "lastShip" (else the first) and
 * selects slot 0. selectShip hides the old ship, shows and sets up the new one and saves its name.
 * Slider, reset and save calls go to the current ship.
 */
using UnityEngine;

public class ShipsManager : MonoBehaviour {

	public static ShipsManager instance;
	
	public shipColorsManager[] ships;
	public int currentColor;
	private int currentShip;
	
	public UISlider redSlider;
	public UISlider greenSlider;
	public UISlider blueSlider;
	
	public UIWidget[] colorButtons;
	public UIButton[] colorButtonsBorders;
	
	public UILabel shipNameLabel;
	
	public UIButton saveButton;
	
	private Color tempCol;
	private int i;
	private string app;

	private bool started = false;
	
	// Use this for initialization
	void Awake () {
		instance = this;
	}
	
	void Start(){
		currentShip = 0;
		
		if(PlayerPrefs.HasKey("lastShip")){
			app = PlayerPrefs.GetString("lastShip");
			
			for(i=0;i<ships.Length; i++){
				// No break: if names repeat, the last match wins.
				if(ships[i].shipName == app){
					currentShip = i;
				}
			}
		}
		
		selectShip(currentShip);
		setCurrentColor(0);
		
		started = true;
	}
	
	void OnEnable(){
		
		if(started){
			Start();
		}
	}
	
	public void setCurrentColor(int colorNumber){
		// Only slots 0 to 4 are accepted; any other value logs an error and changes nothing.
		if(colorNumber < 5 && colorNumber >=0){
		

			// Hides the previous slot's border by zeroing its alpha before the new slot's border
			// is shown.
			tempCol = colorButtonsBorders[currentColor].trueColor;
			tempCol.a = 0;
			colorButtonsBorders[currentColor].trueColor = tempCol;
			colorButtonsBorders[currentColor].UpdateColor(true,false);
			
			currentColor = colorNumber;
			
			tempCol = colorButtonsBorders[currentColor].trueColor;
			tempCol.a = 1;
			colorButtonsBorders[currentColor].trueColor = tempCol;
			colorButtonsBorders[currentColor].UpdateColor(true,false);

			
			setSliderValues();
			

		}else{
			
			Debug.LogError("Invalid color index");
			
		}
	}
	
	public void setSliderValues(){
		if(ships[currentShip].gameObject.activeSelf){
			ships[currentShip].setSliderValues();
		}
	}
	
	private void selectShip(int shipIndex){
		ships[currentShip].gameObject.SetActive(false);
		
		currentShip = shipIndex;
		
		ships[currentShip].gameObject.SetActive(true);
		ships[currentShip].setupValues();
		PlayerPrefs.SetString("lastShip", ships[currentShip].shipName);
	}
	
	public void nextShip(){
		selectShip((currentShip+1) % ships.Length);
	}
	
	public void prevShip(){
		// Adding the length keeps the index non-negative: with 4 ships, going back from 0 gives
		// (0-1+4)%4 = 3.
		selectShip((currentShip-1+ships.Length) % ships.Length);
	}
	
	public void reset(){
		ships[currentShip].reset();
	}
	
	public void save(){
		ships[currentShip].saveToUserPrefs();
	}
	
	public void setValuesFromSliders(){
		if(ships[currentShip].gameObject.activeSelf){
			ships[currentShip].setValuesFromSliders();
		}
	}
	
	//Just Resets the Colors Set in the Loaded Function
	public void resetLoadedColors(){
		ships[currentShip].resetLoadedColors();
	}
}
