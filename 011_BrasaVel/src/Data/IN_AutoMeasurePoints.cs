/*
 * Exposes an auto-measure point group to scripts. The pass-count and delay properties read and
 * write the view model's display properties, and StartAutomeasure runs a multi-pass measurement
 * command on the wrapped toy. A pass count given to StartAutomeasure is written to the toy for
 * that run, and the earlier count is then written back through the display text. Each run is
 * synchronous and then waits for building changes to settle, so callers read updated state
 * afterwards.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;

namespace BrasaVel.Data
{
    [ExposeToScripting("AutoMeasure object")]
    public class IN_AutoMeasurePoints : IN_PointGroupMeasurement<AutoMeasurePoints>
    {
        public IN_AutoMeasurePoints() : base()
        {
        }
        public IN_AutoMeasurePoints(AutoMeasurePointsViewModel item)
               : base(item)
        {
        }
        public IN_AutoMeasurePoints(String autoMeasure)
            : base(autoMeasure)
        { 
        }
        public IN_AutoMeasurePoints(IFacade facade, String autoMeasure)
            : base(facade, autoMeasure)
        {
        }

        [ScriptableMethod("Create and run an Automeasure pass or passes.")]
        public void StartAutomeasure(int numOfPasses = 0)
        {
            // Validity comes from the base class, which sets the auto-measure flag only when the
            // view model is an auto-measure view model.
            if (!IsValidPointGroupMeasurement || !_isValidAutoMeasure)
                throw new ScriptCommandException("Cannot run automeasure pass for invalid object.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            // Remembers the count shown before the call. For example, with the display at 3 and a
            // call with 5, the toy is set to 5, the run uses it, and then the display text is set
            // back to "3". A call with 0 leaves the stored count alone.
            int weAlreadyHadPasses = (ViewModel as AutoMeasurePointsViewModel)?.NumberOfPassesDisplay.DisplayProperty.BuildingValue?? 0;
            // But, if user provided a number > 0 that was different than what we knew, hold onto what we had, but store the expected number anyway
            if ((numOfPasses != NumberOfPasses) && (numOfPasses > 0))
                ViewModel.Toy.NumberOfPasses = numOfPasses;
            RunMultiPassCheck();
            // If we weren't zero, we need to treat the number like a param
            if ((numOfPasses != weAlreadyHadPasses) && (numOfPasses > 0))
                NumberOfPasses = weAlreadyHadPasses;
            WaitForChanges();
        }

        [Parameter("Number of Automeasure passes")]
        public int NumberOfPasses
        {
            get
            {
                // Returns zero when the view model is not an auto-measure view model or the value
                // is absent; the setter instead casts and requires one.
                return (ViewModel as AutoMeasurePointsViewModel)?.NumberOfPassesDisplay.DisplayProperty.BuildingValue ?? 0;
            }
            set => ((AutoMeasurePointsViewModel)ViewModel).NumberOfPassesDisplay.DisplayProperty.BindableText = value.ToString();
        }

        [Parameter("Time delay between passes")]
        public double PassesDelay
        {
            get
            {
                return (ViewModel as AutoMeasurePointsViewModel)?.DelayBetweenPassesDisplay.DisplayProperty.BuildingValue ?? 0;
            }
            // G15 keeps up to 15 significant digits in the text handed to the display property.
            set => ((AutoMeasurePointsViewModel)ViewModel).DelayBetweenPassesDisplay.DisplayProperty.BindableText = value.ToString("G15");
        }

        private void RunMultiPassCheck()
        {
            StartMultiPassMeasurementCommand cmd = new StartMultiPassMeasurementCommand(ViewModel.Facade, new List<AutoMeasurePoints>() { ViewModel.GetToy() as AutoMeasurePoints });
            // Waiting on the change queue makes the results of the run visible before
            // StartAutomeasure continues.
            RunSync(cmd); ViewModel.Facade.WaitForBuildingChangeQueueToCatchUp();
        }
    }
}
