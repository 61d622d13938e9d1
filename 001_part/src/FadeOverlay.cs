/*
 * Drives a black sprite overlay under overlayRoot. Apply sets its alpha, visibility, position and
 * scale every frame, and also when inspector values change through OnValidate.
 */
using UnityEngine;


public class FadeOverlay : MonoBehaviour
{
    [Range(0, 1)] public float alpha = 0.6f;
    public Vector2 overlayPosition;
    public Vector2 overlayScale = new Vector2(7, 7);
    public Transform overlayRoot;
    private SpriteRenderer spriteRenderer;
    
    
    private void Awake()
    {
        // overlayRoot must be assigned here, because Awake does not check it the way OnValidate
        // does.
        spriteRenderer = overlayRoot.GetComponentInChildren<SpriteRenderer>();
    }
    
    
    void Update()
    {
        Apply();
    }


    private void OnValidate()
    {
        if (overlayRoot)
        {
            spriteRenderer = overlayRoot.GetComponentInChildren<SpriteRenderer>();
            Apply();
        }
    }


    void Apply()
    {
        if (spriteRenderer != null)
        {
            // An alpha of zero or below disables the renderer instead of drawing a fully
            // transparent sprite.
            if (alpha <= 0)
            {
                spriteRenderer.enabled = false;
            }
            else
            {
                spriteRenderer.enabled = true;
            }
            spriteRenderer.color = new Color(0, 0, 0, alpha);
        }

        // Position is set in world space with z fixed at 10, while scale is local with z kept at
        // 1.
        overlayRoot.position = new Vector3(overlayPosition.x, overlayPosition.y, 10);
        overlayRoot.localScale = new Vector3(overlayScale.x, overlayScale.y, 1);
    }
}
