/*
 * Fades the shared material's _Alpha up to targetAlpha after a delay each time the object is
 * enabled, and dissolve fades it back to zero at twice the step. Because sharedMaterial is
 * changed, every renderer that uses that material fades together.
 */
using UnityEngine;
using System.Collections;

public class FadeInCheckpoint : MonoBehaviour {

    public float targetAlpha = 0.7f;
    public float startDelay = 1.0f;
    public float rate = 0.5f;
    public float increment = 0.1f;
    
    private Material affectedMaterial;
    private float decrement;
    
    void Awake()
    {
        affectedMaterial = renderer.sharedMaterial;
        decrement = increment * 2; // fade out twice as fast!
    }

    void OnEnable()
    {
        StartCoroutine(fadeIn());
    }

    private IEnumerator fadeIn()
    {
        float curr = 0.0f;
        affectedMaterial.SetFloat("_Alpha", curr);
        yield return new WaitForSeconds(startDelay);

        while (curr < targetAlpha)
        {
            // The step scales with player speed over 8: with increment 0.1 and speed 16, alpha
            // goes 0.2, 0.4, 0.6, then is clamped to 0.7.
            curr += increment * MovePlayer.TheInstance.Speed/8;
            if (curr > targetAlpha)
                curr = targetAlpha;

            affectedMaterial.SetFloat("_Alpha", curr);
            yield return new WaitForSeconds(rate);        
        }
    }

    public void dissolve()
    {
        // Stops a running fade-in so it cannot push alpha back up during the fade-out.
        StopAllCoroutines();
        StartCoroutine(fadeOut());
    }

    private IEnumerator fadeOut()
    {
        float curr = affectedMaterial.GetFloat("_Alpha");
        yield return new WaitForSeconds(startDelay);
        while (curr > 0.0f)
        {
            curr -= decrement;
            if (curr < 0)
                curr = 0;
            affectedMaterial.SetFloat("_Alpha", curr);
            yield return new WaitForSeconds(rate);
        }
    }

}
