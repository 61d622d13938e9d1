public partial class OutlineEffect
{
    // How the outline is drawn (see OnPreRender / OnRenderImage).
    public OutlineEffect.OutlineMode Mode;

    public enum OutlineMode
    {
        StretchAll,
        StretchPart0,
        StretchPart1,
        VertexExpand,
        ZoomInAll,
        ZoomInPart
    }
}
