/*
 * Holds the application-wide preferences: units and display decimals, display sizes, CAD import
 * options, measurement rejection and RMS rules, per-shape count limits, backups and notifications.
 * Each value lives in a private field behind a setter that stores only real changes and then
 * raises PropertyChanged; many setters also publish an event through the shared Prism aggregator.
 * LoadDefaults fills every field, partly from the machine's region and partly from one base length
 * tolerance. Serialize writes the persisted fields in one fixed order, and the protected
 * constructor reads them back in that order, using the saved schema to skip or migrate older data.
 */
namespace UI.Settings;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

using DryIoc;

using Injection;

using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Tolerance;
using GARSALIA.Data.Metrology.Tolerance.Legacy;

using Prism.Events;

using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;
using UI.Interfaces.Settings;
using UI.Localization;
using UI.Settings.Base;
using UI.Settings.SettingsModels;

/// <summary>
/// Serialize and the BlurSerializer constructor must agree on every position, because the stream
/// carries values without names. The highest schema test in the constructor, schema &gt; 17,
/// matches the 18 in the Blur attribute. The last fields show how a new one is added: a Write at
/// the end of Serialize, a read at the end of the constructor gated on a higher schema, and a
/// raised schema number so that older saves skip the read.
/// </summary>
[Setting(SettingType.Application)]
[Blur(name: "ApplicationSettings", schema: 18)]
public class ApplicationSettings : OverwriteSettingsProfile<ApplicationSettings>, IManuallySave, IDisplayFormatter, INotifyPropertyChanged, IBlurSerializable, IManipulateCommandsToProvideUserExperience, IRegisterWithInjectionService
{
    #region Fields

    /// <summary>
    /// Assigned to SewingTolerance by LoadDefaults and, unlike the tolerances in
    /// ApplyUnitBasedDefaults, not rescaled when the length units change.
    /// </summary>
    private const double _defaultSewingToleranceInches_2017_11_20 = 0.00393701; // This value represents 0.1mm
    /// <summary>
    /// Default for GeomExtractMaxTol, set once in LoadDefaults and not derived from the base length
    /// tolerance.
    /// </summary>
    private const double _defaultGeomExtractMaxTol = 2.5e-5;
    private ColorTheme _colorTheme;
    private bool _automaticBackupsEnabled;
    private int _automaticBackupInterval;
    private int _maxAutomaticBackups;
    private string _automaticBackupPath;
    private bool _filterSelectionBasedOnViewDirection;
    private double _selectionAngleFilterThreshold;
    private bool _graphicsEffects;
    private double _dimensionLabelTextSize;
    private double _planeDisplayScale;
    private double _frameDisplaySize;
    private double _pointLabelTextSize;
    private double _calloutTextSize;
    private double _cloudPointSizeMultiplier;
    private double _largeHudFontSize;
    private double _smallHudFontSize;
    private CalloutAutoArrangeMode _calloutAutoArrangeMode;
    private bool _translucentCallouts;
    private double _geomExtractMaxTol;
    private bool _enablePointAndFrameExtract;
    /// <summary>
    /// The three toast flags start true before LoadDefaults runs, so on a new instance its
    /// assignments of true store nothing and raise no PropertyChanged.
    /// </summary>
    private bool enableToastWarning = true;
    private bool enableToastStatus = true;
    private bool enableToastNotification = true;
    private bool _enableSewing;
    private double _sewingTolerance;
    private bool _enableImportConstructionAndReferences;
    private bool _showPmi;
    private bool _preserveCadHierarchy;
    private bool _removeInvalidCADGeometry;
    private int _maxRowsPerTable;
    private MidpointRounding _roundingMode;


    private CadExtractionMode _cadExtractionMode;
    /// <summary>
    /// Held as free text and compared by value in its setter; LoadDefaults sets it to "Cylinder".
    /// </summary>
    private string _extractFromCloudMode;
    /// <summary>
    /// The three offset-point fields are not written by Serialize, so every load leaves them at
    /// LoadDefaults' values: "Points", 1.0 and "FromSelection".
    /// </summary>
    private string _offsetPointCreationMode;
    private double _offsetPointDistance;
    private string _offsetPointDirectionMode;
    private bool _trackChanges;
    /// <summary>
    /// Starts true and is persisted, so a stored false survives later loads.
    /// </summary>
    private bool _firstTimeLoad = true;
    private int _licenseWarningThreshold;
    private bool _instrumentCameraEnabled;
    private ReportFormats _reportFormat;
    private ProjectionMode _projectionMode;
    private DefaultColors _defaultColors;

    private bool _lineCountLimitEnabled;
    private int _lineCountLimit;
    private bool _planeCountLimitEnabled;
    private int _planeCountLimit;
    private bool _circleCountLimitEnabled;
    private int _circleCountLimit;
    private bool _slotCountLimitEnabled;
    private int _slotCountLimit;
    private bool _ellipseCountLimitEnabled;
    private int _ellipseCountLimit;
    private bool _cylinderCountLimitEnabled;
    private int _cylinderCountLimit;
    private bool _sphereCountLimitEnabled;
    private int _sphereCountLimit;
    private bool _coneCountLimitEnabled;
    private int _coneCountLimit;
    private bool _torusCountLimitEnabled;
    private int _torusCountLimit;
    private bool _paraboloidCountLimitEnabled;
    private int _paraboloidCountLimit;

    private double _autoFeatureJumpTolerance;
    private bool _playInstrumentSounds;
    private bool _showRMS;
    private double _measurementRmsWarningTolerance;
    private double _measurementRmsRejectionTolerance;
    private SamplingRMSMode _currentSamplingRmsMode;
    private bool _rejectMeasurementIfOutsideRmsTolerance;
    private bool _rejectMeasurementWhenFeatureIsInvalid;
    private bool _deleteFilterGeometriesOnRemeasure;
    private bool _voxelizeNewClouds;

    private double _newCloudVoxelSize;
    private CloudColoringMode _defaultCloudColoringMode;
    private bool _preserveRawDataOnSave;
    private bool _filterMeltaRio;
    private double _stripeMaxDeviation;
    private double _stripeMaxPointSpacing;
    private double _stripeHoleSize;
    private double _stripeAngleFilter;

    /// <summary>
    /// _timeUnits and _timeDecimalsDisplayed are absent from the stream; after any load they hold
    /// Millisecond and 1 from LoadDefaults.
    /// </summary>
    private UnitOfTemperature.UnitType _temperatureUnits;
    private UnitOfTime.UnitType _timeUnits;
    private UnitOfLength.UnitType _lengthUnits;
    private UnitOfAngle.UnitType _angleUnits;
    private UnitOfPressure.UnitType _pressureUnits;
    private int _timeDecimalsDisplayed;
    private int _scaleDecimalsDisplayed;
    private int _lengthDecimalsDisplayed;
    private int _angleDecimalsDisplayed;
    private int _unitlessDecimalsDisplayed;
    private int _tempDecimalsDisplayed;
    private int _pressureDecimalsDisplayed;
    /// <summary>
    /// Set by ApplyUnitBasedDefaults to the base length tolerance in inches; a load then overwrites
    /// it with the stored value.
    /// </summary>
    private double _quantizeToNearest;
    private bool _autoExtractNominalGeometryForMeasuredFeatures;

    private bool _advancedPromptingEnabled;
    private AdvancedPromptingTarget _advancedPromptingTarget;
    /// <summary>
    /// The simulation fields are not serialized, so each load resets them to LoadDefaults' values.
    /// </summary>
    private SimulationType _simulationType;
    private double _measurementSpacing;
    private double _noiseMagnitude;
    private double _simulationPlanarOffset;
    private double _simulationRadialOffset;
    /// <summary>
    /// Starts true; saves below schema 10 don't hold it, and loading them leaves it true.
    /// </summary>
    private bool _showDeprecationWarning = true;
    private bool _automaticFeatureGroupingEnabled;
    #endregion Fields

    /// <summary>
    /// Chaining to LoadDefaults gives every field a value before anything reads it. The
    /// deserializing constructor chains here too, so any field a saved schema lacks keeps its
    /// default.
    /// </summary>
    public ApplicationSettings() =>
        // Do not print anything here - because it is called for every test and causes other tests to fail
        LoadDefaults();

    /// <inheritdoc />
    public void Serialize(BlurSerializer s)
    {
        // Writes the persisted fields in one fixed sequence with no names or markers. The
        // constructor reads by position, so moving, removing or inserting a Write shifts every
        // later value for the reader.
        s.Write(_filterSelectionBasedOnViewDirection);
        s.Write(_selectionAngleFilterThreshold);
        s.Write(_firstTimeLoad);
        s.Write(_lengthUnits);
        s.Write(_angleUnits);
        s.Write(_temperatureUnits);
        s.Write(_pressureUnits);
        s.Write(_trackChanges);
        s.Write(_colorTheme);
        s.Write(_defaultColors);
        s.Write(_cloudPointSizeMultiplier);
        s.Write(_calloutTextSize);
        s.Write(_calloutAutoArrangeMode);
        s.Write(_translucentCallouts);
        s.Write(_enableSewing);
        s.Write(_sewingTolerance);
        s.Write(_geomExtractMaxTol);
        s.Write(_enablePointAndFrameExtract);
        s.Write(_enableImportConstructionAndReferences);
        s.Write(_graphicsEffects);
        s.Write(_pointLabelTextSize);
        s.Write(_dimensionLabelTextSize);
        s.Write(_planeDisplayScale);
        s.Write(_frameDisplaySize);
        s.Write(_autoFeatureJumpTolerance);
        s.Write(_playInstrumentSounds);
        // Decimal counts go scale, length, angle, unitless, temperature, then pressure; the
        // constructor reads them in the same order, and time decimals are not written.
        s.Write(_scaleDecimalsDisplayed);
        s.Write(_lengthDecimalsDisplayed);
        s.Write(_angleDecimalsDisplayed);
        s.Write(_unitlessDecimalsDisplayed);
        s.Write(_tempDecimalsDisplayed);
        s.Write(_pressureDecimalsDisplayed);
        s.Write(_instrumentCameraEnabled);
        s.Write(_roundingMode);
        s.Write(_quantizeToNearest);
        s.Write(_licenseWarningThreshold);
        s.Write(_autoExtractNominalGeometryForMeasuredFeatures);
        s.Write(_newCloudVoxelSize);
        s.Write(_voxelizeNewClouds);
        s.Write(_preserveRawDataOnSave);
        s.Write(_filterMeltaRio);
        s.Write(_stripeMaxDeviation);
        s.Write(_stripeMaxPointSpacing);
        s.Write(_stripeHoleSize);
        s.Write(_stripeAngleFilter);
        // The backup flag and interval go here, but the maximum count comes after the report
        // format and the path after the count limits. The reader picks each up at those same
        // positions.
        s.Write(_automaticBackupsEnabled);
        s.Write(_automaticBackupInterval);
        s.Write(_cadExtractionMode);
        s.Write(_extractFromCloudMode);
        s.Write(_advancedPromptingEnabled);
        s.Write(_showPmi);
        s.Write(_preserveCadHierarchy);
        s.Write(_removeInvalidCADGeometry);
        s.Write(_maxRowsPerTable);
        s.Write(_measurementRmsWarningTolerance);
        s.Write(_measurementRmsRejectionTolerance);
        s.Write(_currentSamplingRmsMode);
        s.Write(_showRMS);
        s.Write(_rejectMeasurementIfOutsideRmsTolerance);
        s.Write(_rejectMeasurementWhenFeatureIsInvalid);
        s.Write(_deleteFilterGeometriesOnRemeasure);
        s.Write(enableToastWarning);
        s.Write(enableToastStatus);
        s.Write(enableToastNotification);
        s.Write(_reportFormat);
        // Sits between the report format and the count limits, not with the other backup fields,
        // because the reader expects it there.
        s.Write(_maxAutomaticBackups);
        // Each shape writes its enabled flag and then its limit, in the order line, plane, circle,
        // slot, ellipse, cylinder, sphere, cone, torus, paraboloid, matching the reader's pairs.
        s.Write(_lineCountLimitEnabled);
        s.Write(_lineCountLimit);
        s.Write(_planeCountLimitEnabled);
        s.Write(_planeCountLimit);
        s.Write(_circleCountLimitEnabled);
        s.Write(_circleCountLimit);
        s.Write(_slotCountLimitEnabled);
        s.Write(_slotCountLimit);
        s.Write(_ellipseCountLimitEnabled);
        s.Write(_ellipseCountLimit);
        s.Write(_cylinderCountLimitEnabled);
        s.Write(_cylinderCountLimit);
        s.Write(_sphereCountLimitEnabled);
        s.Write(_sphereCountLimit);
        s.Write(_coneCountLimitEnabled);
        s.Write(_coneCountLimit);
        s.Write(_torusCountLimitEnabled);
        s.Write(_torusCountLimit);
        s.Write(_paraboloidCountLimitEnabled);
        s.Write(_paraboloidCountLimit);
        // The reader takes this string only when the saved schema is 2 or higher.
        s.Write(_automaticBackupPath);
        // Written as one object; the reader casts it back to DefaultTolerances at this position,
        // unless the save is below schema 6.
        s.Write(DefaultTolerances); // DefaultTolerances applying is now a property, and is serialized as such
        // Each field from here on has a gated read: projection from schema 8, prompting target
        // from 9, deprecation warning from 10, grouping from 15, HUD font sizes from 17 and cloud
        // coloring from 18.
        s.Write(_projectionMode);
        s.Write(_advancedPromptingTarget);
        s.Write(_showDeprecationWarning);
        s.Write(_automaticFeatureGroupingEnabled);
        s.Write(_largeHudFontSize);
        s.Write(_smallHudFontSize);
        s.Write(_defaultCloudColoringMode);
    }

    /// <summary>
    /// When the interface is already registered, nothing happens, so a later instance doesn't
    /// replace the one the container hands out. Otherwise the type is registered as a singleton,
    /// and Use then supplies this very object as the instance resolved for the interface.
    /// </summary>
    public void Register()
    {
        if (!DryCannoli.DryContainer.IsRegistered<IManipulateCommandsToProvideUserExperience>())
        {
            // IfAlreadyRegistered.Keep leaves an existing registration in place if one appears
            // between the check above and this call.
            DryCannoli.DryContainer.Register<IManipulateCommandsToProvideUserExperience, ApplicationSettings>(Reuse.Singleton, ifAlreadyRegistered: IfAlreadyRegistered.Keep);
            DryCannoli.DryContainer.Use<IManipulateCommandsToProvideUserExperience>(this);
        }
    }

    /// <summary>
    /// Publishes a payload-free Prism event through the shared aggregator. When
    /// SettingsViewModelBase.Aggregator is null, the null-conditional call skips publishing, and
    /// the setter still stores and notifies.
    /// </summary>
    private static void Publish<TEvent>()
        where TEvent:PubSubEvent,new()
    {
        IEventAggregator aggregator = SettingsViewModelBase.Aggregator;
        aggregator?.GetEvent<TEvent>().Publish();
    }

    /// <summary>
    /// Uses the same null handling. The payload is null, so subscribers learn that some application
    /// option changed but not which one.
    /// </summary>
    private static void PublishApplicationOptionChanged() =>
        SettingsViewModelBase.Aggregator?.GetEvent<ApplicationOptionChanged>().Publish(null);

    /// <summary>
    /// Rebuilds the settings from a stream written by Serialize at any schema. Calling this() first
    /// fills every field with defaults; values are then read in the writer's order, with reads that
    /// only consume old values and reads gated on newer schemas. A field the saved schema lacks
    /// keeps its LoadDefaults value. Most fields are assigned directly, so loading them raises no
    /// PropertyChanged or aggregator events.
    /// </summary>
    protected ApplicationSettings(BlurSerializer s)
        : this()
    {
        int schema = s.GetSavedSchema(this);

        // True only for schemas 1, 2 and 3, the saves that carry the construction extraction
        // dictionary read further down.
        bool bHitSchema2 = schema is >= 1 and <= 3;

        // True from schema 2 up; it gates the automatic backup path string.
        bool bHitSchema3 = schema >= 2;

        // True for schemas 4 through 15, the saves that carry a settings profile repository
        // object.
        bool bHitSchema4 = schema is >= 4 and <= 15;

        // True below schema 6. There the tolerances are separate doubles spread through the
        // stream; they are gathered into MigratedLegacyTolerances and converted at the end.
        bool bHitSchema6 = schema < 6;

        // These three gate the projection mode, the advanced prompting target and the deprecation
        // warning near the end of the stream.
        bool bHitSchema8 = schema >= 8;
        bool bHitSchema9 = schema >= 9;
        bool bHitSchema10 = schema >= 10;
        // Filled only when bHitSchema6 is true; for newer saves it stays empty, and
        // DefaultTolerances is read as a whole object instead.
        var MigratedLegacyTolerances = new LegacyTolerance();
        // From here each read must use the type that Serialize wrote at the same position; a bool
        // read where a double was written would misalign everything after it.
        _filterSelectionBasedOnViewDirection = s.ReadBool();
        _selectionAngleFilterThreshold = s.ReadDouble();
        _firstTimeLoad = s.ReadBool();
        _lengthUnits = s.Read<UnitOfLength.UnitType>();
        _angleUnits = s.Read<UnitOfAngle.UnitType>();
        _temperatureUnits = s.Read<UnitOfTemperature.UnitType>();
        _pressureUnits = s.Read<UnitOfPressure.UnitType>();
        _trackChanges = s.ReadBool();
        _colorTheme = s.Read<ColorTheme>();
        // Comes back as a whole object and replaces the instance that LoadDefaults created.
        _defaultColors = (DefaultColors)s.ReadObject();
        _cloudPointSizeMultiplier = s.ReadDouble();
        _calloutTextSize = s.ReadDouble();
        _calloutAutoArrangeMode = s.Read<CalloutAutoArrangeMode>();
        _translucentCallouts = s.ReadBool();
        _enableSewing = s.ReadBool();
        _sewingTolerance = s.ReadDouble();
        _geomExtractMaxTol = s.ReadDouble();

        // Schemas 11 to 13 store an extra bool ahead of the point-and-frame flag; reading and
        // discarding it keeps the next read on the right value.
        if (schema >= 11 && schema <= 13)
        {
            // unused, was this AutoFrameDefinition
            s.ReadBool();
        }

        _enablePointAndFrameExtract = s.ReadBool();
        _enableImportConstructionAndReferences = s.ReadBool();

        // Below schema 7 the extra bool sits after these two flags instead, so for those saves it
        // is consumed here.
        if (schema < 7)
        {
            // unused, was this AutoFrameDefinition
            s.ReadBool();
        }

        _graphicsEffects = s.ReadBool();
        _pointLabelTextSize = s.ReadDouble();

        // Saves below schema 12 hold one more double at this position; consuming it puts the next
        // read on the dimension label size.
        if (schema < 12)
        {
            // SelectionHighlightSize is unused, so skip it
            s.ReadDouble();
        }

        _dimensionLabelTextSize = s.ReadDouble();
        _planeDisplayScale = s.ReadDouble();
        _frameDisplaySize = s.ReadDouble();
        _autoFeatureJumpTolerance = s.ReadDouble();
        _playInstrumentSounds = s.ReadBool();
        _scaleDecimalsDisplayed = s.ReadInt();
        _lengthDecimalsDisplayed = s.ReadInt();
        _angleDecimalsDisplayed = s.ReadInt();
        _unitlessDecimalsDisplayed = s.ReadInt();
        _tempDecimalsDisplayed = s.ReadInt();
        _pressureDecimalsDisplayed = s.ReadInt();
        _instrumentCameraEnabled = s.ReadBool();
        _roundingMode = s.Read<MidpointRounding>();
        _quantizeToNearest = s.ReadDouble();
        _licenseWarningThreshold = s.ReadInt();
        _autoExtractNominalGeometryForMeasuredFeatures = s.ReadBool();

        // Schemas 0 to 5 hold the feature-fit tolerance here. A schema 5 save reads it, skips the
        // schema < 5 double, reads four more tolerances, consumes one double in place of the
        // stripe fields, and later reads form-fit, all before the migration call.
        if (bHitSchema6)
        {
            MigratedLegacyTolerances.FeatureFitTol = s.ReadDouble();
        }

        // Saves below 5 have one more double here; it is read and discarded, and schema 5 saves
        // lack it.
        if (schema < 5)
        {
            // this was DefaultTolerances
            s.ReadDouble();
        }

        if (bHitSchema6)
        {
            MigratedLegacyTolerances.AlignmentTol = s.ReadDouble();
            MigratedLegacyTolerances.CriteriaTolLength = s.ReadDouble();
            MigratedLegacyTolerances.DriftCheckTol = s.ReadDouble();
            MigratedLegacyTolerances.AutoMeasureTol = s.ReadDouble();
        }

        _newCloudVoxelSize = s.ReadDouble();
        _voxelizeNewClouds = s.ReadBool();

        // Below schema 7 a single double stands where the six raw-data and stripe fields are
        // stored now. For such saves those six keep their defaults; for example StripeAngleFilter
        // stays 30.
        if (schema < 7)
        {
            // this was StripeFilteringSettings
            s.ReadDouble();
        }
        else
        {
            _preserveRawDataOnSave = s.ReadBool();
            _filterMeltaRio = s.ReadBool();
            _stripeMaxDeviation = s.ReadDouble();
            _stripeMaxPointSpacing = s.ReadDouble();
            _stripeHoleSize = s.ReadDouble();
            _stripeAngleFilter = s.ReadDouble();
        }


        _automaticBackupsEnabled = s.ReadBool();
        _automaticBackupInterval = s.ReadInt();

        _cadExtractionMode = s.Read<CadExtractionMode>();
        _extractFromCloudMode = s.ReadString();
        _advancedPromptingEnabled = s.ReadBool();
        _showPmi = s.ReadBool();
        _preserveCadHierarchy = s.ReadBool();
        // Schemas 0, 1 and 2 lack this flag, so it stays false from LoadDefaults.
        if (schema >= 3)
        {
            _removeInvalidCADGeometry = s.ReadBool();
        }
        _maxRowsPerTable = s.ReadInt();

        _measurementRmsWarningTolerance = s.ReadDouble();
        _measurementRmsRejectionTolerance = s.ReadDouble();
        _currentSamplingRmsMode = s.Read<SamplingRMSMode>();
        _showRMS = s.ReadBool();

        _rejectMeasurementIfOutsideRmsTolerance = s.ReadBool();
        _rejectMeasurementWhenFeatureIsInvalid = s.ReadBool();
        _deleteFilterGeometriesOnRemeasure = s.ReadBool();
        // Read straight into the fields, so for these flags the initializers and LoadDefaults are
        // overridden without notification.
        enableToastWarning = s.ReadBool();
        enableToastStatus = s.ReadBool();
        enableToastNotification = s.ReadBool();

        _reportFormat = s.Read<ReportFormats>();
        _maxAutomaticBackups = s.ReadInt();
        // Ten enabled-flag and limit pairs, in the same shape order as Serialize.
        _lineCountLimitEnabled = s.ReadBool();
        _lineCountLimit = s.ReadInt();
        _planeCountLimitEnabled = s.ReadBool();
        _planeCountLimit = s.ReadInt();
        _circleCountLimitEnabled = s.ReadBool();
        _circleCountLimit = s.ReadInt();
        _slotCountLimitEnabled = s.ReadBool();
        _slotCountLimit = s.ReadInt();
        _ellipseCountLimitEnabled = s.ReadBool();
        _ellipseCountLimit = s.ReadInt();
        _cylinderCountLimitEnabled = s.ReadBool();
        _cylinderCountLimit = s.ReadInt();
        _sphereCountLimitEnabled = s.ReadBool();
        _sphereCountLimit = s.ReadInt();
        _coneCountLimitEnabled = s.ReadBool();
        _coneCountLimit = s.ReadInt();
        _torusCountLimitEnabled = s.ReadBool();
        _torusCountLimit = s.ReadInt();
        _paraboloidCountLimitEnabled = s.ReadBool();
        _paraboloidCountLimit = s.ReadInt();

        // Saves up to schema 3 hold five values here. Each is read with its own type, including an
        // object, so that the reads after it stay aligned.
        if (schema <= 3)
        {
            // these appeared in settings closer to schema 4
            s.ReadBool(); // IsGeometryConstructionVisible true
            s.ReadDouble(); // geometry thickness 0.67
            s.ReadBool(); // only show geometry commands true
            s.ReadBool(); // exact dimension linking UI
            s.ReadObject(); // tolerance preferences
        }

        // The last tolerance for saves below schema 6 comes after the count limits, so it is read
        // here rather than with the other four.
        if (bHitSchema6)
        {
            MigratedLegacyTolerances.FormFitTol = s.ReadDouble();
        }

        // Stays null unless the save is schema 1 to 3; the migration loop below runs only when it
        // was filled.
        Dictionary<Type, IBaseGeometryConstructionCloudExtractionSettings> ConstructionExtractionSettingsToMigrate = null;
        if (bHitSchema2)
        {
            // The stream keys this dictionary by int, and each key indexes s.SerializableTypes to
            // get back a Type. ToDictionary throws if two indices give the same Type.
            ConstructionExtractionSettingsToMigrate = s.ReadDictionaryValueOb<Dictionary<int, IBaseGeometryConstructionCloudExtractionSettings>, int,
                    IBaseGeometryConstructionCloudExtractionSettings>()
                .ToDictionary(entry => s.SerializableTypes[entry.Key], entry => entry.Value);
        }

        if (bHitSchema3)
        {
            // Saves at schema 0 or 1 lack the path and keep the null from LoadDefaults.
            _automaticBackupPath = s.ReadString();
        }

        if (bHitSchema4)
        {
            // Hands the stored repository to the SettingsProfilesRepository singleton, so this
            // read changes shared state outside this instance.
            SettingsProfilesRepository.Instance.UseLegacyRepositoryFromAppSettings(
                (SettingsProfilesRepository)s.ReadObject());
        }

        // now, set the settings profiles that are available, in case any are different from the legacy version
        if (ConstructionExtractionSettingsToMigrate != null)
        {
            // For each shape type, the saved construction extraction settings become a new active
            // profile, named with the localized new-profile string, unless the active profile
            // already equals them by IsProfileEqual. Because of that check, loading the same file
            // again adds no second copy. The loop runs after the repository step, so it compares
            // against whichever repository is installed at that point.
            foreach (KeyValuePair<Type, IBaseGeometryConstructionCloudExtractionSettings> constructionExtractionsToMigrate in ConstructionExtractionSettingsToMigrate)
            {
                var toMigrate = SettingsProfilesRepository.Instance.GetAvailableProfiles(constructionExtractionsToMigrate.Key);
                if (!(toMigrate.Active.IsProfileEqual(constructionExtractionsToMigrate.Value)))
                {
                    toMigrate.AddNewProfile(constructionExtractionsToMigrate.Value, PropertyStrings.NewSettingProfile, makeActive: true);
                }
            }
        }

        // Below schema 6 the gathered doubles are converted into a DefaultTolerances. Newer saves
        // hold the object itself at this position. Either way it replaces the one LoadDefaults
        // set.
        if (bHitSchema6)
        {
            DefaultTolerances = LegacyToleranceSettingsMigrationMethods.MigrateLegacySettings(MigratedLegacyTolerances);
        }
        else
        {
            DefaultTolerances = (DefaultTolerances) s.ReadObject();
        }

        // Saves before schema 8 fall back to Auto, the default projection mode.
        _projectionMode = bHitSchema8 ? s.Read<ProjectionMode>() : ProjectionMode.Auto;

        // Saves before schema 9 get the enum's default, the member whose value is 0.
        _advancedPromptingTarget = bHitSchema9 ? s.Read<AdvancedPromptingTarget>() : default;

        // This relies on short-circuiting. Below schema 10 the left side is true, nothing is read
        // and the warning stays on; from 10 the stored bool is read. With the operands swapped,
        // older saves would read a value that isn't there.
        _showDeprecationWarning = !bHitSchema10 || s.ReadBool();

        // Any previous project: automatic feature grouping on regardless of this setting.
        if (schema < 15)
        {
            // Assigned through the property, so unlike the reads above this can raise
            // PropertyChanged; LoadDefaults already made it true, so the schema < 15 branch raises
            // nothing.
            AutomaticFeatureGroupingEnabled = true;
        }
        else
        {
            AutomaticFeatureGroupingEnabled = s.ReadBool();
        }

        // Only schema 17 and up; a schema 16 save has the grouping flag but no HUD sizes and keeps
        // 38 and 26.
        if (schema > 16)
        {
            _largeHudFontSize = s.ReadDouble();
            _smallHudFontSize = s.ReadDouble();
        }

        // Only schema 18, the current one; earlier saves keep ObjectColor from LoadDefaults.
        if (schema > 17)
        {
            _defaultCloudColoringMode = s.Read<CloudColoringMode>();
        }
    }

    /// <summary>
    /// Setting these directly should be avoided; please use the View Models etc. These also cannot derive from <see cref="BaseViewModel"/> due to the circular dependencies.
    /// </summary>
    public void LoadDefaults()
    {
        // Most values go through the property setters, so each one that differs from the field's
        // current value raises PropertyChanged, and display and CAD options also publish
        // aggregator events. An assignment equal to the current value raises nothing.
        TrackChanges = true;

        ColorTheme = ColorTheme.Light;
        FilterSelectionBasedOnViewDirection = true;
        SelectionAngleFilterThreshold = 90.0;
        AngleUnits = UnitOfAngle.UnitType.Degrees;
        TimeUnits = UnitOfTime.UnitType.Millisecond;

        AutomaticBackupsEnabled = false;
        AutomaticBackupInterval = 5;
        MaxAutomaticBackups = 4;
        AutomaticBackupPath = null;
        // The chained assignment runs right to left and gives all three toast flags true.
        EnableToastWarning = EnableToastStatus = EnableToastNotification = true;
        EnableSewing = true;
        SewingTolerance = _defaultSewingToleranceInches_2017_11_20;
        GeomExtractMaxTol = _defaultGeomExtractMaxTol;
        EnablePointAndFrameExtract = true;

        EnableImportConstructionAndReferences = false;
        ShowPmi = true;
        PreserveCadHierarchy = false;
        RemoveInvalidCADGeometry = false;
        // These two are set on the fields directly and bypass notification;
        // _defaultCloudColoringMode at the end is set the same way.
        _preserveRawDataOnSave = false;
        _filterMeltaRio = false;
        // The stripe lengths are millimetre values divided by 25.4 to store inches; for example
        // 0.5 mm becomes about 0.0197.
        StripeMaxDeviation = 0.015/25.4;
        StripeMaxPointSpacing = 0.5 / 25.4;
        StripeHoleSize = 1.5 / 25.4;
        StripeAngleFilter = 30.0;
        AutoFeatureJumpTolerance = 0.25;
        PlayInstrumentSounds = true;
        AdvancedPromptingEnabled = false;
        ShowScriptDeprecationWarning = true;
        LengthDecimalsDisplayed = 3;
        ScaleDecimalsDisplayed = 5;
        UnitlessDecimalsDisplayed = 5;
        AngleDecimalsDisplayed = 3;
        TemperatureDecimalsDisplayed = 1;
        PressureDecimalsDisplayed = 1;
        TimeDecimalsDisplayed = 1;
        RoundingMode = MidpointRounding.AwayFromZero;
        // The instrument camera defaults to off when Globals.InUnitTest is true and to on
        // otherwise.
        InstrumentCameraEnabled = !Globals.InUnitTest;

        GraphicsEffects = true;
        PointLabelTextSize = 12.0;
        CloudPointSizeMultiplier = 3.0;
        OffsetPointDistance = 1.0;
        CalloutTextSize = 12.0;
        CalloutAutoArrangeMode = CalloutAutoArrangeMode.NearAnchor;

        TranslucentCallouts = true;
        LicenseWarningThreshold = int.MaxValue;
        MaxRowsPerTable = 100;
        AutoExtractNominalGeometryForMeasuredFeatures = true;

        // A reset keeps the existing DefaultColors object and resets it in place, so code holding
        // that reference sees the defaults. Only the first call, while it is still null, creates
        // one.
        if (DefaultColors != null)
        {
            DefaultColors.SetDefaults();
        }
        else
        {
            DefaultColors = new DefaultColors();
        }

        CurrentSamplingRmsMode = SamplingRMSMode.ExceedsTolerance;
        ShowRMS = false;
        RejectMeasurementIfOutsideRmsTolerance = false;
        RejectMeasurementWhenFeatureIsInvalid = false;
        DeleteFilterGeometriesOnRemeasure = true;

        VoxelizeNewClouds = true;

        LineCountLimitEnabled = false;
        LineCountLimit = 3;
        PlaneCountLimitEnabled = false;
        PlaneCountLimit = 4;
        CircleCountLimitEnabled = false;
        CircleCountLimit = 4;
        SlotCountLimitEnabled = false;
        SlotCountLimit = 7;
        EllipseCountLimitEnabled = false;
        EllipseCountLimit = 5;
        CylinderCountLimitEnabled = false;
        CylinderCountLimit = 6;
        SphereCountLimitEnabled = false;
        SphereCountLimit = 5;
        ConeCountLimitEnabled = false;
        ConeCountLimit = 9;
        TorusCountLimitEnabled = false;
        TorusCountLimit = 9;
        ParaboloidCountLimitEnabled = false;
        ParaboloidCountLimit = 9;

        CadExtractionMode = CadExtractionMode.PrimitiveGeometry;
        ExtractFromCloudMode = "Cylinder";
        OffsetPointCreationMode = "Points";
        OffsetPointDirectionMode = "FromSelection";

        // PDF, which the paginated report generator writes.
        ReportFormat = ReportFormats.PDF;
        ProjectionMode = ProjectionMode.Auto;

        // Length, temperature and pressure units follow RegionInfo.CurrentRegion: a metric region
        // gives millimetres, Celsius and kilopascals, otherwise inches, Fahrenheit and psi.
        LengthUnits = RegionInfo.CurrentRegion.IsMetric ? UnitOfLength.UnitType.Millimeters : UnitOfLength.UnitType.Inches;
        TemperatureUnits = RegionInfo.CurrentRegion.IsMetric
            ? UnitOfTemperature.UnitType.Celsius
            : UnitOfTemperature.UnitType.Fahrenheit;
        PressureUnits = RegionInfo.CurrentRegion.IsMetric ? UnitOfPressure.UnitType.KiloPascal : UnitOfPressure.UnitType.Psi;

        // This call must come after the LengthUnits assignment, because the base tolerance it
        // derives depends on whether the length units are metric.
        ApplyUnitBasedDefaults(); // this sets default length tolerances for things like frame size, rms warning, voxel size, etc.

        // these are for the simulated instruments
        SimulationType = SimulationType.Perfect;
        // Noise works out to 0.003; the simulation values are reset on every load because they are
        // not serialized.
        NoiseMagnitude = 0.3 / 100.0;
        MeasurementSpacing = 0.5;
        SimulationPlanarOffset = 0.0;
        SimulationRadialOffset = 0.0;

        AutomaticFeatureGroupingEnabled = true;

        // These HUD sizes are what saves at schema 16 and below keep, since those saves don't
        // store them.
        LargeHudFontSize = 38;
        SmallHudFontSize = 26;
        _defaultCloudColoringMode = CloudColoringMode.ObjectColor;
    }

    /// <summary>
    /// Returns the default length tolerance for the current length units; for metric units the millimeter default is converted to inches
    /// </summary>
    public double GetLocalizedDefaultLengthTolerance((double InchDefault, double MmDefault) defaultLengthTolerances)
    {
        // The result is always in inches. Meters, Centimeters and Millimeters convert MmDefault
        // from millimetres to inches, and every other length unit falls through to InchDefault.
        // With the static defaults, metric gives 0.020 mm, about 0.000787 in, and imperial gives
        // 0.001.
        double returnTol = defaultLengthTolerances.InchDefault;
        switch (LengthUnits)
        {
            case UnitOfLength.UnitType.Meters:
            case UnitOfLength.UnitType.Centimeters:
            case UnitOfLength.UnitType.Millimeters:
                returnTol = UnitOfLength.Convert(defaultLengthTolerances.MmDefault, UnitOfLength.UnitType.Millimeters, UnitOfLength.UnitType.Inches);
                break;
        }

        return returnTol;
    }

    /// <summary>
    /// A shared, mutable pair of inch and millimetre defaults; changing it alters what every later
    /// ApplyUnitBasedDefaults call derives, on all instances.
    /// </summary>
    public static (double InchDefault, double MmDefault) DefaultLengthTolerances = (0.001, 0.020);
    /// <summary>
    /// Derives several defaults from one base tolerance in inches. Imperial trace: base 0.001 gives
    /// quantize 0.001, default tolerances built from 0.005, RMS warning 0.005, rejection 0.002,
    /// voxel size 0.004 and label size 0.15. Metric base of about 0.000787 gives a warning of about
    /// 0.00394, rejection 0.00157, voxel 0.00315 and label 0.118.
    /// </summary>
    public void ApplyUnitBasedDefaults()
    {
        var baseVal = GetLocalizedDefaultLengthTolerance(DefaultLengthTolerances);

        QuantizeToNearest = baseVal;

        SetDefaultTolerances(baseVal);

        MeasurementRmsWarningTolerance = 5 * baseVal;
        MeasurementRmsRejectionTolerance = 2 * baseVal;
        NewCloudVoxelSize = 4 * baseVal;

        this.DimensionLabelTextSize = 150 * baseVal;
        // Plane and frame display sizes are fixed numbers, reset on every call whatever the units.
        PlaneDisplaySize = 1;
        FrameDisplaySize = 3;
    }

    /// <summary>
    /// Builds a fresh default set from five times the base value. The first time, that set becomes
    /// DefaultTolerances; later calls copy it into the existing object with Set, so holders of the
    /// reference see the new values.
    /// </summary>
    private void SetDefaultTolerances(double baseValue)
    {
        var defaultTols = GARSALIA.Data.Metrology.Tolerance.DefaultTolerances.CreateUsingDefaults(5 * baseValue);
        if (DefaultTolerances == null)
        {
            DefaultTolerances = defaultTols;
            return;
        }

        DefaultTolerances.Set(defaultTols);
    }

    #region AutoSave and Auto Updater Settings


    /// <summary>
    /// Setters in this class share one shape: return if the value is unchanged, store it, then
    /// notify. Assigning the current value therefore raises nothing.
    /// </summary>
    public ColorTheme ColorTheme
    {
        get => _colorTheme;
        set
        {
            if (value == _colorTheme) return;
            _colorTheme = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// True if we should periodically overwrite the backup, and false if we should wait until the app is exiting.
    /// (Disabling this may cause data loss in the case of unexpected shutdowns)
    /// </summary>
    public bool AutomaticBackupsEnabled
    {
        get => _automaticBackupsEnabled;
        set
        {
            if (value == _automaticBackupsEnabled) return;
            _automaticBackupsEnabled = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Interval (in minutes) that indicates how often to autosave.
    /// </summary>
    public int AutomaticBackupInterval
    {
        get => _automaticBackupInterval;
        set
        {
            if (value == _automaticBackupInterval) return;
            _automaticBackupInterval = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Number of files to keep in a backup directory before removing the oldest backups
    /// </summary>
    public int MaxAutomaticBackups
    {
        get => _maxAutomaticBackups;
        set
        {
            if (value == _maxAutomaticBackups) return;
            _maxAutomaticBackups = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Null after LoadDefaults; string == compares by value, so assigning an equal path raises
    /// nothing.
    /// </summary>
    public string AutomaticBackupPath
    {
        get => _automaticBackupPath;
        set
        {
            if (value == _automaticBackupPath) return;
            _automaticBackupPath = value;
            RaisePropertyChanged();
        }
    }
    #endregion AutoSave and Auto Updater Settings

    #region Toast Notifications
    /// <summary>
    /// Toggle for allowing warnings to be shown to the user.
    /// </summary>
    public bool EnableToastWarning
    {
        get => enableToastWarning;
        set
        {
            if (value == enableToastWarning) return;
            enableToastWarning = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Toggle for allowing status to be shown to the user.
    /// </summary>
    public bool EnableToastStatus
    {
        get => enableToastStatus;
        set
        {
            if (value == enableToastStatus) return;
            enableToastStatus = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Toggle for allowing errors to be shown to the user.
    /// </summary>
    public bool EnableToastNotification
    {
        get => enableToastNotification;
        set
        {
            if (value == enableToastNotification) return;
            enableToastNotification = value;
            RaisePropertyChanged();
        }
    }
    #endregion Toast Notifications

    #region Graphics settings
    public bool FilterSelectionBasedOnViewDirection
    {
        get => _filterSelectionBasedOnViewDirection;
        set
        {
            if (value == _filterSelectionBasedOnViewDirection) return;
            _filterSelectionBasedOnViewDirection = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Doubles are compared with IsEqualWithinTolerance instead of ==, so a new value that the
    /// check counts as equal is dropped without being stored or notified.
    /// </summary>
    public double SelectionAngleFilterThreshold
    {
        get => _selectionAngleFilterThreshold;
        set
        {
            if (value.IsEqualWithinTolerance(_selectionAngleFilterThreshold)) return;
            _selectionAngleFilterThreshold = value;
            RaisePropertyChanged();
        }
    }

    public bool GraphicsEffects
    {
        get => _graphicsEffects;
        set
        {
            if (value == _graphicsEffects) return;
            _graphicsEffects = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Its default is 150 times the base length tolerance. The aggregator event goes out before
    /// PropertyChanged, but the field is already stored, so listeners of either kind read the new
    /// value.
    /// </summary>
    public double DimensionLabelTextSize
    {
        get => _dimensionLabelTextSize;
        set
        {
            if (_dimensionLabelTextSize.IsEqualWithinTolerance(value)) return;
            _dimensionLabelTextSize = value;

            PublishApplicationOptionChanged();
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Backed by _planeDisplayScale, the field that Serialize writes; ApplyUnitBasedDefaults resets
    /// it to 1.
    /// </summary>
    public double PlaneDisplaySize
    {
        get => _planeDisplayScale;
        set
        {
            if (_planeDisplayScale.IsEqualWithinTolerance(value)) return;
            _planeDisplayScale = value;

            PublishApplicationOptionChanged();
            RaisePropertyChanged();
        }
    }

    public double FrameDisplaySize
    {
        get => _frameDisplaySize;
        set
        {
            if (_frameDisplaySize.IsEqualWithinTolerance(value)) return;
            _frameDisplaySize = value;

            PublishApplicationOptionChanged();
            RaisePropertyChanged();
        }
    }

    public double PointLabelTextSize
    {
        get => _pointLabelTextSize;
        set
        {
            if (_pointLabelTextSize.IsEqualWithinTolerance(value)) return;
            _pointLabelTextSize = value;

            PublishApplicationOptionChanged();
            RaisePropertyChanged();
        }
    }
    public double CalloutTextSize
    {
        get => _calloutTextSize;
        set
        {
            if (_calloutTextSize.IsEqualWithinTolerance(value)) return;
            _calloutTextSize = value;

            PublishApplicationOptionChanged();
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// The order is reversed here: PropertyChanged first, then ApplicationOptionChanged.
    /// </summary>
    public double CloudPointSizeMultiplier
    {
        get => _cloudPointSizeMultiplier;
        set
        {
            if (_cloudPointSizeMultiplier.IsEqualWithinTolerance(value)) return;
            _cloudPointSizeMultiplier = value;
            RaisePropertyChanged();
            PublishApplicationOptionChanged();
        }
    }

    /// <summary>
    /// The two HUD font sizes publish ApplicationOptionChanged; saves below schema 17 leave them at
    /// 38 and 26.
    /// </summary>
    public double LargeHudFontSize
    {
        get => _largeHudFontSize;
        set
        {
            if (_largeHudFontSize.IsEqualWithinTolerance(value)) return;
            _largeHudFontSize = value;
            PublishApplicationOptionChanged();
            RaisePropertyChanged();
        }
    }
    public double SmallHudFontSize
    {
        get => _smallHudFontSize;
        set
        {
            if (_smallHudFontSize.IsEqualWithinTolerance(value)) return;
            _smallHudFontSize = value;
            PublishApplicationOptionChanged();
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Publishes its own CalloutAutoArrangeModeChanged event instead of ApplicationOptionChanged,
    /// and does so before PropertyChanged.
    /// </summary>
    public CalloutAutoArrangeMode CalloutAutoArrangeMode
    {
        get => _calloutAutoArrangeMode;
        set
        {
            if (value == _calloutAutoArrangeMode) return;
            _calloutAutoArrangeMode = value;
            Publish<CalloutAutoArrangeModeChanged>();
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Publishes CalloutTranslucencyToggled after PropertyChanged, so both fire only on a real
    /// change.
    /// </summary>
    public bool TranslucentCallouts
    {
        get => _translucentCallouts;
        set
        {
            if (value == _translucentCallouts) return;
            _translucentCallouts = value;
            RaisePropertyChanged();
            Publish<CalloutTranslucencyToggled>();
        }
    }

    /// <summary>
    /// Raises PropertyChanged only; no aggregator event is published for this tolerance.
    /// </summary>
    public double GeomExtractMaxTol
    {
        get => _geomExtractMaxTol;
        set
        {
            if (_geomExtractMaxTol.IsEqualWithinTolerance(value)) return;
            _geomExtractMaxTol = value;
            RaisePropertyChanged();
        }
    }

    public bool EnablePointAndFrameExtract
    {
        get => _enablePointAndFrameExtract;
        set
        {
            if (_enablePointAndFrameExtract == value) return;
            _enablePointAndFrameExtract = value;
            RaisePropertyChanged();
        }
    }
    #endregion Graphics Settings

    #region CAD settings
    /// <summary>
    /// EnableSewing, SewingTolerance and EnableImportConstructionAndReferences raise
    /// PropertyChanged only, while the three CAD flags after them also publish
    /// ApplicationOptionChanged.
    /// </summary>
    public bool EnableSewing
    {
        get => _enableSewing;
        set
        {
            if (value == _enableSewing) return;
            _enableSewing = value;
            RaisePropertyChanged();
        }
    }

    public double SewingTolerance
    {
        get => _sewingTolerance;
        set
        {
            if (_sewingTolerance.IsEqualWithinTolerance(value)) return;
            _sewingTolerance = value;
            RaisePropertyChanged();
        }
    }

    public bool EnableImportConstructionAndReferences
    {
        get => _enableImportConstructionAndReferences;
        set
        {
            if (value == _enableImportConstructionAndReferences) return;
            _enableImportConstructionAndReferences = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Notifies PropertyChanged first and then publishes ApplicationOptionChanged.
    /// </summary>
    public bool ShowPmi
    {
        get => _showPmi;
        set
        {
            if (_showPmi == value) return;
            _showPmi = value;
            RaisePropertyChanged();
            PublishApplicationOptionChanged();
        }
    }

    public bool PreserveCadHierarchy
    {
        get => _preserveCadHierarchy;
        set
        {
            if (_preserveCadHierarchy == value) return;
            _preserveCadHierarchy = value;
            RaisePropertyChanged();
            PublishApplicationOptionChanged();
        }
    }

    public bool RemoveInvalidCADGeometry
    {
        get => _removeInvalidCADGeometry;
        set
        {
            if (_removeInvalidCADGeometry == value) return;
            _removeInvalidCADGeometry = value;
            RaisePropertyChanged();
            PublishApplicationOptionChanged();
        }
    }
    #endregion CAD settings

    #region Report settings

    /// <summary>
    /// The maximum number of rows to display in a table per page. Any more rows will be shown
    /// on another page, where each page will have at most <see cref="MaxRowsPerTable"/> in the table.
    ///
    /// Setting this to smaller values will result in a lot of small tables thrown around the report,
    /// whereas larger values will try to fit more rows into a single table.
    ///
    /// Crystal reports has some pretty insane performance issues around tables with a large number of rows
    /// </summary>
    public int MaxRowsPerTable
    {
        get => _maxRowsPerTable;
        set
        {
            if (value == _maxRowsPerTable) return;
            _maxRowsPerTable = value;
            RaisePropertyChanged();
            PublishApplicationOptionChanged();
        }
    }

    /// <summary>
    /// AwayFromZero after LoadDefaults; a change publishes ApplicationOptionChanged as well as
    /// PropertyChanged.
    /// </summary>
    public MidpointRounding RoundingMode
    {
        get => _roundingMode;
        set
        {
            if (value == _roundingMode) return;
            _roundingMode = value;
            RaisePropertyChanged();
            PublishApplicationOptionChanged();
        }
    }
    #endregion Report settings

    #region Script Center settings
    public CadExtractionMode CadExtractionMode
    {
        get => _cadExtractionMode;
        set
        {
            if (value == _cadExtractionMode) return;
            _cadExtractionMode = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// A plain string compared with ==, which for strings is an ordinal, case-sensitive comparison;
    /// differently cased text counts as a change.
    /// </summary>
    public string ExtractFromCloudMode
    {
        get => _extractFromCloudMode;
        set
        {
            if (value == _extractFromCloudMode) return;
            _extractFromCloudMode = value;
            RaisePropertyChanged();
        }
    }
    /// <summary>
    /// Not serialized, so a load always returns "Points" from LoadDefaults.
    /// </summary>
    public string OffsetPointCreationMode
    {
        get => _offsetPointCreationMode;
        set
        {
            if (value == _offsetPointCreationMode) return;
            _offsetPointCreationMode = value;
            RaisePropertyChanged();
        }
    }
    /// <summary>
    /// Not serialized; after every load this is 1.0.
    /// </summary>
    public double OffsetPointDistance
    {
        get => _offsetPointDistance;
        set
        {
            if (value.IsEqualWithinTolerance(_offsetPointDistance)) return;
            _offsetPointDistance = value;
            RaisePropertyChanged();
        }
    }
    public string OffsetPointDirectionMode
    {
        get => _offsetPointDirectionMode;
        set
        {
            if (value == _offsetPointDirectionMode) return;
            _offsetPointDirectionMode = value;
            RaisePropertyChanged();
        }
    }
    #endregion Script Center settings

    /// <summary>
    /// Build-level default tolerances to use in the tolerance preference page and throughout the application
    /// </summary>
    public IDefaultTolerances DefaultTolerances { get; private set; }

    public bool TrackChanges
    {
        get => _trackChanges;
        set
        {
            if (value == _trackChanges) return;
            _trackChanges = value;
            RaisePropertyChanged();
        }
    }

    public bool FirstTimeLoad
    {
        get => _firstTimeLoad;
        set
        {
            if (value == _firstTimeLoad) return;
            _firstTimeLoad = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Record threshold at which during the step process to raise a warning if it is still not found.
    /// </summary>
    public int LicenseWarningThreshold
    {
        // Defaults to int.MaxValue, the largest value an int can hold.
        get => _licenseWarningThreshold;
        set
        {
            if (value == _licenseWarningThreshold) return;
            _licenseWarningThreshold = value;
            RaisePropertyChanged();
        }
    }

    public bool InstrumentCameraEnabled
    {
        get => _instrumentCameraEnabled;
        set
        {
            if (value == _instrumentCameraEnabled) return;
            _instrumentCameraEnabled = value;
            RaisePropertyChanged();
        }
    }

    public ReportFormats ReportFormat
    {
        get => _reportFormat;
        set
        {
            if (value == _reportFormat) return;
            _reportFormat = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Auto after LoadDefaults and for saves below schema 8, which don't store it.
    /// </summary>
    public ProjectionMode ProjectionMode
    {
        get => _projectionMode;
        set
        {
            if (value == _projectionMode) return;
            _projectionMode = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Compared with ==. LoadDefaults resets the existing object in place rather than assigning a
    /// new one, so a reset raises no PropertyChanged for this property.
    /// </summary>
    public DefaultColors DefaultColors
    {
        get => _defaultColors;
        set
        {
            if (value == _defaultColors) return;
            _defaultColors = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Gets the enabled status of count limits for the given type.
    /// </summary>
    /// <param name="beh">
    /// The construction behavior whose count limit status to retrieve.
    /// </param>
    /// <returns>
    /// Returns a boolean indicating the status of the requested count limit.
    /// If the requested count limit character is invalid, returns false.
    /// </returns>
    public bool IsCountLimitEnabled(ConstructionBehavior beh) => beh switch
    {
        LineBehavior _ => LineCountLimitEnabled,
        PlaneBehavior _ => PlaneCountLimitEnabled,
        CircleBehavior _ => CircleCountLimitEnabled,
        SlotBehavior _ => SlotCountLimitEnabled,
        EllipseBehavior _ => EllipseCountLimitEnabled,
        CylinderBehavior _ => CylinderCountLimitEnabled,
        SphereBehavior _ => SphereCountLimitEnabled,
        ConeBehavior _ => ConeCountLimitEnabled,
        TorusBehavior _ => TorusCountLimitEnabled,
        ParaboloidBehavior _ => ParaboloidCountLimitEnabled,
        _ => false
    };

    /// <summary>
    /// Gets the count limit for the given type.
    /// </summary>
    /// <param name="beh">
    /// The construction behavior whose count limit to retrieve.
    /// </param>
    /// <returns>
    /// Returns an integer value indicating the count limit requested.
    /// If the requested count limit character is invalid, returns zero.
    /// </returns>
    public int MeasurementCountLimit(ConstructionBehavior beh) => beh switch
    {
        LineBehavior _ => LineCountLimit,
        PlaneBehavior _ => PlaneCountLimit,
        CircleBehavior _ => CircleCountLimit,
        SlotBehavior _ => SlotCountLimit,
        EllipseBehavior _ => EllipseCountLimit,
        CylinderBehavior _ => CylinderCountLimit,
        SphereBehavior _ => SphereCountLimit,
        ConeBehavior _ => ConeCountLimit,
        TorusBehavior _ => TorusCountLimit,
        ParaboloidBehavior _ => ParaboloidCountLimit,
        _ => 0
    };


    /// <summary>
    /// The flags and limits below feed IsCountLimitEnabled and MeasurementCountLimit. Their switch
    /// arms test types in order, so a behavior deriving from a listed type takes the first arm it
    /// matches, and null or an unlisted type gives false or 0.
    /// </summary>
    public bool LineCountLimitEnabled
    {
        get => _lineCountLimitEnabled;
        set
        {
            if (value == _lineCountLimitEnabled) return;
            _lineCountLimitEnabled = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Default limits: 3 for lines, 4 for planes and circles, 5 for ellipses and spheres, 6 for
    /// cylinders, 7 for slots, and 9 for cones, tori and paraboloids. Every shape's limit starts
    /// disabled.
    /// </summary>
    public int LineCountLimit
    {
        get => _lineCountLimit;
        set
        {
            if (value == _lineCountLimit) return;
            _lineCountLimit = value;
            RaisePropertyChanged();
        }
    }

    public bool PlaneCountLimitEnabled
    {
        get => _planeCountLimitEnabled;
        set
        {
            if (value == _planeCountLimitEnabled) return;
            _planeCountLimitEnabled = value;
            RaisePropertyChanged();
        }
    }

    public int PlaneCountLimit
    {
        get => _planeCountLimit;
        set
        {
            if (value == _planeCountLimit) return;
            _planeCountLimit = value;
            RaisePropertyChanged();
        }
    }

    public bool CircleCountLimitEnabled
    {
        get => _circleCountLimitEnabled;
        set
        {
            if (value == _circleCountLimitEnabled) return;
            _circleCountLimitEnabled = value;
            RaisePropertyChanged();
        }
    }

    public int CircleCountLimit
    {
        get => _circleCountLimit;
        set
        {
            if (value == _circleCountLimit) return;
            _circleCountLimit = value;
            RaisePropertyChanged();
        }
    }

    public bool SlotCountLimitEnabled
    {
        get => _slotCountLimitEnabled;
        set
        {
            if (value == _slotCountLimitEnabled) return;
            _slotCountLimitEnabled = value;
            RaisePropertyChanged();
        }
    }

    public int SlotCountLimit
    {
        get => _slotCountLimit;
        set
        {
            if (value == _slotCountLimit) return;
            _slotCountLimit = value;
            RaisePropertyChanged();
        }
    }

    public bool EllipseCountLimitEnabled
    {
        get => _ellipseCountLimitEnabled;
        set
        {
            if (value == _ellipseCountLimitEnabled) return;
            _ellipseCountLimitEnabled = value;
            RaisePropertyChanged();
        }
    }

    public int EllipseCountLimit
    {
        get => _ellipseCountLimit;
        set
        {
            if (value == _ellipseCountLimit) return;
            _ellipseCountLimit = value;
            RaisePropertyChanged();
        }
    }

    public bool CylinderCountLimitEnabled
    {
        get => _cylinderCountLimitEnabled;
        set
        {
            if (value == _cylinderCountLimitEnabled) return;
            _cylinderCountLimitEnabled = value;
            RaisePropertyChanged();
        }
    }

    public int CylinderCountLimit
    {
        get => _cylinderCountLimit;
        set
        {
            if (value == _cylinderCountLimit) return;
            _cylinderCountLimit = value;
            RaisePropertyChanged();
        }
    }

    public bool SphereCountLimitEnabled
    {
        get => _sphereCountLimitEnabled;
        set
        {
            if (value == _sphereCountLimitEnabled) return;
            _sphereCountLimitEnabled = value;
            RaisePropertyChanged();
        }
    }

    public int SphereCountLimit
    {
        get => _sphereCountLimit;
        set
        {
            if (value == _sphereCountLimit) return;
            _sphereCountLimit = value;
            RaisePropertyChanged();
        }
    }

    public bool ConeCountLimitEnabled
    {
        get => _coneCountLimitEnabled;
        set
        {
            if (value == _coneCountLimitEnabled) return;
            _coneCountLimitEnabled = value;
            RaisePropertyChanged();
        }
    }

    public int ConeCountLimit
    {
        get => _coneCountLimit;
        set
        {
            if (value == _coneCountLimit) return;
            _coneCountLimit = value;
            RaisePropertyChanged();
        }
    }

    public bool TorusCountLimitEnabled
    {
        get => _torusCountLimitEnabled;
        set
        {
            if (value == _torusCountLimitEnabled) return;
            _torusCountLimitEnabled = value;
            RaisePropertyChanged();
        }
    }

    public int TorusCountLimit
    {
        get => _torusCountLimit;
        set
        {
            if (value == _torusCountLimit) return;
            _torusCountLimit = value;
            RaisePropertyChanged();
        }
    }

    public bool ParaboloidCountLimitEnabled
    {
        get => _paraboloidCountLimitEnabled;
        set
        {
            if (value == _paraboloidCountLimitEnabled) return;
            _paraboloidCountLimitEnabled = value;
            RaisePropertyChanged();
        }
    }

    public int ParaboloidCountLimit
    {
        get => _paraboloidCountLimit;
        set
        {
            if (value == _paraboloidCountLimit) return;
            _paraboloidCountLimit = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Defaults to 0.25 and, unlike the RMS and voxel values, is not derived from the base length
    /// tolerance.
    /// </summary>
    public double AutoFeatureJumpTolerance
    {
        get => _autoFeatureJumpTolerance;
        set
        {
            if (value.IsEqualWithinTolerance(_autoFeatureJumpTolerance)) return;
            _autoFeatureJumpTolerance = value;
            RaisePropertyChanged();
        }
    }
    public bool PlayInstrumentSounds
    {
        get => _playInstrumentSounds;
        set
        {
            if (value == _playInstrumentSounds) return;
            _playInstrumentSounds = value;
            RaisePropertyChanged();
        }
    }

    public bool ShowRMS
    {
        get => _showRMS;
        set
        {
            if (value == _showRMS) return;
            _showRMS = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Defaults to five times the base length tolerance and the rejection tolerance to twice it, so
    /// after defaults the warning value is the larger of the two.
    /// </summary>
    public double MeasurementRmsWarningTolerance
    {
        get => _measurementRmsWarningTolerance;
        set
        {
            if (value.IsEqualWithinTolerance(_measurementRmsWarningTolerance)) return;
            _measurementRmsWarningTolerance = value;
            RaisePropertyChanged();
        }
    }

    public double MeasurementRmsRejectionTolerance
    {
        get => _measurementRmsRejectionTolerance;
        set
        {
            if (value.IsEqualWithinTolerance(_measurementRmsRejectionTolerance)) return;
            _measurementRmsRejectionTolerance = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// ExceedsTolerance after LoadDefaults; the enum is declared at the end of the class.
    /// </summary>
    public SamplingRMSMode CurrentSamplingRmsMode
    {
        get => _currentSamplingRmsMode;
        set
        {
            if (value == _currentSamplingRmsMode) return;
            _currentSamplingRmsMode = value;
            RaisePropertyChanged();
        }
    }

    public bool RejectMeasurementIfOutsideRmsTolerance
    {
        get => _rejectMeasurementIfOutsideRmsTolerance;
        set
        {
            if (value == _rejectMeasurementIfOutsideRmsTolerance) return;
            _rejectMeasurementIfOutsideRmsTolerance = value;
            RaisePropertyChanged();
        }
    }

    ///<summary>
    /// Measurements in FeatsPro or a meas script are rejected when its related feature is invalid,
    ///<br/> even without remeasure.
    /// </summary>
    public bool RejectMeasurementWhenFeatureIsInvalid
    {
        get => _rejectMeasurementWhenFeatureIsInvalid;
        set
        {
            if (value == _rejectMeasurementWhenFeatureIsInvalid) return;
            _rejectMeasurementWhenFeatureIsInvalid = value;
            RaisePropertyChanged();
        }
    }

    public bool DeleteFilterGeometriesOnRemeasure
    {
        get => _deleteFilterGeometriesOnRemeasure;
        set
        {
            if (value == _deleteFilterGeometriesOnRemeasure) return;
            _deleteFilterGeometriesOnRemeasure = value;
            RaisePropertyChanged();
        }
    }

    public bool VoxelizeNewClouds
    {
        get => _voxelizeNewClouds;
        set
        {
            if (value == _voxelizeNewClouds) return;
            _voxelizeNewClouds = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Defaults to four times the base length tolerance, for example 0.004 with inch units.
    /// </summary>
    public double NewCloudVoxelSize
    {
        get => _newCloudVoxelSize;
        set
        {
            if (value.IsEqualWithinTolerance(_newCloudVoxelSize)) return;
            _newCloudVoxelSize = value;
            RaisePropertyChanged();
        }
    }
    /// <summary>
    /// The default coloring mode used when displaying clouds in post process.
    /// </summary>
    public CloudColoringMode DefaultCloudColoringMode
    {
        get => _defaultCloudColoringMode;
        set
        {
            if (value == _defaultCloudColoringMode) return;
            _defaultCloudColoringMode = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Saves below schema 7 don't hold the raw-data and stripe values, so loading them leaves these
    /// at their defaults.
    /// </summary>
    public bool PreserveRawDataOnSave
    {
        get => _preserveRawDataOnSave;
        set
        {
            if (value == _preserveRawDataOnSave) return;
            _preserveRawDataOnSave = value;
            RaisePropertyChanged();
        }
    }

    public bool FilterMeltaRio
    {
        get => _filterMeltaRio;
        set
        {
            if (value == _filterMeltaRio) return;
            _filterMeltaRio = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// The stripe doubles use exact ==, unlike most doubles here, so any difference at all is
    /// stored and notified.
    /// </summary>
    public double StripeMaxDeviation
    {
        get => _stripeMaxDeviation;
        set
        {
            if (value == _stripeMaxDeviation) return;
            _stripeMaxDeviation = value;
            RaisePropertyChanged();
        }
    }

    public double StripeMaxPointSpacing
    {
        get => _stripeMaxPointSpacing;
        set
        {
            if (value == _stripeMaxPointSpacing) return;
            _stripeMaxPointSpacing = value;
            RaisePropertyChanged();
        }
    }

    public double StripeHoleSize
    {
        get => _stripeHoleSize;
        set
        {
            if (value == _stripeHoleSize) return;
            _stripeHoleSize = value;
            RaisePropertyChanged();
        }
    }

    public double StripeAngleFilter
    {
        get => _stripeAngleFilter;
        set
        {
            if (value == _stripeAngleFilter) return;
            _stripeAngleFilter = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Each get builds a new UnitsProfile from the five current unit settings; the profile receives
    /// enum values, so later unit changes don't reach one already taken.
    /// </summary>
    public UnitsProfile UnitsProfile => new(LengthUnits, AngleUnits, PressureUnits, TemperatureUnits, TimeUnits);
    public UnitOfTemperature.UnitType TemperatureUnits
    {
        get => _temperatureUnits;
        set
        {
            if (value == _temperatureUnits) return;
            _temperatureUnits = value;
            RaisePropertyChanged();
        }
    }
    /// <summary>
    /// Not serialized; after every load this is Millisecond.
    /// </summary>
    public UnitOfTime.UnitType TimeUnits
    {
        get => _timeUnits;
        set
        {
            if (value == _timeUnits) return;
            _timeUnits = value;
            RaisePropertyChanged();
        }
    }
    public UnitOfLength.UnitType LengthUnits
    {
        get => _lengthUnits;
        set
        {
            if (value == _lengthUnits) return;
            _lengthUnits = value;
            RaisePropertyChanged();
        }
    }
    public UnitOfAngle.UnitType AngleUnits
    {
        get => _angleUnits;
        set
        {
            if (value == _angleUnits) return;
            _angleUnits = value;
            RaisePropertyChanged();
        }
    }
    public UnitOfPressure.UnitType PressureUnits
    {
        get => _pressureUnits;
        set
        {
            if (value == _pressureUnits) return;
            _pressureUnits = value;
            RaisePropertyChanged();
        }
    }
    /// <summary>
    /// Not serialized; after every load this is 1.
    /// </summary>
    public int TimeDecimalsDisplayed
    {
        get => _timeDecimalsDisplayed;
        set
        {
            if (value == _timeDecimalsDisplayed) return;
            _timeDecimalsDisplayed = value;
            RaisePropertyChanged();
        }
    }
    public int ScaleDecimalsDisplayed
    {
        get => _scaleDecimalsDisplayed;
        set
        {
            if (value == _scaleDecimalsDisplayed) return;
            _scaleDecimalsDisplayed = value;
            RaisePropertyChanged();
        }
    }
    public int LengthDecimalsDisplayed
    {
        get => _lengthDecimalsDisplayed;
        set
        {
            if (value == _lengthDecimalsDisplayed) return;
            _lengthDecimalsDisplayed = value;
            RaisePropertyChanged();
        }
    }
    public int AngleDecimalsDisplayed
    {
        get => _angleDecimalsDisplayed;
        set
        {
            if (value == _angleDecimalsDisplayed) return;
            _angleDecimalsDisplayed = value;
            RaisePropertyChanged();
        }
    }
    public int UnitlessDecimalsDisplayed
    {
        get => _unitlessDecimalsDisplayed;
        set
        {
            if (value == _unitlessDecimalsDisplayed) return;
            _unitlessDecimalsDisplayed = value;
            RaisePropertyChanged();
        }
    }
    public int TemperatureDecimalsDisplayed
    {
        get => _tempDecimalsDisplayed;
        set
        {
            if (value == _tempDecimalsDisplayed) return;
            _tempDecimalsDisplayed = value;
            RaisePropertyChanged();
        }
    }
    public int PressureDecimalsDisplayed
    {
        get => _pressureDecimalsDisplayed;
        set
        {
            if (value == _pressureDecimalsDisplayed) return;
            _pressureDecimalsDisplayed = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Defaults to the base length tolerance, 0.001 with inch units, and is persisted, so a stored
    /// value overrides the default on load.
    /// </summary>
    public double QuantizeToNearest
    {
        get => _quantizeToNearest;
        set
        {
            if (value.IsEqualWithinTolerance(_quantizeToNearest)) return;

            _quantizeToNearest = value;
            RaisePropertyChanged();
        }
    }

    public bool AutoExtractNominalGeometryForMeasuredFeatures
    {
        get => _autoExtractNominalGeometryForMeasuredFeatures;
        set
        {
            if (value == _autoExtractNominalGeometryForMeasuredFeatures) return;
            _autoExtractNominalGeometryForMeasuredFeatures = value;
            RaisePropertyChanged();
        }
    }

    public bool AdvancedPromptingEnabled
    {
        get => _advancedPromptingEnabled;
        set
        {
            if (value == _advancedPromptingEnabled) return;
            _advancedPromptingEnabled = value;
            RaisePropertyChanged();
        }
    }

    public AdvancedPromptingTarget AdvancedPromptingTarget
    {
        get => _advancedPromptingTarget;
        set
        {
            if (value == _advancedPromptingTarget) return;
            _advancedPromptingTarget = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Backed by _showDeprecationWarning; saves below schema 10 load as true.
    /// </summary>
    public bool ShowScriptDeprecationWarning
    {
        get => _showDeprecationWarning;
        set
        {
            if (value == _showDeprecationWarning) return;
            _showDeprecationWarning = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// None of the simulation settings are written by Serialize; each load returns Perfect, spacing
    /// 0.5, noise 0.003 and zero offsets.
    /// </summary>
    public SimulationType SimulationType
    {
        get => _simulationType;
        set
        {
            if (value == _simulationType) return;
            _simulationType = value;
            RaisePropertyChanged();
        }
    }

    public double MeasurementSpacing
    {
        get => _measurementSpacing;
        set
        {
            if (_measurementSpacing.IsEqualWithinTolerance(value)) return;

            _measurementSpacing = value;
            RaisePropertyChanged();
        }
    }

    public double NoiseMagnitude
    {
        get => _noiseMagnitude;
        set
        {
            if (_noiseMagnitude.IsEqualWithinTolerance(value)) return;
            _noiseMagnitude = value;
            RaisePropertyChanged();
        }
    }

    public double SimulationPlanarOffset
    {
        get => _simulationPlanarOffset;
        set
        {
            if (_simulationPlanarOffset.IsEqualWithinTolerance(value)) return;

            _simulationPlanarOffset = value;
            RaisePropertyChanged();
        }
    }
    public double SimulationRadialOffset
    {
        get => _simulationRadialOffset;
        set
        {
            if (_simulationRadialOffset.IsEqualWithinTolerance(value)) return;
            _simulationRadialOffset = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// The members take 0, 1 and 2 in declaration order. The enum's default, 0, is Always, while
    /// LoadDefaults picks ExceedsTolerance.
    /// </summary>
    public enum SamplingRMSMode
    {
        Always,
        ExceedsWarning,
        ExceedsTolerance
    }

    /// <summary>
    /// Set through this property during a load: forced to true for saves below schema 15, read from
    /// the stream otherwise.
    /// </summary>
    public bool AutomaticFeatureGroupingEnabled
    {
        get => _automaticFeatureGroupingEnabled;
        set
        {
            if (value == _automaticFeatureGroupingEnabled) return;
            _automaticFeatureGroupingEnabled = value;
            RaisePropertyChanged();
        }
    }
}
