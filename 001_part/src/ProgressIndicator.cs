/*
 * Drives a vertical gauge from fillAmount and activeThreshold. ExecuteInEditMode makes it run in
 * the editor too, so the inspector sliders preview it live. At or above the threshold the gauge
 * shows the active colour, sparks and mask; below it, the inactive colour with both off.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ProgressIndicator : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
        Vector3 localPosition = this.markerRenderer.transform.localPosition;
        // The marker shows where the threshold sits: threshold 0.5 puts it at y 6.5 within
        // 5.7–7.3.
        this.markerRenderer.transform.localPosition = new Vector3(localPosition.x, Mathf.Lerp(this.markerYRange.x, this.markerYRange.y, this.activeThreshold), localPosition.z);
        Vector3 localScale = this.maskRenderer.transform.localScale;
        this.maskRenderer.transform.localScale = new Vector3(localScale.x, Mathf.Lerp(this.maskYRange.x, this.maskYRange.y, this.fillAmount), localScale.z);
        // The fill height scales with the amount: 0.5 of a 2-unit height gives 1.
        this.fillRenderer.size = new Vector2(this.fillRenderer.size.x, this.fillHeight * this.fillAmount);
        if (this.fillAmount >= this.activeThreshold)
        {
            this.fillRenderer.color = this.activeColor;
            // The particle state is checked first so the sparks are not restarted on every frame
            // while the gauge stays active.
            if (this.sparkParticles.isStopped)
            {
                this.sparkParticles.Play(true);
            }
            this.maskRenderer.gameObject.SetActive(true);
        }
        else
        {
            this.fillRenderer.color = this.inactiveColor;
            if (this.sparkParticles.isPlaying)
            {
                this.sparkParticles.Stop(true);
            }
            this.maskRenderer.gameObject.SetActive(false);
        }
    }

    [Range(0f, 1f)]
    public float fillAmount = 0.5f;

    [Range(0f, 1f)]
    public float activeThreshold = 1f;

    public SpriteRenderer fillRenderer;

    public SpriteRenderer markerRenderer;

    public float fillHeight = 2f;

    public Vector2 markerYRange = new Vector2(5.7f, 7.3f);

    public Color32 inactiveColor = new Color32(0, 0, 0, 128);

    public Color32 activeColor = new Color32(193, 188, 0, 128);

    public ParticleSystem sparkParticles;

    public Vector2 maskYRange = new Vector2(0f, 175f);

    public SpriteMask maskRenderer;
}
