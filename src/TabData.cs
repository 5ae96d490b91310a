/*
 * One menu page's sliding panels. reset makes each panel's current scene position its tween
 * target, parks the panel at the tween start and hides the page. toggle plays all panels forward
 * and backward on alternate calls, and isPlaying is true while any panel tween is still enabled.
 */
using UnityEngine;

[AddComponentMenu("Avoid/Menu/Tab Data")]
public class TabData : MonoBehaviour 
{
	public TweenPosition[] movingPanels;
	public Vector3 cameraPosition, cameraRotation;
	private bool forward = true;

	public bool isPlaying
	{
		get
		{
			bool playing = false;
			foreach (TweenPosition pan in movingPanels)
			{
				if (pan.enabled)
					playing = true;
			}
			return playing;
		}
	}
	
	public void reset()
	{
		forward = true;
		foreach (TweenPosition pan in movingPanels)
		{
			pan.to = pan.gameObject.transform.localPosition;
			pan.gameObject.transform.localPosition = pan.from;
		}
		NGUITools.SetActive(gameObject, false);
	}
	
	public void toggle()
	{
		foreach (TweenPosition pan in movingPanels)
		{
			pan.Play(forward);
		}
		forward = ! forward;
	}
}
