/*
 * Creates a hidden single-point guide construction from a reference selection, measures it with
 * the primary instrument at the actual selected point, and records the resulting instrument change
 * as a delta transform. Do snapshots each instrument's transform, then runs nested commands to
 * create the construction, set its method to SinglePoint and hide it. It then adds an XYZ
 * observation, demands a sweep, and reads the primary instrument's transform again to derive the
 * delta. Undo restores the snapshots; Redo applies the delta to every snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Localization;
using GARSALIA.Data.Metrology.Physical_Toys;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Instruments.Interface;
using GARSALIA.Fitting;
using GARSALIA.GDT;
using GARSALIA.Data.Metrology.Instruments;
using static GARSALIA.Data.Metrology.ConstructionMethod;
using IO = System.IO;

namespace UI.BusinessLogic.Commands
{
    public class PerformCloudToCadGuidepointAlignmentBuckCommand : CommandBase
    {
        #region Init

        private IEnumerable<GARSALIA.Data.Metrology.Instrument> _instruments;

        private Dictionary<GARSALIA.Data.Metrology.Instrument, NScalingTransform> _originalInstrumentPositions;

        private CreateConstructionFromPhysicalToyCommand _constructionCommand;

        public NScalingTransform AppliedDeltaTransform { get; private set; }
        public ISupportMarkers ReferenceSelection { get; set; }
        public ISupportMarkers ActualSelection { get; set; }
        public Cubby ParentCubby { get; set; }

        public PerformCloudToCadGuidepointAlignmentBuckCommand(IFacade facade, IEnumerable<GARSALIA.Data.Metrology.Instrument> instruments, ISupportMarkers referenceSelection,
            ISupportMarkers actualSelection, Cubby parentCubby) : base(facade)
        {
            ReferenceSelection = referenceSelection;
            ParentCubby = parentCubby;
            ActualSelection = actualSelection;
            _instruments = instruments;
        }

        #endregion




        #region Overrides of CommandBase

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            // Any missing input makes Do fail quietly with LastResult false, before anything is
            // created or recorded.
            if (_instruments == null ||
                !_instruments.Any() ||
                ReferenceSelection == null ||
                ActualSelection == null ||
                ParentCubby == null)
            {
                LastResult = false;
                return;
            }

            var actualPt = ActualSelection.SelectedPoint;
            Facade.DemandSweep();

            // Snapshots of all instruments are taken before the construction or measurement can
            // change any transform; Undo and Redo both start from them.
            _originalInstrumentPositions = new Dictionary<GARSALIA.Data.Metrology.Instrument, NScalingTransform>();
            foreach (var instrument in _instruments)
                _originalInstrumentPositions.Add(instrument, instrument.InstTrans.MakeCopy());

            var refPoint = new PointToy
            {
                Point = ReferenceSelection.SelectedPoint,
                Normal = ReferenceSelection.SelectedPointNormal,
                Name = Strings.Extracted_Point,
            };
            // BlockSweeps is set on the nested creation; this command instead calls DemandSweep
            // itself at the points where it needs updated data.
            _constructionCommand = new CreateConstructionFromPhysicalToyCommand(this.Facade, this.ParentCubby, refPoint, null)
            {
                IsGuidePoint = true,
                BlockSweeps = true
            };
            DoNestedCommand(_constructionCommand, cancelToken);
            var newConstruction = _constructionCommand.NewConstruction;

            DoNestedCommand(new SetConstructionMethodCommand(this.Facade, newConstruction.Yield(), SinglePoint),
                cancelToken);

            // hideToys is a constant true, so the new construction is always hidden.
            const bool hideToys = true;
            if (hideToys)
            {
                var setVisCommand = new SetVisibilityCommand(this.Facade, new HashSet<Toy> { newConstruction }, VisibilityState.Hidden);
                DoNestedCommand(setVisCommand, cancelToken);
            }


            // Only the first instrument is used for the measurement and the delta; the others are
            // affected only through Redo.
            var primaryInstrument = _instruments.First();
            // The actual point is taken into the primary instrument's frame by applying the
            // inverse of its transform before it is stored as the measurement.
            var adjustedPoint = !primaryInstrument.InstTrans * actualPt;
            Facade.Building.AddMeasurement(newConstruction.GetInputBucket(), CommandStrings.Pt1,
                new ObservationXyz { Measurement = adjustedPoint }, primaryInstrument, true);
            Facade.DemandSweep();

            // Read after the sweep, so this is the primary instrument's transform with the new
            // measurement taken into account.
            var newInstTransform = primaryInstrument.InstTrans.MakeCopy();

            // Delta = new * inverse(original), so new = delta * original for the primary
            // instrument. Redo multiplies in the same order (delta * original).
            AppliedDeltaTransform = newInstTransform * !_originalInstrumentPositions[primaryInstrument];
        }

        public override void Undo()
        {
            // Undo puts the construction back first, then restores every instrument to its
            // snapshot, pairing keys and values in the dictionary's enumeration order.
            _constructionCommand.Undo();
            Building.SetInstrumentTransforms(_originalInstrumentPositions.Keys.ToList(),
                _originalInstrumentPositions.Values.ToList());
            RequestDirtSweep();
        }

        public override void Redo()
        {
            _constructionCommand.Redo();
            // Each instrument gets delta × original. For the primary this reproduces the transform
            // seen in Do; the others receive the same change, so a pure 10 mm shift along X of the
            // primary shifts them all 10 mm along X.
            var newTransforms = _originalInstrumentPositions.Values.Select(tran => AppliedDeltaTransform * tran).ToList();
            Building.SetInstrumentTransforms(_originalInstrumentPositions.Keys.ToList(), newTransforms);
            RequestDirtSweep();
        }

        public override string Description
        {
            get => CommandStrings.GuidePointCreation;
            set { }
        }

        /// <summary>
        /// Always null: this command has no lock check of its own.
        /// </summary>
        public override Exception CanExecuteException => null;


        #endregion
    }
}
