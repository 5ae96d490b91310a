/*
 * Registered singleton that shows only the option tab at index id; an out-of-range id hides every
 * tab.
 */
using UnityEngine;

[AddComponentMenu("Avoid/Menu/Option Tab Manager")]
public class OptionTabManager : MonoBehaviour {

	public static OptionTabManager instance;
	
	public GameObject[] optionTabs;
	
	void Awake(){
		instance = this;
	}
	
	public void selectTab(int id){
		for(int i=0; i<optionTabs.Length; i++){
			optionTabs[i].SetActive(i == id);
		}
	}
	
}
