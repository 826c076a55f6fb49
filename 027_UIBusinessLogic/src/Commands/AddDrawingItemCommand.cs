using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces.Data;
using CommonStrings = UI.Localization.CommandStrings;
using System.Threading;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Add a drawing item to the data model.
    /// </summary>
    public class AddDrawingItemCommand : CommandWithCubbyResultsBase
    {
        /// <inheritdoc/>
        public override Exception CanExecuteException
        {
            get
            {
                if (DrawingToy.Locked)
                {
                    return new CommandFailureException(CommonStrings.CommandPreventedToyLocked);
                }

                return null;
            }
        }
        /// <summary>
        /// Gets or sets the toys to wrap.
        /// </summary>
        /// <value>
        /// The toys to wrap.
        /// </value>
        public List<Toy> ToysToWrap { get; set; }

        /// <summary>
        /// Gets or sets the drawing toy.
        /// </summary>
        /// <value>
        /// The drawing toy.
        /// </value>
        public DrawingToy DrawingToy { get; set; }
        /// <inheritdoc />
        public override string Description
        {
            get { return CommonStrings.Add_Drawing_Item; }
            set { }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddDrawingItemCommand" /> class.
        /// </summary>
        /// <param name="facade">The facade.</param>
        /// <param name="drawingToy">The drawing.</param>
        /// <param name="toysToWrap">To ys to wrap.</param>
        public AddDrawingItemCommand(IFacade facade, DrawingToy drawingToy, List<Toy> toysToWrap)
            : base(facade)
        {
            ToysToWrap = toysToWrap;
            DrawingToy = drawingToy;
        }

        /// <inheritdoc/>
        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            foreach (var toy in ToysToWrap)
            {
                // A cross-section cut gets its own nested command rather than the item factory.
                if (toy is CrossSectionCutToy)
                {
                    // Do it a little differently...
                    var cscToy = (CrossSectionCutToy)toy;
                    var addDrawingCrossSectionCommand = new AddDrawingCrossSectionCommand(Facade, DrawingToy, cscToy) { BlockSweeps = true };
                    DoNestedCommand(addDrawingCrossSectionCommand, cancelToken);

                    // The cast throws if the first new cubby does not hold a DrawingItemBase; the
                    // result is discarded.
                    _ = (DrawingItemBase)addDrawingCrossSectionCommand.FirstNewCubbyCreated.GetToy();
                    continue;
                }

                // Create a drawing item for each of the toys.
                var metrologyToy = toy as MetrologyBuildingToy;
                // Toys that are neither a cross-section cut nor a MetrologyBuildingToy are skipped
                // without error.
                if (metrologyToy == null)
                {
                    continue;
                }

                var childCubby = DrawingItemFactory.CreateDrawingItemForToy(metrologyToy, DrawingToy, Facade);
                AddToUndo(childCubby, cancelToken);

                // First() throws if the factory returned no cubbies, and the cast throws if the
                // toy is not a DrawingItemBase.
                _ = (DrawingItemBase)childCubby.First().GetToy();
            }

            // A single sweep runs after every toy is handled; the nested cross-section commands
            // have BlockSweeps set.
            RequestDirtSweep();
        }
    }
}
