/*
 * Edits a colorizer settings profile: whether color stops are fixed or built dynamically, which
 * color style the dynamic stops use, how the high and low limit stops are placed, and the warning
 * offsets. Each value shown in the UI is a wrapper created on first read and then cached. Its
 * delegates read the currently selected profile each time they run, so one wrapper follows
 * whatever profile is selected. Edits go through commands built by the base class's
 * CommandToChangeSettingProfileValue. A style change instead uses its own do/undo command, which
 * also switches the limit behaviors between Custom and CustomRangeOffset. The limit option lists
 * and the warning fields depend on the style currently selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Commands;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Factory.DoubleDisplay;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.SettingsProfiles.ViewModels
{
    public class ManageWorkingColorizerSettingsViewModel : ManageSettingsProfilesViewModel
    {
        /// <summary>
        /// Cached selector wrappers and display values, each created on the first read of its
        /// public property; they stay null until then.
        /// </summary>
        private SelectableValue<StopCreationMethod> _stopCreationMethodSelector;
        private SelectableValue<ColorizerStyleType> _colorizerStyle;

        private ISelectableValue<StopLimitValueBehavior> _highLimitLimitBehavior;
        private IDoubleDisplayValue _highLimitUserSpecifiedValue;
        private IDoubleDisplayValue _highLimitPercentOfTolerance;
        private IDoubleDisplayValue _highWarningOffset;

        private ISelectableValue<StopLimitValueBehavior> _lowLimitLimitBehavior;
        private IDoubleDisplayValue _lowLimitUserSpecifiedValue;
        private IDoubleDisplayValue _lowLimitPercentOfTolerance;
        private IDoubleDisplayValue _lowWarningOffset;

        /// <summary>
        /// Fixed symmetric tolerance used only to build the preview color bar in dynamic mode,
        /// where no measured values are supplied.
        /// </summary>
        private readonly double _toleranceForVisualization = 0.005;

        protected override string TypeName => UI.Localization.Strings.Colorizer;

        // Required for Prism
        public ManageWorkingColorizerSettingsViewModel()
            : base(typeof(WorkingColorizerSettings), (IFacade)null)
        {
        }

        /// <summary>
        /// Runtime constructor: the facade, the profile set being managed and the object to refresh
        /// are handed to the base class together with the settings type.
        /// </summary>
        public ManageWorkingColorizerSettingsViewModel(IFacade facade, ISettingsProfile managedSettingsObjects, IRefreshable toRefresh)
            : base(typeof(WorkingColorizerSettings), managedSettingsObjects, toRefresh, facade)
        {
        }

        /// <summary>
        /// Builds the view model from an array of other profile view models; all handling of that
        /// array happens in the base constructor.
        /// </summary>
        public ManageWorkingColorizerSettingsViewModel(IManageSettingsProfilesViewModel[] viewModels)
            : base(typeof(WorkingColorizerSettings), viewModels)
        {
        }

        protected override bool ChangesRequireDirtSweep { get => false; }

        /// <summary>
        /// Evaluated on every access, so it always reflects the current SelectedProfile; the cast
        /// throws if the selected profile is not a WorkingColorizerSettings.
        /// </summary>
        private WorkingColorizerSettings SelectedColorizerSettings => (WorkingColorizerSettings)SelectedProfile.Profile;

        /// <summary>
        /// Recomputed on each read and has no [Refreshable] attribute, which is why
        /// ProcessorRefresh raises its change notification explicitly.
        /// </summary>
        public bool UsingDynamicColorizer => SelectedColorizerSettings.CreationMethod == StopCreationMethod.Dynamic;

        public ColorBarInstructionSet ColorBarInstructionSet
        {
            get
            {
                // In dynamic mode the stops are built from an empty value list plus the fixed
                // preview tolerance and the profile's dynamic value and color settings. In fixed
                // mode the stops come straight from the fixed settings. The fixed settings are
                // passed to the instruction builder in both cases.
                IHaveColorStops stops = UsingDynamicColorizer ?
                    DynamicColorStopsBuilder.Create(
                        new List<double>(),
                        SetToleranceDeviation.CreateSymmetric(_toleranceForVisualization),
                        SelectedColorizerSettings.DynamicColorizerSettings.StopValueSettings,
                        SelectedColorizerSettings.DynamicColorizerSettings.StopColorSettings) :
                    SelectedColorizerSettings.FixedColorizerSettings.GetStops();

                return ColorBarInstructionBuilder.CreateInstruction(
                    Facade,
                    new LengthDisplayFactory(Facade, null),
                    stops,
                    SelectedColorizerSettings.FixedColorizerSettings);
            }
        }

        /// <summary>
        /// A new DelegateCommand is created on every read; ProcessorRefresh raises a change for
        /// this property so bindings pick up a fresh instance.
        /// </summary>
        public ICommand EditCustomStyles => new DelegateCommand(
            async () =>
            {
                // A copy is taken before the dialog runs because the dialog receives the live
                // settings object and edits it in place; the copy is the only record of the
                // earlier state.
                var currentSettings = SelectedColorizerSettings.MakeCopy();

                var d = new Support.ModifyColorizerSettingsDialogViewModel(SelectedColorizerSettings, this);
                await d.Show();

                // If the dialog left the profile equal to the snapshot, for example when the user
                // cancels or changes nothing, the command returns without saving.
                if (currentSettings.IsProfileEqual(SelectedColorizerSettings))
                {
                    return;
                }

                SaveChangesToSelectedProfile();
            });

        [Refreshable]
        public SelectableValue<StopCreationMethod> StopCreationModeSelector
        {
            get
            {
                // The null-coalescing assignment builds the selector once. The options come from
                // every StopCreationMethod value, and the current value is read from the selected
                // profile on demand, so the cached selector stays correct after the profile
                // selection changes.
                return _stopCreationMethodSelector ?? (_stopCreationMethodSelector =
                    new SelectableValue<StopCreationMethod>(
                    false,
                    () => Enum.GetValues(typeof(StopCreationMethod)).Cast<StopCreationMethod>(),
                    () => SelectedColorizerSettings.CreationMethod,
                    () => string.Empty)
                    {
                        // A selection change is not written directly; it is turned into the base
                        // class's change command for the CreationMethod property of the profile.
                        CommandWhenChanged = (val) => CommandToChangeSettingProfileValue(nameof(WorkingColorizerSettings.CreationMethod), val),
                        NamerFunc = (type) => EnumHelper.GetLocalizationKey(type)
                    });
            }
        }

        private IEnumerable<ColorizerStyleType> StyleTypeOptions()
        {
            // Get all colorizer styles, except Unspecified and UserSpecified
            // These cannot be selected by the user from the list
            // Thus they are filtered from the list
            // Unless the UserSpecified style is selected
            // Then UserSpecified goes first in the list as the current selection
            var opts = Enum.GetValues(typeof(ColorizerStyleType)).Cast<ColorizerStyleType>().
                Where(v => v != ColorizerStyleType.Unspecified && v != ColorizerStyleType.UserSpecified).ToList();

            // This check uses the style stored in the profile, not the selector's
            // CurrentSelection. So UserSpecified appears only while the saved settings actually
            // carry that style.
            if (SelectedColorizerSettings.DynamicColorizerSettings.StopColorSettings.GetColorizerStyleType() == ColorizerStyleType.UserSpecified)
            {
                opts.Insert(0, ColorizerStyleType.UserSpecified);
            }

            return opts;
        }

        [Refreshable]
        public SelectableValue<ColorizerStyleType> ColorizerStyle
        {
            get
            {
                // The options delegate is StyleTypeOptions, so the list is rebuilt on each request
                // and can gain or lose UserSpecified. The current value is derived from the stored
                // stop color settings rather than kept as a separate field.
                return _colorizerStyle ?? (_colorizerStyle =
                    new SelectableValue<ColorizerStyleType>(
                    true,
                    StyleTypeOptions,
                    () => SelectedColorizerSettings.DynamicColorizerSettings.StopColorSettings.GetColorizerStyleType(),
                    () => string.Empty)
                    {
                        CommandWhenChanged = (val) =>
                        {
                            // Both copies are taken once, when the command is built. The
                            // default-table entry is copied so that later edits do not change the
                            // shared default. The current settings are copied so that undo
                            // restores the state from before this change.
                            var newSettings = StopColorSettingsFactory.DefaultStopColorSettings[val].MakeCopy();
                            var curSettings = SelectedColorizerSettings.DynamicColorizerSettings.StopColorSettings.MakeCopy();

                            // The flags record which limits OnDo actually switched, so OnUndo
                            // reverts only those and leaves untouched limits, for example one set
                            // to Max, as they were.
                            var toggledHigh = false;
                            var toggledLow = false;
                            return new GenericCommand(Facade)
                            {
                                OnDo = async () =>
                                {
                                    SelectedColorizerSettings.DynamicColorizerSettings.StopColorSettings = newSettings;

                                    // A one-color style uses Custom in place of CustomRangeOffset,
                                    // and any other style uses CustomRangeOffset in place of
                                    // Custom. Example: switching to a one-color style with the
                                    // high limit at CustomRangeOffset and the low limit at Min
                                    // changes only the high limit to Custom and sets only
                                    // toggledHigh.
                                    if (newSettings.ColorizationStyle == ColorizationStyle.OneColor)
                                    {
                                        if (_highLimitSettings.Behavior == StopLimitValueBehavior.CustomRangeOffset)
                                        {
                                            _highLimitSettings.Behavior = StopLimitValueBehavior.Custom;
                                            toggledHigh = true;
                                        }

                                        if (_lowLimitSettings.Behavior == StopLimitValueBehavior.CustomRangeOffset)
                                        {
                                            _lowLimitSettings.Behavior = StopLimitValueBehavior.Custom;
                                            toggledLow = true;
                                        }
                                    }
                                    else
                                    {
                                        if (_highLimitSettings.Behavior == StopLimitValueBehavior.Custom)
                                        {
                                            _highLimitSettings.Behavior = StopLimitValueBehavior.CustomRangeOffset;
                                            toggledHigh = true;
                                        }

                                        if (_lowLimitSettings.Behavior == StopLimitValueBehavior.Custom)
                                        {
                                            _lowLimitSettings.Behavior = StopLimitValueBehavior.CustomRangeOffset;
                                            toggledLow = true;
                                        }
                                    }

                                    SaveChangesToSelectedProfile();

                                    // Awaiting a completed task only lets this async lambda
                                    // complete; all the work above runs synchronously.
                                    await Task.CompletedTask;
                                },
                                OnUndo = async () =>
                                {
                                    // The pre-change copy is put back as the live object, then the
                                    // limit behaviors are restored before the profile is saved
                                    // again.
                                    SelectedColorizerSettings.DynamicColorizerSettings.StopColorSettings = curSettings;

                                    // The value to restore is the opposite of what OnDo set for
                                    // the new style, because OnDo only toggles between Custom and
                                    // CustomRangeOffset.
                                    if (toggledHigh)
                                    {
                                        _highLimitSettings.Behavior = newSettings.ColorizationStyle == ColorizationStyle.OneColor ?
                                            StopLimitValueBehavior.CustomRangeOffset : StopLimitValueBehavior.Custom;
                                    }

                                    if (toggledLow)
                                    {
                                        _lowLimitSettings.Behavior = newSettings.ColorizationStyle == ColorizationStyle.OneColor ?
                                            StopLimitValueBehavior.CustomRangeOffset : StopLimitValueBehavior.Custom;
                                    }

                                    SaveChangesToSelectedProfile();

                                    await Task.CompletedTask;
                                }
                            };
                        },
                        NamerFunc = (val) => EnumHelper.GetLocalizationKey(val)
                    });
            }
        }

        /// <summary>
        /// Read through the selected profile on each access, so commands and delegates that capture
        /// this property act on whichever profile is selected when they run.
        /// </summary>
        private HighLimitStopValueSettings _highLimitSettings => SelectedColorizerSettings.DynamicColorizerSettings.StopValueSettings.HighLimitSettings;

        [Refreshable]
        public ISelectableValue<StopLimitValueBehavior> HighLimitLimitBehavior
        {
            get
            {
                // Options come from LimitValueOptions, and the names come from the high-side
                // translator. The change command targets the high limit settings object rather
                // than the profile root.
                return _highLimitLimitBehavior ?? (_highLimitLimitBehavior =
                    new SelectableValue<StopLimitValueBehavior>(
                    true,
                    LimitValueOptions,
                    () => _highLimitSettings.Behavior,
                    () => Strings.High_Limit)
                    {
                        CommandWhenChanged = (val) => CommandToChangeSettingProfileValue(nameof(HighLimitStopValueSettings.Behavior), val, _highLimitSettings),
                        NamerFunc = (type) => TranslateHighStopLimitValueBehavior(type).Translate()
                    });
            }
        }

        /// <summary>
        /// Both the high and low behavior selectors use this list. CustomRangeOffset is removed
        /// first and then inserted again at index 2, third in the list, but only for the four
        /// styles checked below. The other styles never offer it.
        /// </summary>
        private IEnumerable<StopLimitValueBehavior> LimitValueOptions()
        {
            var opts = Enum.GetValues(typeof(StopLimitValueBehavior)).Cast<StopLimitValueBehavior>().
                Where(v => v != StopLimitValueBehavior.CustomRangeOffset).ToList();

            // Reading ColorizerStyle here creates the style selector if it does not exist yet, so
            // the limit options always match the style currently selected.
            if (ColorizerStyle.CurrentSelection == ColorizerStyleType.DiscreteEightColor ||
                ColorizerStyle.CurrentSelection == ColorizerStyleType.TolerancedGoNoGo ||
                ColorizerStyle.CurrentSelection == ColorizerStyleType.TolerancedContinuous ||
                ColorizerStyle.CurrentSelection == ColorizerStyleType.UserSpecified)
            {
                opts.Insert(2, StopLimitValueBehavior.CustomRangeOffset);
            }

            return opts;
        }

        private static string TranslateHighStopLimitValueBehavior(StopLimitValueBehavior opt)
        {
            // Only four behaviors get high-side labels; any other value, including the low-side
            // ones, is named by an empty string.
            switch (opt)
            {
                case StopLimitValueBehavior.Max: return PropertyStrings.Max_Error;
                case StopLimitValueBehavior.PlusSigma3: return PropertyStrings.Plus3SigmaVal;
                case StopLimitValueBehavior.CustomRangeOffset: return PropertyStrings.__Tol_Range_Above_Tol;
                case StopLimitValueBehavior.Custom: return UI.Localization.Strings.Custom;
                default: return string.Empty;
            }
        }

        [Refreshable]
        public IDoubleDisplayValue HighLimitUserSpecifiedValue
        {
            get
            {
                // The user-entered length is shown only while the high behavior is Custom. The
                // edit goes to the UserSpecifiedValue property of the high limit settings.
                return _highLimitUserSpecifiedValue ?? (_highLimitUserSpecifiedValue =
                    new LengthValue(
                        () => Facade,
                        () => Strings.High_Limit)
                    {
                        DataSource = () => _highLimitSettings.UserSpecifiedValue,
                        VisibilityCheck = () => _highLimitSettings.Behavior == StopLimitValueBehavior.Custom,
                        CommandWhenChanged = (val) => CommandToChangeSettingProfileValue(nameof(HighLimitStopValueSettings.UserSpecifiedValue), val, _highLimitSettings)
                    });

            }
        }

        [Refreshable]
        public IDoubleDisplayValue HighLimitPercentOfTolerance
        {
            get
            {
                // Shown only for CustomRangeOffset, which is the behavior that uses a percentage
                // of the tolerance range. Input is limited to 0 through 1000.
                return _highLimitPercentOfTolerance ?? (_highLimitPercentOfTolerance =
                    new PercentageValue(
                        () => Facade,
                        () => Strings.Percent_Of_Tolerance_Range)
                    {
                        DataSource = () => _highLimitSettings.PercentOfTolerance,
                        VisibilityCheck = () => _highLimitSettings.Behavior == StopLimitValueBehavior.CustomRangeOffset,
                        MinValue = 0.0,
                        MaxValue = 1000,
                        CommandWhenChanged = (val) => CommandToChangeSettingProfileValue(nameof(HighLimitStopValueSettings.PercentOfTolerance), val, _highLimitSettings)
                    });

            }
        }

        [Refreshable]
        public IDoubleDisplayValue HighWarningOffset
        {
            get
            {
                // Shown only for the TolerancedContinuous style and limited to non-negative
                // lengths. The property name is passed as a literal string and must match the
                // UpperOffset member of the warning settings type.
                return _highWarningOffset ?? (_highWarningOffset =
                    new LengthValue(
                        () => Facade,
                        () => PropertyStrings.High_Tol + " -")
                    {
                        DataSource = () => SelectedColorizerSettings.DynamicColorizerSettings.StopValueSettings.WarningSettings.UpperOffset,
                        VisibilityCheck = () => ColorizerStyle.CurrentSelection == ColorizerStyleType.TolerancedContinuous,
                        MinValue = 0.0,
                        CommandWhenChanged = (val) => CommandToChangeSettingProfileValue("UpperOffset", val, SelectedColorizerSettings.DynamicColorizerSettings.StopValueSettings.WarningSettings)
                    });

            }
        }

        private LowLimitStopValueSettings _lowLimitSettings => SelectedColorizerSettings.DynamicColorizerSettings.StopValueSettings.LowLimitSettings;

        [Refreshable]
        public ISelectableValue<StopLimitValueBehavior> LowLimitLimitBehavior
        {
            get
            {
                // Mirrors the high-limit selector: it has the same option list, but uses the
                // low-side translator and writes to the low limit settings object.
                return _lowLimitLimitBehavior ?? (_lowLimitLimitBehavior =
                    new SelectableValue<StopLimitValueBehavior>(
                    true,
                    LimitValueOptions,
                    () => _lowLimitSettings.Behavior,
                    () => PropertyStrings.Low_Limit)
                    {
                        CommandWhenChanged = (val) => CommandToChangeSettingProfileValue(nameof(LowLimitStopValueSettings.Behavior), val, _lowLimitSettings),
                        NamerFunc = (type) => TranslateLowStopLimitValueBehavior(type).Translate()
                    });
            }
        }
        /// <summary>
        /// Maps four behaviors to low-side labels; every other value, including Max and PlusSigma3,
        /// gets an empty string.
        /// </summary>
        private static string TranslateLowStopLimitValueBehavior(StopLimitValueBehavior opt)
        {
            switch (opt)
            {
                case StopLimitValueBehavior.Min: return PropertyStrings.DataMinVal;
                case StopLimitValueBehavior.MinusSigma3: return PropertyStrings.Minus3SigmaVal;
                case StopLimitValueBehavior.CustomRangeOffset: return PropertyStrings.__Tol_Range_Below_Tol;
                case StopLimitValueBehavior.Custom: return UI.Localization.Strings.Custom;
                default: return string.Empty;
            }
        }

        [Refreshable]
        public IDoubleDisplayValue LowLimitUserSpecifiedValue
        {
            get
            {
                // Shown only while the low behavior is Custom. The edit is routed to
                // UserSpecifiedValue on the low limit settings.
                return _lowLimitUserSpecifiedValue ?? (_lowLimitUserSpecifiedValue =
                    new LengthValue(
                        () => Facade,
                        () => PropertyStrings.Low_Limit)
                    {
                        DataSource = () => _lowLimitSettings.UserSpecifiedValue,
                        VisibilityCheck = () => _lowLimitSettings.Behavior == StopLimitValueBehavior.Custom,
                        CommandWhenChanged = (val) => CommandToChangeSettingProfileValue(nameof(LowLimitStopValueSettings.UserSpecifiedValue), val, _lowLimitSettings)
                    });

            }
        }

        [Refreshable]
        public IDoubleDisplayValue LowLimitPercentOfTolerance
        {
            get
            {
                // Same bounds as the high side, 0 through 1000. It is visible only when the low
                // behavior is CustomRangeOffset.
                return _lowLimitPercentOfTolerance ?? (_lowLimitPercentOfTolerance =
                    new PercentageValue(
                        () => Facade,
                        () => Strings.Percent_Of_Tolerance_Range)
                    {
                        DataSource = () => _lowLimitSettings.PercentOfTolerance,
                        VisibilityCheck = () => _lowLimitSettings.Behavior == StopLimitValueBehavior.CustomRangeOffset,
                        MinValue = 0.0,
                        MaxValue = 1000,
                        CommandWhenChanged = (val) => CommandToChangeSettingProfileValue(nameof(LowLimitStopValueSettings.PercentOfTolerance), val, _lowLimitSettings)
                    });

            }
        }

        [Refreshable]
        public IDoubleDisplayValue LowWarningOffset
        {
            get
            {
                // Like HighWarningOffset, it appears only for TolerancedContinuous and must be
                // non-negative. The literal "LowerOffset" must match the warning settings member
                // name.
                return _lowWarningOffset ?? (_lowWarningOffset =
                    new LengthValue(
                        () => Facade,
                        () => PropertyStrings.Low_Tol + " +")
                    {
                        DataSource = () => SelectedColorizerSettings.DynamicColorizerSettings.StopValueSettings.WarningSettings.LowerOffset,
                        VisibilityCheck = () => ColorizerStyle.CurrentSelection == ColorizerStyleType.TolerancedContinuous,
                        MinValue = 0.0,
                        CommandWhenChanged = (val) => CommandToChangeSettingProfileValue("LowerOffset", val, SelectedColorizerSettings.DynamicColorizerSettings.StopValueSettings.WarningSettings)
                    });

            }
        }

        /// <summary>
        /// The base refresh runs first. The three properties raised afterwards have no
        /// [Refreshable] attribute and are computed on read, so they need explicit change
        /// notifications to update bound views.
        /// </summary>
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            RaisePropertyChanged(nameof(UsingDynamicColorizer));
            RaisePropertyChanged(nameof(ColorBarInstructionSet));
            RaisePropertyChanged(nameof(EditCustomStyles));
        }
    }
}
