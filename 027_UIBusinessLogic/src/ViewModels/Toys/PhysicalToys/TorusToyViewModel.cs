/*
 * Shows a torus toy's geometry in the property panel and turns user edits into commands. Minor and
 * major size each appear twice, once as a radius and once as a diameter. Both members of a pair
 * read from and write to the same radius on Toy.TorusGeom through a SetPropertyOrFieldCommand, and
 * diameters are converted by a factor of two. These editors are built once on first read and show
 * nothing while the toy is not valid. They can be edited only while the toy is unlocked and
 * GetDirectContributors() returns null. Transform, projected angles, dimension display and normal
 * settings come from shared Get… helpers.
 */
#region

using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Models;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Spreadsheet;
using UI.Localization;

#endregion

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

[Blur("TorusToyViewModel")]
public class TorusToyViewModel : PhysicalToyViewModel<TorusToy>
{
  public TorusToyViewModel(TorusToy toy, UI.Interfaces.Data.IFacade facade) : base(toy, facade)
  {
  }

  protected TorusToyViewModel(BlurSerializer s) : base(s)
  {
  }

  #region Properties

  public override string IconResource => "TorusIcon";

  [Property(Group.Geometry, true, 5, "ToyTransformTemplate")]
  public TransformValue Transform => GetTransformDisplayProperty(true);

  private DirectionBindable _directionBindable;

  [Composite(CompositeGroup.Direction, null, 7, true)]
  [Drillable(Group.Geometry)]
  public DirectionBindable DirectionBindable
  {
    // Facade is passed as its value at first access, while the property panel view model is passed
    // as a lambda, so it is read later rather than captured now.
    get { return _directionBindable ??= new DirectionBindable(Facade, this, () => Facade.PropertyPanelViewModel); }
  }

  [Property(Group.Geometry, true, 10, Composite = CompositeGroup.ToyMajorMinorRadiusDiameter)]
  [DynamicDataField("Minor_Radius")]
  public LengthValue MinorRadius
  {
    get
    {
      if (_minorRadius == null)
      {
        // OnUserChanged reads _minorRadius.BuildingValue through the field because an object
        // initializer can't refer to the object it is building. The lambda runs only after the
        // assignment, so by then the field is set. nameof(Torus.MinorRadius) ties the command's
        // member name to the real property. Editing is blocked while Toy.Locked is true or the toy
        // has direct contributors.
        _minorRadius = new LengthValue(() => Facade,
                                       () => PropertyStrings.Minor_Radius,
                                       DisplayPropertyTooltip.None,
                                       Toy.IsComputedOutput)
        {
          OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy.TorusGeom, nameof(Torus.MinorRadius),
                                                              _minorRadius.BuildingValue, Toy),
          DataSource = () => Toy.Valid
                               ? Toy.TorusGeom.MinorRadius
                               : null,
          EnabledCheck = () => Toy.Locked == false && Toy.GetDirectContributors() == null,
          MinValue = 0.0001
        };
      }

      // Later reads reuse the cached editor, so its lambdas always refer to this instance.
      return _minorRadius;
    }
  }

  private LengthValue _minorRadius;

  [Property(Group.Geometry, true, 10, Composite = CompositeGroup.ToyMajorMinorRadiusDiameter)]
  [DynamicDataField("Minor_Diameter")]
  public LengthValue MinorDiameter
  {
    get
    {
      if (_minorDiameter == null)
      {
        // The diameter is derived from the radius. A minor radius of 2.5 shows as 5.0, and
        // entering 5.0 sends 2.5 to MinorRadius. MinValue applies to the entered diameter, so the
        // smallest radius this editor writes is 0.00005.
        _minorDiameter = new LengthValue(() => Facade,
                                         () => PropertyStrings.Minor_Diameter,
                                         DisplayPropertyTooltip.None,
                                         Toy.IsComputedOutput)
        {
          DataSource = () => Toy.Valid
                               ? Toy.TorusGeom.MinorRadius * 2.0
                               : null,
          OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy.TorusGeom, nameof(Torus.MinorRadius),
                                                              _minorDiameter.BuildingValue / 2.0, Toy),
          EnabledCheck = () => Toy.Locked == false && Toy.GetDirectContributors() == null,
          MinValue = 0.0001
        };
      }

      return _minorDiameter;
    }
  }

  private LengthValue _minorDiameter;

  [Property(Group.Geometry, true, 20, Composite = CompositeGroup.ToyMajorMinorRadiusDiameter)]
  [DynamicDataField("Major_Radius")]
  public LengthValue MajorRadius
  {
    get
    {
      if (_majorRadius == null)
      {
        // Mirrors MinorRadius but targets Torus.MajorRadius, with the same enable rule and
        // minimum.
        _majorRadius = new LengthValue(() => Facade,
                                       () => PropertyStrings.Major_Radius,
                                       DisplayPropertyTooltip.None,
                                       Toy.IsComputedOutput)
        {
          OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy.TorusGeom, nameof(Torus.MajorRadius),
                                                              _majorRadius.BuildingValue, Toy),
          DataSource = () => Toy.Valid
                               ? Toy.TorusGeom.MajorRadius
                               : null,
          EnabledCheck = () => Toy.Locked == false && Toy.GetDirectContributors() == null,
          MinValue = 0.0001
        };
      }

      return _majorRadius;
    }
  }

  private LengthValue _majorRadius;

  [Property(Group.Geometry, true, 20, Composite = CompositeGroup.ToyMajorMinorRadiusDiameter)]
  [DynamicDataField("Major_Diameter")]
  public LengthValue MajorDiameter
  {
    get
    {
      if (_majorDiameter == null)
      {
        // A major radius of 20 shows as 40. Entering 40 writes 20 to MajorRadius, which the
        // MajorRadius editor then reads back.
        _majorDiameter = new LengthValue(() => Facade,
                                         () => PropertyStrings.Major_Diameter,
                                         DisplayPropertyTooltip.None,
                                         Toy.IsComputedOutput)
        {
          DataSource = () => Toy.Valid
                               ? Toy.TorusGeom.MajorRadius * 2.0
                               : null,
          OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy.TorusGeom, nameof(Torus.MajorRadius),
                                                              _majorDiameter.BuildingValue / 2.0, Toy),
          EnabledCheck = () => Toy.Locked == false && Toy.GetDirectContributors() == null,
          MinValue = 0.0001
        };
      }

      return _majorDiameter;
    }
  }

  private LengthValue _majorDiameter;

  [Property(Group.Geometry_ProjectedAngles, true, 5, "ToyProjectedAnglesTemplate")]
  public ProjectedAnglesValue ProjectedAngles => GetProjectedAnglesDisplayProperty();

  [Property(Group.None, true, 1000, Intersectable = true, Order = 20, PreferedTemplate = "BoolEntryLabelLeft")]
  public BoolValue ShowDimensions => GetShowDimensionsDisplayProperty();

  /// <summary>
  /// Passes a lambda, so Toy.ShowDimensions is read whenever the label needs it rather than once
  /// here.
  /// </summary>
  [Property(Group.None, true, 21, null, CompositeGroup.DimensionLabelSize)]
  public LabelValue DimensionSizeControlText => GetDimensionSizeControlText(() => Toy.ShowDimensions);

  /// <summary>
  /// Shares the DimensionLabelSize composite and order 21 with the label text and the override
  /// flag.
  /// </summary>
  [Property(Group.None, true, 21, null, CompositeGroup.DimensionLabelSize)]
  public LengthIterator DimensionLabelSizeValue => GetDimensionLabelSizeValue();

  [Property(Group.None, true, 21, null, CompositeGroup.DimensionLabelSize)]
  public BoolValue OverrideLabelSizeDefaultValue => GetOverrideLabelSizeDefaultValue();

  [Property(Group.None, true, 25, "BoolEntryLabelLeft")]
  public BoolValue InwardPositiveNormalProperty => GetInwardPositiveNormalsDisplayProperty();

  /// <summary>
  /// Built once on first read into the inherited _calloutInfo field and bound to this view model.
  /// </summary>
  public override ICalloutInformation CalloutInfo => _calloutInfo ??= new TorusToyCalloutInformation(this);

  #endregion
}
