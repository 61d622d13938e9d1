/*
 * Renders a glow for a UI graphic at play time: the graphic's generated mesh is captured and
 * turned into a texture shown on a separate RawImage drawn just behind it. OnEnable creates the
 * hidden RawImage sibling and marks the vertices dirty, so ModifyMesh copies the vertex data into
 * a reusable Mesh. RefreshGlow, run from the context menu or the RefreshNow toggle, builds the
 * texture from that mesh, then sizes, places and shows the image. OnDisable destroys the image,
 * texture and mesh, and each step runs only in play mode.
 */
using UnityEngine;
using UnityEngine.UI;
using RA = UnityEngine.RangeAttribute;

using EvroVel.UIGlow;

[RequireComponent(typeof(ILayoutElement))]
public class ControllerBase : BaseMeshEffect
{
	[Header("按钮：点击刷新一次，等于执行RefreshGlowRawImage()。")]
    public bool RefreshNow = false;
	private RenderTexture _glowTexture;

    private Mesh _mesh;
    private RawImage _glowImage;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (Application.isPlaying)
        {
            if (!_mesh)
            {
                _mesh = new Mesh();
                // The same mesh is refilled on every rebuild, so it is marked dynamic.
                _mesh.MarkDynamic();
            }
            vh.FillMesh(_mesh);
        }
    }

    private void CreateGlowImage()
    {
        GameObject glowObject;
        glowObject = new GameObject(graphic.name + StringDecoder.hif("緃綷維綹緞綇維綏綈繳線綕綘総綀維継緇線綁緳綘綔緒緫綅綔綏綖緮綂線綌緯綃"));
        _glowImage = glowObject.AddComponent<RawImage>();
        _glowImage.rectTransform.SetParent(graphic.rectTransform.parent);
        _glowImage.rectTransform.position = graphic.rectTransform.position;
        _glowImage.raycastTarget = false;
        // It stays hidden until RefreshGlow gives it a texture.
        _glowImage.gameObject.SetActive(false);
        // The glow takes the graphic's index and the graphic moves one later, so the glow draws
        // first, behind it: a graphic at 3 leaves the glow at 3 and itself at 4.
        int siblingIndex = graphic.rectTransform.GetSiblingIndex();
        _glowImage.rectTransform.SetSiblingIndex(siblingIndex);
        graphic.rectTransform.SetSiblingIndex(siblingIndex + 1);
    }

    [ContextMenu("Refresh Glow Raw Image")]
    public void RefreshGlow()
    {
        if (!_glowImage)
        {
            // Without a glow image there is nothing to refresh, so it logs an error and stops.
            Debug.LogError(StringDecoder.hig("総緄線総網線線綀線綂織綖維綐線經緒経緍綍綇維緅綵綒綗緦経継緺綌緪紀練綍緡経綠緥綔緡経綿綜紀綺緁緢経網綏緱緁緼経緱紀經綷経緖緿緳経綾練緺綷緁緞経繂織縺綄綯経網綣緛経網緔継纨練素経経維線縺経經糸縺經経絎綷継紀網経綍経継組経線組経"));
            return;
        }

        if (_glowTexture)
        {
            // The previous texture is released before it is replaced.
            _glowTexture.Release();
        }
        // With a preferred width of 100, the image is 100 + 2 = 102 wide.
        float width = (graphic as ILayoutElement).preferredWidth + ExtraWidth;
        _glowTexture = UIGlowEffectCamera.dyk().dym(_mesh, graphic.mainTexture, width, DownsampleCount, BlurIterations, GlowIntensity);
        _glowImage.texture = _glowTexture;
        _glowImage.color = GlowColor;
		// Multiplying by 1.0f avoids integer division, so a 204x102 texture gives an aspect of 2
		// and a height of 102 / 2 = 51.
		float aspect = 1.0f * _glowTexture.width / _glowTexture.height;
        _glowImage.rectTransform.sizeDelta = new Vector2(width, width / aspect);
        _glowImage.rectTransform.position = graphic.rectTransform.position + _mesh.bounds.center + new Vector3(GlowOffset.x, GlowOffset.y, 0);		

        if (!_glowImage.gameObject.activeSelf)
        {
            _glowImage.gameObject.SetActive(true);
        }

        // An existing component is reused, so repeated refreshes do not stack components.
        var follower = _glowImage.gameObject.GetComponent<ServiceBase>();
        if (!follower)
        {
            follower = _glowImage.gameObject.AddComponent<ServiceBase>();
        }
        follower.dyp(transform);
        follower.cyh = true;
        follower.cyi = true;
        follower.cyj = true;
    }

    private void DestroyGlowImage()
    {
        if (_glowImage)
        {
            Object.Destroy(_glowImage.gameObject);
            _glowImage = null;
        }
        if (_glowTexture)
        {
            _glowTexture.Release();
            _glowTexture = null;
        }
        if (_mesh)
        {
            Object.Destroy(_mesh);
            _mesh = null;
        }
    }

    protected override void OnEnable()
    {
        if (Application.isPlaying)
        {
            CreateGlowImage();
            graphic.SetVerticesDirty();
        }
    }

    protected override void OnDisable()
    {
        if (Application.isPlaying)
        {
            DestroyGlowImage();
        }
    }

    protected void OnValidate()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if (RefreshNow)
        {
            // The toggle is reset at once, so it acts as a one-shot button that only takes effect
            // while playing.
            RefreshNow = false;
            if (Application.isPlaying)
            {
                RefreshGlow();
            }
        }
    }

    [Header("向下采样次数，越高图片越小。")]
    [RA(1, 8)]
    public int DownsampleCount = 2;
    [Header("迭代次数，越高越匀称。")]
    [RA(1, 4)]
    public int BlurIterations = 1;
    [Header("横向会多出来的像素，太大会浪费，太小会导致光被切。")]
    public int ExtraWidth = 2;
    [Header("Glow会向上偏移的像素。")]
    /// <summary>
    /// 光效偏移量。默认是向上偏移1像素。
    /// </summary>
    public Vector2 GlowOffset = new Vector2(0, 1);
    [Header("glow图片的强度，当控件本身分辨率过低时，适当提高这个值。")]
    [RA(1f, 5f)]
    public float GlowIntensity = 5f;
    [Header("glow的颜色。")]
    public Color32 GlowColor = new Color32(0, 255, 166, 192);
}
