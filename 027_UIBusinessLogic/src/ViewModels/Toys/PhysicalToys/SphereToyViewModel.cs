/*
 * Presents a sphere toy in the property panel. Nearly every property delegates to a shared helper
 * of the base view model, so the sphere-specific logic is the fixed icon, the callout and the
 * single diameter dimension. The class adds no serialized state of its own, so its serialization
 * constructor only forwards to the base.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.Models;
using UI.Interfaces;
using UI.Interfaces.Data;
using GARSALIA.Meshing;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.Interfaces.Spreadsheet;
using UI.BusinessLogic.Bindables;

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys
{
    [Blur("SphereToyViewModel", 0)]
    public class SphereToyViewModel : PhysicalToyViewModel<SphereToy>
    {
        public SphereToyViewModel(SphereToy toy, IFacade facade)
            : base(toy, facade)
        {
        }

        /// <summary>
        /// Nothing is read beyond the base data, because the class writes no extra fields.
        /// </summary>
        protected SphereToyViewModel(BlurSerializer s)
            : base(s)
        {
        }

        /// <summary>
        /// The icon is fixed, so unlike the slot view model it never needs a change notification.
        /// </summary>
        public override string IconResource { get { return "SphereIcon"; } }

        [Property(Group.Geometry, canLoad: true, order: 5, preferedTemplate: "ToyTransformTemplate", aggregateResult: false)]
        public TransformValue Transform
        {
            get
            {
                return GetTransformDisplayProperty(false);
            }
        }

        [Property(Group.Geometry, canLoad: true, order: 5, preferedTemplate: "TextEntryLabelLeft", aggregateResult: false)]
        [DynamicDataField("Radius", DynamicDataFieldType.Double)]
        public LengthValue Radius
        {
            get
            {
                return GetRadiusDisplayProperty();
            }
        }

        [Property(Group.Geometry, canLoad: true, order: 10, preferedTemplate: "TextEntryLabelLeft", aggregateResult: false)]
        [DynamicDataField("Diameter", DynamicDataFieldType.Double)]
        public LengthValue Diameter
        {
            get
            {
                return GetDiameterDisplayProperty();
            }
        }

        [Property(Group.None, true, Intersectable = true, Order = 20, PreferedTemplate = "BoolEntryLabelLeft")]
        public BoolValue ShowDimensions
        {
            get
            {
                return GetShowDimensionsDisplayProperty();
            }
        }

        [Property(Group.None, true, 21, compositeGroup: CompositeGroup.DimensionLabelSize, aggregateResult: false)]
        public LabelValue DimensionSizeControlText
        {
            get { return GetDimensionSizeControlText(() => Toy.ShowDimensions); }
        }

        [Property(Group.None, true, 21, compositeGroup: CompositeGroup.DimensionLabelSize, aggregateResult: false)]
        public LengthIterator DimensionLabelSizeValue
        {
            get
            {
                return GetDimensionLabelSizeValue();
            }
        }

        [Property(Group.None, true, 21, compositeGroup: CompositeGroup.DimensionLabelSize, aggregateResult: false)]
        public BoolValue OverrideLabelSizeDefaultValue
        {
            get
            {
                return GetOverrideLabelSizeDefaultValue();
            }
        }

        [Property(Group.None, true, 25, preferedTemplate: "BoolEntryLabelLeft", aggregateResult: false)]
        public BoolValue InwardPositiveNormalProperty
        {
            get
            {
                return GetInwardPositiveNormalsDisplayProperty();
            }
        }

        /// <summary>
        /// Returns null when there is no sphere geometry; otherwise it returns a list holding just
        /// the diameter dimension.
        /// </summary>
        protected override List<DimensionableCharacteristic> GetDimensionsInner()
        {
            var sphere = Toy.SphereGeom;
            if (sphere == null) return null;

            var dims = new List<DimensionableCharacteristic>();

            // Worked example for radius 10: diameter 20, diameterMaxOffset 4, arrowSize 1,
            // arrowOffset 2, diametervectorMaxOffset 12.5, offset 4 + 12.5 + 1 = 17.5. In general,
            // offset is 1.75 times the radius.
            var diameter = sphere.Radius * 2;
            var diameterMaxOffset = diameter * 0.2;
            var arrowSize = diameter * 0.05;
            var arrowOffset = arrowSize * 2;
            var diametervectorMaxOffset = sphere.Radius * 1.25;
            var offset = diameterMaxOffset + diametervectorMaxOffset + (arrowOffset / 2);

            // The diameter spans local Y from -R to R through the centre and is mapped by the
            // sphere frame. For radius 10, that is (0,-10,0) to (0,10,0), and the vector after the
            // endpoints is (10,17.5,0).
            var start = sphere.Frame * new NVector3(0, -sphere.Radius, 0);
            var end = sphere.Frame * new NVector3(0, sphere.Radius, 0);
            // The label is the full diameter, not the radius, converted to display units.
            var extensiong = Facade.Building.Converter.ToDisplay(diameter).DisplayValue;
            var zAxis = sphere.Frame.GetZAxis();
            var dim = new DimensionableCharacteristicLength(DimensionableCharacteristicID.Diameter, extensiong, null, null, start, end, new NVector3(sphere.Radius, offset, 0), zAxis);
            dims.Add(dim);

            return dims;
        }

        /// <summary>
        /// Created on first access and cached in the inherited _calloutInfo field.
        /// </summary>
        public override ICalloutInformation CalloutInfo => _calloutInfo ?? (_calloutInfo = new SphereToyCalloutInformation(this));
    }
}
