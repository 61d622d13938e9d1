/*
 * Keeps an offscreen render texture that matches the reference aspect ratio and is never larger
 * than the reference resolution, and makes the camera and HUD draw into it. OnEnable builds the
 * texture and shows both UI images. Update checks the screen size about once a second, rebuilds
 * when it has changed, and hands the current texture to the HUD and camera on every frame.
 * RebuildRenderTexture fits the texture to the screen, sets the HUD canvas scale and shows the
 * texture through rawImage. OnDisable frees the texture, detaches the HUD and camera, and hides
 * the images.
 */
using UnityEngine;
using UnityEngine.UI;

public class AspectRenderTargetScaler : MonoBehaviour {
    public int referenceWidth = 1280;
    public int referenceHeight = 720;

    public RenderTexture targetTexture;
    public Image image;
    public RawImage rawImage;

    private int screenWidth;
    private int screenHeight;

    private float resizeCheckTimeout;
    private const float RESIZE_CHECK_TIMEOUT = 1;

    /// <summary>
    /// Awake sets this, so GetInstance returns null before then, and the last instance to wake
    /// replaces any earlier one.
    /// </summary>
    private static AspectRenderTargetScaler _instance = null;
    public static AspectRenderTargetScaler GetInstance() {
        return _instance;
    }

    void Awake() {
        _instance = this;
    }

    void Update() {
        // The countdown and the cached size both start at zero, so the first Update checks at once
        // and rebuilds once more, even though OnEnable already built a texture.
        if (resizeCheckTimeout <= 0) {
            resizeCheckTimeout = RESIZE_CHECK_TIMEOUT;
            if (Screen.width != screenWidth || Screen.height != screenHeight) {
                screenWidth = Screen.width;
                screenHeight = Screen.height;
                RebuildRenderTexture();
            }
        }
        else {
            resizeCheckTimeout -= Time.deltaTime;
        }

        // These calls run every frame, so a HUD or camera that appears after a rebuild still ends
        // up drawing into the current texture.
        if (HudController.GetInstance()) {
            HudController.GetInstance().SetRenderTarget(targetTexture);
        }
        if (CameraController.Current()) {
            CameraController.Current().SetTargetTexture(targetTexture);
        }
    }

    void OnEnable() {
        RebuildRenderTexture();

        image.gameObject.SetActive(true);
        rawImage.gameObject.SetActive(true);
    }

    void OnDisable() {
        // Clearing the field stops Update from handing the destroyed texture to the HUD and
        // camera.
        if (targetTexture != null) {
            targetTexture.Release();
            Destroy(targetTexture);
            targetTexture = null;
        }

        if (HudController.GetInstance()) {
            HudController.GetInstance().SetRenderTarget(null);
        }
        if (CameraController.Current()) {
            CameraController.Current().SetTargetTexture(null);
        }

        image.gameObject.SetActive(false);
        rawImage.gameObject.SetActive(false);
    }

    public void RebuildRenderTexture(FilterMode filterMode = FilterMode.Bilinear) {
        float currentScreenAspectRatio = (1f * Screen.width) / Screen.height;
        int newWidth, newHeight;
        float textureAspectRatio = (1f * referenceWidth) / referenceHeight;


        // With the 1280x720 reference, a 2560x1080 screen is wider, so the height is capped at 720
        // and the width becomes 1280. A 1024x768 screen is narrower, so the width is 1024, the
        // height rounds to 576 and the HUD scale is 576/720 = 0.8.
        if (currentScreenAspectRatio > textureAspectRatio) {
            //Aspect Ratio of the screen is too large, so we limit per max height
            newHeight = Mathf.Min(Screen.height, referenceHeight);
            newWidth = Mathf.RoundToInt(newHeight * textureAspectRatio);

            if (HudController.GetInstance()) {
                HudController.GetInstance().SetScaleFactor(1f * newWidth / 1280);
            }
        }
        else {
            //Aspect Ratio of the screen is too low, so we limit per max width
            newWidth = Mathf.Min(Screen.width, referenceWidth);
            newHeight = Mathf.RoundToInt(newWidth / textureAspectRatio);

            if (HudController.GetInstance()) {
                HudController.GetInstance().SetScaleFactor(1f * newHeight / 720);
            }
        }

        // The previous texture is released and destroyed before it is replaced, so each rebuild
        // leaves only one allocated.
        if (targetTexture) {
            targetTexture.Release();
            Destroy(targetTexture);
            targetTexture = null;
        }
        // The texture has a 24-bit depth buffer and no mipmaps.
        targetTexture = new RenderTexture(newWidth, newHeight, 24, RenderTextureFormat.Default);
        targetTexture.filterMode = filterMode;
        targetTexture.useMipMap = false;

        rawImage.texture = targetTexture;
    }
}
