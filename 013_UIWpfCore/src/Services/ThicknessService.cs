/*
 * Converts between the interface layer's Thickness, plain edge lengths and WPF
 * System.Windows.Thickness. The WPF value is returned boxed as object, so callers need no WPF
 * types.
 */
using System.Composition;
using UI.Interfaces.UI;

namespace UI.WpfCore.Services
{
    /// <summary>
    /// Provides the ability to generate a wpf specific object that describes border thickness.
    /// </summary>
    /// <seealso cref="UI.Interfaces.UI.IThicknessService" />
    [Export(typeof(IThicknessService))]
    [Shared]
    public class ThicknessService : IThicknessService
    {
        public object Generate(double left, double top, double right, double bottom)
        {
            return new System.Windows.Thickness(left, top, right, bottom);
        }

        public object Generate(double uniformLength)
        {
            return new System.Windows.Thickness(uniformLength);
        }

        /// <summary>
        /// This parameter is the interface layer's Thickness, copied edge by edge into the WPF
        /// struct.
        /// </summary>
        public object Generate(Thickness thickness)
        {
            return new System.Windows.Thickness(thickness.Left, thickness.Top, thickness.Right, thickness.Bottom);
        }

        public object Empty()
        {
            return new System.Windows.Thickness();
        }

        /// <summary>
        /// Null, or any object that is not a WPF Thickness, yields a default Thickness instead of
        /// throwing.
        /// </summary>
        public Thickness ToThickness(object windowsThickness)
        {
            if (windowsThickness is System.Windows.Thickness nativeThickness)
            {
                return new Thickness(nativeThickness.Left, nativeThickness.Top, nativeThickness.Right, nativeThickness.Bottom);
            }

            return new Thickness();
        }
    }
}
