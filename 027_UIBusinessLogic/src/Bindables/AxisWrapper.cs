/*
 * Shows one frame axis (primary or secondary) of a frame-wizard behavior as a choice among six
 * signed axes. The current choice is read from the toy's live behavior settings. A user pick is
 * written into a settings object from the copy delegate and returned as a SetFrameSettingsCommand.
 * The six choice objects are built lazily once and then reused, so SelectedAxis hands back the
 * same instance that sits in the option list. ProcessorRefresh re-announces the selection and
 * refreshes every choice.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables
{
    public class AxisWrapper : RefreshableVmBase
    {
        private readonly IFacade _facade;
        private readonly FrameAxis _axis;
        /// <summary>
        /// Called on every user change and every visibility check; on a change,
        /// GetSettingsForWrapper edits the returned object in place before it goes into the
        /// command.
        /// </summary>
        private readonly Func<FrameWizardBehaviorSettings> _settingsCopy;
        private readonly Construction _toy;
        private readonly Func<bool> _enabled;
        /// <summary>
        /// Passed unchanged to each of the six choice wrappers built in SetupAxisChoices.
        /// </summary>
        private readonly Func<AxisComponentAndDirectionWrapper> _opposingSelectedAxis;

        private List<AxisComponentAndDirectionWrapper> _axisChoices;
        /// <summary>
        /// Reads the toy's live settings, not the copy; yields null when the toy is null or its
        /// behavior is not a FrameWizardBehavior.
        /// </summary>
        private FrameWizardBehaviorSettings FrameSettings => (_toy?.Behavior as FrameWizardBehavior)?.TypedSettings;

        public AxisWrapper(IFacade facade, FrameAxis axis, Func<FrameWizardBehaviorSettings> settingsCopy, Construction toy,
            Func<bool> enabled, Func<AxisComponentAndDirectionWrapper> opposingSelectedAxis)
        {
            _facade = facade;
            _axis = axis;
            _settingsCopy = settingsCopy;
            _toy = toy;
            _enabled = enabled;
            _opposingSelectedAxis = opposingSelectedAxis;
        }
        /// <summary>
        /// Returns one of the cached choice fields, which only hold instances once AxisChoices has
        /// been read and SetupAxisChoices has run.
        /// </summary>
        public AxisComponentAndDirectionWrapper SelectedAxis => GetCurrentAxisComponentAndDirectionWrapper(FrameSettings, _axis);

        private SelectableValue<AxisComponentAndDirectionWrapper> _axisSelection;

        [Refreshable]
        public SelectableValue<AxisComponentAndDirectionWrapper> AxisSelection
        {
            get
            {
                if (_axisSelection == null)
                {
                    // Built once. Options and current value are pulled through delegates, so later
                    // reads see fresh settings. The control is hidden while the copied settings
                    // ask for the rough-frame method.
                    _axisSelection = new SelectableValue<AxisComponentAndDirectionWrapper>(false,
                        optionSource: () => AxisChoices,
                        dataSource: () => SelectedAxis,
                        label: () => _axis.ToString()) {
                        OnUserChanged = () => {
                            // BuildingValue is the user's pending pick. For example, choosing "-Y"
                            // on the primary axis sets PrimaryAxisComponent to Y and
                            // PrimaryAxisReversed to true before the command is built.
                            var updatedBehaviorSettings = GetSettingsForWrapper(_settingsCopy(),
                                _axisSelection.BuildingValue);
                            return new SetFrameSettingsCommand(_facade, _toy,
                            updatedBehaviorSettings);
                        },
                        EnabledCheck = _enabled,
                        VisibilityCheck = () => _settingsCopy().DesiredMethod != FrameWizardBehaviorSettings.FrameWizardMethod.RoughFrame
                    };
                }

                return _axisSelection;
            }
        }

        AxisComponentAndDirectionWrapper _xPlus;
        AxisComponentAndDirectionWrapper _yPlus;
        AxisComponentAndDirectionWrapper _zPlus;
        AxisComponentAndDirectionWrapper _xMinus;
        AxisComponentAndDirectionWrapper _yMinus;
        AxisComponentAndDirectionWrapper _zMinus;
        /// <summary>
        /// Lazily builds the list on first read, which also fills the six choice fields that
        /// SelectedAxis depends on.
        /// </summary>
        List<AxisComponentAndDirectionWrapper> AxisChoices => _axisChoices ?? (_axisChoices = SetupAxisChoices());

        private List<AxisComponentAndDirectionWrapper> SetupAxisChoices()
        {
            _xPlus = new AxisComponentAndDirectionWrapper("+X", NVector3.Component.X, false, _opposingSelectedAxis);
            _xMinus = new AxisComponentAndDirectionWrapper("-X", NVector3.Component.X, true, _opposingSelectedAxis);
            _yPlus = new AxisComponentAndDirectionWrapper("+Y", NVector3.Component.Y, false, _opposingSelectedAxis);
            _yMinus = new AxisComponentAndDirectionWrapper("-Y", NVector3.Component.Y, true, _opposingSelectedAxis);
            _zPlus = new AxisComponentAndDirectionWrapper("+Z", NVector3.Component.Z, false, _opposingSelectedAxis);
            _zMinus = new AxisComponentAndDirectionWrapper("-Z", NVector3.Component.Z, true, _opposingSelectedAxis);
            // Display order is +X, -X, +Y, -Y, +Z, -Z.
            return new List<AxisComponentAndDirectionWrapper>()
            {
                _xPlus, _xMinus,
                _yPlus, _yMinus,
                _zPlus, _zMinus
            };
        }

        /// <summary>
        /// Picks the cached choice from the axis's component and reversed flag. For example,
        /// Secondary with SecondaryAxisReversed true and component Z returns _zMinus. Any axis
        /// other than Primary is read from the secondary settings.
        /// </summary>
        private AxisComponentAndDirectionWrapper GetCurrentAxisComponentAndDirectionWrapper(FrameWizardBehaviorSettings settings, FrameAxis axis)
        {
            if (axis == FrameAxis.Primary)
            {
                if (settings.PrimaryAxisReversed == false)
                {
                    switch (settings.PrimaryAxisComponent)
                    {
                        case NVector3.Component.X:
                            return _xPlus;
                        case NVector3.Component.Y:
                            return _yPlus;
                        case NVector3.Component.Z:
                            return _zPlus;
                    }
                }
                else
                {
                    switch (settings.PrimaryAxisComponent)
                    {
                        case NVector3.Component.X:
                            return _xMinus;
                        case NVector3.Component.Y:
                            return _yMinus;
                        case NVector3.Component.Z:
                            return _zMinus;
                    }
                }
            }
            else
            {
                if (settings.SecondaryAxisReversed == false)
                {
                    switch (settings.SecondaryAxisComponent)
                    {
                        case NVector3.Component.X:
                            return _xPlus;
                        case NVector3.Component.Y:
                            return _yPlus;
                        case NVector3.Component.Z:
                            return _zPlus;
                    }
                }
                else
                {
                    switch (settings.SecondaryAxisComponent)
                    {
                        case NVector3.Component.X:
                            return _xMinus;
                        case NVector3.Component.Y:
                            return _yMinus;
                        case NVector3.Component.Z:
                            return _zMinus;
                    }
                }
            }
            // Reached only when the component is none of X, Y or Z.
            throw new InvalidOperationException("Should not get here..");
        }

        /// <summary>
        /// Edits and returns the same object it was given, touching only the fields of this
        /// wrapper's axis.
        /// </summary>
        private FrameWizardBehaviorSettings GetSettingsForWrapper(FrameWizardBehaviorSettings settingsCopy, AxisComponentAndDirectionWrapper newSelectedAxis)
        {
            if (_axis == FrameAxis.Primary)
            {
                settingsCopy.PrimaryAxisReversed = newSelectedAxis.Reversed;
                settingsCopy.PrimaryAxisComponent = newSelectedAxis.Component;
            }
            else
            {
                settingsCopy.SecondaryAxisReversed = newSelectedAxis.Reversed;
                settingsCopy.SecondaryAxisComponent = newSelectedAxis.Component;
            }
            return settingsCopy;
        }

        /// <summary>
        /// Reading AxisChoices here builds the choices if they do not exist yet. Each choice is
        /// refreshed before the base refresh runs.
        /// </summary>
        public override void ProcessorRefresh()
        {
            RaisePropertyChanged(nameof(SelectedAxis));
            AxisChoices.ForEach(a =>
            {
                a.ProcessorRefresh();
            });
            base.ProcessorRefresh();
        }
    }
}
