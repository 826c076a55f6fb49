using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels
{
    /// <summary>
    /// Interface for drawable toy view models that represent two points.
    /// </summary>
    public interface ITwoPointViewModel
    {
        /// <summary>
        /// Gets or sets the X value of the starting point.
        /// </summary>
        double X1 { get; set; }

        /// <summary>
        /// Gets or sets the Y value of the starting point.
        /// </summary>
        double Y1 { get; set; }

        /// <summary>
        /// Gets or sets the X value of the ending point.
        /// </summary>
        double X2 { get; set; }

        /// <summary>
        /// Gets or sets the Y value of the ending point.
        /// </summary>
        double Y2 { get; set; }
    }
}
