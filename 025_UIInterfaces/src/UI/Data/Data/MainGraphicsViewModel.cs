using System.Collections.Specialized;
using System.Drawing;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Drawings;
using GARSALIA.Data.Metrology.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;

namespace UI.Data.Data
{
    /// <summary>
    /// Color bar overlay drawn over the graphics; it refreshes like other refreshables and must be
    /// disposed.
    /// </summary>
    public interface IColorBarOverlay : IRefreshable, IDisposable
    {
        /// <summary>Is a color bar visible for the provided item?</summary>
        bool IsColorBarVisible(IHaveColorizableData colorizableToy);

        /// <summary>Does this object have any color bar options?</summary>
        bool HasColorBarOptions { get; }

        /// <summary>An instance of a DrawingGraphicalBase would get provided.</summary>
        DrawingGraphicalBase DrawingGraphicsItem { get; set; }

        /// <summary>
        /// Areas that a user can turn on and off a colorbar.  For ex, Sidebar, Graphics, etc.
        /// </summary>

        INotifyCollectionChanged AvailableColorBarToggleActions { get; }

        /// <summary>
        /// A collection of toggles that a user has requested
        /// </summary>
        INotifyCollectionChanged UserRequestedColorBarVms { get; }

        /// <summary>
        /// A thread-safe set, so toys can be added or removed from threads other than the UI
        /// thread.
        /// </summary>
        GarsaliaThreadSafeHashSet<IHaveColorizableData> UserRequestedToys { get; }

        /// <summary>Inits the menu.</summary>
        void InitializeMenuAndColorBars(List<IProvideValuesForColorizedOutputVm> colorizedVms, IGraphicSettings settings = null);

        void OnAddedIProvideValuesForColor(IHaveColorizableData colorizableOutputToy);

        void OnRemovedIProvideValuesForColor(IProvideValuesForColorizedOutputVm colorizedOutputToyVm);

        /// <summary>Sets the visibility of colorbars for the supplied Viewmodels</summary>
        /// <returns>The visible and invisible toys</returns>
        (List<IHaveColorizableData> visibleToys, List<IHaveColorizableData> invisibleToys) SetColorBarVis(List<IWorkingColorizerSettingsViewModel> colorizedToys, bool isVisible);
    }
    /// <summary>
    /// Order runs from no coloring, through dimmed, to full coloring.
    /// </summary>
    public enum ColorizationMode
    {
        Uncolored,
        Subdued,
        Colored
    }
}
