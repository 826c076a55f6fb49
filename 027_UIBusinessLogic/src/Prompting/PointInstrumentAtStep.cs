/*
 * Aims an instrument at a picked target. A CAD component contributes the point picked on the
 * model, and a valid point-reducible physical toy contributes its reducible point. The static
 * Point method holds this logic and is also called by PointInstrumentAndMeasureStep. It runs a
 * PointInstrumentCommand and blocks until the command completes. Hover and click selection both
 * use the base selection features with GeomExtract and GeomExtractSlotSearch set.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.InstrumentInterfaces;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
    public partial class PointInstrumentAtStep : SelectionStep
    {
        private readonly Func<Instrument> _inst;
        /// <summary>
        /// Not read by the methods here; it is only passed on to copies made by OnMakeCopy.
        /// </summary>
        private readonly NVector3 _point;

        public PointInstrumentAtStep(IFacade facade, Func<Instrument> inst, NVector3 point)
            : base(facade,
                () => PromptingStrings.Select_Target_Point_)
        {
            _inst = inst;
            _point = point;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new PointInstrumentAtStep(Facade, _inst, _point);
        }

        /// <summary>
        /// Drives the instrument at the point of the picked CAD spot or point-like item; nothing
        /// happens without a live instrument or a point.
        /// </summary>
        public static void Point(object selObj, Instrument inst, IFacade facade, ILiveInstrument liveInstrument)
        {
            // A CAD pick gives its SelectedPointOnModel, a view model whose toy is IPointReducible
            // gives that toy's reducible point, and anything else, such as a view model of a
            // non-point toy, gives NVector3.Invalid, which the check below rejects.
            var point = selObj switch
            {
                CadComponentSelection cad => cad.ComponentInfo.SelectedPointOnModel,
                IToyViewModel tvm when tvm.GetToy() is IPointReducible reducible => reducible.GetReduciblePoint(),
                _ => NVector3.Invalid,
            };
            if (liveInstrument == null || !point.IsValid())
                return;
            // Wait blocks the calling thread until the command's task ends, so callers can rely on
            // the instrument having been pointed when this returns.
            new Commands.PointInstrumentCommand(facade, inst, point).Run().Wait();
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            get
            {
                return
                    SelectionManager.SelectionModes.Object
                    | SelectionManager.SelectionModes.CADComponent;
            }
        }

        public override SelectionModeFeatures MouseOverSelectionFeatures
        {
            get
            {
                // Hover and click build their features the same way, so a target found while
                // hovering resolves the same way when clicked.
                var baseSelectionModeFeatures = base.MouseOverSelectionFeatures;
                baseSelectionModeFeatures.GeomExtract = true;
                baseSelectionModeFeatures.GeomExtractSlotSearch = true;
                return baseSelectionModeFeatures;
            }
        }

        public override SelectionModeFeatures MouseClickSelectionFeatures
        {
            get
            {
                var baseSelectionModeFeatures = base.MouseClickSelectionFeatures;
                baseSelectionModeFeatures.GeomExtract = true;
                baseSelectionModeFeatures.GeomExtractSlotSearch = true;
                return baseSelectionModeFeatures;
            }
        }

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors
        {
            get
            {
                return
                    AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;
            }
        }

        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors
        {
            get
            {
                return
                    AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;
            }
        }

        protected override bool IsSelectable(Toy toy)
        {
            var pt = toy as PhysicalToy;
            // Same rule as the measure step: only valid, point-reducible physical toys.
            return pt != null && pt.Valid && pt is IPointReducible;
        }

        protected override bool IsSelectable(CadComponentSelection cadSelection)
        {
            return true;
        }

        protected override object OnMouseEnter(CadComponentSelection candidate)
        {
            // Shows a marker on the hovered CAD component through the shared helper.
            return AddRPSAlignmentInputsStep.GenerateCadMarkerIfNotPointReducible(Facade, candidate);
        }

        protected override object OnMouseLoiter(CadComponentSelection candidate)
        {
            return AddRPSAlignmentInputsStep.GenerateCadMarkerIfNotPointReducible(Facade, candidate);
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            object selObj = selectedObjects[0];

            // The delegate is called here for the view-model lookup and again on the Point call,
            // so it runs twice per selection.
            var instrument = _inst();
            var liveInstrument = ((IInstrumentToyViewModel)Facade.ViewModelManager.ViewModelForToy(instrument))?.LiveInstrument;
            Point(selObj, _inst(), Facade, liveInstrument);

            // No follow-up steps are produced.
            return null;
        }
    }

}
