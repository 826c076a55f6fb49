/*
 * Runs a first-run setup wizard. It moves through the GettingStartedSteps stages and writes angle,
 * temperature and pressure unit choices straight into the shared application settings. It also
 * holds sub-view-models for default units, GDT options and an instrument to add. Completing
 * replaces any existing instrument toys with the default instrument and copies units and the GDT
 * evaluation method into the active facade's settings. Completing, skipping, cancelling and
 * force-closing all clear the first-time-load flag and save before the window closes.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Settings;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Navigation.ViewModels.Dialog;
using UI.Settings.Base;

namespace UI.Navigation.ViewModels
{
    public class GettingStartedViewModel : ViewBoss
    {
        /// <summary>
        /// Shortcut to the same singleton that other members reach through
        /// OverwriteSettingsProfile&lt;ApplicationSettings&gt;.Instance, so reads and writes
        /// through either name affect one object.
        /// </summary>
        public static ApplicationSettings Settings => OverwriteSettingsProfile<ApplicationSettings>.Instance;

        public UnitsOptionsViewModel DefaultUnitsOptionsVm { get; }

        public GDTOptionsViewModel GDTOptions { get; }

        public AddInstrumentViewModel AddInstrumentVm { get; }

        public GettingStartedViewModel() : base(new WindowParameters(null, true, null, true, true))
        {
            // Both option sub-view-models are bound to the shared settings singletons, so their
            // edits land in the same objects that Complete later reads.
            DefaultUnitsOptionsVm = new UnitsOptionsViewModel(OverwriteSettingsProfile<ApplicationSettings>.Instance, false);
            GDTOptions = new GDTOptionsViewModel(OverwriteSettingsProfile<GDTSettings>.Instance, false);
            AddInstrumentVm = new AddInstrumentViewModel
            {
                MakeDefault = true
            };
        }

        protected override void OnDispose()
        {
            DefaultUnitsOptionsVm.Dispose();
            base.OnDispose();
        }

        private GettingStartedSteps _currentStep;

        public GettingStartedSteps CurrentStep
        {
            get { return _currentStep; }
            set
            {
                // ButtonContent and InWelcomePage are computed from CurrentStep, so they are
                // raised here too; without this, bound labels and welcome-page visibility would go
                // stale. There is no equality check, so assigning the current value still raises
                // all three.
                _currentStep = value;
                RaisePropertyChanged(nameof(CurrentStep));
                RaisePropertyChanged(nameof(ButtonContent));

                RaisePropertyChanged(nameof(InWelcomePage));
            }
        }

        public bool InWelcomePage => CurrentStep == GettingStartedSteps.Welcome;

        /// <summary>
        /// Translates the localization key for the current step's enum member, so the button text
        /// changes as the step changes.
        /// </summary>
        public string ButtonContent => EnumHelper.GetLocalizationKey(CurrentStep).Translate();

        private SelectableValue<GARSALIA.Core.UnitOfAngle.UnitType> _angleUnitType;

        public SelectableValue<GARSALIA.Core.UnitOfAngle.UnitType> AngleUnitType
        {
            get
            {

                // Created lazily on the first get and then reused through ??=. The options are
                // every UnitOfAngle.UnitType member, and the shown selection is read from
                // Settings.AngleUnits.
                _angleUnitType ??= new SelectableValue<UnitOfAngle.UnitType>(
                        listCanChange: false,
                        optionSource: () => ((UnitOfAngle.UnitType[])Enum.GetValues(typeof(UnitOfAngle.UnitType))).Cast<UnitOfAngle.UnitType>(),
                        dataSource: () => Settings.AngleUnits,
                        label: () => PropertyStrings.Angle)
                    {
                        // Stores the user's pick in the settings immediately rather than waiting
                        // for Complete; the lambda returns null.
                        OnUserChanged = () =>
                        {
                            Settings.AngleUnits = _angleUnitType.CurrentSelection;
                            return null;
                        },
                        NamerFunc = type => EnumHelper.GetLocalizationKey(type).Translate()
                    };

                return _angleUnitType;
            }
        }

        private SelectableValue<UnitOfTemperature.UnitType> _temperatureType;

        public SelectableValue<GARSALIA.Core.UnitOfTemperature.UnitType> TemperatureUnitType
        {
            get
            {

                // Same lazy pattern as AngleUnitType, backed by Settings.TemperatureUnits.
                _temperatureType ??= new SelectableValue<GARSALIA.Core.UnitOfTemperature.UnitType>(
                        listCanChange: false,
                        optionSource: () => ((GARSALIA.Core.UnitOfTemperature.UnitType[])Enum.GetValues(typeof(GARSALIA.Core.UnitOfTemperature.UnitType))).Cast<GARSALIA.Core.UnitOfTemperature.UnitType>(),
                        dataSource: () => Settings.TemperatureUnits,
                        label: () => PropertyStrings.Temperature)
                    {
                        OnUserChanged = () =>
                        {
                            Settings.TemperatureUnits = _temperatureType.CurrentSelection;
                            return null;
                        },
                        NamerFunc = type => EnumHelper.GetLocalizationKey(type).Translate()
                    };

                return _temperatureType;
            }
        }

        private SelectableValue<UnitOfPressure.UnitType> _pressureType;

        public SelectableValue<GARSALIA.Core.UnitOfPressure.UnitType> PressureUnitType
        {
            get
            {

                // Same lazy pattern as AngleUnitType, backed by Settings.PressureUnits.
                _pressureType ??= new SelectableValue<UnitOfPressure.UnitType>(
                        listCanChange: false,
                        optionSource: () => ((GARSALIA.Core.UnitOfPressure.UnitType[])Enum.GetValues(typeof(GARSALIA.Core.UnitOfPressure.UnitType))).Cast<GARSALIA.Core.UnitOfPressure.UnitType>(),
                        dataSource: () => Settings.PressureUnits,
                        label: () => PropertyStrings.Pressure)
                    {
                        OnUserChanged = () =>
                        {
                            Settings.PressureUnits = _pressureType.CurrentSelection;
                            return null;
                        },
                        NamerFunc = type => EnumHelper.GetLocalizationKey(type).Translate()
                    };

                return _pressureType;
            }
        }

        /// <summary>
        /// Finishes the wizard in order. It saves the instrument choice, applies defaults derived
        /// from the chosen units, removes existing instruments, adds the default instrument, pushes
        /// settings to the facade, then saves and closes.
        /// </summary>
        public void Complete()
        {
            AddInstrumentVm.SaveInstrumentSettings();

            // Runs after the user's unit selections have already been written into the settings,
            // so these defaults follow those choices.
            OverwriteSettingsProfile<ApplicationSettings>.Instance.ApplyUnitBasedDefaults();

            var instruments = ActiveFacade.ViewModelManager.AllToyViewModelsOfType<InstrumentToyViewModel>().ToList();
            if (instruments.Any())
            {
                // Deletes the first holder of each instrument toy's Toy, and does so before
                // AddDefaultInstrument so the newly added instrument is not among those removed.
                var deleteCommand = new DeleteCommand(ActiveFacade,
                    instruments.Select(t => t.Toy.GetFirstHolderOfMe()));
                
                // Makes this deletion a non-undoable step.
                deleteCommand.CanUndo = false;

                deleteCommand.Run();

            }

            ActiveFacade.AddDefaultInstrument();


            ActiveFacade.Settings.SetUnits(Settings);
            ActiveFacade.Settings.GDTProfile.GDTEvaluationMethod =
                OverwriteSettingsProfile<GDTSettings>.Instance.GDTEvaluationMethod;

            SetFirstTimeLoadAndSave();

            // ForceClose calls OnUserCanceled, which runs SetFirstTimeLoadAndSave again, so
            // completing saves the settings twice.
            ForceClose();
        }

        private void SetFirstTimeLoadAndSave()
        {
            OverwriteSettingsProfile<ApplicationSettings>.Instance.FirstTimeLoad = false;
            OverwriteSettingsProfile<ApplicationSettings>.Save();
        }

        /// <summary>
        /// Uses integer arithmetic on the enum, so from the member with value 2 it moves to the
        /// member with value 1. A new command is built on every property read.
        /// </summary>
        public ICommand BackStep =>
            new DelegateCommand(() =>
                CurrentStep = (GettingStartedSteps)((int)CurrentStep - 1));

        public ICommand SkipStep =>
            new DelegateCommand(() =>
            {
                // Skipping ends the wizard without Complete: units already picked remain in the
                // settings, but no instrument changes are made.
                SetFirstTimeLoadAndSave();

                ForceClose();
            });

        public override void OnUserCanceled()
        {
            SetFirstTimeLoadAndSave();

            base.OnUserCanceled();
        }

        /// <summary>
        /// Calls OnUserCanceled first, so every close through here clears the first-time flag and
        /// saves.
        /// </summary>
        public override void ForceClose()
        {
            OnUserCanceled();
            base.ForceClose();
        }

        public ICommand NextStep =>
            new DelegateCommand(() =>
            {
                // ToolChecking acts as the last step, so pressing next there runs Complete instead
                // of advancing the step.
                if (CurrentStep == GettingStartedSteps.ToolChecking)
                    Complete();
                else
                    CurrentStep = (GettingStartedSteps)((int)CurrentStep + 1);
            });

        public override string Title => PropertyStrings.Getting_Started;

        public override bool CanResize => false;
    }
}
