/*
 * Replaces a legacy single-perimeter play view model with a PlayMeasurePerimetersToy at the legacy
 * toy's position in the active play list. ConvertToNewType is the only entry point, and its order
 * is fixed. First it adds the new toy and waits for its view model. Then it copies the base play
 * settings, adds one scan instruction set, sets the instrument, wraps each legacy perimeter in a
 * Cubby under a new scan instruction toy, and copies the scan type. The legacy toy is deleted
 * last, after everything has been read from it.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Instruments;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Models;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using PerimeterToy = GARSALIA.Data.Metrology.PerimeterToy;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    [Obsolete]
    public class PlayPerimeterLegacyVmConverter
    {
        private readonly IFacade _facade;
        private readonly PlayMeasurePerimeterToyViewModel _legacyVm;

        /// <summary>
        /// Private, so the only instances are the short-lived ones made inside ConvertToNewType.
        /// </summary>
        private PlayPerimeterLegacyVmConverter(IFacade facade, PlayMeasurePerimeterToyViewModel legacyVm)
        {
            _facade = facade;
            _legacyVm = legacyVm;
        }

        private MetrologyBuilding Building => _facade.Building;
        private PlayMeasurePerimeterToy LegacyToy => _legacyVm.Toy;

        private ScanInstructionSetToy AddScanInstruction(PlayMeasurePerimetersToy newToy)
        {
            // Created with the scanning parameter sets returned by two GetScanningParametersHelper
            // calls.
            var instruction =
                new ScanInstructionSetToy(GetScanningParametersHelper.GetScanningParametersATS600(),
                    GetScanningParametersHelper.GetScanningParametersATS800());
            // Goes into the new toy's instruction bucket, so the new toy must already be in the
            // building.
            Building.AddToy(newToy.GetInstructionsBucket(), CommandStrings.Scan_Instruction_Set, instruction);
            return instruction;
        }

        private PlayMeasurePerimetersToyViewModel CreateNewVmType(PlayMeasurePerimetersToy newToy)
        {
            // Waits for the view model manager to wrap the new toy; the cast throws
            // InvalidCastException if it returns another view model type.
            return
                (PlayMeasurePerimetersToyViewModel)_facade.ViewModelManager.WaitForToyToBeWrapped(newToy);
        }

        private void SetBasePlayVmSettingsFromOld(PlayMeasurePerimetersToyViewModel newVm)
        {
            var settings = _legacyVm.GetSettings();
            newVm.SetSettings(settings);
        }

        private string GetNameFromOld()
        {
            return LegacyToy.Name;
        }

        private ScanInstructionToy SetInstructionPerimetersFromOld(ScanInstructionSetToy instruction)
        {
            // Creates the scan instruction toy under the given set and adds it to the building;
            // the out value is discarded.
            var scanInstructionToy = ScanInstructionToyBuilder.CreateAndAddToBuilding(Building, instruction, out _);
            var imputBucket = scanInstructionToy.GetPerimeterBucket();

            // Each legacy perimeter toy is wrapped in a new Cubby and added to the new
            // instruction's perimeter bucket.
            foreach (var cyl in _legacyVm.GetPerimeterToys())
            {
                var planeCubbyContainment = new Cubby(cyl);
                imputBucket.AddChild(planeCubbyContainment);
            }

            return scanInstructionToy;
        }

        private void SetInstrumentFromOld(ScanInstructionSetToy instruction)
        {
            var instrument = LegacyToy.GetData();
            // With no instrument on the legacy toy, the new set keeps its own instrument value.
            if (instrument != null)
            {
                instruction.Instrument = instrument;
            }
        }

        private void SetScanTypeFromOld(ScanInstructionToy instruction)
        {
            instruction.ActiveScanType = _legacyVm.ScanType;
        }

        private void AddNewToyToBuilding(PlayMeasurePerimetersToy newToy)
        {
            // Passes the legacy toy's index within its holder's parent as the insertion position
            // in the active play list, named after the legacy toy.
            var oldIndex = LegacyToy.GetFirstHolderOfMe().IndexInParent();
            Building.AddToy(_facade.PlayToysManager.ActivePlayList, GetNameFromOld(), newToy, oldIndex);
        }

        private void DeleteLegacyToy()
        {
            // Deletes in DeleteAll mode, starting from the legacy toy's first holder only.
            var settings = DeleteCommand.GetDeletionSettingsForMode(DeletionMode.DeleteAll);
            var delTracker = Building.PrepareToDelete(settings, LegacyToy.GetFirstHolderOfMe().Yield());
            Building.PerformDeletion(delTracker);
        }

        public static PlayMeasurePerimetersToyViewModel ConvertToNewType(
            IFacade facade,
            PlayMeasurePerimeterToyViewModel legacyVm)
        {
            var converter = new PlayPerimeterLegacyVmConverter(facade, legacyVm);

            var newToy = new PlayMeasurePerimetersToy();
            // Added first, because waiting for the view model and adding the instruction set both
            // need the toy in the building.
            converter.AddNewToyToBuilding(newToy);
            var newVm = converter.CreateNewVmType(newToy);


            converter.SetBasePlayVmSettingsFromOld(newVm);

            var newInstruction = converter.AddScanInstruction(newToy);

            converter.SetInstrumentFromOld(newInstruction);

            var newInstructionToy = converter.SetInstructionPerimetersFromOld(newInstruction);

            converter.SetScanTypeFromOld(newInstructionToy);

            // Runs last, after the settings, instrument, perimeters and scan type have all been
            // read from the legacy view model and toy.
            converter.DeleteLegacyToy();

            return newVm;
        }
    }
}
