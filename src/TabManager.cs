/*
 * Singleton that switches menu pages, each a TabData with its own camera pose. Start resets every
 * page, opens the entry page stored in CrossLevelVariables, then sets that entry back to main. The
 * first switch shows its page at once. Later switches play the current page out and move the
 * background camera, then a coroutine waits for the outgoing tweens to stop, hides that page and
 * plays the next one in.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Avoid/Menu/Tab Manager")]
public class TabManager : MonoBehaviour
{
	public static TabManager instance;
	
	public enum menuPages
	{
		main,
		themeSelect,
		endless,
		levels,
		options,
		credits,
		info
	}
	public TabData[] menuTabs;
	private int currentTab = -1;
	private bool coroutineRunning = false;
	public backgroundCameraTweenManager backgroundCamera;
	
	private int startingTab 
	{
		get { return (int)CrossLevelVariables.instance.menuEntryPage; }
		set { CrossLevelVariables.instance.menuEntryPage = (TabManager.menuPages)value; }
	}
	
	void Awake()
	{
		instance = this;
		currentTab = -1;
		coroutineRunning = false;
		Screen.showCursor = true;
	}
	void Start()
	{
		foreach (TabData tab in menuTabs)
		{
			tab.reset();
		}
		
		SwitchTab(startingTab);
		startingTab = 0;
	}
	
	public void SwitchTab(int nextTab)
	{
		// Requests arriving while a switch is still running are dropped, not queued.
		if (! coroutineRunning)
		{
			if(currentTab >= 0)
			{
			
				menuTabs[currentTab].toggle();
				backgroundCamera.move(menuTabs[nextTab].cameraPosition,menuTabs[nextTab].cameraRotation);
				
				StartCoroutine(this.waitAndToggle(nextTab));
			}else{
				currentTab = nextTab;
			
				NGUITools.SetActive(menuTabs[currentTab].gameObject, true);
				
				menuTabs[currentTab].toggle();
				backgroundCamera.move(menuTabs[currentTab].cameraPosition,menuTabs[currentTab].cameraRotation);
			}
		}
	}
	
	IEnumerator waitAndToggle(int tabToToggle)
	{
		coroutineRunning = true;
		while (menuTabs[currentTab].isPlaying)
		{
			yield return new WaitForSeconds(0.02f);
		}
		
		NGUITools.SetActive(menuTabs[currentTab].gameObject, false);
		
		currentTab = tabToToggle;
		
		NGUITools.SetActive(menuTabs[currentTab].gameObject, true);
		
		menuTabs[currentTab].toggle();
		
		coroutineRunning = false;
	}
}
