using System.Drawing;

namespace GARSALIA.Core
{
    /// <summary>
    /// Gives the colour of a single value.
    /// </summary>
    public interface IGetColors
    {
        Color GetColor(double value);
    }
}
