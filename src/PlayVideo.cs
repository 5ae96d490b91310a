/*
 * Plays a frame-by-frame animation on a GUITexture, loading numbered textures from Resources at a
 * fixed rate, with an optional sound on the first frame. Play starts it and returns its running
 * time, and Stop cuts it short.
 */
using UnityEngine;
using System.Collections;

public class PlayVideo : MonoBehaviour
{
	public float frameRate = 24;
	public int numOfFrames = 120;
	public string baseFileName = "prisatra/frames/prisatra_logo";
	public int width = 1024;
	public int height = 768;
	public AudioClip sound;
	
	public bool isPlaying{get; private set;}
	
	GUITexture guit;
	AudioSource myAudio;
	float waitTime;
	string _frameName;
	Texture _frame;
	Texture _oldFrame;
	
	void Awake()
	{
		guit = transform.GetComponent<GUITexture>();
		myAudio = audio;
	}
	
	public float Play()
	{
		isPlaying = true;
		
		waitTime = 1/frameRate;
		
		setSize(width, height);
		
		StartCoroutine(doPlayVideo());
		
		// Total duration in seconds: 120 frames at 24 fps gives 5.
		return waitTime*numOfFrames;
	}
	
	public void Stop ()
	{
		StopAllCoroutines();
		myAudio.Stop();
		isPlaying = false;
	}
	
	IEnumerator doPlayVideo()
	{
		for(int i = 1; i <= numOfFrames; i++)
		{
			// Unloads the texture replaced on the previous step so loaded frames don't pile up in
			// memory.
			if(_oldFrame != null)
			{
				Resources.UnloadAsset(_oldFrame);
			}
			
			// D3 pads the index to three digits, so frame 7 loads baseFileName followed by 007.
			_frameName = string.Format("{0}{1}", baseFileName, i.ToString("D3"));
			_frame = Resources.Load(_frameName) as Texture;
			
			// A missing frame leaves the previous texture on screen.
			if(_frame != null)
			{
				_oldFrame = guit.texture;
				guit.texture = _frame;
			}
			
			if(i == 1 && sound != null)
			{
				myAudio.clip = sound;
				myAudio.Play();
			}
		
			yield return new WaitForSeconds(waitTime);
		}
		isPlaying = false;
	}
	
	/**
	 * scaled image, centered
	 */
	void setSize(int width, int height)
	{
		Rect ins = new Rect();
    
		float widthScale = (float) Screen.width / (float) width;
		float heightScale = (float) Screen.height / (float) height;
		float minScale = Mathf.Min(widthScale, heightScale);
		
		ins.width = width * minScale;
		ins.height = height * minScale;
		ins.x = (Screen.width - ins.width)	/ 2;
		ins.y = (Screen.height - ins.height) / 2;
     
		guit.pixelInset = ins;
	}
}
