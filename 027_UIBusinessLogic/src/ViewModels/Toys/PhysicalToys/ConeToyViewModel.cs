/*
 * Presents a cone toy in the property panel. Each property builds or fetches a display value whose
 * getters read the toy and whose user edits become commands run through the facade, instead of
 * changing the toy directly. Most values come from shared helpers on the physical-toy base. The
 * apex angle, direction bindable and callout info are built here on first access and cached in
 * fields. Two extra settings, the radius override flag and the dimension radius, are serialized
 * after the base state.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Meshing.Reshaper;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Models;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;
using UI.Localization;
using UI.Settings;

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys
{
    [Blur("ConeToyViewModel", 1)]
    public class ConeToyViewModel : PhysicalToyViewModel<ConeToy>, IOverrideAngleDimensionRadius
    {
        public ConeToyViewModel(ConeToy toy, IFacade facade)
            : base(toy, facade)
        {
        }


        /// <summary>
        /// Restores the base state first, so the stream position matches what Serialize wrote. The
        /// two radius fields are read only when the saved schema for this type is above zero.
        /// Streams without them leave OverrideDefaultRadius false and DimensionRadius 0.
        /// </summary>
        protected ConeToyViewModel(BlurSerializer s)
            : base(s)
        {
            if (s.GetSavedSchema<ConeToyViewModel>(this) > 0)
            {
                OverrideDefaultRadius = s.ReadBool();
                DimensionRadius = s.ReadDouble();
            }
        }

        /// <summary>
        /// Writes the base state and then the two radius values, in the same order the constructor
        /// reads them. Changing either order breaks loading.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(OverrideDefaultRadius);
            s.Write(DimensionRadius);
        }

        #region Properties

        public override string IconResource { get { return "ConeIcon"; } }

        [Property(sortIndex: 1000, Order = 20, PreferedTemplate = "BoolEntryLabelLeft", Intersectable = true)]
        public BoolValue ShowDimensions
        {
            get { return GetShowDimensionsDisplayProperty(); }
        }

        [Property(sortIndex: 21, Composite = CompositeGroup.DimensionLabelSize, Order = 21)]
        public LabelValue DimensionSizeControlText
        {
            get { return GetDimensionSizeControlText(() => Toy.ShowDimensions); }
        }

        [Property(sortIndex: 21, Composite = CompositeGroup.DimensionLabelSize, Order = 21)]
        public LengthIterator DimensionLabelSizeValue
        {
            get { return GetDimensionLabelSizeValue(); }
        }

        [Property(sortIndex: 21, Composite = CompositeGroup.DimensionLabelSize, Order = 21)]
        public BoolValue OverrideLabelSizeDefaultValue
        {
            get { return GetOverrideLabelSizeDefaultValue(); }
        }

        [Property(Order = 25, PreferedTemplate = "BoolEntryLabelLeft")]
        public BoolValue InwardPositiveNormalProperty
        {
            get { return GetInwardPositiveNormalsDisplayProperty(); }
        }

        [Property(Group = Group.Geometry, Order = 5, PreferedTemplate = "ToyTransformTemplate")]
        public TransformValue Transform
        {
            get { return GetTransformDisplayProperty(true); }
        }

        private DirectionBindable _directionBindable;

        [Composite(group: CompositeGroup.Direction, order: 7, isTransient: true)]
        [Drillable(Group.Geometry)]
        public DirectionBindable DirectionBindable
        {
            // Created on first access and reused afterwards. The panel view model is passed as a
            // delegate, so it is looked up whenever the bindable invokes it rather than captured
            // now.
            get { return _directionBindable ?? (_directionBindable = new DirectionBindable(Facade, this, () => Facade.PropertyPanelViewModel)); }
        }

        [Property(Group = Group.Geometry, Order = 10, PreferedTemplate = "TextEntryLabelLeft")]
        [DynamicDataField("Length", DynamicDataFieldType.Length)]
        public LengthValue Length
        {
            get { return GetLengthDisplayProperty(); }
        }
        private AngleValue _apexAngle;
        [Property(Group = Group.Geometry, Order = 20, PreferedTemplate = "TextEntryLabelLeft")]
        public AngleValue ApexAngle
        {
            get
            {
                // Built once. readOnly is taken from Toy.IsComputedOutput at this moment, so a
                // later change to that flag does not reach this cached value. The bounds keep the
                // angle strictly above zero and below 180. Editing is enabled only while the toy
                // is unlocked and has no direct contributors.
                if (_apexAngle == null)
                {
                    // Edits go through a command that sets the member named IncludedAngle on
                    // ConeGeom, so that string must match the member's name. An invalid toy yields
                    // null as the shown value.
                    _apexAngle = new AngleValue(() => Facade, () => PropertyStrings.Apex_Angle, readOnly: Toy.IsComputedOutput)
                    {
                        OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy.ConeGeom, "IncludedAngle", _apexAngle.BuildingValue, Toy),
                        DataSource = () => Toy.Valid ? Toy.ConeGeom.IncludedAngle : default(double?),

                        MinValue = double.Epsilon,
                        MaxValue = 179.999,
                        EnabledCheck = () => !Toy.Locked && Toy.GetDirectContributors() == null
                    };
                }
                return _apexAngle;
            }
        }

        [Property(Group = Group.Geometry_ProjectedAngles, Order = 5, PreferedTemplate = "ToyProjectedAnglesTemplate")]
        public ProjectedAnglesValue ProjectedAngles
        {
            get { return GetProjectedAnglesDisplayProperty(); }
        }

        #endregion

        public override ICalloutInformation CalloutInfo
        {
            // Lazily created in the inherited _calloutInfo field, so later calls return the same
            // callout object.
            get { return _calloutInfo ?? (_calloutInfo = new ConeToyCalloutInformation(this)); }
        }

        public bool OverrideDefaultRadius { get; set; }
        public double DimensionRadius { get; set; }
    }
}
