/*
 * Binds the cloud extraction settings shared by all geometry constructions to display values: an
 * Auto/Advanced pair, a tolerance, an edge filter distance and a maximum point count, plus a
 * lazily created settings profiles view model. Each value is built on first access, and its
 * DataSource reads the construction's current CloudExtractionSettings every time it is evaluated.
 * User edits return commands instead of writing settings, and every display value is disabled
 * while the construction is locked. Subclasses extend this class by overriding HasAdvancedSettings
 * and the profiles factory. Refresh and dispose are forwarded to the profiles view model.
 */
using System;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.BusinessLogic.DisplayProperties;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Mapping;
using GARSALIA.Logging;
using UI.BusinessLogic.ViewModels.Base;
using UI.Localization;
using UI.Interfaces.Settings;
using UI.BusinessLogic.SettingsProfiles.ViewModels;
using GARSALIA.Core.Interfaces;
using GARSALIA.Core;


namespace UI.BusinessLogic.Bindables
{
    public class GeometryConstructionCloudExtractionSettingsBindable : RefreshableVmBase, IGeometryConstructionCloudExtractionSettingsBindable
    {
        #region Bindables

        /// <summary>
        /// Backing field; the getter fills it once and returns the same instance afterwards.
        /// </summary>
        BoolValue? _inAutoMode;

        [Property(Group.Inputs_CloudExtraction, true,
            composite: CompositeGroup.GeometryConstructionCloudExtractionSettingsAutoAdvanced)]
        public BoolValue InAutoMode
        {
            get
            {

                if (_inAutoMode == null)
                {
                    _inAutoMode = new BoolValue(() => Strings.Auto, DisplayPropertyTooltip.None);

                    // Uses null-conditional access on TypedSettings and CloudExtractionSettings,
                    // so a missing settings object yields null rather than a value.
                    _inAutoMode.DataSource = () => Construction.TypedBehavior.TypedSettings?.CloudExtractionSettings?.Automatic;

                    // Always sends true: selecting Auto turns automatic mode on regardless of the
                    // checkbox's new value, pairing with InAdvancedMode, which always sends false.
                    _inAutoMode.OnUserChanged = () =>
                    {
                        return new SetCloudExtractionAutoModeCommand(_facade, Construction.Yield(), true);
                    };

                    // Read on every visibility check, so a subclass override of
                    // HasAdvancedSettings decides; in this class it is false and both mode toggles
                    // stay hidden.
                    _inAutoMode.VisibilityCheck = () => HasAdvancedSettings;

                    _inAutoMode.EnabledCheck = () => !Construction.Locked;
                }

                return _inAutoMode;
            }
        }

        /// <summary>
        /// Currently only circle GC have this setting. As this class is for cloud extraction, we will be putting this code here
        /// and allow the circle GC flag this till more settings will cause deeper refactoring in this area. 
        /// </summary>
        protected virtual bool HasAdvancedSettings => false;

        BoolValue? _inAdvancedMode;

        [Property(Group.Inputs_CloudExtraction, true,
            composite: CompositeGroup.GeometryConstructionCloudExtractionSettingsAutoAdvanced)]
        public BoolValue InAdvancedMode
        {
            get
            {

                if (_inAdvancedMode == null)
                {
                    // Shows the negation of Automatic: true becomes false and false becomes true.
                    // A missing settings object or a null Automatic stays null instead of
                    // defaulting.
                    _inAdvancedMode = new BoolValue(() => Strings.Advanced, DisplayPropertyTooltip.None)
                    {
                        DataSource = () => Construction.TypedBehavior.TypedSettings.CloudExtractionSettings?.Automatic is {} automatic ? !automatic : null,

                        OnUserChanged = () =>
                        {
                            // Selecting Advanced turns automatic mode off; the two toggles write
                            // the same setting with opposite values.
                            return new SetCloudExtractionAutoModeCommand(_facade, Construction.Yield(), false);
                        },

                        VisibilityCheck = () => HasAdvancedSettings,

                        EnabledCheck = () => !Construction.Locked,
                    };
                }

                return _inAdvancedMode;
            }
        }

        LengthValue? _extractionTolerance;

        [Property(Group.Inputs_CloudExtraction, true,
            composite: CompositeGroup.GeometryConstructionCloudExtractionSettingsAutoAdvanced)]
        public LengthValue ExtractionTolerance
        {
            get
            {
                if (_extractionTolerance == null)
                {
                    // Hidden for constructions whose behavior is a PointBehavior; visible for
                    // every other behavior.
                    _extractionTolerance = new LengthValue(() => _facade, () => Strings.Tolerance, DisplayPropertyTooltip.None)
                    {
                        DataSource = () => Construction.TypedBehavior.TypedSettings.CloudExtractionSettings?.Tolerance,

                        OnUserChanged = () =>
                        {
                            return new SetCloudExtractionToleranceCommand(_facade, Construction.Yield(), _extractionTolerance.BuildingValue);
                        },

                        VisibilityCheck = () => Construction.Behavior is not PointBehavior,

                        EnabledCheck = () => !Construction.Locked
                    };
                }

                return _extractionTolerance;
            }
        }

        /// <summary>
        /// Edge filtering and the point limit apply only when all of these hold: the behavior makes
        /// a physical toy with a surface geometry, the behavior offers the ExtractFromCloud construction
        /// method, and the nominal has a CAD toy. Any one missing returns false.
        /// </summary>
        bool DoesFaceFilteringApply()
        {
            // Calls MakeToy on each evaluation to inspect the geometry the behavior would produce;
            // this method runs as the VisibilityCheck of two values.
            var behavior = Construction.Behavior;
            // The empty branch is taken only when all four conditions match; any failure falls to
            // else and returns false before the nominal is looked up.
            if (behavior.MakeToy() is PhysicalToy physicalToy
                && physicalToy.GetGeometry() is GARSALIA.Geometry.ISurfaceGeometry
                && behavior is GeometryBehavior { AvailableConstructionMethods: var availableMethods }
                && availableMethods.Contains(ConstructionMethod.ExtractFromCloud))
            {
            }
            else
            {
                return false;
            }

            // Casts to Construction to reach GetNominal; a null nominal or a nominal without a CAD
            // toy hides both face filtering values.
            if (((Construction)Construction)?.GetNominal()?.GetCADToy() == null)
                return false;

            return true;
        }

        LengthValue? _edgeFilterDistance;

        [Property(Group.Inputs_CloudExtraction, true,
            composite: CompositeGroup.GeometryConstructionCloudExtractionSettingsAutoAdvanced)]
        public LengthValue EdgeFilterDistance
        {
            get
            {
                if (_edgeFilterDistance == null)
                {
                    // Visibility uses the DoesFaceFilteringApply method group, shared with
                    // MaxPointCount, so both values appear or hide together.
                    _edgeFilterDistance = new LengthValue(() => _facade, () => PropertyStrings.EdgeFilterDistance,
                        DisplayPropertyTooltip.CADFeatureEdgeFilterDistance)
                    {
                        DataSource = () => Construction.TypedBehavior.TypedSettings.CloudExtractionSettings?.EdgeFilterDistance,

                        OnUserChanged = () =>
                        {
                            return new SetCloudExtractionEdgeFilterDistanceCommand(_facade, Construction.Yield(), _edgeFilterDistance.BuildingValue);
                        },

                        VisibilityCheck = DoesFaceFilteringApply,

                        EnabledCheck = () => !Construction.Locked,
                    };
                }

                return _edgeFilterDistance;
            }
        }

        IntValue? _maxPointCount;

        [Property(Group.Inputs_CloudExtraction, true,
            composite: CompositeGroup.GeometryConstructionCloudExtractionSettingsAutoAdvanced)]
        public IntValue MaxPointCount
        {
            get
            {
                if (_maxPointCount == null)
                {
                    // OnUserChanged uses an expression lambda but works like the others, passing
                    // the entered BuildingValue to a command.
                    _maxPointCount = new IntValue(() => _facade, () => PropertyStrings.Max_Point_Count,
                        DisplayPropertyTooltip.CADFeatureMaxPointCount)
                    {
                        DataSource = () => Construction.TypedBehavior.TypedSettings.CloudExtractionSettings?.MaxPointCount,
                        
                        OnUserChanged = () => new SetCloudExtractionMaxPointCountCommand(_facade, Construction.Yield(), _maxPointCount.BuildingValue),

                        VisibilityCheck = DoesFaceFilteringApply,

                        EnabledCheck = () => !Construction.Locked,
                    };
                }

                return _maxPointCount;
            }
        }

        #endregion Bindables

        /// <summary>
        /// Facade used to build commands and view models; protected so the circle subclass can
        /// reach it.
        /// </summary>
        protected readonly IFacade _facade;
        protected GeometryConstruction Construction { get; }

        /// <summary>
        /// Reads the current settings object on each access rather than caching it, so a replaced
        /// settings object is seen on the next access.
        /// </summary>
        public IBaseGeometryConstructionCloudExtractionSettings? Settings => Construction.TypedBehavior.TypedSettings.CloudExtractionSettings;


        public GeometryConstructionCloudExtractionSettingsBindable(IFacade facade, GeometryConstruction toy)
        {
            _facade = facade;
            Construction = toy;
        }

        #region Config Profiles

        IManageSettingsProfilesViewModel? _configureSettings;

        /// <summary>
        /// Created on first access through the virtual factory and reused afterwards.
        /// ProcessorRefresh and OnDispose both go through this property, so they create the view
        /// model if nothing has read it yet.
        /// </summary>
        [Property(Group.Inputs_CloudExtraction, true, composite: CompositeGroup.GeometryConstructionCloudExtractionSettingsAutoAdvanced)]
        public IManageSettingsProfilesViewModel ManageProfilesVm => _configureSettings ??= CreateManageCloudExtractionSettingsVm();

        /// <summary>
        /// As for now, We have only two CloudExtractionSettings, the base one and circle.
        /// With that being said, <see cref="CircleGeometryConstructionCloudExtractionSettingsBindable"/> overridees this
        /// to  enable operating circle specific operation, otherwise base settings will be created (regression).
        /// i.e. Ping checkbox, when clicking it and moving to other profiles (CAD/PointFit GA, CAD GA)
        /// If We will not override this, after reopening the window, PointFit would be checked even though it's for
        /// circle.
        /// </summary>
        protected virtual IManageSettingsProfilesViewModel CreateManageCloudExtractionSettingsVm() =>
            new ManageCloudExtractionSettingsViewModel(_facade, Settings,
                _facade.ViewModelManager.ViewModelForToy(Construction));

        #endregion Config Profiles

        #region Overrides

        public override void ProcessorRefresh()
        {
            // Refreshes this bindable first, then the profiles view model it owns.
            base.ProcessorRefresh();
            ManageProfilesVm.ProcessorRefresh();
        }

        protected override void OnDispose()
        {
            // Disposes the owned profiles view model before the base cleanup runs.
            ManageProfilesVm.Dispose();
            base.OnDispose();
        }

        #endregion Overrides
    }
}
