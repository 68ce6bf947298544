/*
 * Shrinks this object uniformly on screens narrower than 16:9 and keeps its original scale
 * otherwise, checking again every frame.
 */
using UnityEngine;

public class VignetteScaling : MonoBehaviour
{
    Vector3 startScale;
    private bool hasRunOnce;

    float aspectWidth = 16;
    float aspectHeight = 9;

    void Start()
    {
        if (hasRunOnce)
        {
            return;
        }

        // The start scale is captured once, before any resizing.
        startScale = transform.localScale;
        FixAspect();

        hasRunOnce = true;
    }

    void Update()
    {
        FixAspect();
    }

    void FixAspect()
    {
        float aspect = aspectWidth / aspectHeight;
        float currentAspect = ((float)Screen.width) / Screen.height;

        if (Mathf.Approximately(aspect, currentAspect))
        {
            transform.localScale = startScale;
            return;
        }
        else if (currentAspect < aspect)
        {
            // On a 4:3 screen the ratio is 1.333 / 1.778, about 0.75, so the object is drawn at
            // three quarters of its start scale.
            float ratio = (currentAspect / aspect);
            Vector3 newScale = startScale * ratio;
            transform.localScale = newScale;
        }
        else if (currentAspect > aspect)
        {
            float ratio = (aspect / currentAspect);
            transform.localScale = startScale;
        }
    }
}
