/*
 * Exposes an arc toy to the property panel as display properties and to dimension drawing as one
 * angle dimension. Most properties hand off to base-class helpers, while Span and
 * DirectionBindable are built on first read and then cached in fields. The dimension circle is
 * derived from the arc radius unless OverrideDefaultRadius is set, in which case DimensionRadius
 * is used instead. Those two values are the only state this class adds, and they go through
 * Serialize and the serializer constructor in the same order.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using System.Windows.Media;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Mapping;
using UI.Interfaces;
using UI.Injection;
using UI.BusinessLogic.Models;
using UI.Interfaces.Commands.Base;
using GARSALIA.Data.Metrology.Dimensions;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.Settings;
using UI.Localization;
using GARSALIA.Geometry;
using UI.Interfaces.Spreadsheet;

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys
{
	[Serializable]
	[Blur("ArcToyViewModel", 1)]
	public class ArcToyViewModel : PhysicalToyViewModel<ArcToy>, IOverrideAngleDimensionRadius
	{
		public ArcToyViewModel(ArcToy toy, IFacade facade)
			: base(toy, facade)
		{
		}

		protected ArcToyViewModel(BlurSerializer s)
			: base(s)
		{
			// The two override values are read only when the saved schema number is above zero. A
			// stream saved at schema 0 carries neither value, so both stay at false and 0.
			if (s.GetSavedSchema<ArcToyViewModel>(this) > 0)
			{
				OverrideDefaultRadius = s.ReadBool();
				DimensionRadius = s.ReadDouble();
			}
		}

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			// Writes the bool and then the double, the same order the serializer constructor reads
			// them in. Changing one side without the other misreads the stream.
			s.Write(OverrideDefaultRadius);
			s.Write(DimensionRadius);
		}

		public override string IconResource
		{
			get
			{
				return "ArcIcon";
			}
		}

		[Property(Group.Geometry, sortIndex:  0, preferedTemplate: "ToyTransformTemplate")]
		public TransformValue Transform
		{
			get { return GetTransformDisplayProperty(); }
		}

		private DirectionBindable _directionBindable;
		[Composite(CompositeGroup.Direction, sortIndex: 70), Drillable(Group.Geometry)]
		public DirectionBindable DirectionBindable
		{
			get
			{
				// The bindable is created once, on first access. The property panel view model is
				// passed as a delegate, so it is looked up whenever the bindable calls it rather
				// than here.
				return _directionBindable ?? (_directionBindable = new DirectionBindable(Facade, this, () => Facade.PropertyPanelViewModel));
			}
		}

		[Property(Group.Geometry, sortIndex: 5, preferedTemplate: "TextEntryLabelLeft")]
		[DynamicDataField("Radius", DynamicDataFieldType.Number)]
		public LengthValue Radius
		{
			get { return GetRadiusDisplayProperty(); }
		}

		[Property(Group.Geometry, sortIndex: 10, preferedTemplate: "TextEntryLabelLeft")]
		[DynamicDataField("Diameter", DynamicDataFieldType.Number)]
		public LengthValue Diameter
		{
			get { return GetDiameterDisplayProperty(); }
		}

		private AngleValue _span;

		[Property(Group.Geometry, sortIndex: 20, preferedTemplate: "TextEntryLabelLeft")]
		public AngleValue Span
		{
			get
			{
				if (_span == null)
				{
					var result = new AngleValue(() => Facade, () => Strings.Span, DisplayPropertyTooltip.None, true);
					// The data source yields null when the toy is not valid, so the field shows no
					// value.
					result.DataSource = () => Toy.Valid == false ? null : Toy.ArcGeom.SpanDeg;
					// Span can be edited only while the toy is unlocked and GetDirectContributors
					// returns null.
					result.EnabledCheck = () => Toy.Locked == false && Toy.GetDirectContributors() == null;
					_span = result;
				}
				return _span;
			} 
		}

		[Property(Group.Geometry_ProjectedAngles, sortIndex: 5, preferedTemplate: "ToyProjectedAnglesTemplate")]
		public ProjectedAnglesValue ProjectedAngles
		{
			get { return GetProjectedAnglesDisplayProperty(); }
		}

		[Property(Group.None, sortIndex: 1000, Intersectable = true, Order = 20, PreferedTemplate = "BoolEntryLabelLeft")]
		public virtual BoolValue ShowDimensions
		{
			get { return GetShowDimensionsDisplayProperty(); }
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
		public virtual BoolValue OverrideLabelSizeDefaultValue
		{
			get
			{
				return GetOverrideLabelSizeDefaultValue();
			}
		}

		public override ICalloutInformation CalloutInfo
		{
			get { return _calloutInfo ?? (_calloutInfo = new ArcToyCalloutInformation(this)); }
		}

		protected override List<DimensionableCharacteristic> GetDimensionsInner()
		{
			var arc = Toy.ArcGeom;

			// A missing arc geometry returns null, not an empty list.
			if (arc == null)
				return null;

			List<DimensionableCharacteristic> ret = new List<DimensionableCharacteristic>();

			// Worked example for an arc radius of 10: scaleByRadius is 0.5 and radiusOfOneTick is
			// 1.5, so radius is 10 + 0.5 + 0.75 = 11.25. In general that is 1.125 times the arc
			// radius.
			double scaleByRadius = (arc.Radius * 0.05);
			double radiusOfOneTick = (scaleByRadius) * 3; //Radius of one tick.
			double radius = arc.Radius + (scaleByRadius) + (radiusOfOneTick / 2);

			if (OverrideDefaultRadius)
			{
				// The override replaces the computed radius outright, and it does so even when
				// DimensionRadius is 0.
				radius = DimensionRadius;
			}

			// The label text is the span passed through the building's converter into display
			// angle units. The raw degrees still go to the characteristic below.
			string angleInDeg = Facade.Building.Converter.ToDisplayAngle(arc.SpanDeg).DisplayValue;
			DimensionArc da = DimensionArc.CreateWithDefaultExtensionLines(arc);

			// Builds the single angle characteristic from the arc's frame, the chosen radius, then
			// 0 and the span in degrees, plus an arc dimension created with default extension
			// lines.
			DimensionableCharacteristicAngle dca = new DimensionableCharacteristicAngle(DimensionableCharacteristicID.dcAngle1, angleInDeg, null, null, new NTransform(arc.Frame), radius, 0, arc.SpanDeg, da);
			ret.Add(dca);

			return ret;
		}

		/// <summary>
		/// Read by GetDimensionsInner when it places the angle dimension. It is persisted by
		/// Serialize, together with DimensionRadius.
		/// </summary>
		public bool OverrideDefaultRadius 
		{
			get;
			set;
		}

		public double DimensionRadius
		{
			get;
			set;
		}
	}
}
