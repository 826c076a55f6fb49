using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Logging;
using GARSALIA.GraphicsPanes;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Helpers
{
    /// <summary>
    /// Define a virtual space that allows you to draw external items in the graphics pane and then clean up.
    /// Use when projectors need to display items in the 3D environment.
    /// </summary>
    public class SketchPad : IDisposable
    {
        private readonly IGraphicsPane _graphicsPane;
        private List<UI.Interfaces.Data.IToyViewModel> _viewModels;
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(SketchPad));

        /// <param name="graphicsPane">The graphics pane to sketch objects in.</param>
        public SketchPad(IGraphicsPane graphicsPane)
        {
            this._graphicsPane = graphicsPane;
        }

        /// <summary>Sketch the elements of the new view model; perform cleanup of any graphics for the old view model.</summary>
        public void SketchViewModels(IEnumerable<UI.Interfaces.Data.IToyViewModel> viewModels)
        {
            // The previous list is kept so its graphics are removed only after the new models are
            // registered.
            var original = this._viewModels;
            this._viewModels = viewModels?.ToList();

            // A null or empty new set skips highlighting and filtering, but the old graphics are
            // still removed.
            if(this._viewModels is { Count: > 0 })
            {
                // prevent selection from highlights
                this._viewModels.ForEach(vm => { vm.IsSelectable = false; vm.IsGraphicallyHighlighted = true; });

                this._graphicsPane.AddToObjectFilter(this._viewModels);
            }

            // On the first call the original list is null and is passed as is.
            this._graphicsPane.RemoveGraphicsForObjects(original);
        }


        /// <summary>
        /// After Dispose the list is null, so a second Dispose passes null to the graphics pane.
        /// </summary>
        public void Dispose()
        {
            this._graphicsPane.RemoveGraphicsForObjects(this._viewModels);
            this._viewModels = null;
        }
    }
}
