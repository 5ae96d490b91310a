// Replacement for the UI library's helper functions (not the real library): written from how the scripts use them.
using UnityEngine;

public static class NGUITools
{
	/// <summary>Volume of UI sounds, 0..1.</summary>
	public static float soundVolume = 1f;

	/// <summary>Activates or deactivates go; a null go is ignored.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	/// <summary>Whether go exists and is active in the hierarchy.</summary>
	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	/// <summary>The camera whose object is on layer, else null.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Camera cam in Camera.allCameras)
		{
			if (cam.gameObject.layer == layer) return cam;
		}
		return null;
	}
}
