/*
 * Pops a sprite up to its authored scale and shrinks it back to nothing shortly after each
 * SetShown(true). Update moves the scale every frame, and it switches the sprite and its
 * FadeableEffect off once the scale reaches zero.
 */
using UnityEngine;

public class PopScaler : MonoBehaviour
{
    private Transform[] children;
    private SpriteRenderer spriteRenderer;
    private FadeableEffect fadeableEffect;
    private float shownTime;
    private const float SHOW_DURATION = 0.6f;
    private Vector3 currentScale;
    private Vector3 targetScale;
    private bool isShown = true;

    private void Awake()
    {
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        fadeableEffect = GetComponentInChildren<FadeableEffect>();
    }

    private void Start()
    {
        // The scale read in Start becomes the target. currentScale starts at zero, so the sprite
        // grows in from nothing.
        targetScale = transform.localScale;
    }

    private void Update()
    {
        // shownTime starts at 0 and isShown at true, so the first Update hides the sprite once the
        // effect clock is past 0.6.
        if (isShown && EffectCategory.GetTime() > shownTime + SHOW_DURATION)
        {
            SetShown(false);
        }

        // MoveTowards caps the step by vector length at 5 per second, so growing to (1,1,1), whose
        // length is about 1.73, takes about 0.35 s.
        currentScale = Vector3.MoveTowards(currentScale, isShown ? targetScale : Vector3.zero, 5f * EffectCategory.GetDeltaTime());
        transform.localScale = currentScale;

        if (currentScale == Vector3.zero)
        {
            spriteRenderer.enabled = false;
            fadeableEffect.enabled = false;
            return;
        }

        spriteRenderer.enabled = true;
        fadeableEffect.enabled = true;
    }

    public void SetShown(bool state)
    {
        isShown = state;

        if (state)
        {
            // The ±0.12 jitter makes the hide start between 0.48 and 0.72 s after this call.
            shownTime = EffectCategory.GetTime() + Random.Range(-0.12f, 0.12f);
        }
    }
}
