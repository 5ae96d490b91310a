// Replacement for the UI library's widgets (not the real library): written from how the scripts use them.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of every drawn element: a tint and a size in UI pixels.</summary>
public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
}

/// <summary>A widget showing one sprite of an atlas, picked by name.</summary>
public class UISprite : UIWidget
{
	public string spriteName;
}

/// <summary>A widget showing a line of text.</summary>
public class UILabel : UIWidget
{
	public string text = "";
}

/// <summary>A widget showing a whole texture.</summary>
public class UITexture : UIWidget
{
	public Texture mainTexture;
}

/// <summary>Groups widgets; alpha fades them all.</summary>
public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

/// <summary>Top of a UI hierarchy; manualHeight is the virtual screen height the UI is laid out for.</summary>
public class UIRoot : MonoBehaviour
{
	/// <summary>Every enabled root.</summary>
	public static List<UIRoot> list = new List<UIRoot>();
	public int manualHeight = 720;

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}
}
