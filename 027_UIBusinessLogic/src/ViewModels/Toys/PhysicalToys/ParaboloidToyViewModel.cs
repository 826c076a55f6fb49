/*
 * Presents a paraboloid toy in the property panel. Transform, direction, length, focal length,
 * projected angles, dimension display and normal orientation are each exposed as display
 * properties. Most come from base-class helpers, while direction and focal length are built here
 * and cached in fields. A focal-length edit becomes a command that sets the value on the toy's
 * paraboloid geometry, and the callout is created once per view model.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Models;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

[Blur("ParaboloidToyViewModel")]
public class ParaboloidToyViewModel : PhysicalToyViewModel<ParaboloidToy>
{
    private DirectionBindable _directionBindable;
    private DisplayProperties.LengthValue _focalLength;

    public ParaboloidToyViewModel(ParaboloidToy toy, IFacade facade)
        : base(toy, facade)
    { }

    /// <summary>
    /// No state beyond the base's is read for this type.
    /// </summary>
    protected ParaboloidToyViewModel(BlurSerializer s)
        : base(s)
    { }

    public override string IconResource => "ParaboloidIcon";

    [Property(Group.Geometry, order: 5, preferredTemplate: "ToyTransformTemplate")]
    public DisplayProperties.TransformValue Transform => GetTransformDisplayProperty(true);

    [Composite(CompositeGroup.Direction, null, 7, true)]
    [Drillable(Group.Geometry)]
    public DirectionBindable DirectionBindable => _directionBindable ?? (_directionBindable = new DirectionBindable(Facade, this, () => Facade.PropertyPanelViewModel));

    [Property(Group.Geometry, order: 10, preferredTemplate: "TextEntryLabelLeft")]
    [DynamicDataField("Length", DynamicDataFieldType.Length)]
    public DisplayProperties.LengthValue Length => GetLengthDisplayProperty();

    [Property(Group.Geometry, order: 20, preferredTemplate: "TextEntryLabelLeft")]
    public DisplayProperties.LengthValue FocalLength
    {
        get
        {
            if (_focalLength == null)
            {
                // Read-only is fixed from Toy.IsComputedOutput when the property is first built; a
                // later change to that flag is not reflected.
                _focalLength = new DisplayProperties.LengthValue(() => Facade, () => PropertyStrings.Focal_Length, readOnly: Toy.IsComputedOutput);
                // Uses the property rather than the field; _focalLength is already assigned, so
                // the getter returns it without rebuilding. An invalid toy yields an empty value
                // instead of reading the geometry.
                FocalLength.DataSource = () => Toy.Valid ? Toy.ParaboloidGeom.FocalLength : new double?();
                // The command targets Toy.ParaboloidGeom by the member name FocalLength, so the
                // geometry must expose a member of that same name.
                _focalLength.OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy.ParaboloidGeom, nameof(FocalLength), _focalLength.BuildingValue, Toy);
                // Editing needs an unlocked toy with no direct contributors; a toy driven by
                // others shows the value but rejects edits.
                _focalLength.EnabledCheck = () => !Toy.Locked && Toy.GetDirectContributors() == null;
            }
            return _focalLength;
        }
    }

    [Property(Group.Geometry_ProjectedAngles, order: 5, preferredTemplate: "ToyProjectedAnglesTemplate")]
    public DisplayProperties.ProjectedAnglesValue ProjectedAngles => GetProjectedAnglesDisplayProperty();

    [Property(Intersectable = true, Order = 20, PreferedTemplate = "BoolEntryLabelLeft")]
    public DisplayProperties.BoolValue ShowDimensions => GetShowDimensionsDisplayProperty();

    [Property(order: 21, composite: CompositeGroup.DimensionLabelSize)]
    public LabelValue DimensionSizeControlText => GetDimensionSizeControlText(() => Toy.ShowDimensions);

    [Property(order: 21, composite: CompositeGroup.DimensionLabelSize)]
    public LengthIterator DimensionLabelSizeValue => GetDimensionLabelSizeValue();

    [Property(order: 21, composite: CompositeGroup.DimensionLabelSize)]
    public DisplayProperties.BoolValue OverrideLabelSizeDefaultValue => GetOverrideLabelSizeDefaultValue();

    [Property(order: 25, preferredTemplate: "BoolEntryLabelLeft")]
    public DisplayProperties.BoolValue InwardPositiveNormalProperty => GetInwardPositiveNormalsDisplayProperty();

    public override ICalloutInformation CalloutInfo
    {
        // Created on first access and reused for the life of the view model.
        get { return _calloutInfo ?? (_calloutInfo = new ParaboloidToyCalloutInformation(this)); }
    }
}
