/*
 * Adds a color bar to a drawing for each metrology building toy among the given color providers,
 * all bound to one drawing graphic. The static CanExecute overloads let callers test availability
 * before building a command. One looks for the graphic currently in edit mode among the drawing's
 * direct children, the other takes a graphic directly. Both share InnerCanExecuteException with
 * the instance check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Drawings;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class AddDrawingColorbarCommand : CommandWithCubbyResultsBase
    {
        // helpers

        public static bool CanExecute(IFacade facade, DrawingToy toy)
        {
            // Each direct child graphic is wrapped, waiting if needed, until the first one in edit
            // mode is found. If none is in edit mode, editedGraphic is null.
            var editedGraphic = toy.GetDirectChildToys()
                .OfType<DrawingGraphicalBase>()
                .Select(dcb => (DrawingGraphicalBaseToyViewModel)facade.ViewModelManager.WaitForToyToBeWrapped(dcb))
                .FirstOrDefault(di => di?.InEditMode == true)?
                .GetToy() as DrawingGraphicalBase;
            return InnerCanExecuteException(editedGraphic) == null;
        }

        public static bool CanExecute(DrawingGraphicalBase toy)
        {
            return InnerCanExecuteException(toy) == null;
        }

        private static Exception InnerCanExecuteException(DrawingGraphicalBase toy)
        {
            // True when the toy is null or locked. A missing graphic, such as when no graphic is
            // in edit mode, is reported the same way as a locked one.
            if (toy?.Locked != false)
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            return null;
        }

        public override Exception CanExecuteException => InnerCanExecuteException(DrawingGraphics);

        public List<Toy> ColorSettingProviders { get; set; }
        public DrawingGraphicalBase DrawingGraphics { get; set; }

        public override string Description { get => UI.Localization.CommandStrings.Add_Drawing_Colorbar; set { } }

        public AddDrawingColorbarCommand(IFacade facade, List<Toy> colorProviders, DrawingGraphicalBase drawingGraphics) : base(facade)
        {
            this.ColorSettingProviders = colorProviders;
            this.DrawingGraphics = drawingGraphics;
        }

        /// <inheritdoc />
        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // Providers that are not MetrologyBuildingToy are skipped. Each bar goes into the
            // drawing found as the graphic's drawing ancestor, so one bar is added per qualifying
            // provider.
            foreach (var toy in ColorSettingProviders.OfType<MetrologyBuildingToy>())
            {
                var dcb = new DrawingColorBar();
                dcb.SetItemsToy(toy);
                dcb.SetDrawingGraphicsItem(DrawingGraphics);
                var cubby = Facade.Building.AddDrawingItemToDrawing(DrawingGraphics.FindDrawingAncestor(), UI.Localization.CommandStrings.Color_Bar, dcb);
                AddToUndo(cubby, cancelToken, DeletionMode.Default);
            }
            RequestDirtSweep();
        }
    }
}
