/*
 * Exposes the circle-specific cloud extraction settings of a geometry construction as lazily built
 * display values in the advanced input group, on top of the generic values the base bindable
 * provides. Each property getter builds its value once and wires three things: a DataSource that
 * reads the settings cast to CircleCloudExtractionSettings, an EnabledCheck that blocks edits
 * while the construction is locked, and an OnUserChanged that returns a command instead of writing
 * the settings directly. Three booleans act as a single choice of extraction method. Whether the
 * offset, bandwidth and filter values are visible depends on which method is current.
 */
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions;
using static GARSALIA.Fitting.Geometry.CircleExtraction;
using System.Collections.Generic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.SettingsProfiles.ViewModels;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;
using GARSALIA.Core.Interfaces;
using GARSALIA.Core;

namespace UI.BusinessLogic.Bindables
{
    public class CircleGeometryConstructionCloudExtractionSettingsBindable : GeometryConstructionCloudExtractionSettingsBindable
    {
        /// <summary>
        /// Overrides the base factory so the profiles view model is built for circle settings; the
        /// base ManageProfilesVm calls this once and caches the result.
        /// </summary>
        protected override IManageSettingsProfilesViewModel CreateManageCloudExtractionSettingsVm() =>
            new ManageCircleCloudExtractionSettingsViewModel(_facade, Settings,
                _facade.ViewModelManager.ViewModelForToy(Construction));

        /// <summary>
        /// Reuses the base constructor unchanged; all circle behavior comes from the overrides and
        /// the extra properties below.
        /// </summary>
        public CircleGeometryConstructionCloudExtractionSettingsBindable(IFacade facade, GeometryConstruction toys)
            : base(facade, toys)
        {
        }

        #region Bindables

        /// <summary>
        /// Returning true makes the base InAutoMode and InAdvancedMode toggles visible, since their
        /// VisibilityCheck reads this property each time it runs.
        /// </summary>
        protected override bool HasAdvancedSettings => true;

        /// <summary>
        /// Null when the construction's settings are not circle settings. Every DataSource below
        /// reads through this, so such a construction shows false for the method toggles and null
        /// for the lengths and flags.
        /// </summary>
        CircleCloudExtractionSettings? _settings => this.Settings as CircleCloudExtractionSettings;


        /// <summary>
        /// Backing field for the lazily created toggle; null until the getter first runs.
        /// </summary>
        BoolValue? _useThickAlgorithm;

        [Property(Group.Inputs_CloudExtraction_Advanced, true, Composite = CompositeGroup.CircleCloudExtractionSettings)]
        public BoolValue UseThickAlgorithm
        {
            get
            {
                if (_useThickAlgorithm == null)
                {
                    _useThickAlgorithm = new BoolValue(() => PropertyStrings.Thick, DisplayPropertyTooltip.None);
                    // The property pattern is false both when _settings is null and when another
                    // method is selected, so at most one of the three method toggles reads true.
                    _useThickAlgorithm.DataSource = () => _settings is { DesiredExtractionMethod: CircleExtractionMethod.Thick };

                    // Returns a command that selects Thick without looking at the new checkbox
                    // value, so the three toggles behave like radio buttons: clicking one switches
                    // the method, and the others follow through their DataSource.
                    _useThickAlgorithm.OnUserChanged = () =>
                    {
                        return new SetCircleCloudExtractionAlgorithmCommand(_facade, Construction.Yield(), CircleExtractionMethod.Thick);
                    };

                    // Edits are blocked while the construction is locked; the same check guards
                    // every value in this class.
                    _useThickAlgorithm.EnabledCheck = () => !Construction.Locked;
                }

                return _useThickAlgorithm;
            }
        }

        BoolValue? _useThinAlgorithm;

        [Property(Group.Inputs_CloudExtraction_Advanced, true, Composite = CompositeGroup.CircleCloudExtractionSettings)]
        public BoolValue UseThinAlgorithm
        {
            get
            {

                if (_useThinAlgorithm == null)
                {
                    // Same pattern as UseThickAlgorithm, for the Thin method; NoiseFilter and
                    // UseBoundaryPoints read this toggle to decide whether they show.
                    _useThinAlgorithm = new BoolValue(() => Localization.Strings.Thin, DisplayPropertyTooltip.None);

                    _useThinAlgorithm.DataSource = () => _settings is { DesiredExtractionMethod: CircleExtractionMethod.Thin };

                    _useThinAlgorithm.OnUserChanged = () =>
                    {
                        return new SetCircleCloudExtractionAlgorithmCommand(_facade, Construction.Yield(), CircleExtractionMethod.Thin);
                    };

                    _useThinAlgorithm.EnabledCheck = () => !Construction.Locked;
                }

                return _useThinAlgorithm;
            }
        }

        BoolValue? _useSectionCutAlgorithm;


        [Property(Group.Inputs_CloudExtraction_Advanced, true, Composite = CompositeGroup.CircleCloudExtractionSettings)]
        public BoolValue UseSectionCutAlgorithm
        {
            get
            {
                if (_useSectionCutAlgorithm == null)
                {
                    // Same pattern for the SectionCut method; RadialOffset hides while this
                    // toggle's BuildingValue is true.
                    _useSectionCutAlgorithm = new BoolValue(() => Localization.Strings.Cross_Section, DisplayPropertyTooltip.None);

                    _useSectionCutAlgorithm.DataSource = () => _settings is { DesiredExtractionMethod: CircleExtractionMethod.SectionCut };

                    _useSectionCutAlgorithm.OnUserChanged = () =>
                    {
                        return new SetCircleCloudExtractionAlgorithmCommand(_facade, Construction.Yield(), CircleExtractionMethod.SectionCut);
                    };

                    _useSectionCutAlgorithm.EnabledCheck = () => !Construction.Locked;
                }

                return _useSectionCutAlgorithm;
            }
        }

        LengthValue? _radialOffset;

        [Property(Group.Inputs_CloudExtraction_Advanced, true, Composite = CompositeGroup.CircleCloudExtractionSettings)]
        public LengthValue RadialOffset
        {
            get
            {
                if (_radialOffset == null)
                {
                    _radialOffset = new LengthValue(() => _facade, () => Strings.Radial_Offset, DisplayPropertyTooltip.None);

                    // Nullable length: yields null when the settings are not circle settings.
                    _radialOffset.DataSource = () => _settings?.RadialOffset;

                    _radialOffset.OnUserChanged = () =>
                    {
                        // Passes the value being entered in the control, read from the cached
                        // field at the time of the change.
                        return new SetRadialOffsetCloudSettingCommand(_facade, Construction.Yield(), _radialOffset.BuildingValue);
                    };

                    // Reads the section cut toggle's BuildingValue rather than the settings, so
                    // the offset hides as soon as that toggle's value is true.
                    _radialOffset.VisibilityCheck = () => !UseSectionCutAlgorithm.BuildingValue;

                    _radialOffset.EnabledCheck = () => !Construction.Locked;
                }

                return _radialOffset;
            }
        }

        LengthValue? _radialBandwidth;
        [Property(Group.Inputs_CloudExtraction_Advanced, true, Composite = CompositeGroup.CircleCloudExtractionSettings)]
        public LengthValue RadialBandwidth
        {
            get
            {
                if (_radialBandwidth == null)
                {
                    _radialBandwidth = new LengthValue(() => _facade, () => PropertyStrings.Radial_Bandwidth, DisplayPropertyTooltip.None);

                    // RadialBandwidth and DepthBandwidth set no VisibilityCheck, unlike their
                    // offset counterparts.
                    _radialBandwidth.DataSource = () => _settings?.RadialBandwidth;

                    _radialBandwidth.OnUserChanged = () =>
                    {
                        return new SetRadialBandwidthCloudSettingCommand(_facade, Construction.Yield(), _radialBandwidth.BuildingValue);
                    };

                    _radialBandwidth.EnabledCheck = () => !Construction.Locked;
                }

                return _radialBandwidth;
            }
        }

        LengthValue? _depthOffset;

        [Property(Group.Inputs_CloudExtraction_Advanced, true, Composite = CompositeGroup.CircleCloudExtractionSettings)]
        public LengthValue DepthOffset
        {
            get
            {
                if (_depthOffset == null)
                {
                    _depthOffset = new LengthValue(() => _facade, () => PropertyStrings.Depth_Offset, DisplayPropertyTooltip.None);

                    _depthOffset.DataSource = () => _settings?.DepthOffset;

                    _depthOffset.OnUserChanged = () =>
                    {
                        return new SetDepthOffsetCloudSettingsCommand(_facade, Construction.Yield(), _depthOffset.BuildingValue);
                    };

                    // Hidden only for the Thin method; when _settings is null the not-pattern is
                    // true and the offset stays visible.
                    _depthOffset.VisibilityCheck = () =>_settings is not { DesiredExtractionMethod: CircleExtractionMethod.Thin };

                    _depthOffset.EnabledCheck = () => !Construction.Locked;
                }

                return _depthOffset;
            }
        }

        LengthValue? _depthBandwidth;

        [Property(Group.Inputs_CloudExtraction_Advanced, true, Composite = CompositeGroup.CircleCloudExtractionSettings)]
        public LengthValue DepthBandwidth
        {
            get
            {
                if (_depthBandwidth == null)
                {
                    _depthBandwidth = new LengthValue(() => _facade, () => Strings.Depth_Bandwidth, DisplayPropertyTooltip.None);

                    _depthBandwidth.DataSource = () => _settings?.DepthBandwidth;

                    _depthBandwidth.OnUserChanged = () =>
                    {
                        return new SetDepthBandwidthCloudSettingsCommand(_facade, Construction.Yield(), _depthBandwidth.BuildingValue);
                    };

                    _depthBandwidth.EnabledCheck = () => !Construction.Locked;
                }

                return _depthBandwidth;
            }
        }

        BoolValue? _noiseFilter;

        [Property(Group.Inputs_CloudExtraction_Advanced, true, Composite = CompositeGroup.CircleCloudExtractionSettings)]
        public BoolValue NoiseFilter
        {
            get
            {
                if (_noiseFilter == null)
                {
                    _noiseFilter = new BoolValue(() => Strings.Noise_Filter, DisplayPropertyTooltip.None);

                    _noiseFilter.DataSource = () => _settings?.NoiseFilter;

                    _noiseFilter.EnabledCheck = () => !Construction.Locked;

                    // Visible only when the Thin toggle displays true; GetValueOrDefault turns a
                    // null DisplayValue into false, which hides the filter.
                    _noiseFilter.VisibilityCheck = () => UseThinAlgorithm.DisplayValue.GetValueOrDefault();

                    _noiseFilter.OnUserChanged = () =>
                    {
                        // Each command receives the construction and the new flag; the bindable
                        // itself never changes the settings.
                        return new SetNoiseFilterCircleCloudSettingCommand(_facade, Construction.Yield(), _noiseFilter.BuildingValue);
                    };
                }

                return _noiseFilter;
            }
        }

        BoolValue? _useBoundaryPoints;

        [Property(Group.Inputs_CloudExtraction_Advanced, true, Composite = CompositeGroup.CircleCloudExtractionSettings)]
        public BoolValue UseBoundaryPoints
        {
            get
            {
                if (_useBoundaryPoints == null)
                {
                    _useBoundaryPoints = new BoolValue(() => Strings.Use_Boundary_Points, DisplayPropertyTooltip.None);

                    _useBoundaryPoints.DataSource = () => _settings?.UseBoundaryPoints;

                    _useBoundaryPoints.EnabledCheck = () => !Construction.Locked;

                    // Same visibility rule as NoiseFilter: only shown for the Thin method.
                    _useBoundaryPoints.VisibilityCheck = () => UseThinAlgorithm.DisplayValue.GetValueOrDefault();

                    _useBoundaryPoints.OnUserChanged = () =>
                    {
                        return new SetUseBoundaryPointsCircleCloudSettingCommand(_facade, Construction.Yield(), _useBoundaryPoints.BuildingValue);
                    };
                }
                return _useBoundaryPoints;
            }
        }

        #endregion
    }
}
