/*
 * Singleton HUD canvas that owns the indicator entries, the message and timer labels, and the
 * canvas camera. Awake caches the canvas's world camera and the CanvasScaler from this object, and
 * AspectRenderTargetScaler later drives both through SetRenderTarget and SetScaleFactor. AddEntry
 * creates one indicator per character and keeps a list of the live ones for SetEntriesEnabled. The
 * message and timer setters switch their labels on and off with their content.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HudController : MonoBehaviour {
    private static HudController _instance = null;
    public static HudController GetInstance() {
        return _instance;
    }

    public TweenAnimator lobbyPanel;
    public BaseComponentIx scorePanel;
    public GameObject entryPrefab;
    public GameObject detailPanel;
    public Lobby statusPanel;
    public FadeScreen endScreen;

    public Text versionText;
    public Text primaryMessage;
    public Text secondaryMessage;
    public Text primaryTimer;
    public Text secondaryTimer;
    public Transform bannerRoot;

    private Camera mainCamera;
    private CanvasScaler mainCanvasScaler;

    private void Awake() {
        _instance = this;

        // Canvas and CanvasScaler must be on this object. worldCamera is the camera that
        // SetRenderTarget and ViewportToWorld act on.
        mainCamera = GetComponent<Canvas>().worldCamera;
        mainCanvasScaler = GetComponent<CanvasScaler>();
        versionText.text = Application.version;
    }

    public void SetEntriesEnabled(bool state) {
        foreach (Indicator indicator in indicators) {
            // Destroyed indicators compare as false in Unity and are skipped.
            if (indicator) {
                indicator.view.enabled = state;
            }
        }
    }

    public Indicator AddEntry(Character character) {
        Indicator indicator = Object.Instantiate(entryPrefab).GetComponent<Indicator>();
        indicator.Init(character);
        indicator.transform.SetParent(transform);

        // The loop runs backwards so RemoveAt does not shift entries that have not been visited
        // yet. Once it finishes, the list holds only live indicators plus the new one.
        for (int i = indicators.Count - 1; i >= 0; i--) {
            if (!indicators[i]) {
                indicators.RemoveAt(i);
            }
        }

        indicators.Add(indicator);
        return indicator;
    }

    public Vector3 ViewportToWorld(Vector3 position) {
        return mainCamera.ViewportToWorldPoint(position);
    }

    public void SetRenderTarget(RenderTexture renderTexture) {
        // The target is assigned only when it differs, because the render scaler calls this every
        // frame.
        if (mainCamera.targetTexture != renderTexture) {
            mainCamera.targetTexture = renderTexture;
        }
    }

    public void SetScaleFactor(float scaleFactor) {
        mainCanvasScaler.scaleFactor = scaleFactor;
    }

    public void SetMessage(bool isPrimaryMessage, string messageText) {
        Text label = (isPrimaryMessage) ? primaryMessage : secondaryMessage;
        label.text = messageText;

        // Null or empty text hides the label and any other text shows it. Checking activeSelf
        // first avoids redundant SetActive calls.
        if (string.IsNullOrEmpty(messageText)) {
            if (label.gameObject.activeSelf) {
                label.gameObject.SetActive(false);
            }
        }
        else {
            if (label.gameObject.activeSelf == false) {
                label.gameObject.SetActive(true);
            }
        }
    }

    public void SetTimer(bool isPrimaryTimer, float time) {
        Text timerText = (isPrimaryTimer) ? primaryTimer : secondaryTimer;

        // A positive time shows the timer and a negative time hides it; exactly zero leaves its
        // visibility as it was.
        if (time > 0 && timerText.gameObject.activeSelf == false) {
            timerText.gameObject.SetActive(true);
        }

        if (time < 0 && timerText.gameObject.activeSelf) {
            timerText.gameObject.SetActive(false);
        }

        // The int cast truncates toward zero: 1.2345 s becomes 1234 and -0.5 s becomes -500.
        float timeInMs = (int)(time * 1000f);
        timerText.text = string.Format(string.Format(StringDecoder.DecodeFormat("0TB9IG1zIA=="), timeInMs));
    }

    public void SetBannerVisible(bool state) {
        bannerRoot.gameObject.SetActive(state);
    }

    public void SetVersionVisible(bool state) {
        versionText.gameObject.SetActive(state);
    }

    public GameObject Menu;
    readonly List<Indicator> indicators = new List<Indicator>();
}
