/*
 * At Start, sets the colour on one material, assigns a texture to one set of materials, and
 * disables the configured shader keyword on that set and on a further set.
 */
using UnityEngine;

public class mainMenuMaterialSetUp : MonoBehaviour {

    public Material toroideMaterial;
    public Color color;
    public string keyword = "SIMPLE";
    public Material[] cerchiMaterials;
    public Texture2D textureCerchi;
    public Material[] otherMaterialsToRestore;
	
	void Start () {
        toroideMaterial.SetColor("_Color", color);

        foreach (Material mat in cerchiMaterials)
        {
            mat.SetTexture("_MainTex", textureCerchi);
            // These are material assets changed in place, so every renderer sharing them is
            // affected.
            mat.DisableKeyword(keyword);
        }

        foreach (Material mat in otherMaterialsToRestore)
        {
            mat.DisableKeyword(keyword);
        }
	}
}
