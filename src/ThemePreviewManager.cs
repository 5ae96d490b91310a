/*
 * Singleton holding the theme preview texture and the arrow and black bar that theme buttons move.
 * changeTexture stops running coroutines and swaps the texture immediately; on destroy the current
 * texture is released with Resources.UnloadAsset.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Avoid/Menu/Theme Preview Manager")]
public class ThemePreviewManager : MonoBehaviour {

	public static ThemePreviewManager instance;
	
	public UITexture previewTexture;
	
	public UISprite arrow;
	public UISprite blackBar;
	
	private TweenPosition myTP;
	
	void Awake(){
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		myTP = GetComponent<TweenPosition>();
	}
	
	public void changeTexture(Texture2D newTexture){
		
		//Cancel Old Fading Routines
		StopAllCoroutines();
		
		previewTexture.mainTexture = newTexture;
	}
	
	IEnumerator doChangeTexture(Texture2D tex){
		
		myTP.Play(false);
		
		while(myTP.enabled){
			yield return new WaitForSeconds(0.02f);
		}
		
		previewTexture.mainTexture = tex;
		
		myTP.Play(true);
	}
	
	void OnDestroy(){
		if(previewTexture.mainTexture != null){
			Resources.UnloadAsset(previewTexture.mainTexture);
		}
	}
}
