/*
 * Wire geometry double whose Shape starts as SlotShape.Round, with length and width at zero.
 */
namespace GARSALIA.Graphics;

internal class GraphicsSlotTestDouble : GraphicsWireGeometryTestDouble, IGraphicsSlot
{
    public SlotShape Shape { get; set; } = SlotShape.Round;
    public double Length { get; set; }
    public double Width { get; set; }
}
