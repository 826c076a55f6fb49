/*
 * Mesh container double whose SetMesh, UpdateColors and AppendMesh bodies are empty, so no mesh,
 * colour array or transform passed in is kept. Display settings are stored. EnableLighting starts
 * true and Specular starts at SpecularType.Default, while the other flags start false.
 */
using System.Drawing;

namespace GARSALIA.Graphics;

internal class GraphicsMeshTestDouble : GraphicsEntityContainerTestDouble, IGraphicsMesh
{
    public void SetMesh(GARSALIA.Core.NMesh mesh, System.Drawing.Color[] colors, int colorCount) { }
    public void SetMesh(GARSALIA.Core.NMesh mesh) { }
    public void UpdateColors(GARSALIA.Core.NMesh meshData, System.Drawing.Color[] colors, int colorCount) { }
    public void AppendMesh(GARSALIA.Core.NMesh mesh, System.Drawing.Color[] colors, int colorCount, int vtxStartIdx = 0, int faceStartIdx = 0, int normalStartIdx = 0) { }
    public void AppendMesh(GARSALIA.Core.NMesh mesh, System.Drawing.Color color, GARSALIA.Core.NTransform fromFrame) { }

    public bool EnableLighting { get; set; } = true;
    public bool OverrideColorRGB { get; set; }
    public bool UseBackFaceColor { get; set; }
    public Color BackFaceColor { get; set; }
    public SpecularType Specular { get; set; } = SpecularType.Default;
    public bool ShowEdges { get; set; }
}
