/*
 * Plays a dissolve effect on a renderer by swapping in a disintegrate material and raising two
 * shader float properties until both reach 1, then hides the renderer. The first disintegrate call
 * makes a per-renderer copy of that material and reuses it on later calls. OnEnable and respawn
 * put back the material captured in Awake, or the one set through SetOriginalMaterial, and show
 * the renderer again.
 */
using UnityEngine;
using System.Collections;

public class DisintegrateMaterial : MonoBehaviour
{

    public string disintegrateProperty1 = "_Perc1";
    public string disintegrateProperty2 = "_Perc2";
    public Material disintegrateMaterial;
    public AudioClip disintegrationSound;
    public float offset1 = -0.1f;
    public float offset2 = 0.0f;
    public float step = 0.04f;
    public float rate = 0.02f;

    private Material originalMaterial;
    private Material _disMaterial;
    private Renderer myRenderer;
    private bool _layerSet;
    private GameObject myObject;

    private float currValue1;
    private float currValue2;

    void Awake()
    {
        myRenderer = renderer;
        // Falls back to a renderer on a child object.
        if (myRenderer == null)
            myRenderer = gameObject.GetComponentInChildren<Renderer>();
        myObject = gameObject;
        originalMaterial = myRenderer.sharedMaterial;
    }

    void OnEnable()
    {
        if (originalMaterial)
        {
            myRenderer.sharedMaterial = originalMaterial;
            myRenderer.enabled = true;
        }
    }

    public void disintegrate(bool playSound = true, bool changeLayerImmediately = false)
    {
        if (_disMaterial == null)
        {
            myRenderer.sharedMaterial = disintegrateMaterial;
            // Reading material creates a copy for this renderer, so the property changes below do
            // not affect other objects that share the disintegrate material.
            _disMaterial = myRenderer.material;
        }
        else
        {
            myRenderer.sharedMaterial = _disMaterial;
        }

        // The offsets let the two properties advance out of step; with defaults and
        // TimeManipulation 1, the first needs about 28 steps of 0.04 to climb from -0.1 past 1.
        currValue1 = offset1;
        currValue2 = offset2;

        _disMaterial.SetFloat(disintegrateProperty1, currValue1);
        _disMaterial.SetFloat(disintegrateProperty2, currValue2);

        if (playSound)
            SoundMixer.TheInstance.playClip(disintegrationSound);

        if (changeLayerImmediately)
            myObject.layer = 10;

        StartCoroutine(doDisintegrate(changeLayerImmediately));
    }

    public void respawn()
    {
        // Stops any running dissolve before restoring the material, so the coroutine cannot hide
        // the renderer afterwards.
        StopAllCoroutines();
        OnEnable();
    }

    private IEnumerator doDisintegrate(bool layerAlreadySet)
    {
        _layerSet = layerAlreadySet;
        while (currValue1 < 1 || currValue2 < 1)
        {
            currValue1 += step * MovePlayer.TheInstance.TimeManipulation;
            currValue2 += step * MovePlayer.TheInstance.TimeManipulation;

            _disMaterial.SetFloat(disintegrateProperty1, currValue1);
            _disMaterial.SetFloat(disintegrateProperty2, currValue2);

            yield return new WaitForSeconds(rate);

            // Unless the caller already set it, the layer moves from 8 to 10 only after the first
            // wait, and only once.
            if (!_layerSet && myObject.layer == 8)
            {
                myObject.layer = 10;
                _layerSet = true;
            }
        }

        myRenderer.enabled = false;
    }

    public void SetOriginalMaterial(Material newMaterial)
    {
        this.originalMaterial = newMaterial;
    }

}
