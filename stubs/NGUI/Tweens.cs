// Replacement for the UI library's tweens (not the real library): written from how the scripts use them.
using UnityEngine;

/// <summary>
/// Runs a factor between 0 (start) and 1 (end) over duration seconds while enabled and applies it
/// through OnUpdate each frame. A Once tween disables itself at its end.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	float mFactor;
	float mDirection = 1f;

	/// <summary>Enables the tween and runs it toward the end (forward) or the start from the current factor.</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>Puts the factor back at the start of the current direction.</summary>
	public void Reset()
	{
		mFactor = mDirection > 0f ? 0f : 1f;
	}

	protected void Update()
	{
		mFactor += mDirection * (duration > 0f ? Time.deltaTime / duration : 1f);
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor += Mathf.Ceil(-mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -1f; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDirection = 1f; }
		}
		mFactor = Mathf.Clamp01(mFactor);
		OnUpdate(mFactor);
		if (style == Style.Once && mFactor == (mDirection > 0f ? 1f : 0f)) enabled = false;
	}

	/// <summary>Applies the factor (0 = start, 1 = end) to the target.</summary>
	protected abstract void OnUpdate(float factor);
}

/// <summary>Moves transform.localPosition from from to to.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

/// <summary>Turns transform.localRotation from the Euler angles from to to.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localRotation = Quaternion.Euler(from * (1f - factor) + to * factor);
	}
}
