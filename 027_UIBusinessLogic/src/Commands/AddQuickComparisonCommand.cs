/*
 * Creates a comparison for a quick surface-point check against the given reference toys. With no
 * primary HUD model, it returns before changing anything. Otherwise it turns on
 * QuickComparisonMode, adds a comparison, asks for deviation labels once its view model exists,
 * and copies the references' holders into the reference bucket. It then renames the input bucket
 * and sets the HUD model's toy to target it. Undo and Redo switch QuickComparisonMode off and on
 * around the base behavior.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class AddQuickComparisonCommand : CommandWithToyResult<ComparisonToy>
    {
        private readonly List<Toy> _referenceToys;
        public AddQuickComparisonCommand(IFacade facade, List<Toy> referenceToys) : base(facade)
        {
            _referenceToys = referenceToys;
        }

        public override Exception CanExecuteException => null;

        public override string Description
        {
            get => Strings.CreateSurfacePointComparison;
			set { }
		}

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            // Returning here adds nothing and registers nothing for undo.
            if (Facade.InstManager.PrimaryHudModel == null)
            {
                return;
            }
            SignalAnalytics("Quick Comparison");

            // The mode is switched on before the comparison is created; Redo keeps the same order.
            Facade.State.QuickComparisonMode = true;
            var compCubby = Building.AddComparisonToy(CommandStrings.Comparison1);
            AddToUndo(compCubby, cancelToken);
            var comp = (ComparisonToy)compCubby.GetToy();
            //Turn on the labels for Comparison Deviations
            Facade.ViewModelManager.OnToyWrapped(comp, tvm => ((ComparisonToyViewModel) tvm).GetVectorGroupSettings(PrescribedChild.ComparisonResolution).ShowLabels = true);

            var referenceCubbies = _referenceToys.Select(c => c.GetFirstHolderOfMe()).ToList();
            DoNestedCommand(new CopyCommand(Facade, referenceCubbies, comp.GetReferenceBucket()),cancelToken);

            // The input bucket is given the localized Measurements name before it becomes the
            // measurement target.
            comp.GetInputBucket().Name = Localization.PropertyStrings.Measurements;
			var setMeasurementTargetCommand = new SetMeasurementTargetCommand(Facade, Facade.InstManager.PrimaryHudModel.Toy, comp.GetInputBucket(), true, true);
			DoNestedCommand(setMeasurementTargetCommand, cancelToken);
            RequestDirtSweep();
        }

        public override void Undo()
        {
            base.Undo();
            // The mode is cleared only after base.Undo has removed the comparison, mirroring Redo,
            // which sets it before rebuilding.
            Facade.State.QuickComparisonMode = false;
        }

        public override void Redo()
        {
            Facade.State.QuickComparisonMode = true;
            base.Redo();
        }
    }
}
