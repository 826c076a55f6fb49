/*
 * Mutable pair of double width and height; as a struct, assignment copies it.
 */
namespace UI.Interfaces.UI
{
    public struct Size
    {
        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }
        public double Height { get; set; }
    }
}
