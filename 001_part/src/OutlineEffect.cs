/*
 * Draws a colored outline around a chosen set of renderers as a full-screen post effect on the
 * attached camera. SetTargets records the renderers and their layer. OnPreRender copies the main
 * camera's field of view and clip planes to a hidden child camera and writes stencil settings into
 * the targets' shared materials. OnRenderImage moves the targets onto the outline layer, has the
 * hidden camera draw them into a mask with a replacement shader, and restores the layer. It then
 * grows the mask by blur passes, by zooming or by vertex expansion, and composites it over the
 * source image. Temporary textures live for one OnRenderImage call, while materials live from
 * OnEnable to OnDisable.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
[RequireComponent(typeof(Camera))]
public partial class OutlineEffect : MonoBehaviour
{
    /// <summary>
    /// Fraction of the screen size used for the blur and zoom textures; a 1920x1080 source at 0.6
    /// gives 1152x648.
    /// </summary>
    [Range(0f, 1f)]
    public float DownsampleScale = 0.6f;
    [Range(1, 5)]
    public int OutlineWidth = 1;
    [Range(0f, 1f)]
    public float ZoomAmount = 0.95f;
    public Color OutlineColor = new Color(1, 0, 0, 1);
    [Range(0f, 4f)]
    public float OutlineIntensity = 1f;
    public Renderer[] Targets;
    /// <summary>
    /// Layer of the first renderer when SetTargets ran; every target is put back on this one layer
    /// after the mask render.
    /// </summary>
    private int originalLayer;
    /// <summary>
    /// Overwritten in Awake by a layer-name lookup, so inspector values do not survive.
    /// </summary>
    public int OutlineLayer;
    public int OutlineClipLayer;
    public Shader MaskShader;
    public Shader StretchShader;
    public Shader CompositeShader;
    public Shader VertexExpandShader;
    public Shader ZoomShader;
    private Material stretchMaterial;
    private Material zoomMaterial;
    private Material compositeMaterial;
    private Camera mainCamera;
    private Camera outlineCamera;
    private bool hasTargets;
    private CameraBuffers cameraBuffers;
    public OutlineEffect()
    {
        // Starts in VertexExpand mode; OnPreRender and OnRenderImage throw for a mode value they
        // do not handle.
        Mode = OutlineMode.VertexExpand;
    }
    private void Awake()
    {
        mainCamera = GetComponent<Camera>();
        OutlineLayer = LayerMask.NameToLayer(StringDecoder.gzt("n3V0bGluZQ=="));
        OutlineClipLayer = LayerMask.NameToLayer(StringDecoder.gzt("n3V0bGluZUNsaXA="));
        MaskShader = Shader.Find(StringDecoder.gzt("w4HiTT=="));
        StretchShader = Shader.Find(StringDecoder.gzt("w4HstT=="));
        CompositeShader = Shader.Find(StringDecoder.gzt("w4HstV=="));
        VertexExpandShader = Shader.Find(StringDecoder.gzt("w5HkVxWynTBk=="));
        ZoomShader = Shader.Find(StringDecoder.gzt("w4HuUAHNtZuPtyhZa=="));
        // Without this component OnRenderImage only copies source to destination, because the part
        // and vertex modes need its depth buffer.
        cameraBuffers = GetComponent<CameraBuffers>();
        if ((bool)cameraBuffers == false)
        {
            Debug.LogError(StringDecoder.gzt("w4Hlal=="));
        }
    }
    private void OnEnable()
    {
        // The child camera is made once and kept across disable and enable. It stays disabled, so
        // it renders only when called by hand. With clearFlags Nothing it draws onto the masks
        // that ClearTexture has already cleared.
        if ((bool)outlineCamera == false)
        {
            GameObject cameraObject = new GameObject(StringDecoder.gzu("w4X4ld=="));
            cameraObject.transform.parent = transform;
            cameraObject.transform.localPosition = Vector3.zero;
            cameraObject.transform.localRotation = Quaternion.identity;
            outlineCamera = cameraObject.AddComponent<Camera>();
            outlineCamera.cullingMask = 1 << OutlineLayer;
            outlineCamera.clearFlags = CameraClearFlags.Nothing;
            outlineCamera.backgroundColor = Color.black;
            outlineCamera.enabled = false;
        }
        // Materials are rebuilt on every enable and destroyed in OnDisable, so they exist only
        // while the component is enabled.
        stretchMaterial = new Material(StretchShader);
        compositeMaterial = new Material(CompositeShader);
        zoomMaterial = new Material(ZoomShader);
    }
    private void OnDisable()
    {
        UnityEngine.Object.Destroy(stretchMaterial);
        UnityEngine.Object.Destroy(compositeMaterial);
        UnityEngine.Object.Destroy(zoomMaterial);
    }
    private void OnDestroy()
    {
    }
    /// <summary>
    /// Runs before the main camera draws the scene. In VertexExpand the targets write stencil value
    /// 2 during the normal pass; other modes turn the stencil test off.
    /// </summary>
    private void OnPreRender()
    {
        if (hasTargets == false)
        {
            return;
        }
        outlineCamera.fieldOfView = mainCamera.fieldOfView;
        outlineCamera.nearClipPlane = mainCamera.nearClipPlane;
        outlineCamera.farClipPlane = mainCamera.farClipPlane;
        switch (Mode)
        {
            case OutlineMode.StretchAll:
            case OutlineMode.StretchPart0:
            case OutlineMode.StretchPart1:
            case OutlineMode.ZoomInAll:
            case OutlineMode.ZoomInPart:
                SetStencil(Targets, 0, CompareFunction.Disabled);
                break;
            case OutlineMode.VertexExpand:
                SetStencil(Targets, 2, CompareFunction.Always, StencilOp.Replace);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
    public void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // Falls back to a plain copy when depth, targets or the target array are missing.
        if ((bool)cameraBuffers == false || (bool)cameraBuffers.GetDepthBuffer() == false || hasTargets == false || Targets == null)
        {
            Graphics.Blit(source, destination);
            return;
        }
        RenderTexture depthSource = cameraBuffers.GetDepthBuffer();
        // Full-resolution masks: fullMask keeps its own depth, while partMask is drawn against the
        // scene depth from CameraBuffers.
        RenderTexture fullMask = RenderTexture.GetTemporary(source.width, source.height, 0, source.format);
        fullMask.filterMode = source.filterMode;
        RenderTexture partMask = RenderTexture.GetTemporary(source.width, source.height, 0, source.format);
        partMask.filterMode = source.filterMode;
        int width = (int)(fullMask.width * DownsampleScale);
        int height = (int)(fullMask.height * DownsampleScale);
        // Temporary textures can hold old contents, so both masks are cleared to black with depth
        // reset before drawing.
        ClearTexture(fullMask);
        ClearTexture(partMask);
        // The outline camera culls everything except OutlineLayer, so moving the targets there
        // makes them the only things it draws.
        SetLayer(Targets, OutlineLayer);
        outlineCamera.cullingMask = 1 << OutlineLayer;
        switch (Mode)
        {
            case OutlineMode.StretchAll:
                outlineCamera.SetTargetBuffers(fullMask.colorBuffer, fullMask.depthBuffer);
                outlineCamera.RenderWithShader(MaskShader, "");
                break;
            case OutlineMode.StretchPart0:
                outlineCamera.SetTargetBuffers(partMask.colorBuffer, depthSource.depthBuffer);
                outlineCamera.RenderWithShader(MaskShader, "");
                break;
            case OutlineMode.StretchPart1:
                outlineCamera.SetTargetBuffers(partMask.colorBuffer, depthSource.depthBuffer);
                outlineCamera.RenderWithShader(MaskShader, "");
                // StretchPart1 fills both masks: the scene-depth version in partMask and the full
                // silhouette in fullMask.
                outlineCamera.SetTargetBuffers(fullMask.colorBuffer, fullMask.depthBuffer);
                outlineCamera.RenderWithShader(MaskShader, "");
                break;
            case OutlineMode.VertexExpand:
                // The targets now draw only where the stencil is not 2, the value they wrote in
                // OnPreRender.
                SetStencil(Targets, 2, CompareFunction.NotEqual, StencilOp.Keep);
                outlineCamera.SetTargetBuffers(partMask.colorBuffer, depthSource.depthBuffer);
                outlineCamera.RenderWithShader(VertexExpandShader, "");
                break;
            case OutlineMode.ZoomInAll:
                outlineCamera.SetTargetBuffers(fullMask.colorBuffer, fullMask.depthBuffer);
                outlineCamera.RenderWithShader(MaskShader, "");
                break;
            case OutlineMode.ZoomInPart:
                outlineCamera.SetTargetBuffers(partMask.colorBuffer, depthSource.depthBuffer);
                outlineCamera.RenderWithShader(MaskShader, "");
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        // Restored before any blit so the targets render normally in later frames.
        SetLayer(Targets, originalLayer);
        if (Mode == OutlineMode.StretchAll || Mode == OutlineMode.StretchPart0 || Mode == OutlineMode.StretchPart1)
        {
            RenderTexture blurA = RenderTexture.GetTemporary(width, height, 0, RenderTextureFormat.Default);
            blurA.filterMode = FilterMode.Bilinear;
            RenderTexture blurB = RenderTexture.GetTemporary(width, height, 0, RenderTextureFormat.Default);
            blurB.filterMode = FilterMode.Bilinear;
            // The offset is OutlineWidth texels in UV units; with a width of 1152 and OutlineWidth
            // 2, x is 2/1152, about 0.00174.
            Vector4 blurOffset = new Vector4(1.0f * OutlineWidth / width, 1.0f * OutlineWidth / height, 0, 0);
            stretchMaterial.SetVector(StringDecoder.gzv("gljb0"), blurOffset);
            if (Mode == OutlineMode.StretchAll)
            {
                // Copying into the smaller texture downsamples the mask before the blur.
                Graphics.Blit(fullMask, blurA);
            }
            else if (Mode == OutlineMode.StretchPart0 || Mode == OutlineMode.StretchPart1)
            {
                Graphics.Blit(partMask, blurA);
            }
            // Pass 0 goes from A to B and pass 1 goes back to A. A is fully overwritten, so its
            // old contents are discarded first.
            Graphics.Blit(blurA, blurB, stretchMaterial, 0);
            blurA.DiscardContents();
            Graphics.Blit(blurB, blurA, stretchMaterial, 1);
            compositeMaterial.SetColor(StringDecoder.gzv("gljqv"), OutlineColor);
            compositeMaterial.SetFloat(StringDecoder.gzv("glj1v"), OutlineIntensity);
            if (Mode == OutlineMode.StretchAll || Mode == OutlineMode.StretchPart1)
            {
                // The clip texture is the unblurred mask that the composite shader is given
                // alongside the grown one.
                compositeMaterial.SetTexture(StringDecoder.gzv("kUNsaXBUZXgw"), fullMask);
            }
            else if (Mode == OutlineMode.StretchPart0)
            {
                compositeMaterial.SetTexture(StringDecoder.gzv("kUNsaXBUZXgw"), partMask);
            }
            // The grown mask that the composite shader combines with source using OutlineColor and
            // OutlineIntensity.
            compositeMaterial.SetTexture(StringDecoder.gzv("gljtexture3"), blurA);
            Graphics.Blit(source, destination, compositeMaterial);
            RenderTexture.ReleaseTemporary(blurA);
            RenderTexture.ReleaseTemporary(blurB);
        }
        else if (Mode == OutlineMode.ZoomInAll || Mode == OutlineMode.ZoomInPart)
        {
            RenderTexture zoomSource = RenderTexture.GetTemporary(width, height, 0, RenderTextureFormat.Default);
            zoomSource.filterMode = FilterMode.Bilinear;
            RenderTexture zoomResult = RenderTexture.GetTemporary(width, height, 0, RenderTextureFormat.Default);
            zoomResult.filterMode = FilterMode.Bilinear;
            if (Mode == OutlineMode.ZoomInAll)
            {
                Graphics.Blit(fullMask, zoomSource);
            }
            else if (Mode == OutlineMode.ZoomInPart)
            {
                Graphics.Blit(partMask, zoomSource);
            }
            // Combined bounds of all targets. The viewport point has x and y from 0 to 1 across
            // the screen and z as the distance from the camera. It gives the zoom shader its
            // center.
            Bounds bounds = Targets[0].bounds;
            for (int i = 0; i < Targets.Length; i++)
            {
                bounds.Encapsulate(Targets[i].bounds);
            }
            Vector3 center = mainCamera.WorldToViewportPoint(bounds.center);
            zoomMaterial.SetVector(StringDecoder.gzv("gljj5"), center);
            zoomMaterial.SetFloat(StringDecoder.gzv("0d8ll05"), ZoomAmount);
            Graphics.Blit(zoomSource, zoomResult, zoomMaterial);
            compositeMaterial.SetColor(StringDecoder.gzv("gljqv"), OutlineColor);
            compositeMaterial.SetFloat(StringDecoder.gzv("glj1v"), OutlineIntensity);
            if (Mode == OutlineMode.ZoomInAll)
            {
                compositeMaterial.SetTexture(StringDecoder.gzv("kUNsaXBUZXgw"), fullMask);
            }
            else if (Mode == OutlineMode.ZoomInPart)
            {
                compositeMaterial.SetTexture(StringDecoder.gzv("kUNsaXBUZXgw"), partMask);
            }
            compositeMaterial.SetTexture(StringDecoder.gzv("gljtexture3"), zoomResult);
            Graphics.Blit(source, destination, compositeMaterial);
            RenderTexture.ReleaseTemporary(zoomSource);
            RenderTexture.ReleaseTemporary(zoomResult);
        }
        else
        {
            // In VertexExpand the expanded geometry in partMask is already the outline, so no clip
            // texture is bound.
            compositeMaterial.SetColor(StringDecoder.gzv("gljqv"), OutlineColor);
            compositeMaterial.SetFloat(StringDecoder.gzv("glj1v"), OutlineIntensity);
            compositeMaterial.SetTexture(StringDecoder.gzv("kUNsaXBUZXgw"), null);
            compositeMaterial.SetTexture(StringDecoder.gzv("gljtexture3"), partMask);
            Graphics.Blit(source, destination, compositeMaterial);
        }
        // Both masks are released on every path that reaches here; the blur and zoom textures are
        // released inside their branches.
        RenderTexture.ReleaseTemporary(fullMask);
        RenderTexture.ReleaseTemporary(partMask);
    }
    public void SetTargets(Renderer[] renderers)
    {
        // A null or empty array, or a null first entry, only clears hasTargets and keeps the
        // previous Targets array.
        if (renderers == null || renderers.Length == 0 || renderers[0] == null)
        {
            hasTargets = false;
            return;
        }
        Targets = renderers;
        // Only the first renderer's layer is recorded.
        originalLayer = renderers[0].gameObject.layer;
        hasTargets = true;
    }
    public void ClearTargets()
    {
        // With hasTargets false, OnPreRender does nothing and OnRenderImage copies the image
        // through.
        Targets = null;
        hasTargets = false;
    }
    private static void SetLayer(Renderer[] renderers, int layer)
    {
        // Null entries are skipped. Only each renderer's own GameObject changes layer, not its
        // children.
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i] != null)
            {
                renderers[i].gameObject.layer = layer;
            }
        }
    }
    /// <summary>
    /// Writes to sharedMaterial, so every renderer that uses the same material gets these stencil
    /// values too. Only each renderer's first shared material is changed.
    /// </summary>
    private static void SetStencil(Renderer[] renderers, int stencilRef, CompareFunction comparison, StencilOp passOp = StencilOp.Keep, StencilOp failOp = StencilOp.Keep)
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i] != null)
            {
                renderers[i].sharedMaterial.SetInt(StringDecoder.gzw("fFN0ZW5jaWxSZWY="), stencilRef);
                renderers[i].sharedMaterial.SetInt(StringDecoder.gzw("waXBhcmlzb24="), (int)comparison);
                renderers[i].sharedMaterial.SetInt(StringDecoder.gzw("0geG38e0=="), (int)passOp);
                renderers[i].sharedMaterial.SetInt(StringDecoder.gzw("glux3j1v"), (int)failOp);
            }
        }
    }
    private static void ClearTexture(RenderTexture texture)
    {
        // Saves and restores the active render target so the clear does not redirect later
        // drawing.
        RenderTexture previous = RenderTexture.active;
        RenderTexture.active = texture;
        GL.Clear(true, true, Color.black);
        RenderTexture.active = previous;
    }
}
