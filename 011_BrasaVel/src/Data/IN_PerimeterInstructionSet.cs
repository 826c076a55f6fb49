/*
 * Lets scripts create instruction sets on a perimeter-measurement view model, append scan-points
 * instructions to them, and change their display properties by label. Constructors given a view
 * model or name fill two caches: the instruction-set view models, and for each one a copy of its
 * scan-points instructions. The public methods look sets and instructions up by name in these
 * caches, so they only find what was present at the last rebuild. AddInstructionSet rebuilds both
 * caches, and AddScanInstruction rebuilds only the per-set lists. Every edit runs as a command
 * through RunSync, and property edits all go through SetDisplayPropertyValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using CommandWithToyResult = UI.BusinessLogic.Base.CommandWithToyResult<GARSALIA.Data.Metrology.Play_Toys.ScanInstructionSetToy>;

namespace BrasaVel.Data;

[ExposeToScripting("Perimeter Measurement Scan Instructions Set object")]
public class IN_PerimeterInstructionSet : IN_DataTyped<PlayMeasurePerimetersToyViewModel>
{
    #region Fields

    /// <summary>
    /// Starts as an empty list, so after the parameterless constructor a name lookup finds nothing
    /// and throws ScriptCommandException.
    /// </summary>
    private List<ScanInstructionViewModel> _instructionSetsViewModels = new List<ScanInstructionViewModel>();

    /// <summary>
    /// Keyed by the same view-model instances held in _instructionSetsViewModels.
    /// SetScanInstructionPropertyValue finds scan instructions only here, so an instruction added
    /// elsewhere is not found until these lists are rebuilt.
    /// </summary>
    private Dictionary<ScanInstructionViewModel, List<ScanPointsInstructionViewModel>> _scanInstructionViewModels =
        new Dictionary<ScanInstructionViewModel, List<ScanPointsInstructionViewModel>>();

    #endregion // Fields


    #region Constructors

    /// <summary>
    /// Does not call CommonInit, so both caches stay empty.
    /// </summary>
    public IN_PerimeterInstructionSet()
    {
    }

    public IN_PerimeterInstructionSet(PlayMeasurePerimetersToyViewModel item) : base(item)
    {
        // Fills the caches from the view model this instance was built with.
        CommonInit();
    }

    public IN_PerimeterInstructionSet(string scanInstructionSet) : base(scanInstructionSet)
    {
        CommonInit();
    }

    #endregion // Constructors


    #region Implementation

    private void CommonInit()
    {
        // ToList takes a copy, so later changes to MirroredObjects do not show up here until the
        // cache is rebuilt.
        _instructionSetsViewModels = ViewModel.ScanInstructionsViewModel.MirroredObjects.ToList();
        // generate a dictionary of scan instructions for each instruction set
        foreach (var vm in _instructionSetsViewModels)
        {
            _scanInstructionViewModels[vm] = vm.ScanPointsInstructions.ToList();
        }
    }


    /// <summary>
    /// Will create a new instruction set.  You can also set the instrument and the perimeters to scan.
    /// </summary>
    /// <param name="instrument">string, optional</param> 
    /// <param name="perimeters">list of strings, optional</param> 
    [ScriptableMethod("Create new Instruction Set")]
    public void AddInstructionSet(string instrument = null, List<string> perimeters = null)
    {
        // The new set is the command's NewToy. The instrument and perimeter commands below target
        // it, so this command must run first.
        var command = new AddScanInstructionCommand(
            ViewModel.Facade,
            ViewModel.Toy);

        // Captures the commands run from here on. The set creation, the instrument assignment and
        // the perimeter addition are then either accepted together as one operation under the add
        // command's description, or cancelled together.
        var operationGrouper = OperationGrouper.CaptureAllCommands(ViewModel.Facade, null);

        try
        {
            // Create new Instruction Set
            RunSync(command);

            Instrument instrumentToy = null;
            // A null instrument skips assignment. A name that resolves to nothing, or to something
            // that is not an Instrument, throws, and the catch block then cancels the set that was
            // just created.
            if (instrument is not null)
            {
                instrumentToy = ScriptableObject.FindCubbyForFacade(ViewModel.Facade, instrument)?.GetToy() as Instrument;
                if (instrumentToy is null)
                {
                    throw new ScriptCommandException($"Cannot find instrument \"{instrument}\".",
                        ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }
            }

            if (instrumentToy is not null)
            {
                // Set the instrument
                var setInstrumentCommand = ScanInstructionViewModel.SetInstrumentCommand(ViewModel.Facade,
                    instrumentToy,
                    command.NewToy);
                RunSync(setInstrumentCommand);
            }

            // A null or empty list adds no scans. Every name is resolved before anything is added,
            // so one unknown name throws before AddScanPointsInstructionCommand runs, and the
            // whole group is cancelled.
            if (perimeters is not null && perimeters.Any())
            {
                // add scans to Instruction Set
                var perimetersToyList = new List<PerimeterToy>();
                foreach (var perimeter in perimeters)
                {
                    if (ScriptableObject.FindCubbyForFacade(ViewModel.Facade, perimeter)?.GetToy() is not PerimeterToy perimeterToy)
                    {
                        throw new ScriptCommandException($"Cannot find perimeter \"{perimeter}\".",
                            ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                    }

                    perimetersToyList.Add(perimeterToy);
                }

                var addCommand = new AddScanPointsInstructionCommand(ViewModel.Facade,
                    command.NewToy,
                    perimetersToyList);
                RunSync(addCommand);
            }

            // Waits for pending refreshes before accepting the grouped changes. Accept's task is
            // blocked on with Wait, so the method returns only after the group is committed.
            ViewModel.Facade.WaitForRefreshesToComplete();
            operationGrouper.Accept(AcceptAction.WrapCommands(command.Description)).Wait();
        }
        catch
        {
            // Cancels the captured changes on a pool thread, blocks until that finishes, then
            // rethrows the original exception unchanged.
            Task.Run(() => operationGrouper.CancelChanges()).Wait();
            throw;
        }
        finally
        {
            // Runs on both success and failure, so the caches always match the view model's
            // current instruction sets when the method exits.
            _instructionSetsViewModels.Clear();
            _scanInstructionViewModels.Clear();
            // generate a dictionary of scan instructions for each instruction set
            _instructionSetsViewModels = ViewModel.ScanInstructionsViewModel.MirroredObjects.ToList();
            foreach (var vm in _instructionSetsViewModels)
            {
                _scanInstructionViewModels[vm] = vm.ScanPointsInstructions.ToList();
            }
        }
    }


    /// <summary>
    /// Update the property of the Instruction Set with new value.
    /// </summary>
    /// <param name="instructionSet">string</param>
    /// <param name="propertyName">string</param>
    /// <param name="newValue">object</param>
    [ScriptableMethod("Set Instruction Set property value")]
    public void SetInstructionSetPropertyValue(string instructionSet, string propertyName, object newValue)
    {
        // Exact name match. If several sets share the name, the first in the cache wins.
        var scanInstructionVm =
            _instructionSetsViewModels.FirstOrDefault(vm => vm.InstructionSet.Name.Equals(instructionSet));
        if (scanInstructionVm is null)
        {
            throw new ScriptCommandException($"Cannot find Instrument set \"{instructionSet}\".",
                ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        // Merges the two instrument-specific property groups, with Union dropping repeated
        // entries. If a label appears in both groups as different objects, both are set.
        var displayProperties = scanInstructionVm
            .ActionDisplayPropertiesATS600
            .DisplayProperties
            .Union(scanInstructionVm
                .ActionDisplayPropertiesATS800
                .DisplayProperties)
            .ToList();
        SetDisplayPropertyValue(displayProperties, propertyName, newValue);
    }


    /// <summary>
    /// Create a ScanInstruction and append to the InstructionSet.  Appends the new ScanInstruction to existing ones in the InstructionSet.
    /// </summary>
    /// <param name="instructionSet">string</param>
    /// <param name="perimeters">list of strings</param>
    [ScriptableMethod("Add new Scan Instruction property value")]
    public void AddScanInstruction(string instructionSet, List<string> perimeters = null)
    {
        // Same lookup as SetInstructionSetPropertyValue, so it only sees sets cached at the last
        // rebuild.
        var scanInstructionVm =
            _instructionSetsViewModels.FirstOrDefault(vm => vm.InstructionSet.Name.Equals(instructionSet));
        if (scanInstructionVm is null)
        {
            throw new ScriptCommandException($"Cannot find Instrument set \"{instructionSet}\".",
                ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        var perimetersToyList = new List<PerimeterToy>();
        // A null or empty list leaves perimetersToyList empty, and the command still runs with it.
        if (perimeters is not null && perimeters.Any())
        {
            foreach (var perimeter in perimeters)
            {
                var perimeterToy = ScriptableObject.FindCubbyForFacade(ViewModel.Facade, perimeter)?.GetToy() as PerimeterToy;
                // Under unit tests an unresolved name adds null to the list instead of throwing.
                if (!Globals.InUnitTest && perimeterToy is null)
                {
                    throw new ScriptCommandException($"Cannot find perimeter \"{perimeter}\".",
                        ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }

                perimetersToyList.Add(perimeterToy);
            }
        }

        // Runs directly, with no operation grouper. Each command is therefore committed on its
        // own, and a failure here does not undo earlier steps.
        var addScanPointsInstructionCommand = new AddScanPointsInstructionCommand(ViewModel.Facade,
            scanInstructionVm.InstructionSet,
            perimetersToyList);
        RunSync(addScanPointsInstructionCommand);

        ViewModel.Facade.WaitForRefreshesToComplete();
        // Only the per-set lists are rebuilt. The set list is reused, so dictionary keys stay the
        // same instances, and a set created elsewhere is still not found by name.
        _scanInstructionViewModels.Clear();
        // rebuild the lists upon completion.
        foreach (var instructionViewModel in _instructionSetsViewModels)
        {
            _scanInstructionViewModels[instructionViewModel] = instructionViewModel.ScanPointsInstructions.ToList();
        }
    }


    /// <summary>
    /// Update the property of the Scan Instruction with new value.
    /// </summary>
    /// <param name="instructionSet">string</param>
    /// <param name="scanInstruction">string</param>
    /// <param name="propertyName">string</param>
    /// <param name="newValue">object</param>
    [ScriptableMethod("Set Scan Instruction property value")]
    public void SetScanInstructionPropertyValue(string instructionSet, string scanInstruction,
        string propertyName, object newValue)
    {
        var scanInstructionVm =
            _instructionSetsViewModels.FirstOrDefault(vm => vm.InstructionSet.Name.Equals(instructionSet));
        if (scanInstructionVm is null)
        {
            throw new ScriptCommandException($"Cannot find Instrument set \"{instructionSet}\".",
                ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        // Returns silently when the set has no cached instruction list.
        if (!_scanInstructionViewModels.TryGetValue(scanInstructionVm, out var scanInstructionsVm))
        {
            return;
        }

        // Exact match on the scan instruction name, taken from this set's cached list only.
        var scanInstructionVmItem =
            scanInstructionsVm.FirstOrDefault(vm => vm.ScanInstruction.Name.Equals(scanInstruction));
        if (scanInstructionVmItem is null)
        {
            throw new ScriptCommandException($"Cannot find Scan instruction \"{scanInstruction}\".",
                ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        // create display properties list, add scan type display property to the list
        var displayProperties = scanInstructionVmItem
            .AreaScanDisplayProperties
            .DisplayProperties
            .Union(scanInstructionVmItem
                .LineScanDisplayProperties
                .DisplayProperties)
            .ToList();
        // Adds the scan-type property so it can be changed by label alongside the area-scan and
        // line-scan properties.
        displayProperties.Add(scanInstructionVmItem.ScanTypeDisplay);

        SetDisplayPropertyValue(displayProperties, propertyName, newValue);
    }


    /// <summary>
    /// Set the property of DisplayProperties with new value.
    /// </summary>
    /// <param name="displayProperties">list of IDisplayProperty</param>
    /// <param name="propertyName">string</param>
    /// <param name="newValue">object</param>
    private void SetDisplayPropertyValue(List<IDisplayProperty> displayProperties, string propertyName,
        object newValue)
    {
        // Every property is checked against every branch, and the loop does not stop at the first
        // match. All properties whose label equals propertyName are set, and an unknown label does
        // nothing. The casts unbox newValue, so the boxed type must match exactly: passing the int
        // 5 where a double is expected throws InvalidCastException, while 5.0 works.
        foreach (var prop in displayProperties)
        {
            // need to cast the property as the appropriate type
            if (prop is InstrumentLengthValue lengthValue && lengthValue.Label.Equals(propertyName))
            {
                // Converts from this object's script length unit into the units of the property's
                // profile before building the change command.
                var newLength = UnitOfLength.Convert((double)newValue,
                    LengthUnit,
                    lengthValue.UnitsProfile.LengthUnits);
                var command = lengthValue.CommandWhenChanged(newLength);
                RunSync(command);
            }

            if (prop is InstrumentAngleValue angleValue && angleValue.Label.Equals(propertyName))
            {
                // Same conversion for angles, from this object's AngleUnit into the property
                // profile's angle units.
                var newAngle = UnitOfAngle.Convert((double)newValue,
                    AngleUnit,
                    angleValue.UnitsProfile.AngleUnits);
                var command = angleValue.CommandWhenChanged(newAngle);
                RunSync(command);
            }

            if (prop is IntIterator intValue && intValue.Label.Equals(propertyName))
            {
                // Requires a boxed int; a double such as 3.0 throws InvalidCastException.
                var command = intValue.CommandWhenChanged((int)newValue);
                RunSync(command);
            }

            if (prop is InstrumentPressureValue pressureValue && pressureValue.Label.Equals(propertyName))
            {
                // Pressure is passed through without unit conversion, as are the percentage, time,
                // temperature, frequency and unitless values below.
                var command = pressureValue.CommandWhenChanged((double)newValue);
                RunSync(command);
            }

            if (prop is InstrumentPercentageValue percentageValue && percentageValue.Label.Equals(propertyName))
            {
                var command = percentageValue.CommandWhenChanged((double)newValue);
                RunSync(command);
            }

            if (prop is InstrumentTimeValue timeValue && timeValue.Label.Equals(propertyName))
            {
                var command = timeValue.CommandWhenChanged((double)newValue);
                RunSync(command);
            }

            if (prop is InstrumentTemperatureValue temperatureValue && temperatureValue.Label.Equals(propertyName))
            {
                var command = temperatureValue.CommandWhenChanged((double)newValue);
                RunSync(command);
            }

            if (prop is InstrumentFrequencyValue frequencyValue && frequencyValue.Label.Equals(propertyName))
            {
                var command = frequencyValue.CommandWhenChanged((double)newValue);
                RunSync(command);
            }

            if (prop is BoolValue booleanValue && booleanValue.Label.Equals(propertyName))
            {
                // Requires a boxed bool.
                var command = booleanValue.CommandWhenChanged((bool)newValue);
                RunSync(command);
            }

            if (prop is DateTimeValue dateTimeValue && dateTimeValue.Label.Equals(propertyName))
            {
                // Requires a boxed DateTime.
                var command = dateTimeValue.CommandWhenChanged((DateTime)newValue);
                RunSync(command);
            }

            if (prop is SelectableValue<IActionParamString> selectableString &&
                selectableString.Label.Equals(propertyName))
            {
                // Each option's defaultValue is compared to newValue with Equals. The first match
                // becomes the current selection and OnUserChanged supplies the command. If nothing
                // matches, the selection is unchanged and no command runs.
                foreach (var option in selectableString.AvailableOptionsList)
                {
                    if (option.defaultValue.Equals(newValue))
                    {
                        selectableString.CurrentSelection = option;
                        var command = selectableString.OnUserChanged();
                        RunSync(command);
                        break;
                    }
                }
            }

            // Short-circuiting means the string cast runs only after the type and label match.
            // There, a non-string newValue throws InvalidCastException. A string that names no
            // ScanType member makes TryParse fail, and the branch is skipped silently.
            if (prop is SelectableValue<ScanType> selectableScanType &&
                selectableScanType.Label.Equals(propertyName) &&
                Enum.TryParse((string)newValue, out ScanType scanTypeSelection))
            {
                var command = selectableScanType.CommandWhenChanged(scanTypeSelection);
                RunSync(command);
            }

            if (prop is UnitlessValue unitless && unitless.Label.Equals(propertyName))
            {
                // Requires a boxed double, with no unit conversion.
                var command = unitless.CommandWhenChanged((double)newValue);
                RunSync(command);
            }
        }
    }

    #endregion // Implementation
}
