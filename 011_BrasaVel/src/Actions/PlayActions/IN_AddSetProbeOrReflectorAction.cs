/*
 * Adds a Set Probe or Reflector play action for an instrument to the active play list. It then
 * sets the action's target type and probe diameter through the action's view model.
 * OnGetCommandFromThis parses the Instrument path and builds an AddPlayToyWithDataCommand.
 * HarvestResults then runs CommonInit and matches TargetType against the English names of the
 * selectable target types. It applies DiameterOption and CustomDiameter to a copy of the radius
 * settings and pushes them back with one command. OnSetThisFromCommand goes the other way and
 * reads the current diameter option name back from the view model. Helper supplies the
 * auto-complete values that these matches expect.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Instruments;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using UI.Interfaces.Data;
using UI.BusinessLogic;

namespace BrasaVel.Actions.PlayActions
{
    [Category("Play Actions")]
    [ExposeToScripting(Description = "Add Set Probe or Reflector action.")]
    public class IN_AddSetProbeOrReflectorAction : IN_AddActionWithDataBase<AddPlayToyWithDataCommand<PlaySetProbe, Instrument>, PlaySetProbe, Instrument>
    {
        public IN_AddSetProbeOrReflectorAction()
        {                   
        }
        
        /// <summary>
        /// The first six arguments go to the base action settings. A customDiameter of
        /// double.MinValue means no custom diameter was given, and HarvestResults skips the radius
        /// update in that case.
        /// </summary>
        public IN_AddSetProbeOrReflectorAction(string messageText = "",       
                                    bool skipDisplay = false,                   
                                    bool automaticallyAdvance = false,
                                    bool showMessage = false,
                                    bool enableMessageTimeout = false,
                                    double timeoutDuration = 1.0, 
                                    string instrument = "", 
                                    string diameterOption = "",  
                                    // excluded by design from validation
                                    string targetType = null,
                                    double customDiameter = double.MinValue) : base(messageText, skipDisplay, 
                                                    automaticallyAdvance, showMessage, 
                                                    enableMessageTimeout, timeoutDuration)
        {
            Instrument = instrument;
            TargetType = targetType;
            DiameterOption = diameterOption;
            CustomDiameter = customDiameter;
        }

        /// <summary>
        /// After the base fills the common message fields, this stores the display name of the view
        /// model's current diameter selection. If the view model is not a PlaySetProbeViewModel,
        /// DiameterOption keeps its old value.
        /// </summary>
        protected override void OnSetThisFromCommand(AddPlayToyWithDataCommand<PlaySetProbe, Instrument> cmd)
        {
            base.OnSetThisFromCommand(cmd);
            var playSetProbe = cmd.Facade.ViewModelManager.ViewModelForToy(cmd.NewToy) as PlaySetProbeViewModel;
            if (playSetProbe != null)
            {
                var currentOption = playSetProbe.DiameterOptions.NamerFunc(playSetProbe.DiameterOptions.CurrentSelection);
                DiameterOption = currentOption;
            }
        }

        /// <summary>
        /// The path is resolved to an Instrument toy in OnGetCommandFromThis and becomes the data
        /// of the new PlaySetProbe.
        /// </summary>
        [CanBeNull]
        [ViewModelToyInput(description: "Target Instrument", 
            viewModelType: typeof(PlaySetProbeViewModel),  
            toyType: typeof(PlaySetProbe), dataType: typeof(Instrument), requiredChildType: PrescribedChild.Report, null, 6,
            MappedArgument = "NewToy")]
        public string Instrument { get; set; }
        
        
        /// <summary>
        /// Must equal the name of an entry in RadiusWithUnits' diameter options or the custom
        /// identifier; any other text leaves the preset untouched.
        /// </summary>
        [ViewModelInput(description: "Reflector or Probe Diameter option", 
            viewModelType: typeof(PlaySetProbeViewModel), null, 7,
            ExcludeFromValidation = true)]
        public string DiameterOption { get; set; }
        
        
        /// <summary>
        /// Compared in HarvestResults with the English translation of each selectable targetType;
        /// the default text is "Targetless".
        /// </summary>
        [ViewModelEnumInput(description: "Target Type", viewModelType: typeof(PlaySetProbeViewModel),
            enumType: typeof(targetType), null, 8, false, "Targetless",
            MappedArgument = "TargetTypeSelectableValue.CurrentSelection")]
        public string TargetType { get; set; }
        
        
        /// <summary>
        /// Holds a diameter, not a radius; HarvestResults halves it before storing it as the
        /// manually defined radius.
        /// </summary>
        [ViewModelInput(description: "Manually defined value when Diameter Option is 'Custom'", 
            viewModelType: typeof(PlaySetProbeViewModel), null, 9,
            ExcludeFromValidation = true)]
        public double CustomDiameter { get; set; }
        
        protected override AddPlayToyWithDataCommand<PlaySetProbe, Instrument> OnGetCommandFromThis()
        {
            InputValidator.Parse(() => Instrument, out Instrument instrument);
            return new AddPlayToyWithDataCommand<PlaySetProbe, Instrument>(CurrentFacade, 
                                                          Strings.Set_Probe_Reflector, 
                                                          CurrentFacade.PlayToysManager.ActivePlayList, instrument);
        }

        protected override void HarvestResults()
        {
            // A failed CommonInit stops the command with a failure-level script exception before
            // any target or diameter setting is applied.
            if (!CommonInit(_command.Facade, _command.NewToy))
                throw new ScriptCommandException(CommandStrings.Play_Action_Initialization_Failure, ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            // If there is no view model, or it is of another type, the target and diameter steps
            // are skipped without any error.
            IToyViewModel viewModel = _command.Facade.ViewModelManager.ViewModelForToy(_command.NewToy);
            if (viewModel != null)
            {
                var playSetProbeViewModel = viewModel as PlaySetProbeViewModel;
                if (playSetProbeViewModel != null)
                {
                    // Only targets that can be selected are checked, so a TargetType that names
                    // any other value matches nothing.
                    var targetTypes = TargetAttributes.SelectableTargetsFilteringOutNeverSelectable;
                    // The culture is switched to "en" so that Translate yields the same English
                    // names that Helper offers for TargetType, whatever the user's culture.
                    var oldCulture = OverwriteSettingsProfile<CultureSettings>.Instance.CurrentCulture;
                    OverwriteSettingsProfile<CultureSettings>.Instance.CurrentCulture = "en";
                    // Stops at the first match. If no name matches, no command runs and the new
                    // action keeps its own default target type.
                    foreach (targetType t in targetTypes)
                    {
                        if (EnumHelper.GetLocalizationKey(t).Translate().Equals(TargetType))
                        {
                            var cmd1 = playSetProbeViewModel.GetSetTargetTypeCommand(t);
                            RunSync(cmd1);
                            break;
                        }
                    }
                    // The culture is restored before the diameter step, so diameter names are
                    // compared in the user's culture, just as Helper lists them without switching.
                    OverwriteSettingsProfile<CultureSettings>.Instance.CurrentCulture = oldCulture;
                    // This option set is used only to list the available options and get their
                    // names for the comparison below.
                    var diaOptions = 
                        RadiusWithUnits.GetDiameterOptions(() => null);
                    // Changes go to a copy, and the view model sees them only through the
                    // set-diameter command at the end.
                    var radiiSettings = playSetProbeViewModel.Settings.MakeCopy();
                    bool doCommand = false;
                    // Custom switches the radius to manual mode; the value itself comes from
                    // CustomDiameter in the step below.
                    if (DiameterOption == SelectableRadiiSettings.CustomStringIdentifier)
                    {
                        radiiSettings.RadiusIsDefinedManually = true;
                        doCommand = true;
                    }
                    else
                    {
                        // Uses the first option whose name equals DiameterOption; an unknown name
                        // sets nothing here.
                        foreach (var option in diaOptions.AvailableOptionsList)
                        {
                            if (diaOptions.OptionName(option).Equals(DiameterOption))
                            {
                                radiiSettings.SetDesiredPreselectedRadius(option);
                                doCommand = true;
                                break;
                            }
                        }
                    }

                    // Applies whatever DiameterOption is. For example, CustomDiameter 10 gives
                    // radius 5. The radius is written only if ManuallyDefinedRadius is not already
                    // 5 within tolerance, and double.MinValue skips this step.
                    if (CustomDiameter != double.MinValue && !(CustomDiameter / 2.0).IsEqualWithinTolerance(radiiSettings.ManuallyDefinedRadius))
                    {
                        radiiSettings.ManuallyDefinedRadius = CustomDiameter / 2.0;
                        doCommand = true;
                    }

                    // One command carries all diameter changes, and it runs only if an option
                    // matched, Custom was chosen, or the radius changed.
                    if (doCommand)
                    {
                        var cmd2 = playSetProbeViewModel.GetSetDiameterOptionCommand(radiiSettings);
                        RunSync(cmd2);
                    }
                }
            }
        }

        public override string Description => $"{Strings.Add} {Strings.Set_Probe_Reflector} {Strings.Action}";
        
        
        /// <summary>
        /// Gives auto-complete values for TargetType and DiameterOption and returns null for any
        /// other property.
        /// </summary>
        [AutoComplete]
        public static AutoCompleteItems Helper(IFacade facade, string propertyName)
        {
            if (propertyName == nameof(TargetType))
            {
                AutoCompleteItem toReturn = new AutoCompleteItem(typeof(string));
                // Target names are built under the "en" culture so they equal what HarvestResults
                // compares against; Source keeps the enum value itself.
                var oldCulture = OverwriteSettingsProfile<CultureSettings>.Instance.CurrentCulture;
                OverwriteSettingsProfile<CultureSettings>.Instance.CurrentCulture = "en";
                var targetTypes = TargetAttributes.SelectableTargetsFilteringOutNeverSelectable;
                toReturn.AddRange(targetTypes.Select(v => 
                              new ValueDetail { Value = EnumToStringHelper(typeof(targetType), Enum.GetName(typeof(targetType), v)),
                                                Description = EnumToStringHelper(typeof(targetType), Enum.GetName(typeof(targetType), v)),
                                                Source = v}));

                OverwriteSettingsProfile<CultureSettings>.Instance.CurrentCulture = oldCulture;
                return new AutoCompleteItems { toReturn };
                
            }

            if (propertyName == nameof(DiameterOption))
            {
                AutoCompleteItem toReturn = new AutoCompleteItem(typeof(string));
                // Lists the localized static radius options plus the custom identifier, which is
                // what HarvestResults accepts for DiameterOption.
                var staticRadiusOptions = RadiusWithUnits.StaticRadiusOptions;
                toReturn.AddRange(staticRadiusOptions.Select(v => 
                              new ValueDetail { Value = RadiusWithUnits.GetLocalizedName(v),
                                  Description = RadiusWithUnits.GetLocalizedName(v) }));
                toReturn.Add(new ValueDetail { Value = SelectableRadiiSettings.CustomStringIdentifier,
                    Description = SelectableRadiiSettings.CustomStringIdentifier });

                return new AutoCompleteItems { toReturn };
            }

            return null;
        }
        
        /// <summary>
        /// Parses the name as a targetType and returns its translated localization key, or
        /// string.Empty when the name does not parse.
        /// </summary>
        internal static string EnumToStringHelper(Type enumType, string enumValue)
        {
            if (Enum.TryParse(enumValue, out targetType type))
            {
                return EnumHelper.GetLocalizationKey(type).Translate();
            }

            return string.Empty;
        }
    }
}
