/*
 * Turns an NVector2D or a WPF Point into an NVector2D; any other value, null included, gives a
 * default vector.
 */
using System.Composition;
using GARSALIA.Core;
using UI.Interfaces.UI;
using System.Windows;

namespace UI.WpfCore.Services
{
    [Export(typeof(IVector2DHelper))]
    public class Vector2DHelper : IVector2DHelper
    {
        public NVector2D ToNVector2D(object point)
        {
            if (point is NVector2D src) return src;
            if (point is Point p) return new NVector2D(p.X, p.Y);
            return new NVector2D();
        }
    }
}
