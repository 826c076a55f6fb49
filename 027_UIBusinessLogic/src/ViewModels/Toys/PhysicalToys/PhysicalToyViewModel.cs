/*
 * Provides the shared view-model layer for physical toys: it turns the toy's validity, geometry,
 * direction, dimensions, labels, color and contributors into lazily built display values that read
 * from the toy and return commands when the user edits them. Most display values are created on
 * first request and cached in the fields region, so settings taken when a value is built (labels,
 * the read-only flag, showRotation, isVisible) stay fixed for that instance. State reaches the
 * object either through the toy-and-facade constructor, which calls CommonInit at once, or through
 * the BlurSerializer constructor, which defers CommonInit until OnFacadeAssigned. Serialize must
 * write fields in the same order the serializer constructor reads them.
 */
using System.ComponentModel;
using Microsoft.CSharp.RuntimeBinder;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using GARSALIA.Geometry.Interfaces;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Models;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

[Blur("PhysicalToyViewModel", 1)]
public abstract class PhysicalToyViewModel<T> : ToyViewModel<T>, IPhysicalToyViewModel, ICalloutProvider
    where T : PhysicalToy
{
    /// <summary>
    /// Restores state after the base has read its part, so Toy is already available here. For a
    /// CADToy whose saved CadToyViewModel schema is below 1, nothing more is read: the label size
    /// falls back to 0.15 and _labelManager stays null until the LabelManager property creates it.
    /// </summary>
    protected PhysicalToyViewModel(BlurSerializer s)
        : base(s)
    {
        _usingSpecialColor = s.ReadBool();

        if (Toy is CADToy && s.GetSavedSchema(typeof (CadToyViewModel)) < 1)
        {
            _dimensionLabelSize = 0.15;
        }
        else
        {
            // The reads here must follow the order of the writes in Serialize: label manager,
            // label size, then the override flag.
            _labelManager = (LabelManager) s.ReadObject();
            _dimensionLabelSize = s.ReadDouble();
            OverrideDefaultLabelSize = s.ReadBool();

            // When the saved schema of this type is below 1, the flag is negated after reading, so
            // a stored true becomes false.
            if (s.GetSavedSchema(this) < 1)
            {
                OverrideDefaultLabelSize = !OverrideDefaultLabelSize;
            }
        }
    }

    /// <summary>
    /// The deserialization constructor has no facade yet, so the label manager is bound and
    /// CommonInit runs here instead. Reading LabelManager creates a new manager when none was
    /// deserialized.
    /// </summary>
    public override void OnFacadeAssigned()
    {
        base.OnFacadeAssigned();
        LabelManager.OnFacadeAssigned(Facade, Toy);
        CommonInit();
    }

    /// <summary>
    /// Builds a new view model for a live toy; CommonInit runs immediately because the facade is
    /// supplied.
    /// </summary>
    protected PhysicalToyViewModel(T toy, [NotNull] IFacade facade)
        : base(toy, facade)
    {
        CommonInit();
    }

    /// <summary>
    /// Subclasses that override this should call the base so that ContributorsDisplay is set; until
    /// it runs, ContributorsDisplay returns null.
    /// </summary>
    protected virtual void CommonInit()
    {
        _contributorsDisplay = GetContributorsDisplay();
    }

    public bool UsingSpecialColor
    {
        get => _usingSpecialColor;
        set => _usingSpecialColor = value;
    }

    /// <summary>
    /// Maps each of the three offset-handling modes to its localized display text; any other enum
    /// value throws InvalidEnumArgumentException.
    /// </summary>
    public static string OffsetHandlingNamer(OffsetHandling method)
    {
        switch (method)
        {
        case OffsetHandling.Ignore:
            return XamlStrings.Ignore;
        case OffsetHandling.Planar:
            return PropertyStrings.UsePlanar;
        case OffsetHandling.Radial:
            return PropertyStrings.UseRadial;
        default:
            throw new InvalidEnumArgumentException();
        }
    }

    public bool AlwaysOnTop { get; set; }

    #region Dimensions
    
    public bool OverrideDefaultLabelSize { get; set; }

    /// <summary>
    /// The getter returns the per-toy size only while OverrideDefaultLabelSize is true, otherwise
    /// the application-wide setting; the setter always stores the per-toy value. Example: stored
    /// 0.5 with the override off shows the application setting, and switching the override on then
    /// shows 0.5.
    /// </summary>
    public double DimensionLabelSize
    {
        get => OverrideDefaultLabelSize ? _dimensionLabelSize : OverwriteSettingsProfile<ApplicationSettings>.Instance.DimensionLabelTextSize;
        set => _dimensionLabelSize = value;
    }

    /// <summary>
    /// The dimensions of this toy; null while the toy is invalid or has none.
    /// </summary>
    public List<DimensionableCharacteristic> GetDimensions() => Toy.Valid ? GetDimensionsInner() : null;

    /// <summary>
    /// Base case with no dimensions; GetDimensions calls this only for valid toys.
    /// </summary>
    protected virtual List<DimensionableCharacteristic> GetDimensionsInner()
    {
        return null;
    }

    #endregion Dimesnions
    
    public override bool IsValid => Toy.Valid;

    #region Validation

    /// <summary>
    /// After the base refresh, IsValid is announced as changed so bindings re-read Toy.Valid.
    /// </summary>
    public override void ProcessorRefresh()
    {
        base.ProcessorRefresh();
        RaisePropertyChanged(nameof (IsValid));
    }

    #endregion Validation

    #region Status and Adornment

    /// <summary>
    /// An icon from the base takes priority over this class's own checks. Otherwise an invalid toy
    /// wins over a simulated one. Reading the getter also sets AdornmentToolTip as a side effect,
    /// and resets it to null when no icon applies.
    /// </summary>
    public override AdornmentIcon AdornmentIcon
    {
        get
        {
            AdornmentIcon adornment = base.AdornmentIcon;
            
            if (adornment != AdornmentIcon.NoIcon)
            {
                return adornment;
            }
            
            if (!Toy.Valid)
            {
                AdornmentToolTip = PropertyStrings.Entity_is_not_currently_valid_;
                return AdornmentIcon.InvalidIcon;
            }
            if (Toy.Simulated)
            {
                AdornmentToolTip = PropertyStrings.ThisMeasurementIsSimulated;
                return AdornmentIcon.SimulatedIcon;
            }
            AdornmentToolTip = null;
            
            return AdornmentIcon.NoIcon;
        }
    }

    #endregion Status

    #region Menu

    /// <summary>
    /// Extends the base menu with the offset-copy and point-instrument actions; since it is a set,
    /// adding a type the base already holds has no effect.
    /// </summary>
    public override HashSet<Type> GetMenuItems()
    {
        HashSet<Type> menuitems = base.GetMenuItems();
        menuitems.Add(typeof (MakeOffsetCopiesUserAction));
        menuitems.Add(typeof (PointInstrumentAtMeUserAction));

        return menuitems;
    }

    #endregion Menu

    #region Callout

    /// <summary>
    /// Created on first access and then reused for the life of this view model; subclasses may
    /// override to supply different callout information.
    /// </summary>
    public virtual ICalloutInformation CalloutInfo => _calloutInfo ?? (_calloutInfo = new PhysicalToyCalloutInformation(this, "CalloutNone"));

    #endregion Callout

    public string ReportingFrame { get; }

    /// <summary>
    /// Returns the collection built in CommonInit, not a new one on each read.
    /// </summary>
    [Property(Group.None, false, 30, null, CompositeGroup.None, false, false, PreferedTemplate = "ContributorsMultipleTemplate")]
    public virtual CollectionValue<IToyViewModel> ContributorsDisplay => _contributorsDisplay;

    /// <summary>
    /// Not cached: each call builds a new collection. Its item list is produced on demand, keeping
    /// only contributors that are Toy instances and mapping each to its view model through the
    /// facade. The entry is visible only while the toy has at least one contributor.
    /// </summary>
    [NotNull]
    protected CollectionValue<IToyViewModel> GetContributorsDisplay()
    {
        return new CollectionValue<IToyViewModel>(() => Toy.GetContributors().OfType<Toy>().Select(c => Facade.ViewModelManager.ViewModelForToy(c)).ToList(), () => null, () => true, Strings.Sources, DisplayPropertyTooltip.SourcesTooltip)
            {
                VisibilityCheck = () => Toy.GetContributors().Any()
            };
    }

    /// <summary>
    /// The value is read from, and written to, the toy's geometry cast to IInwardNormal, not the
    /// toy itself. Editing is allowed only when the toy is unlocked, has no computable and has no
    /// direct contributors.
    /// </summary>
    [NotNull]
    protected BoolValue GetInwardPositiveNormalsDisplayProperty()
    {
        return _inwardPositiveNormals ?? (_inwardPositiveNormals = new BoolValue(() => PropertyStrings.InwardNormal, DisplayPropertyTooltip.None)
                                                                               {
                                                                                   DataSource = () => ((IInwardNormal) Toy.GetGeometry()).InwardPositiveNormals,
                                                                                   EnabledCheck = () => !Toy.Locked && Toy.MyComputable is null && Toy.GetDirectContributors() is null,
                                                                                   CommandWhenChanged = value => new SetPropertyOrFieldCommand(Facade, Toy.GetGeometry(), nameof (IInwardNormal.InwardPositiveNormals), value, Toy)
                                                                               });
    }

    /// <summary>
    /// Because the value is cached, only the showRotation of the first call takes effect. An
    /// invalid toy shows a null transform, and an edit produces a command that applies the new
    /// transform to a one-element list holding this toy.
    /// </summary>
    [NotNull]
    protected TransformValue GetTransformDisplayProperty(bool showRotation = true)
    {
        return _transform ?? (_transform = new TransformValue(() => Facade, () => PropertyStrings.Transform, DisplayPropertyTooltip.None, showRotation, Toy.IsComputedOutput)
                                             {
                                                 DataSource = () => !Toy.Valid ? null : Toy.Transform,
                                                 CommandWhenChanged = bldVal => new SetPhysicalToyTransformCommand(Facade, new List<PhysicalToy>
                                                                                                                          {
                                                                                                                              Toy
                                                                                                                          }, bldVal),
                                                 EnabledCheck = () => !Toy.Locked && Toy.GetDirectContributors() is null
                                             });
    }

    /// <summary>
    /// The last constructor argument is evaluated once, when the value is built. Later changes to
    /// IsComputedOutput or to the contributors do not update it. An invalid toy shows
    /// NVector3.Invalid.
    /// </summary>
    [NotNull]
    public UnitVectorValue GetDirectionDisplayProperty()
    {
        return _direction ?? (_direction = new UnitVectorValue(() => Facade, () => Strings.Direction, DisplayPropertyTooltip.None, Toy.IsComputedOutput || Toy.GetDirectContributors() != null)
                                             {
                                                 DataSource = () => Toy.Valid ? Toy.GetDirection() : NVector3.Invalid,
                                                 EnabledCheck = () => !Toy.Locked
                                             });
    }

    /// <summary>
    /// Built anew on each call. It is hidden for computed outputs, and clicking it yields a
    /// ReverseDirectionCommand for this toy.
    /// </summary>
    [NotNull]
    public ButtonValue GetReverseDirectionButtonValue()
    {
        return new ButtonValue(() => Localization.Strings.Reverse_Direction, () => PropertyStrings.Reverse)
            {
                VisibilityCheck = () => !Toy.IsComputedOutput,
                OnUserClicked = () => new ReverseDirectionCommand(Facade, Toy),
                EnabledCheck = () => !Toy.Locked && Toy.GetDirectContributors() is null
            };
    }

    /// <summary>
    /// Stores its result in the same _direction field as GetDirectionDisplayProperty, so on a given
    /// instance whichever of the two is built first is returned by both.
    /// </summary>
    public virtual UnitVectorValue GetNormalDisplayProperty()
    {
        return _direction ?? (_direction = new UnitVectorValue(() => Facade, () => PropertyStrings.Normal, DisplayPropertyTooltip.None, Toy.IsComputedOutput)
                                             {
                                                 DataSource = () => Toy.Valid ? Toy.GetDirection() : NVector3.Invalid,
                                                 EnabledCheck = () => !Toy.Locked && Toy.GetDirectContributors() is null
                                             });
    }

    /// <summary>
    /// Unlike most values here, the facade is passed directly rather than through a lambda. An
    /// invalid toy shows NVector3.Invalid.
    /// </summary>
    [NotNull]
    protected ProjectedAnglesValue GetProjectedAnglesDisplayProperty()
    {
        return _projectedAngles ?? (_projectedAngles = new ProjectedAnglesValue(Facade, () => PropertyStrings.Projected_Angles, DisplayPropertyTooltip.None)
                                                         {
                                                             DataSource = () => !Toy.Valid ? NVector3.Invalid : Toy.GetDirection(),
                                                             EnabledCheck = () => !Toy.Locked
                                                         });
    }

    /// <summary>
    /// The change handler reads the cached field's BuildingValue; the field is assigned when this
    /// expression completes, which is before any user change can fire.
    /// </summary>
    [NotNull]
    protected BoolValue GetShowDimensionsDisplayProperty()
    {
        return _showDimensions ?? (_showDimensions = new BoolValue(() => PropertyStrings.Show_Dimensions, DisplayPropertyTooltip.None)
                                                        {
                                                            DataSource = () => Toy.ShowDimensions,
                                                            OnUserChanged = () => new SetCosmeticPropertyOrFieldInBuildingCommand(Facade, Toy, nameof (PhysicalToy.ShowDimensions), _showDimensions.BuildingValue, Toy),
                                                            EnabledCheck = () => !Toy.Locked
                                                        });
    }

    /// <summary>
    /// Enablement follows this view model's LockedByUser rather than Toy.Locked. When no isVisible
    /// is supplied, the label is visible only while the toy shows dimensions. Because the value is
    /// cached, only the first call's argument counts.
    /// </summary>
    public LabelValue GetDimensionSizeControlText(Func<bool> isVisible = null)
    {
        return _dimensionSizeControlText ?? (_dimensionSizeControlText = new LabelValue(() => PropertyStrings.Dimension_Label_Size)
                                                                             {
                                                                                 EnabledCheck = () => !LockedByUser,
                                                                                 VisibilityCheck = isVisible ?? (()=> Toy.ShowDimensions)
                                                                             });
    }

    /// <summary>
    /// A typed edit and an iterator step both set the private _dimensionLabelSize field by name
    /// through SetViewModelPropertyCommand. The typed edit returns the command, whereas the
    /// iterator's callback executes it immediately with Do(). Input is limited to 0.001 to 100 and
    /// is editable only while the override is on. The display reads DimensionLabelSize, so it shows
    /// the application default while the override is off.
    /// </summary>
    public LengthIterator GetDimensionLabelSizeValue()
    {
        return _dimensionLabelSizeValue ?? (_dimensionLabelSizeValue = new LengthIterator(() => Facade, new LengthValue(() => Facade, () => PropertyStrings.Dimension_Label_Size, DisplayPropertyTooltip.None, false)
                                                                                                  {
                                                                                                      DataSource = () => DimensionLabelSize,
                                                                                                      EnabledCheck = () => OverrideDefaultLabelSize && !Toy.Locked,
                                                                                                      MinValue = 0.001,
                                                                                                      MaxValue = 100,
                                                                                                      CommandWhenChanged = val => new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof (_dimensionLabelSize)), new List<Toy>
                                                                                                                                                                                                             {
                                                                                                                                                                                                                 Toy
                                                                                                                                                                                                             }, toyVm => toyVm, val, () => PropertyStrings.SetDimensionLabelSize)
                                                                                                  }, val => new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof (_dimensionLabelSize)), new List<Toy>
                                                                                                                                                                                                     {
                                                                                                                                                                                                         Toy
                                                                                                                                                                                                     }, toyVm => toyVm, val, () => PropertyStrings.SetDimensionLabelSize).Do())
                                                                                            {
                                                                                                // The step is a constant 0.2, whatever the current
                                                                                                // value.
                                                                                                StepSizeFunction = x => 0.2
                                                                                            });
    }

    /// <summary>
    /// Toggles OverrideDefaultLabelSize through a view-model property command with an undo label,
    /// which changes what DimensionLabelSize returns.
    /// </summary>
    public BoolValue GetOverrideLabelSizeDefaultValue()
    {
        return _overrideLabelUseDefaultValue ?? (_overrideLabelUseDefaultValue = new BoolValue(() => Localization.Strings.Override, DisplayPropertyTooltip.None)
                                                                                   {
                                                                                       DataSource = () => OverrideDefaultLabelSize,
                                                                                       CommandWhenChanged = value => new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof (OverrideDefaultLabelSize)), new List<Toy>
                                                                                                                                                                                                     {
                                                                                                                                                                                                         Toy
                                                                                                                                                                                                     }, toyVm => toyVm, value, () => PropertyStrings.ToggleDefaultDimensionLabelSize),
                                                                                       EnabledCheck = () => !Toy.Locked
                                                                                   });
    }

    /// <summary>
    /// Here the toy itself is cast to IRadius, whereas length and inward normals are read from the
    /// geometry. Negative input is rejected by MinValue 0.
    /// </summary>
    [NotNull]
    protected LengthValue GetRadiusDisplayProperty()
    {
        return _radius ?? (_radius = new LengthValue(() => Facade, () => PropertyStrings.Radius, DisplayPropertyTooltip.None, Toy.IsComputedOutput)
                                       {
                                           DataSource = () => !Toy.Valid ? null : ((IRadius)Toy).Radius,
                                           MinValue = 0,
                                           OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy, nameof (IRadius.Radius), _radius.BuildingValue, Toy),
                                           EnabledCheck = () => !Toy.Locked && Toy.GetDirectContributors() is null
                                       });
    }

    /// <summary>
    /// Shows twice the radius and writes half of the entered value back as the radius. Example:
    /// entering 10 sets Radius to 5.
    /// </summary>
    [NotNull]
    protected LengthValue GetDiameterDisplayProperty()
    {
        return _diameter ?? (_diameter = new LengthValue(() => Facade, () => PropertyStrings.Diameter, DisplayPropertyTooltip.None, Toy.IsComputedOutput)
                                             {
                                                 DataSource = () => !Toy.Valid ? null : ((IRadius) Toy).Radius*2,
                                                 MinValue = 0,
                                                 OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy, nameof (IRadius.Radius), _diameter.BuildingValue/2, Toy),
                                                 EnabledCheck = () => !Toy.Locked && Toy.GetDirectContributors() is null
                                             });
    }

    /// <summary>
    /// The displayed length comes from the geometry cast to ILength, while the set command is given
    /// the toy and the property name.
    /// </summary>
    [NotNull]
    protected LengthValue GetLengthDisplayProperty()
    {
        return _length ?? (_length = new LengthValue(() => Facade, () => Strings.Length, DisplayPropertyTooltip.None, Toy.IsComputedOutput)
                                         {
                                             DataSource = () => !Toy.Valid ? null : ((ILength) Toy.GetGeometry()).Length,
                                             MinValue = 0,
                                             OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy, nameof (ILength.Length), _length.BuildingValue, Toy),
                                             EnabledCheck = () => !Toy.Locked && Toy.GetDirectContributors() is null
                                         });
    }

    [NotNull]
    protected CoordinateValue GetBeginCoordinateDisplayProperty()
    {
        // Only for toys with two ends (lines, cylinders); see GetBeginCoordinate.
        return _beginCoordinate ??= new CoordinateValue(() => Facade, () => PropertyStrings.Start, DisplayPropertyTooltip.None, Toy.IsComputedOutput)
                                     {
                                         DataSource = () => Toy.GetBeginCoordinate(),
                                         CommandWhenChanged = value => new SetStartCoordinateCommand(Facade, Toy, value),
                                         EnabledCheck = () => !Toy.Locked && Toy.GetDirectContributors() is null
                                     };
    }

    [NotNull]
    protected CoordinateValue GetEndCoordinateDisplayProperty()
    {
        // Mirrors the start coordinate: the end point is read from the toy and edits go through
        // SetEndCoordinateCommand.
        return _endCoordinate ??= new CoordinateValue(() => Facade, () => Strings.End, DisplayPropertyTooltip.None, Toy.IsComputedOutput)
                                   {
                                       DataSource = () => Toy.GetEndCoordinate(),
                                       CommandWhenChanged = value => new SetEndCoordinateCommand(Facade, Toy, value),
                                       EnabledCheck = () => !Toy.Locked && Toy.GetDirectContributors() is null
                                   };
    }

    #region Colors

    [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, Order = 10, Intersectable = true, PreferedTemplate = "ToyColorTemplate")]
    public virtual ColorBindable ColorBindable
    {
        get
        {
            // Built once through GetColorDisplayProperty; its use-default state reads
            // _usingSpecialColor each time it is evaluated.
            return _colorBindable ?? (_colorBindable = GetColorDisplayProperty(true, () => true, () => PropertyStrings.Use_Default, () => _usingSpecialColor, DisplayPropertyTooltip.UseDefaultColorTooltip));
        }
    }

    #endregion Colors

    #region Labels

    /// <summary>
    /// Either the deserialized manager or, when none was read, one created lazily from the facade
    /// and toy.
    /// </summary>
    [UsedImplicitly]
    public LabelManager LabelManager => _labelManager ?? (_labelManager = new LabelManager(Facade, Toy));

    #endregion Labels

    #region Geometry

    /// <summary>
    /// GeometryGroup and GeometryDetails share the Geometry group id and differ in their parent;
    /// GeometrySettings, nested under Geometry, starts collapsed.
    /// </summary>
    [Container(Group.Geometry, Group.None, 1000, null, false, Order = 50)]
    public ContainerDetail GeometryGroup { get; } = new ContainerDetail
                                                    {
                                                        IsExpanded = true
                                                    };

    [Container(Group.Geometry_ProjectedAngles, Group.Geometry, 1000, null, false, Order = 100)]
    public ContainerDetail GeometrySettings { get; } = new ContainerDetail
                                                       {
                                                           IsExpanded = false
                                                       };

    [Container(Group.Geometry, Group.Geometry, 1000, null, false, Order = 50)]
    public ContainerDetail GeometryDetails { get; } = new ContainerDetail
                                                      {
                                                          IsExpanded = true
                                                      };

    #endregion Geometry

    #region Fields

    /// <summary>
    /// Backing fields for the lazily built display values; each stays null until its getter first
    /// runs.
    /// </summary>
    protected ICalloutInformation _calloutInfo;
    protected CollectionValue<IToyViewModel> _contributorsDisplay;
    private BoolValue _inwardPositiveNormals;
    protected TransformValue _transform;
    protected UnitVectorValue _direction;
    private ProjectedAnglesValue _projectedAngles;
    private BoolValue _showDimensions;
    private LabelValue _dimensionSizeControlText;
    private LengthIterator _dimensionLabelSizeValue;
    /// <summary>
    /// Also the fallback value the serializer constructor uses for older CAD data.
    /// </summary>
    private double _dimensionLabelSize = 0.15;
    private BoolValue _overrideLabelUseDefaultValue;
    private LengthValue _radius;
    private LengthValue _diameter;
    protected LengthValue _length;
    private CoordinateValue _beginCoordinate;
    private CoordinateValue _endCoordinate;
    protected ColorBindable _colorBindable;
    private LabelManager _labelManager;

    protected bool _usingSpecialColor = true;

    #endregion Fields

    #region Serialization

    /// <summary>
    /// The write order must match the reads in the serializer constructor; changing one without the
    /// other misaligns every later field.
    /// </summary>
    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_usingSpecialColor);
        s.Write(_labelManager);
        s.Write(_dimensionLabelSize);
        s.Write(OverrideDefaultLabelSize);
    }

    #endregion Serialization
}
