/*
 * Adds a set-tooling play toy for an instrument through scripting, then pushes the script's
 * tooling type, offset units, probe diameter, retro probe tip type and planar and radial offsets
 * onto it. OnGetCommandFromThis builds the add command from Instrument. After that command runs,
 * HarvestResults finds the new toy's view model and runs a synchronous follow-up command only
 * where the script value differs from the toy's current state. OnSetThisFromCommand works the
 * other way, copying an existing toy's settings back into the properties. Helper supplies
 * autocomplete values for four of the string properties.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Core.Annotations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GARSALIA.Core;
using UnitType = GARSALIA.Core.UnitOfLength.UnitType;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using UI.Settings.SettingsModels;
using UI.Interfaces.Data;

namespace BrasaVel.Actions.PlayActions
{
    [Category("Play Actions")]
    [ExposeToScripting(Description = "Add Set Tooling action.")]
    public class IN_AddSetToolingAction : IN_AddActionWithDataBase<AddPlayToyWithDataCommand<PlaySetTooling,Instrument>, PlaySetTooling,Instrument>
    {
        /// <summary>
        /// Base values are set first. Tooling details are copied only when the toy's view model is
        /// a PlaySetToolingViewModel. PlanarOffset, RadialOffset and RetroProbeTipType are not
        /// copied here, so they keep whatever values they already had.
        /// </summary>
        protected override void OnSetThisFromCommand(AddPlayToyWithDataCommand<PlaySetTooling, Instrument> cmd)
        {
            base.OnSetThisFromCommand(cmd);
            if (cmd.Facade.ViewModelManager.ViewModelForToy(cmd.NewToy) is PlaySetToolingViewModel toolVm)
            {
                // The diameter option list is built around the current probe radius, and that
                // radius's option name is stored. HarvestResults matches ProbeDiameter against the
                // same option names.
                ProbeDiameter = RadiusWithUnits.GetDiameterOptions(() => toolVm.ToolingDefinitionBindable.SelectedProbeRadius).OptionName(toolVm.ToolingDefinitionBindable.SelectedProbeRadius);

                ToolingType toolingtype = toolVm.ToolingDefinitionBindable.ToolingType.CurrentSelection;
                // The culture is switched to "en" only while Name is read, so Tooling holds the
                // English name that HarvestResults looks up, whatever the UI language is.
                string currLang = OverwriteSettingsProfile<CultureSettings>.Instance.CurrentCulture;
                                OverwriteSettingsProfile<CultureSettings>.Instance.CurrentCulture = "en";
                                Tooling = toolingtype.Name;
                                OverwriteSettingsProfile<CultureSettings>.Instance.CurrentCulture = currLang;
                // Any state where UsingInches is false is recorded as "Metric".
                DisplayUnits = (toolVm.ToolingDefinitionBindable.UsingInches.BuildingValue) ? "Imperial" : "Metric";
            }
        }

        protected override AddPlayToyWithDataCommand<PlaySetTooling, Instrument> OnGetCommandFromThis()
        {
            // The serial parsed from Instrument is the data item the new toy is created for. It is
            // added to the facade's active play list.
            InputValidator.Parse(() => Instrument, out Instrument serial);
            var command = new AddPlayToyWithDataCommand<PlaySetTooling, Instrument>
                (CurrentFacade, Strings.Set_Instrument_Tooling, CurrentFacade.PlayToysManager.ActivePlayList, serial, Strings.Set_Instrument_Tooling);
            return command;
        }
        protected override void HarvestResults()
        {
            // With no command there is no toy to configure, so nothing is harvested.
            if (_command == null) return;
            // CommonInit must succeed before the view model is touched. A failure is reported as a
            // Failure-level script error.
            if (!CommonInit(_command.Facade, _command.NewToy))
                throw new ScriptCommandException(CommandStrings.Play_Action_Initialization_Failure, ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            IToyViewModel viewModel = _command.Facade.ViewModelManager.ViewModelForToy(_command.NewToy);

            // If the toy's view model is not a set-tooling view model, every tooling step below is
            // skipped without an error.
            if (viewModel is PlaySetToolingViewModel setToolingVm)
            {
                // The serial is parsed again because each follow-up command needs the instrument.
                InputValidator.Parse(() => Instrument, out Instrument serial);

                ToolingType toolingtype = setToolingVm.ToolingDefinitionBindable.ToolingType.CurrentSelection;
                string currLang = OverwriteSettingsProfile<CultureSettings>.Instance.CurrentCulture;
                                // The tooling name is read while the culture is forced to "en" so
                                // an empty Tooling takes the English name of the current selection,
                                // which is what the lookup below and script text compare against;
                                // the previous culture is restored right after. An exception from
                                // Name would leave the culture at "en".
                                OverwriteSettingsProfile<CultureSettings>.Instance.CurrentCulture = "en";
                                if (string.IsNullOrEmpty(Tooling)) Tooling = toolingtype.Name;
                                OverwriteSettingsProfile<CultureSettings>.Instance.CurrentCulture = currLang;

                // The match uses exact, case-sensitive string Equals. For example, "pin nest"
                // would not match a type named "Pin Nest", so the next branch would throw.
                ToolingType toolingType = setToolingVm.ToolingDefinitionBindable.ToolingTypes.FirstOrDefault(t => t.Name.Equals(Tooling));
                if (toolingType != null)
                {
                    // A type command runs only when the type actually changes, so replaying the
                    // same script adds no command.
                    if (!toolingType.Equals(setToolingVm.ToolingDefinition.ToolingDefinitionType))
                    {
                        var command = new SetToolingTypeCommand(_command.Facade, serial, setToolingVm.ToolingDefinition, toolingType, null);
                        RunSync(command);
                    }

                }
                else if (toolingType == null)
                {
                    // The message quotes the unmatched Tooling text so the script author can see
                    // which name failed.
                    throw new ScriptCommandException($"Tooling \"{Tooling}\" was not found.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

                }

                SetToolingOffsetsUnitsCommand setToolingUnitCommand = null;
                // Only the exact string "Imperial" selects inches. Any other value, including
                // "imperial" or a typo, takes the millimeter branch.
                if (DisplayUnits.Equals("Imperial"))
                {
                    if (!setToolingVm.ToolingDefinitionBindable.UsingInches.BuildingValue)
                    {
                        // A units command is built only when the toy is not already in inches. Its
                        // callback asks the facade to refresh the view model once the command has
                        // run.
                        setToolingUnitCommand = new SetToolingOffsetsUnitsCommand(_command.Facade, serial, setToolingVm.ToolingDefinition, UnitType.Inches, () =>
                        {
                            _command.Facade.RequestRefresh(setToolingVm);
                        });
                    }
                }
                else
                {
                    if (!setToolingVm.ToolingDefinitionBindable.UsingMillimeters.BuildingValue)
                    {
                        setToolingUnitCommand = new SetToolingOffsetsUnitsCommand(_command.Facade, serial, setToolingVm.ToolingDefinition, UnitType.Millimeters, () =>
                        {
                            _command.Facade.RequestRefresh(setToolingVm);
                        });
                    }
                }
                // The command stays null when the units already match, so no command runs in that
                // case.
                if (setToolingUnitCommand != null)
                    RunSync(setToolingUnitCommand);



                // The null source means the list is used only to enumerate option names, not to
                // reflect a current value.
                SelectableValue<RadiusWithUnits> optionsList = RadiusWithUnits.GetDiameterOptions(() => null);
                foreach (RadiusWithUnits currOption in optionsList.AvailableOptionsList)
                {
                    // ProbeDiameter must equal an option name exactly. If no name matches, the
                    // loop ends and the radius is left unchanged, with no error.
                    if (optionsList.OptionName(currOption).Equals(ProbeDiameter))
                    {
                        // If the matching option is already selected, nothing is sent.
                        if (setToolingVm.ToolingDefinitionBindable.RadiusOptions.CurrentSelection.Equals(currOption))
                            break;

                        // The radius is captured from the chosen option before it is converted
                        // below.
                        var temp = currOption.Radius;

                        // The bindable's selection is updated before the command runs, so the view
                        // shows the new option straight away.
                        setToolingVm.ToolingDefinitionBindable.RadiusOptions.CurrentSelection = currOption;

                        // The command receives the radius in inches. For example, a millimeter
                        // option with radius 1.0 becomes about 0.0394 inches.
                        if (setToolingVm.ToolingDefinitionBindable.RadiusOptions.CurrentSelection.Unit != UnitType.Inches)
                            temp = UnitOfLength.Convert(temp, setToolingVm.ToolingDefinitionBindable.RadiusOptions.CurrentSelection.Unit, UnitType.Inches);

                        var command = new SetToolingProbeRadiusCommand(_command.Facade, serial, setToolingVm.ToolingDefinition, temp,
                        () => { _command.Facade.RequestRefresh(setToolingVm); });
                        RunSync(command);
                        break;
                    }
                }


                // The tip-type step runs only while the retro probe tooling view is visible.
                // toolingType is the type resolved above and is cast to RetroProbeToolingType
                // here.
                if (setToolingVm.ToolingDefinitionBindable.RetroProbeToolingTypeViewModel.IsVisible)
                {
                    SetRetroProbeTypeCommand setRetroCommand;
                    // Enum.TryParse is case-sensitive here, so "Point" parses but "point" does
                    // not. It also accepts numeric strings such as "0".
                    if (Enum.TryParse(RetroProbeTipType, out RetroProbe tipType))
                    {
                        setRetroCommand = new SetRetroProbeTypeCommand(_command.Facade, serial, (RetroProbeToolingType)toolingType, tipType, () => { _command.Facade.RequestRefresh(setToolingVm); });
                        RunSync(setRetroCommand);
                    }
                    else
                    {
                        // A tip type that cannot be parsed stops the action with a Failure-level
                        // error.
                        throw new ScriptCommandException($"Retro Probe tip type \"{RetroProbeTipType}\" is invalid.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                    }
                }


                // This reads the definition's type as it stands after any type command above has
                // run.
                if (setToolingVm.ToolingDefinition.ToolingDefinitionType.AffectsPlanarOffset)
                {

                    // Offsets are compared with exact double equality, so any difference at all
                    // sends a new planar offset.
                    if (!setToolingVm.ToolingDefinition.PlanarOffset.Equals(PlanarOffset))
                    {
                        var command = new SetToolingPlanarOffsetCommand(_command.Facade, serial,
                            setToolingVm.ToolingDefinition, PlanarOffset, () =>
                            {
                                _command.Facade.RequestRefresh(setToolingVm);
                            });
                        RunSync(command);

                    }
                }

                // Retro probe types are excluded from the radial offset step even when they report
                // that they affect the radial offset.
                if (setToolingVm.ToolingDefinition.ToolingDefinitionType.AffectsRadialOffset && !(setToolingVm.ToolingDefinition.ToolingDefinitionType is RetroProbeToolingType))
                {
                    if (!(setToolingVm.ToolingDefinition.RadialOffset.Equals(RadialOffset)))
                    {
                        var command = new SetToolingRadialOffsetCommand(_command.Facade, serial,
                            setToolingVm.ToolingDefinition, RadialOffset, () =>
                            {
                                _command.Facade.RequestRefresh(setToolingVm);
                            });
                        RunSync(command);
                    }
                }
            }

        }

        /// <summary>
        /// HarvestResults reads this as "Imperial" versus anything else. It is excluded from
        /// validation, so any string is accepted.
        /// </summary>
        [ViewModelInput("Display Units", typeof(PlaySetToolingViewModel), null, 9, false, "Imperial", null, -1, false, "", ExcludeFromValidation = true)]
        public string DisplayUnits { get; set; } = "Imperial";
        
        /// <summary>
        /// MappedArgument links this value to the planar offset's BuildingValue on the view model's
        /// bindable.
        /// </summary>
        [ViewModelInput("Planar Offset", typeof(PlaySetToolingViewModel), null, 10, false, "1.0", null, -1, false, "", MappedArgument = "ToolingDefinitionBindable.PlanarOffsetValue.BuildingValue")]
        public double PlanarOffset { get; set; } = 1.0;
        
        /// <summary>
        /// This follows the same mapping as PlanarOffset, applied to the radial offset bindable.
        /// </summary>
        [ViewModelInput("Radial Offset", typeof(PlaySetToolingViewModel), null, 11, false, "0.125", null, -1, false, "", MappedArgument = "ToolingDefinitionBindable.RadialOffsetValue.BuildingValue")]
        public double RadialOffset { get; set; } = 0.125;

        /// <summary>
        /// The default is taken from the enum, so it always names a real RetroProbe member.
        /// </summary>
        [ViewModelInput("Retro Probe Tip Type.  Only used for Retro Probe Tooling.", typeof(PlaySetToolingViewModel), null, 12, false, "Point", null, -1, false, "", ExcludeFromValidation = true)]
        public string RetroProbeTipType { get; set; } = Enum.GetName(typeof(RetroProbe), RetroProbe.Point);

        /// <summary>
        /// The parameterless constructor leaves every property at its initializer default.
        /// </summary>
        public IN_AddSetToolingAction()
            : base()
        {
        }

        /// <summary>
        /// The first six arguments go to the base action. The rest mirror the property defaults,
        /// except that Instrument, ProbeDiameter and Tooling default to empty strings. An empty
        /// Tooling is filled from the toy's current selection during harvest.
        /// </summary>
        public IN_AddSetToolingAction(string messageText = "",
            bool skipDisplay = false,
            bool automaticallyAdvance = false,
            bool showMessage = false,
            bool enableMessageTimeout = false,
            double timeoutDuration = 1.0,
            string instrument = "",
            string probeDiameter = "",
            string tooling = "",
            string displayUnits = "Imperial",
            double planarOffset = 1.0,
            double radialOffset = 0.125,
            string retroProbeTipType = "Point"
            ) : base(messageText, skipDisplay, automaticallyAdvance, showMessage, enableMessageTimeout, timeoutDuration)
        {
            Instrument = instrument;
            ProbeDiameter = probeDiameter;
            Tooling = tooling;
            DisplayUnits = displayUnits;
            PlanarOffset = planarOffset;
            RadialOffset = radialOffset;
            RetroProbeTipType = retroProbeTipType;
        }

        /// <summary>
        /// MappedArgument binds this input to the command's NewToy. The value can be null.
        /// </summary>
        [ViewModelToyInput("Target Instrument", typeof(PlaySetToolingViewModel), typeof(PlaySetTooling), typeof(Instrument), (PrescribedChild)13, null, 6, false, "", null, -1, false, "",
            MappedArgument = nameof(AddPlayToyWithDataCommand<PlaySetTooling, Instrument>.NewToy))]
        [CanBeNull]
        public string Instrument { get; set; }

        [ViewModelInput("Probe Diameter", typeof(PlaySetToolingViewModel), null, 7, false, "", null, -1, false, "", ExcludeFromValidation = true)]
        public string ProbeDiameter { get; set; }
        
        [ViewModelInput("Tooling", typeof(PlaySetToolingViewModel), null, 8, false, "", null, -1, false, "", ExcludeFromValidation = true)]
        public string Tooling { get; set; }

        

        /// <summary>
        /// The description is built from localized strings, so its text follows the current
        /// culture.
        /// </summary>
        public override string Description => $"{Strings.Add} {Strings.Set_Instrument_Tooling} {Strings.Action}";

        /// <summary>
        /// Suggestions are chosen by property name. Any other name returns null.
        /// </summary>
        [AutoComplete]
        public static AutoCompleteItems Helper(IFacade facade, string propertyName)
        {
            if (propertyName == "ProbeDiameter")
            {
                var probeDiameter_items = new AutoCompleteItem(typeof(string));
                // The null source gives the full list of diameter options, and their names are
                // offered as both value and description.
                SelectableValue<RadiusWithUnits> list = RadiusWithUnits.GetDiameterOptions(() => null);

                probeDiameter_items.AddRange(list.AvailableOptionsList.Select(v => new ValueDetail() { Value = list.OptionName(v), Description = list.OptionName(v) }));

                return new AutoCompleteItems() { probeDiameter_items };

            }
            else if (propertyName == "Tooling")
            {
                var tooling_items = new AutoCompleteItem(typeof(string));
                // The PinNestToolingType(0, 0) definition exists only so a bindable can be built
                // and its ToolingTypes list read.
                ToolingDefinition list = new ToolingDefinition() { ToolingDefinitionType = new PinNestToolingType(0, 0) };
                SetToolingPlayToyToolingDefinitionBindable tooling = new SetToolingPlayToyToolingDefinitionBindable(facade, list, () => null);

                tooling_items.AddRange(tooling.ToolingTypes.Select(v => new ValueDetail() { Value = v.Name, Description = v.Name }));

                return new AutoCompleteItems() { tooling_items };
            }
            else if (propertyName == "DisplayUnits")
            {
                var DisplayUnits_items = new AutoCompleteItem(typeof(string));
                // These values are the strings HarvestResults tests for. Only the descriptions add
                // the unit abbreviation.
                DisplayUnits_items.Add(new ValueDetail() { Value = "Imperial", Description = "Imperial (in)" });
                DisplayUnits_items.Add(new ValueDetail() { Value = "Metric", Description = "Metric (mm)" });

                return new AutoCompleteItems() { DisplayUnits_items };
            }
            else if (propertyName == "RetroProbeTipType")
            {
                var retroDir_items = new AutoCompleteItem(typeof(string));
                // Every RetroProbe name is offered, which matches what Enum.TryParse accepts by
                // name in HarvestResults.
                retroDir_items.AddRange(Enum.GetNames(typeof(RetroProbe)).Select(p => new ValueDetail() { Value = p, Description = p }));
                return new AutoCompleteItems() { retroDir_items };
            }
            return null;
        }
    }
}
