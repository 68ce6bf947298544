/*
 * Draws a touch prompt sprite at a world position. It animates either along a highlight's scale
 * and alpha curves or, on hover exit, back to base scale while fading out. Starting either
 * animation stops any running one, so a new prompt replaces the old one at once. The renderer
 * starts hidden and is hidden again when an animation ends invisible.
 */
using UnityEngine;
using System.Collections;

public class TouchPromptCircle : MonoBehaviour
{
    public float onHoverExitFadeTime = 0.5f;

    private Vector3 baseScale;

    private SpriteRenderer spriteRenderer;
    public SpriteRenderer GetSpriteRenderer() { return spriteRenderer; }

    void Awake()
    {
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        spriteRenderer.enabled = false;
        // The rest scale is two thirds of the authored scale, and the highlight's scale curve
        // multiplies it.
        baseScale = spriteRenderer.transform.localScale / 1.5f;
    }

    public void ShowPrompt(Vector2 worldPos, HighlightManager.HighlightAnimation highlightAnimation)
    {
        StopAllCoroutines();
        StartCoroutine(Animate(worldPos, highlightAnimation));
    }

    public void OnHoverExitPrompt(Vector2 worldPos)
    {
        StopAllCoroutines();
        StartCoroutine(AnimateOnHoverExit(worldPos));
    }

    public bool RectOverlapsSpriteRenderer(Rect otherRect)
    {
		// Only the x and y of the bounds are used, so the test ignores depth.
		Rect myRect = new Rect(spriteRenderer.bounds.min, spriteRenderer.bounds.size);

        if (otherRect.Overlaps(myRect))
        {
            return true;
        }
        return false;
    }

    public void ChangeSprite(Sprite sprite)
    {
        spriteRenderer.sprite = sprite;
    }

    IEnumerator Animate(Vector2 worldpos, HighlightManager.HighlightAnimation highlightAnimation)
    {
        spriteRenderer.enabled = true;
        transform.SetPosition2D(worldpos);

        float t = 0;

        while (t < highlightAnimation.alphaCurve.lastTime())
        {
            t += Time.deltaTime;

            spriteRenderer.transform.localScale = baseScale * highlightAnimation.scaleCurve.Evaluate(t);
            spriteRenderer.color = new Color(1, 1, 1, highlightAnimation.alphaCurve.Evaluate(t));

            yield return 0;
        }

        // The sprite stays visible when the alpha curve ends above zero, and remains shown until
        // the next animation.
        if (highlightAnimation.alphaCurve.Evaluate(highlightAnimation.alphaCurve.lastTime()) <= 0)
        {
            spriteRenderer.enabled = false;
        }
    }

    IEnumerator AnimateOnHoverExit(Vector2 worldpos)
    {
        spriteRenderer.enabled = true;
        transform.SetPosition2D(worldpos);

        float t = 0;

        Color startColor = spriteRenderer.color;

		Vector3 startScale = spriteRenderer.transform.localScale;
		Vector3 endScale = baseScale;

        // Lasts about one second of scaled time, as t grows by Time.deltaTime up to 1.
        while (t < 1)
        {
            t += Time.deltaTime;

            spriteRenderer.transform.localScale = Vector3.Lerp(startScale, endScale, t);
            spriteRenderer.color = Color.Lerp(startColor, new Color(1, 1, 1, 0), t);

            yield return 0;
        }

        spriteRenderer.enabled = false;
    }
}
