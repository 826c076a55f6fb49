/*
 * Exposes each quick-mesh setting of the selected settings profile as a bindable value object for
 * the UI. Each object is built on first access and cached, reads its value through a DataSource
 * delegate and sends edits through CommandToChangeSettingProfileValue, keyed by the profile
 * property's name. The delegates go through SelectedQuickMeshProfile on every call instead of
 * holding a profile, so the cached objects follow a change of selection. The grid angle is stored
 * as a cosine but shown and edited in degrees.
 */
using GARSALIA.Meshing.Reshaper;
using System;
using System.Collections.Generic;
using System.Composition;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;

namespace UI.BusinessLogic.SettingsProfiles.ViewModels
{
    [Export]
    public class ManageQuickMeshSettingsViewModel : ManageSettingsProfilesViewModel
    {
        protected override string TypeName => BuildingStrings.QuickMesh;
        protected override bool ChangesRequireDirtSweep => false;

        private IntIterator _initialStitchOverlap; 
        private LengthValue _meshStripeMaxDeviation;
        private LengthValue _stripeMaxPointSpacing;
        private BoolValue _samplingDensity;
        private LengthValue _samplingDensityValue;
        private LengthValue _gridSize;
        private LengthValue _holeSize;
        private AngleValue _gridMaxAngle;

        /// <summary>
        /// The cast on null picks which base constructor overload receives the null facade.
        /// </summary>
        public ManageQuickMeshSettingsViewModel() : base(typeof(PreviewMeshGeneratorSettings), (IFacade)null)
        {
        }

        public ManageQuickMeshSettingsViewModel(
            IFacade facade,
            GARSALIA.Core.Interfaces.ISettingsProfile managedSettingsObjects,
            IRefreshable toRefresh)
            : base(typeof(PreviewMeshGeneratorSettings), managedSettingsObjects, toRefresh, facade)
        {
        }

        public ManageQuickMeshSettingsViewModel(IManageSettingsProfilesViewModel[] viewModels)
            : base(typeof(PreviewMeshGeneratorSettings), viewModels) { }

        /// <summary>
        /// Evaluated on every access, so it always reflects the current selection; the hard cast
        /// throws InvalidCastException if the selected profile is not PreviewMeshGeneratorSettings.
        /// </summary>
        private PreviewMeshGeneratorSettings SelectedQuickMeshProfile => (PreviewMeshGeneratorSettings)SelectedProfile.Profile;
        
        [Refreshable]
        public IIterativeValue InitialStitchOverlap 
        { 
            get
            {
                // Built once on first get and reused, so the UI keeps binding to the same
                // instance.
                if (_initialStitchOverlap == null)
                {
                    // The editable range is 2 to 10 inclusive.
                    var prop = new IntValue(
                        () => Facade,
                        () => PropertyStrings.InitialStitchingOverlap,
                        DisplayPropertyTooltip.QuickMeshStitchOverlap)
                    {
                        MinValue = 2,
                        MaxValue = 10,
                        DataSource = () => SelectedQuickMeshProfile.InitialStitchingOverlap,
                        CommandWhenChanged = (val) => CommandToChangeSettingProfileValue(nameof(SelectedQuickMeshProfile.InitialStitchingOverlap), val)                        
                    };
                    // The IntIterator gets both the inner value and a setter that writes straight
                    // to the profile, while the inner value's CommandWhenChanged routes edits
                    // through the change command instead.
                    _initialStitchOverlap = new IntIterator(() => Facade, prop, (value) => SelectedQuickMeshProfile.InitialStitchingOverlap = value);
                }
                return _initialStitchOverlap;
            }
        }

        [Refreshable]
        public LengthValue MeshStripeMaxDeviation
        {
            get
            {
                if (_meshStripeMaxDeviation == null)
                {
                    // nameof keeps the property name passed to the change command in step with the
                    // profile property if it is renamed.
                    _meshStripeMaxDeviation = new LengthValue(
                        () => Facade,
                        () => Strings.StripeMaxDeviation,
                        DisplayPropertyTooltip.StripeMaxDeviation)
                    {

                        DataSource = () => SelectedQuickMeshProfile.StripeMaxDeviation,
                        CommandWhenChanged = (val) => CommandToChangeSettingProfileValue(nameof(SelectedQuickMeshProfile.StripeMaxDeviation), val)
                    };
                }
                return _meshStripeMaxDeviation;
            }
        }

        [Refreshable]
        public LengthValue StripeMaxPointSpacing
        {
            get
            {
                if (_stripeMaxPointSpacing == null)
                {
                    // Follows the same pattern as MeshStripeMaxDeviation: live read from the
                    // selected profile, write through the change command.
                    _stripeMaxPointSpacing = new LengthValue(
                        () => Facade,
                        () => Strings.StripeMaxPtSpacing,
                        DisplayPropertyTooltip.StripeMaxPtSpacing)
                    {

                        DataSource = () => SelectedQuickMeshProfile.StripeMaxPointSpacing,
                        CommandWhenChanged = (val) => CommandToChangeSettingProfileValue(nameof(SelectedQuickMeshProfile.StripeMaxPointSpacing), val)
                    };
                }
                return _stripeMaxPointSpacing;
            }
        }

        [Refreshable]
        public BoolValue SamplingDensity
        {
            get 
            {
                if (_samplingDensity == null)
                {
                    // Unlike the other values, this one is built without the facade delegate.
                    _samplingDensity = new BoolValue(
                        () => PropertyStrings.SamplingDensity,
                        DisplayPropertyTooltip.QuickMeshSamplingDensity)
                    {
                        CommandWhenChanged = (val) => CommandToChangeSettingProfileValue(nameof(SelectedQuickMeshProfile.SamplingDensity), val),
                        DataSource = () => SelectedQuickMeshProfile.SamplingDensity                        
                    };
                }
                return _samplingDensity; 
            }
        }

        [Refreshable]
        public LengthValue SamplingDensityValue
        {
            get
            {
                if (_samplingDensityValue == null)
                {
                    // Shares its label and tooltip with the SamplingDensity flag; EnabledCheck
                    // reads that flag on each check, so this length can be edited only while the
                    // flag is true.
                    _samplingDensityValue = new LengthValue(
                        () => Facade,
                        () => PropertyStrings.SamplingDensity,
                        DisplayPropertyTooltip.QuickMeshSamplingDensity)
                    {
                        DataSource = () => SelectedQuickMeshProfile.SamplingDensityValue,
                        CommandWhenChanged = (val) => CommandToChangeSettingProfileValue(nameof(SelectedQuickMeshProfile.SamplingDensityValue), val),
                        EnabledCheck = () => SelectedQuickMeshProfile.SamplingDensity
                    };
                }
                return _samplingDensityValue;
            }
        }

        [Refreshable]
        public LengthValue GridSize
        {
            get
            {
                if (_gridSize == null)
                {
                    // Created on first access like the others; reads and writes GridSize on
                    // whichever profile is selected at that moment.
                    _gridSize = new LengthValue(
                        () => Facade,
                        () => PropertyStrings.Grid_Size,
                        DisplayPropertyTooltip.QuickMeshGridSize)
                    {
                        DataSource = () => SelectedQuickMeshProfile.GridSize,
                        CommandWhenChanged = (val) => CommandToChangeSettingProfileValue(nameof(SelectedQuickMeshProfile.GridSize), val)
                    };
                }
                return _gridSize;
            }

        }

        [Refreshable]
        public LengthValue HoleSize
        {
            get
            {
                if (_holeSize == null)
                {
                    // Shown under the minimum hole size label and tooltip, but reads and writes
                    // the profile's HoleSize.
                    _holeSize = new LengthValue(
                        () => Facade,
                        () => Strings.MinimumHoleSize,
                        DisplayPropertyTooltip.MinimumStripeHoleSize)
                    {

                        DataSource = () => SelectedQuickMeshProfile.HoleSize,
                        CommandWhenChanged = (val) => CommandToChangeSettingProfileValue(nameof(SelectedQuickMeshProfile.HoleSize), val)
                    };
                }
                return _holeSize;
            }
        }

        [Refreshable]
        public AngleValue GridMaxAngle
        {
            get
            {
                if (_gridMaxAngle == null)
                {
                    // The profile stores a cosine, so DataSource turns it into degrees with acos
                    // and 180/π. For example, a stored 0.5 gives acos 1.0472 rad, which is 60°. A
                    // stored value outside −1 to 1 makes Math.Acos return NaN.
                    _gridMaxAngle = new AngleValue(
                        () => Facade,
                        () => Strings.MaxAcceptanceAngle,
                        DisplayPropertyTooltip.StripeFilterAngle)
                    {
                        DataSource = () => 180.0 / Math.PI * Math.Acos(SelectedQuickMeshProfile.GridMaxAngle),
                        CommandWhenChanged = (val) =>
                        {
                            // This is the reverse of DataSource: degrees become radians, then
                            // their cosine. For example, 60° becomes 1.0472 rad, which gives 0.5.
                            // The 0 to 90 range maps to stored cosines from 1 down to 0.
                            var rawValue = Math.Cos(Math.PI / 180.0 * val);
                            // The converted cosine, not the entered degrees, is what the change
                            // command writes to GridMaxAngle.
                            return CommandToChangeSettingProfileValue(nameof(SelectedQuickMeshProfile.GridMaxAngle), rawValue);
                        },
                        MinValue = 0,
                        MaxValue = 90
                    };
                }
                return _gridMaxAngle;
            }
        }
    }
}
