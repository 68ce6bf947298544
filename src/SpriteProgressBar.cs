/*
 * Shows progress by scaling a pivot's x from zero up to its starting width.
 */
using UnityEngine;

public class SpriteProgressBar : MonoBehaviour
{
    public Transform barPivot;

    private Vector3 startScale;

    void Start()
    {
        startScale = barPivot.localScale;
        SetProgress(0);
    }

    public void SetProgress(float progress)
    {
        Vector3 newLocalScale = startScale;
        // Lerp clamps progress to 0..1; with a starting x of 4, a progress of 0.25 gives 1.
        newLocalScale.x = Mathf.Lerp(0, startScale.x, progress);
        barPivot.localScale = newLocalScale;
    }
}
