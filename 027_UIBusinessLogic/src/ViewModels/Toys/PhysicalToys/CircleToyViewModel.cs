/*
 * Presents a circle toy in the property panel and supplies its single linear dimension. Two flags
 * live only in the view model, _drawDirection and _dimensionAsRadius, and are written after the
 * base state in that order. The radius flag switches the dimension between the full diameter and
 * the radius. Display properties are built on first read and cached. User edits go through
 * commands, SetViewModelPropertyCommand and SetDrawDirectionCommand, rather than direct
 * assignment.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using GARSALIA.Core;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.Scripting;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Localization;
using GARSALIA.Geometry;
using GARSALIA.Data.Metrology.Dimensions;
using GARSALIA.Data.Metrology;
using UI.Injection;
using UI.Interfaces.Spreadsheet;
using System.Windows.Media;

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys
{
	[Serializable, Blur("CircleToyViewModel", 0)]
	public class CircleToyViewModel : PhysicalToyViewModel<CircleToy>, IDirectionalToyViewModel, IRefreshable
	{
		public CircleToyViewModel(CircleToy toy, IFacade facade) : base(toy, facade)
		{ }

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			// The order here must match the serializer constructor: draw direction first, then
			// dimension-as-radius.
			s.Write(_drawDirection);
			s.Write(_dimensionAsRadius);
		}

		protected CircleToyViewModel(BlurSerializer s) : base(s)
		{
			// Reads the flags back in the order Serialize writes them, with no schema check.
			_drawDirection = s.ReadBool();
			_dimensionAsRadius = s.ReadBool();
		}

		public override string IconResource
		{
			get
			{
				return "CircleIcon";
			}
		}

		private bool _drawDirection;
		public bool DrawDirection
		{
			get { return _drawDirection; }
			set { _drawDirection = value; }
		}

        [Property(Group.None, sortIndex: 20, compositeGroup: CompositeGroup.DimensionAsRadius)]
        public BoolValue ShowDimensions
        {
            get { return GetShowDimensionsDisplayProperty(); }
        }

		private bool _dimensionAsRadius;
		private BoolValue _dimensionAsRadiusProperty;
		[Property(Group.None, sortIndex: 20, compositeGroup: CompositeGroup.DimensionAsRadius)]
		
		public BoolValue DimensionAsRadiusProperty
		{
			get
			{
				if (_dimensionAsRadiusProperty == null)
				{
					_dimensionAsRadiusProperty = new BoolValue(() => PropertyStrings.As_Radius, DisplayPropertyTooltip.None);
					// The value comes from this view model's field, not from the toy.
					_dimensionAsRadiusProperty.DataSource = () => new bool?(_dimensionAsRadius);
					// The command finds the field by the name "_dimensionAsRadius" through
					// reflection, so renaming the field breaks it. It takes the BoolValue's
					// BuildingValue at the moment the command is built.
					_dimensionAsRadiusProperty.OnUserChanged = () => new SetViewModelPropertyCommand(Facade,
						ReflectionExtensions.GetPropOrField(this, "_dimensionAsRadius"), Toy,
						e => e, _dimensionAsRadiusProperty.BuildingValue, null);
					// The toggle is enabled only while dimensions are shown and the toy is
					// unlocked.
					_dimensionAsRadiusProperty.EnabledCheck = () => ShowDimensions.BuildingValue && Toy.Locked == false;
				}
				return _dimensionAsRadiusProperty;
			}
		}

		[Property(Group.None, sortIndex: 21, compositeGroup: CompositeGroup.DimensionLabelSize)]
		public LabelValue DimensionSizeControlText
		{
			get { return GetDimensionSizeControlText(() => Toy.ShowDimensions); }
		}

		[Property(Group.None, sortIndex: 21, compositeGroup: CompositeGroup.DimensionLabelSize)]
		public LengthIterator DimensionLabelSizeValue
		{
			get
			{
				return GetDimensionLabelSizeValue();
			}
		}

		[Property(Group.None, sortIndex: 21, compositeGroup: CompositeGroup.DimensionLabelSize)]
		public BoolValue OverrideLabelSizeDefaultValue
		{
			get
			{
				return GetOverrideLabelSizeDefaultValue();
			}
		}
		
		[Property(Group.None, sortIndex: 25, preferedTemplate: "BoolEntryLabelLeft")]
		public BoolValue InwardPositiveNormalProperty
		{
			get { return GetInwardPositiveNormalsDisplayProperty(); }
		}

		private BoolValue _drawDirectionDisplay;

		[Property(Group.None, sortIndex: 1000, Intersectable = true, Order = 30, PreferedTemplate = "BoolEntryLabelLeft")]
		public BoolValue DrawDirectionDisplay
		{
			get
			{
				if (_drawDirectionDisplay == null)
				{
					// The OnUserChanged lambda refers to _drawDirectionDisplay. This is valid
					// because the lambda runs only after the assignment has finished.
					_drawDirectionDisplay =
						new BoolValue(() => PropertyStrings.DrawDirection, DisplayPropertyTooltip.None)
						{
							DataSource = () => new bool?(_drawDirection),
							OnUserChanged =
								() => new SetDrawDirectionCommand(Facade, Toy.YieldList(), _drawDirectionDisplay.BuildingValue),
							EnabledCheck = () => Toy.Locked == false
						};
				}
				return _drawDirectionDisplay;
			}
		}

		[Property(Group.Geometry, sortIndex: 5, preferedTemplate: "ToyTransformTemplate")]
		public TransformValue Transform
		{
			get { return GetTransformDisplayProperty(); }
		}

		private NormalBindable _normalBindable;
		[Drillable(Group.Geometry)]
		public NormalBindable NormalBindable
		{
			get { return _normalBindable ?? (_normalBindable = new NormalBindable(Facade, this, () => Facade.PropertyPanelViewModel)); }
		}

		[Property(Group.Geometry, sortIndex: 10, preferedTemplate: "TextEntryLabelLeft")]
		[ExposeFieldToScripting("Radius", "Radius", "Circle Radius", "Toy", typeof(CircleToy), typeof(CircleToyViewModel))]
		[DynamicDataField("Radius", DynamicDataFieldType.Number)]
		public LengthValue Radius
		{
			get { return GetRadiusDisplayProperty(); }
		}

		[Property(Group.Geometry, sortIndex: 15, preferedTemplate: "TextEntryLabelLeft")]
		[DynamicDataField("Diameter", DynamicDataFieldType.Number)]
		public LengthValue Diameter
		{
			get { return GetDiameterDisplayProperty(); }
		}

		[Property(Group.Geometry_ProjectedAngles, sortIndex: 5, preferedTemplate: "ToyProjectedAnglesTemplate")]
		public ProjectedAnglesValue ProjectedAngles
		{
			get { return GetProjectedAnglesDisplayProperty(); }
		}

		public override ICalloutInformation CalloutInfo
		{
			get { return _calloutInfo ?? (_calloutInfo = new CircleToyCalloutInformation(this)); }
		}

		protected override List<DimensionableCharacteristic> GetDimensionsInner()
		{
			var circle = Toy.CircleGeom;

			// A missing circle geometry returns null, not an empty list.
			if (circle == null)
				return null;

			List<DimensionableCharacteristic> ret = new List<DimensionableCharacteristic>();

			// Worked example for a radius of 10: diameter 20, scaleByRadius 4, radiusOfOneTick 2
			// and a 12.5, so radius is 4 + 12.5 + 1 = 17.5. In general that is 1.75 times the
			// circle radius.
			double diameter = circle.Radius * 2.0;
			double scaleByRadius = (diameter * 0.2);
			double radiusOfOneTick = (diameter * 0.05) * 2; //Radius of one tick.
			double a = circle.Radius * 1.25;
			double radius = scaleByRadius + a + radiusOfOneTick / 2;

			// p1 lies on the frame's negative Y side at the circle radius. p2 is either the frame
			// origin or the opposite point, so the measured span is R or 2R, matching cRad.
			NVector3 p1 = circle.Frame * new NVector3(0, -circle.Radius, 0);
			NVector3 p2 = circle.Frame * new NVector3(0, _dimensionAsRadius ? 0 : circle.Radius, 0);
			var cRad = _dimensionAsRadius ? circle.Radius : 2 * circle.Radius;
			// The label is the measured length converted through the building's converter into
			// display units.
			var display = Facade.Building.Converter.ToDisplay(cRad);
			// The third point is built from the circle radius and the computed placement distance.
			// The frame's Z axis is passed as the last argument.
			DimensionableCharacteristicLength dcl = new DimensionableCharacteristicLength(DimensionableCharacteristicID.dcLength1,
				display.DisplayValue, null, null, p1, p2, new NVector3(circle.Radius, radius, 0), circle.Frame.GetZAxis());

			ret.Add(dcl);

			return ret;
		}
	}
}
