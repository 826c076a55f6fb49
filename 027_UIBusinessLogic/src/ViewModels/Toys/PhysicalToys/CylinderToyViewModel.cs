/*
 * Presents a cylinder toy in the property panel and supplies its on-screen dimension annotations.
 * Most display properties come from base helpers. The draw-direction toggle and the direction
 * bindable are built on first use and cached, and user edits become commands run through the
 * facade. The draw-direction flag is the only state this type adds to serialization.
 * GetDimensionsInner derives the length and diameter annotations from the cylinder geometry and
 * its frame each time it is called.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Meshing.Reshaper;
using System;
using System.Collections.Generic;
using System.Linq;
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
    [Blur("CylinderToyViewModel", 0)]
    public class CylinderToyViewModel : PhysicalToyViewModel<CylinderToy>, IDirectionalToyViewModel
    {
        public CylinderToyViewModel(CylinderToy toy, IFacade facade)
            : base(toy, facade)
        {
        }

        /// <summary>
        /// Reads the draw-direction flag right after the base state, with no schema check. Every
        /// stream for this type must therefore contain it, in the position where Serialize writes
        /// it.
        /// </summary>
        protected CylinderToyViewModel(BlurSerializer s)
            : base(s)
        {
            _drawDirection = s.ReadBool();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_drawDirection);
        }

        #region Properties

        public override string IconResource { get { return "CylinderIcon"; } }

        private bool _drawDirection;

        /// <summary>
        /// Gives plain access to the serialized flag. The setter stores the value with no command
        /// and no notification, unlike edits made through DrawDirectionDisplay.
        /// </summary>
        public bool DrawDirection
        {
            get { return _drawDirection; }
            set { _drawDirection = value; }
        }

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

        private BoolValue _drawDirectionDisplay;
        [Property(sortIndex: 1000, Order = 30, PreferedTemplate = "BoolEntryLabelLeft", Intersectable = true)]
        public BoolValue DrawDirectionDisplay
        {
            get
            {
                // Built once. The shown value always reads the backing field. A user edit produces
                // a SetDrawDirectionCommand built from Toy.YieldList() instead of writing the
                // field here. The toggle is enabled only while the toy is unlocked.
                if (_drawDirectionDisplay == null)
                {
                    _drawDirectionDisplay = new BoolValue(() => PropertyStrings.DrawDirection)
                    {
                        DataSource = () => _drawDirection,
                        OnUserChanged = () => new SetDrawDirectionCommand(Facade, Toy.YieldList(), _drawDirectionDisplay.BuildingValue),
                        EnabledCheck = () => !Toy.Locked
                    };
                }
                return _drawDirectionDisplay;
            }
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
            // Created on first access and reused. The panel view model is supplied through a
            // delegate and looked up when it is invoked.
            get { return _directionBindable ?? (_directionBindable = new DirectionBindable(Facade, this, () => Facade.PropertyPanelViewModel)); }
        }

        [Property(Group = Group.Geometry, Order = 15, PreferedTemplate = null, Composite = CompositeGroup.ToyRadiusDiameter)]
        [DynamicDataField("Radius", DynamicDataFieldType.Length)]
        public LengthValue Radius
        {
            get { return GetRadiusDisplayProperty(); }
        }

        [Property(Group = Group.Geometry, Order = 20, PreferedTemplate = null, Composite = CompositeGroup.ToyRadiusDiameter)]
        [DynamicDataField("Diameter", DynamicDataFieldType.Length)]
        public LengthValue Diameter
        {
            get { return GetDiameterDisplayProperty(); }
        }

        [Property(Group = Group.Geometry, Order = 25, PreferedTemplate = "TextEntryLabelLeft")]
        [DynamicDataField("Length", DynamicDataFieldType.Length)]
        public LengthValue Length
        {
            get { return GetLengthDisplayProperty(); }
        }

        [Property(Group = Group.Geometry, Order = 30, PreferedTemplate = "ToyCoordinateTemplate")]
        public CoordinateValue BeginCoordinate
        {
            get { return GetBeginCoordinateDisplayProperty(); }
        }

        [Property(Group = Group.Geometry, Order = 35, PreferedTemplate = "ToyCoordinateTemplate")]
        public CoordinateValue EndCoordinate
        {
            get { return GetEndCoordinateDisplayProperty(); }
        }

        [Property(Group = Group.Geometry_ProjectedAngles, Order = 5, PreferedTemplate = "ToyProjectedAnglesTemplate")]
        public ProjectedAnglesValue ProjectedAngles
        {
            get { return GetProjectedAnglesDisplayProperty(); }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Returns null when the toy has no cylinder geometry. Otherwise it returns exactly two
        /// annotations, length first and diameter second. Endpoints are local points multiplied by
        /// the cylinder Frame, with local Z running along the length from 0 to Length.
        /// </summary>
        protected override List<DimensionableCharacteristic> GetDimensionsInner()
        {
            var cylinder = Toy.CylinderGeom;
            if (cylinder == null)
                return null;

            var converter = Facade.Building.Converter;

            var characteristics = new List<DimensionableCharacteristic>();

            // Length annotation spacing scales with both radius and length. For Radius 1 and
            // Length 10, gap is max(0.1, 0.25) = 0.25, arrowLength is 1 and height is 0.5. That
            // gives offset 1 + 0.25 + 0.5 + 0.5 = 2.25, which exceeds the radius by the other
            // three terms.
            var gap = Math.Max(cylinder.Radius * 0.1, cylinder.Length * 0.025);
            var arrowLength = cylinder.Length * 0.05 * 2;
            var height = arrowLength / 2;
            var offset = cylinder.Radius + gap + height + arrowLength / 2;
            var beginPosition = cylinder.Frame * new NVector3(0, 0, 0);
            var endPosition = cylinder.Frame * new NVector3(0, 0, cylinder.Length);
            // The label text uses Toy.Length converted to display units, while the positions use
            // the geometry's own Length.
            var lengthTextRef = converter.ToDisplay(Toy.Length).DisplayValue;
            // The placement vector is passed as-is and is not multiplied by Frame, unlike the two
            // endpoints.
            DimensionableCharacteristic lengthProperty = new DimensionableCharacteristicLength(DimensionableCharacteristicID.ToyLength, lengthTextRef, null, null, beginPosition, endPosition,
                new NVector3(cylinder.Length / 2, offset, 0), cylinder.Frame.GetYAxis());

            characteristics.Add(lengthProperty);

            // Diameter spacing depends only on the radius. With Radius 1, diameter is 2, gap is
            // 0.4, arrowLength is 0.2, height is 1.25 and offset is 0.4 + 1.25 + 0.1 = 1.75. The
            // locals from the length annotation are reused and overwritten here.
            var diameter = cylinder.Radius * 2;
            gap = diameter * 0.2;
            arrowLength = diameter * 0.05 * 2;
            height = cylinder.Radius * 1.25;
            offset = gap + height + arrowLength / 2;
            // The diameter runs across the end at local Z = Length, from +Radius to -Radius on
            // local X. The frame's Z axis is passed as the direction argument.
            beginPosition = cylinder.Frame * new NVector3(cylinder.Radius, 0, cylinder.Length);
            endPosition = cylinder.Frame * new NVector3(-cylinder.Radius, 0, cylinder.Length);
            var diameterTextRef = converter.ToDisplay(diameter).DisplayValue;
            DimensionableCharacteristic diameterProperty = new DimensionableCharacteristicLength(DimensionableCharacteristicID.ToyDiameter, diameterTextRef, null, null, beginPosition, endPosition,
                new NVector3(cylinder.Radius, offset, 0), cylinder.Frame.GetZAxis());

            characteristics.Add(diameterProperty);

            return characteristics;
        }
        #endregion
        public override ICalloutInformation CalloutInfo
        {
            // Cached in the inherited _calloutInfo field after the first call.
            get { return _calloutInfo ?? (_calloutInfo = new CylinderToyCalloutInformation(this)); }
        }
    }
}
