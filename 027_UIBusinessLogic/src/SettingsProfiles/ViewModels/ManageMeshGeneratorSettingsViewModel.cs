/*
 * Exposes each setting of a MeshGeneratorSettings profile as a bindable display object for the
 * settings page. Every getter builds its wrapper on first access and caches it in a field. Each
 * wrapper reads through _settings, which casts SelectedProfile.Profile each time it is evaluated,
 * so values come from whichever profile is selected when a lambda runs, not when the wrapper was
 * built. User edits are sent back through CommandToChangeSettingProfileValue, keyed by the
 * settings member name. The Refine and Reduce switches control when their dependent numeric values
 * are shown and enabled, and most stepped numbers are exposed as a UnitlessIterator wrapped around
 * a UnitlessValue.
 */
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;
using System.Collections.Generic;
using System.Composition;
using GARSALIA.Core.Interfaces;
using GARSALIA.Meshing.Reshaper;

namespace UI.BusinessLogic.SettingsProfiles.ViewModels;

/// <summary>
/// This type is used to manage settings profiles specific to the mesh generator
/// </summary>
[Export]
public class ManageMeshGeneratorSettingsViewModel : ManageSettingsProfilesViewModel
{
    #region Fields

    /// <summary>
    /// Each backing field stays null until its property getter first runs, and no shown code sets
    /// any of them back to null, so each wrapper is built once per view model instance.
    /// </summary>
    private LengthValue? _averageEdgeLength;
    private LengthValue? _smallestHoleDiameter;
    private BoolValue? _ignoreScanDirection;
    private UnitlessValue? _smoothingDistanceFactor;
    /// <summary>
    /// Built in the SmoothingDistanceFactor getter together with _smoothingDistanceFactor; no
    /// property here returns it.
    /// </summary>
    private UnitlessIterator? _smoothingDistanceIterator;
    private BoolValue? _borderImprovement;
    /// <summary>
    /// _smoothing is only assigned inside the Smoothing getter, which tests _smoothingIterator
    /// instead, so the two fields are always set together.
    /// </summary>
    private UnitlessValue? _smoothing;
    private UnitlessIterator? _smoothingIterator;
    private SelectableValue<MeshHoleFillMethod>? _fillNonRegularHoles;
    private UnitlessValue? _maximalHoleElongationRatio;
    private BoolValue? _refine;
    private UnitlessValue? _refineMaxDeviation;
    private UnitlessIterator? _refineMaxDIterator;
    private UnitlessValue? _distanceWrongPoint;
    private UnitlessIterator? _distanceWrongPointIterator;
    private BoolValue? _reduce;
    private UnitlessValue? _reduceMaxDeviation;
    private UnitlessIterator? _reduceMaxDIterator;
    private UnitlessValue? _reduceMaxEdgeLength;
    private UnitlessIterator? _reduceMaxEdgeLengthIterator;

    #endregion

    #region Properties

    /// <inheritdoc />
    protected override string TypeName => Strings.Mesh;

    /// <summary>
    /// The order of this list is the order in which FillNonRegularHoles offers its choices; the
    /// list is read through a lambda, so the selectable value sees its current contents.
    /// </summary>
    private readonly List<MeshHoleFillMethod> _fillMethods =
    [
        MeshHoleFillMethod.FillAll,
        MeshHoleFillMethod.FillIrregular,
        MeshHoleFillMethod.FillNot
    ];

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of <see cref="ManageMeshGeneratorSettingsViewModel"/>
    /// </summary>
    public ManageMeshGeneratorSettingsViewModel() : base(typeof(MeshGeneratorSettings), (IFacade?)null)
    {
    }

    /// <summary>
    /// Initializes a new instance of <see cref="ManageMeshGeneratorSettingsViewModel"/>
    /// </summary>
    /// <param name="facade">The data model facade</param>
    /// <param name="managedSettingsObjects">The settings object that's managed by this type</param>
    /// <param name="toRefresh">The parent that this view model is being displayed on (generally an actual page)</param>
    public ManageMeshGeneratorSettingsViewModel(IFacade facade, ISettingsProfile managedSettingsObjects, IRefreshable toRefresh) : base(typeof(MeshGeneratorSettings), managedSettingsObjects, toRefresh, facade)
    {
    }

    /// <summary>
    /// Initializes a new instance of <see cref="ManageMeshGeneratorSettingsViewModel"/>
    /// </summary>
    /// <param name="viewModels">The view models to nest and manage here</param>
    public ManageMeshGeneratorSettingsViewModel(IManageSettingsProfilesViewModel[] viewModels) : base(typeof(MeshGeneratorSettings), viewModels)
    {
    }

    #endregion

    /// <summary>
    /// The main settings object
    /// </summary>
    private MeshGeneratorSettings _settings => (MeshGeneratorSettings) SelectedProfile.Profile;

    /// <summary>
    /// The average edge length
    /// </summary>
    [Refreshable]
    public LengthValue AverageEdgeLength
    {
        // Lazy creation: the first read builds the wrapper, and later reads return the same
        // instance, so bindings and commands attached to it stay valid.
        get
        {
            if (_averageEdgeLength == null)
            {
                // Facade is passed as a lambda, not as a value, so the wrapper reads the facade
                // whenever it needs it; the parameterless constructor passes a null facade to the
                // base.
                _averageEdgeLength = new LengthValue(() => Facade, () => PropertyStrings.AverageEdgeLength, DisplayPropertyTooltip.AverageEdgeLengthTooltip)
                {
                    DataSource = () => _settings.AverageEdgeLength,
                    CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(MeshGeneratorSettings.AverageEdgeLength), val)
                };
            }

            return _averageEdgeLength;
        }
    }

    /// <summary>
    /// The smallest hold diameter
    /// </summary>
    [Refreshable]
    public LengthValue SmallestHoleDiameter
    {
        get
        {
            if (_smallestHoleDiameter == null)
            {
                // MinValue = 0 sets only a lower bound; no MaxValue is given, so the diameter has
                // no upper limit here.
                _smallestHoleDiameter = new LengthValue(() => Facade, () => PropertyStrings.SmallestHoleDiameter, DisplayPropertyTooltip.MeshSmallestHoldDiameterTooltip) {MinValue = 0,
                    DataSource = () => _settings.SmallestHoleDiameter,
                    CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(MeshGeneratorSettings.SmallestHoleDiameter), val)
                };
            }

            return _smallestHoleDiameter;
        }
    }

    /// <summary>
    /// Whether or not to ignore the scan direction
    /// </summary>
    [Refreshable]
    public BoolValue IgnoreScanDirection
    {
        get
        {
            if (_ignoreScanDirection == null)
            {
                // Unlike the length and unitless wrappers, BoolValue is built without the facade,
                // only a label and a tooltip.
                _ignoreScanDirection = new BoolValue(() => PropertyStrings.IgnoreScanDirections, DisplayPropertyTooltip.IgnoreScanDirectionTooltip)
                {
                    DataSource = () => _settings.IgnoreScanDirection,
                    CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(MeshGeneratorSettings.IgnoreScanDirection), val)
                };
            }

            return _ignoreScanDirection;
        }
    }

    /// <summary>
    /// The smoothing distance factor
    /// </summary>
    [Refreshable]
    public UnitlessValue SmoothingDistanceFactor
    {
        get
        {
            if (_smoothingDistanceFactor == null)
            {
                // Bounded from 1 to 20; both limits are set on the value object, and the iterator
                // built below wraps this same instance.
                _smoothingDistanceFactor = new UnitlessValue(() => Facade, () => PropertyStrings.SmoothingDistanceFactor, DisplayPropertyTooltip.MeshSmoothingDistanceFactorTooltip)
                {
                    DataSource = () => _settings.SmoothingDistanceFactor,
                    MinValue = 1,
                    MaxValue = 20,
                    CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(MeshGeneratorSettings.SmoothingDistanceFactor), val)
                };
                
                // The callback lambda captures the _smoothingDistanceIterator field itself. The
                // field is assigned by this statement, so the null-forgiving operator inside the
                // callback relies on the callback running only after this assignment.
                // StepSizeFunction ignores its argument and always returns 0.01.
                _smoothingDistanceIterator = new UnitlessIterator(() => Facade, _smoothingDistanceFactor, val =>
                {
                    // Writes the value straight into the selected profile instead of going through
                    // CommandToChangeSettingProfileValue, then refreshes the iterator so that it
                    // shows the new value.
                    _settings.SmoothingDistanceFactor = val;
                    _smoothingDistanceIterator!.ProcessorRefresh();
                }) {StepSizeFunction = _ => 0.01};
            }

            // Only the value is returned; the iterator built alongside it is kept only in its
            // field.
            return _smoothingDistanceFactor;
        }
    }

    /// <summary>
    /// Whether or not to border improve the mesh
    /// </summary>
    [Refreshable]
    public BoolValue BorderImprovement
    {
        get
        {
            if (_borderImprovement == null)
            {
                _borderImprovement = new BoolValue(() => XamlStrings.BorderImprovement, DisplayPropertyTooltip.MeshBorderImprovementTooltip)
                {
                    DataSource = () => _settings.BorderImprovement,
                    CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(MeshGeneratorSettings.BorderImprovement), val)
                };
            }

            return _borderImprovement;
        }
    }

    /// <summary>
    /// The amount of smoothing to perform to the mesh
    /// </summary>
    [Refreshable]
    public UnitlessIterator Smoothing
    {
        get
        {
            // The null test is on the iterator, because that is what this property returns; the
            // wrapped _smoothing value is created in the same step.
            if (_smoothingIterator == null)
            {
                _smoothing = new UnitlessValue(() => Facade, () => XamlStrings.Smoothing, DisplayPropertyTooltip.SmoothingIntensityTooltip)
                {
                    MinValue = 0,
                    MaxValue = 5,
                    DataSource = () => _settings.Smoothing,
                    CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(MeshGeneratorSettings.Smoothing), val)
                };
                
                // The iterator's callback is empty, so the only write path set up here is
                // CommandWhenChanged on the wrapped value. It steps by 0.01 within 0 to 5.
                _smoothingIterator = new UnitlessIterator(() => Facade, _smoothing, _ => { })
                    { StepSizeFunction = _ => 0.01 };
            }
            
            return _smoothingIterator;
        }
    }

    /// <summary>
    /// The method to use to fill the various holes in the mesh
    /// </summary>
    [Refreshable]
    public SelectableValue<MeshHoleFillMethod> FillNonRegularHoles
    {
        get
        {
            // Same lazy pattern written with ??=. The choices come from _fillMethods, the current
            // choice from the profile, and each label is the enum's localization key translated.
            // The () => true argument is a check that always passes.
            _fillNonRegularHoles ??= new SelectableValue<MeshHoleFillMethod>(false, () => _fillMethods, () => _settings.FillNonRegularHoles,
                () => PropertyStrings.FillNonRegularHolesMethod, DisplayPropertyTooltip.FillNonRegularHolesTooltip, () => true,
                val => EnumHelper.GetLocalizationKey(val).Translate())
            {
                CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(MeshGeneratorSettings.FillNonRegularHoles), val)
            };

            return _fillNonRegularHoles;
        }
    }

    /// <summary>
    /// The maximal hole elongation ratio
    /// </summary>
    [Refreshable]
    public UnitlessValue MaximalHoleElongationRatio
    {
        get
        {
            if (_maximalHoleElongationRatio == null)
            {
                // Like SmallestHoleDiameter, only a lower bound of 0 is set.
                _maximalHoleElongationRatio = new UnitlessValue(() => Facade, () => PropertyStrings.MaxHoleElongationRatio, DisplayPropertyTooltip.MaxHoleElongationRatioTooltip)
                {
                    DataSource = () => _settings.MaximalHoleElongationRatio,
                    CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(MeshGeneratorSettings.MaximalHoleElongationRatio), val),
                    MinValue = 0
                };
            }

            return _maximalHoleElongationRatio;
        }
    }

    /// <summary>
    /// Whether or not to refine the generated mesh
    /// </summary>
    [Refreshable]
    public BoolValue Refine
    {
        get
        {
            if (_refine == null)
            {
                // No tooltip is shown for this switch (DisplayPropertyTooltip.None). Its stored
                // value drives VisibilityCheck and EnabledCheck of RefineMaxDeviation and
                // DistanceWrongPoint.
                _refine = new BoolValue(() => XamlStrings.Refine, DisplayPropertyTooltip.None)
                {
                    DataSource = () => _settings.Refine,
                    CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(MeshGeneratorSettings.Refine), val)
                };
            }

            return _refine;
        }
    }

    /// <summary>
    /// The maximum amount ot deviate from the mesh to the source cloud
    /// </summary>
    [Refreshable]
    public UnitlessIterator RefineMaxDeviation
    {
        get
        {
            if (_refineMaxDIterator == null)
            {
                // Range 0.003 to 0.05 with a 0.001 step gives (0.05 − 0.003) / 0.001 = 47 steps.
                // Both visibility and enabled state read _settings.Refine from the stored profile,
                // so the control appears only while refinement is on in that profile.
                _refineMaxDeviation = new UnitlessValue(() => Facade, () => PropertyStrings.MaxDeviation, DisplayPropertyTooltip.RefineMaxDeviationTooltip)
                {
                    MinValue = 0.003,
                    MaxValue = 0.05,
                    DataSource = () => _settings.RefineMaxDeviation,
                    VisibilityCheck = () => _settings.Refine,
                    CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(MeshGeneratorSettings.RefineMaxDeviation), val),
                    EnabledCheck = () => _settings.Refine
                };
                
                // The empty callback means stepping reports nothing here; changes reach the
                // profile through the value's CommandWhenChanged.
                _refineMaxDIterator = new UnitlessIterator(() => Facade, _refineMaxDeviation, _ => { }) { StepSizeFunction = _ => 0.001 };
            }
            
            return _refineMaxDIterator;
        }
    }

    /// <summary>
    /// The distance to remove erroneous points from the mesh
    /// </summary>
    [Refreshable]
    public UnitlessIterator DistanceWrongPoint
    {
        get
        {
            if (_distanceWrongPointIterator == null)
            {
                // Range 0.5 to 3 with a 0.1 step gives (3 − 0.5) / 0.1 = 25 steps. It is gated on
                // _settings.Refine in the same way as RefineMaxDeviation.
                _distanceWrongPoint = new UnitlessValue(() => Facade, () => PropertyStrings.DistanceWrongPoint, DisplayPropertyTooltip.DistanceWrongPointTooltip)
                {
                    MinValue = 0.5,
                    MaxValue = 3,
                    DataSource = () => _settings.DistanceWrongPoint,
                    VisibilityCheck = () => _settings.Refine,
                    CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(MeshGeneratorSettings.DistanceWrongPoint), val),
                    EnabledCheck = () => _settings.Refine
                };
                
                _distanceWrongPointIterator = new UnitlessIterator(() => Facade, _distanceWrongPoint, _ => { }) { StepSizeFunction = _ => 0.1 };
            }
            
            return _distanceWrongPointIterator;
        }
    }

    /// <summary>
    /// Whether or not to reduce the number of mesh triangles
    /// </summary>
    [Refreshable]
    public BoolValue Reduce
    {
        get
        {
            if (_reduce == null)
            {
                // Like Refine, this has no tooltip. It gates the two Reduce-dependent values
                // below.
                _reduce = new BoolValue(() => XamlStrings.Reduce, DisplayPropertyTooltip.None)
                {
                    DataSource = () => _settings.Reduce,
                    CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(MeshGeneratorSettings.Reduce), val)
                };
            }

            return _reduce;
        }
    }

    /// <summary>
    /// The maximum amount to deviate from the mesh to the source cloud
    /// </summary>
    [Refreshable]
    public UnitlessIterator ReduceMaxDeviation
    {
        get
        {
            if (_reduceMaxDIterator == null)
            {
                // VisibilityCheck reads _settings.Reduce from the profile, but EnabledCheck reads
                // Reduce.BuildingValue from the Reduce wrapper. Evaluating that check goes through
                // the Reduce getter and builds the wrapper if it does not exist yet. The range and
                // step match RefineMaxDeviation: 47 steps of 0.001.
                _reduceMaxDeviation = new UnitlessValue(() => Facade, () => PropertyStrings.MaxDeviation, DisplayPropertyTooltip.ReduceMaxDeviationTooltip)
                {
                    MinValue = 0.003,
                    MaxValue = 0.05,
                    DataSource = () => _settings.ReduceMaxDeviation,
                    VisibilityCheck = () => _settings.Reduce,
                    CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(MeshGeneratorSettings.ReduceMaxDeviation), val),
                    EnabledCheck = () => Reduce.BuildingValue
                };
                
                // As with the other iterators here, the callback is empty and the step ignores its
                // argument.
                _reduceMaxDIterator = new UnitlessIterator(() => Facade, _reduceMaxDeviation, _ => { }) { StepSizeFunction = _ => 0.001 };
            }
            
            return _reduceMaxDIterator;
        }
    }

    /// <summary>
    /// The maximum edge length variation amount
    /// </summary>
    [Refreshable]
    public UnitlessIterator ReduceMaxEdgeLength
    {
        get
        {
            if (_reduceMaxEdgeLengthIterator == null)
            {
                // Range 0.5 to 7 with a 0.1 step gives (7 − 0.5) / 0.1 = 65 steps. It is labelled
                // with PropertyStrings.Variation and uses the same split gating as
                // ReduceMaxDeviation: visible from the profile's Reduce, enabled from the Reduce
                // wrapper's BuildingValue.
                _reduceMaxEdgeLength = new UnitlessValue(() => Facade, () => PropertyStrings.Variation, DisplayPropertyTooltip.ReduceMaxEdgeLengthTooltip)
                {
                    MinValue = 0.5,
                    MaxValue = 7,
                    DataSource = () => _settings.ReduceMaxEdgeLength,
                    VisibilityCheck = () => _settings.Reduce,
                    CommandWhenChanged = val => CommandToChangeSettingProfileValue(nameof(MeshGeneratorSettings.ReduceMaxEdgeLength), val),
                    EnabledCheck = () => Reduce.BuildingValue
                };
                
                // The iterator, not the value, is cached in the field tested above, so the value
                // and its iterator are built together on the first read.
                _reduceMaxEdgeLengthIterator = new UnitlessIterator(() => Facade, _reduceMaxEdgeLength, _ => { }) { StepSizeFunction = _ => 0.1 };
            }
            
            return _reduceMaxEdgeLengthIterator;
        }
    }
}
