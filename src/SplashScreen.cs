/*
 * Runs the startup sequence: an optional PlayVideo clip that fades out at its end, then each image
 * that fades in, holds and fades out, then quits if expired or loads levelToLoad. Update lets a
 * key or click skip from the video to the images, or from the images straight to the level.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SplashScreen : MonoBehaviour {
	
	public bool expires = false;
	public int expireYear = 2013;
	public int expireMonth = 12;
	public int expireDay = 31;
	public Texture expiredImage;
	public float DelayTime = 3.0f;
	PlayVideo video;
	public List<Texture> images;
	public List<AudioClip> sounds;
	GUITexture guit;
	Color tempColor;
	AudioSource myAudio;
	bool _loadingMenu;
	bool _firtsUpdate;
	public int levelToLoad = 1;
	public float transitionTime = 0.5f;
	
	void Start () {
		_firtsUpdate = true;
		_loadingMenu = false;
		
		video = gameObject.GetComponent<PlayVideo>();
		Screen.showCursor = false;
		
		guit = transform.GetComponent<GUITexture>();
		myAudio = audio;
		tempColor = guit.color;
		
		StartCoroutine(ShowImages());
	}
	
	bool isExpired ()
	{
		if(expires)
		{
			// A DateTime built from year, month and day is midnight, so expiry begins at the start
			// of that day.
			return DateTime.Now >= new DateTime(expireYear, expireMonth, expireDay);
		} else {
			return false;
		}
	}
	
	IEnumerator ShowImages()
	{
		if(video != null)
		{
			// Waits for the clip's length plus one transition, e.g. 5 + 0.5 seconds.
			yield return new WaitForSeconds(video.Play() + transitionTime);
			
			tempColor.a = 1f;
			
			while(tempColor.a > 0)
			{
				// Each 0.02 s step changes alpha by 0.02/transitionTime, so with 0.5 the fade
				// takes 25 steps, about half a second.
				tempColor.a -= (0.02f/transitionTime);
				guit.color = tempColor;
				yield return new WaitForSeconds(0.02f);
			}
			
			video.Stop();
		}
		
		yield return StartCoroutine(ShowStaticScreens());
	}
	
	IEnumerator ShowStaticScreens()
	{
		for(int i = 0; i < images.Count; i++)
		{
			showImage(images[i]);
			
			// Images beyond the end of sounds show silently.
			if(i < sounds.Count)
			{
				myAudio.PlayOneShot(sounds[i]);
			}
			
			tempColor.a = 0.0f;
			
			while(tempColor.a < 1f)
			{
				tempColor.a += (0.02f/transitionTime);
				guit.color = tempColor;
				yield return new WaitForSeconds(0.02f);
			}
			
			yield return new WaitForSeconds(DelayTime);
			
			// The last image is not faded out, so it stays up while the level loads.
			if(i < images.Count - 1)
			{
				tempColor.a = 1f;
				
				while(tempColor.a > 0)
				{
					tempColor.a -= (0.02f/transitionTime);
					guit.color = tempColor;
					yield return new WaitForSeconds(0.02f);
				}
			}
		}
		
		yield return StartCoroutine(loadMenu(false));
	}
	/// <summary>
	/// Sets _loadingMenu first so Update stops offering skips.
	/// </summary>
	IEnumerator loadMenu (bool showLoading)
	{
		_loadingMenu = true;
		
		if(isExpired())
		{
			if(expiredImage != null)
			{
				showImage(expiredImage);
				yield return new WaitForSeconds(5);
			}
			Application.Quit();
		} else {
			loadingScreen.instance.loadLevel(levelToLoad, showLoading, false);
		}
	}
	
	void showImage (Texture img)
	{
		guit.texture = img;
		
		//scaled image, centered
		Rect ins = new Rect();
	    
		// Fits the image inside the screen keeping its aspect: 1024x768 on 1920x1080 scales by
		// 1.40625 to 1440x1080 at x 240.
		float widthScale = (float) Screen.width / (float) img.width;
		float heightScale = (float) Screen.height / (float) img.height;
		float minScale = Mathf.Min(widthScale, heightScale);
		
		ins.width = img.width * minScale;
		ins.height = img.height * minScale;
		ins.x = (Screen.width - ins.width)	/ 2;
		ins.y = (Screen.height - ins.height) / 2;
     
		guit.pixelInset = ins;
	}
	
	void skip ()
	{
		StopAllCoroutines();
		if(video != null && video.isPlaying)
		{
			video.Stop();
			StartCoroutine(ShowStaticScreens());
		} else {
			StartCoroutine(loadMenu(true));
		}
	}
	
	void Update () {
		// The first Update returns early, so input on that frame triggers no skip.
		if(_firtsUpdate)
		{
			_firtsUpdate = false;
			return;
		}
		if(!_loadingMenu)
		{
			if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.JoystickButton1) || Input.GetMouseButtonUp(0))
			{
				skip();
			}
		}
	}
}
