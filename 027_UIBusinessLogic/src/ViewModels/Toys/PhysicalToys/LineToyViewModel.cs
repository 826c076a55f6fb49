/*
 * Presents a line toy in the property panel: dimension label controls, a draw-direction flag,
 * transform and direction, length, begin and end coordinates, offset compensation method and
 * projected angles. Most properties come from base-class helpers. The rest are built on first
 * access, read toy state through delegates, send edits as commands, and are disabled while the toy
 * is locked. Only the draw-direction flag is added to the serialized state, after the base data.
 * GetDimensionsInner supplies one length dimension placed along the line's local Z axis.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Resources;
using UI.BusinessLogic.Models;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys
{
	/// <summary>
	/// ViewModel for a LineToy
	/// </summary>
	[Blur(nameof(LineToyViewModel), 0)]
	public class LineToyViewModel : PhysicalToyViewModel<LineToy>, IDirectionalToyViewModel
	{
		#region Local Variables

		/// <summary>
		/// Persisted flag; DrawDirectionDisplay reads it and sends changes as a
		/// SetDrawDirectionCommand.
		/// </summary>
		private bool _drawDirection;
		private BoolValue _drawDirectionDisplay;
		private DirectionBindable _directionBindable;
		private SelectableValue<OffsetHandling> _offsetCompensationMethodDisplay;

		/// <summary>
		/// Static and shared by every instance; its order is the order in which the selector
		/// receives the options, Adjusted first.
		/// </summary>
		private static readonly List<OffsetHandling> _offsetHandlingOptions = new List<OffsetHandling>
		{
			OffsetHandling.Adjusted,
			OffsetHandling.Actual
		};

		#endregion

		public LineToyViewModel(LineToy toy, IFacade facade) : base(toy, facade)
		{
		}

		#region Serialization, Blur related

		/// <summary>
		/// Reads the flag after the base data, matching the order in which Serialize writes it, so
		/// the two must change together.
		/// </summary>
		protected LineToyViewModel(BlurSerializer s) : base(s)
		{
			_drawDirection = s.ReadBool();
		}

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			s.Write(_drawDirection);
		}

		#endregion

		public override string IconResource => nameof(Icons.LineIcon);

		public bool DrawDirection
		{
			get
			{
				return _drawDirection;
			}
			set
			{
				_drawDirection = value;
			}
		}

		#region Dimension Display Properties

		[Property(Group.None, 
			true, 
			priority: 1000,
			Intersectable = true, 
			Order = 20,
			PreferedTemplate = nameof(PreferedTemplates.BoolEntryLabelLeft))]
		public virtual BoolValue ShowDimensions
		{
			get { return GetShowDimensionsDisplayProperty(); }
		}

		#region Size

		[Property(Group.None, true, 21, compositeGroup: CompositeGroup.DimensionLabelSize)]
		public LabelValue DimensionSizeControlText
		{
			get { return GetDimensionSizeControlText(() => Toy.ShowDimensions); }
		}

		/// <summary>
		/// Specify the display size of the dimension
		/// </summary>
		[Property(Group.None, true, 21, compositeGroup: CompositeGroup.DimensionLabelSize)]
		public LengthIterator DimensionLabelSizeValue
		{
			get { return GetDimensionLabelSizeValue(); }
		}

		/// <summary>
		/// Override default dimension text size
		/// </summary>
		[Property(Group.None, 
			true, 
			priority: 21, 
			compositeGroup: CompositeGroup.DimensionLabelSize)]
		public virtual BoolValue OverrideLabelSizeDefaultValue
		{
			get { return GetOverrideLabelSizeDefaultValue(); }
		}

		#endregion

		[Property(Group.None,
			true, 
			priority: 1000, 
			Intersectable = true,
			Order = 30, 
			PreferedTemplate = nameof(PreferedTemplates.BoolEntryLabelLeft))]
		public virtual BoolValue DrawDirectionDisplay
		{
			get
			{
				if (_drawDirectionDisplay == null)
				{
					// The command takes its new value from the display's BuildingValue and applies
					// it to the single toy in Toy.YieldList(); the control is disabled while
					// Toy.Locked is set.
					_drawDirectionDisplay = new BoolValue(() => PropertyStrings.DrawDirection)
					{
						DataSource = () => _drawDirection,
						OnUserChanged =
							() => new SetDrawDirectionCommand(
								Facade,
								Toy.YieldList(),
								_drawDirectionDisplay.BuildingValue),
						EnabledCheck = () => !Toy.Locked
					};
				}
				return _drawDirectionDisplay;
			}
		}
		#endregion

		#region Reference Geometry

		[Property(Group.Geometry, true, 05, "ToyTransformTemplate")]
		public TransformValue Transform
		{
			get { return GetTransformDisplayProperty(true); }
		}

		[Composite(CompositeGroup.Direction, order: 7, liveUpdate: true)]
		[Drillable(Group.Geometry)]
		public DirectionBindable DirectionBindable
		{
			get
			{
				return _directionBindable ?? (_directionBindable = new DirectionBindable(Facade, this, () => Facade.PropertyPanelViewModel));
			}
		}

		[Property(Group.Geometry, 
			true, 
			priority:20,
			preferedTemplate: nameof(PreferedTemplates.TextEntryLabelLeft))]
		[DynamicDataField(nameof(Length), DynamicDataFieldType.Length)]
		public LengthValue Length
		{
			get { return GetLengthDisplayProperty(); }
		}


		[Property(Group.Geometry, 
			true, 
			priority:30,
			preferedTemplate:nameof(PreferedTemplates.ToyCoordinateTemplate))]
		public CoordinateValue BeginCoordinate
		{
			get { return GetBeginCoordinateDisplayProperty(); }
		}

		[Property(Group.Geometry, 
			true, 
			priority: 40, 
			preferedTemplate: nameof(PreferedTemplates.ToyCoordinateTemplate))]
		public CoordinateValue EndCoordinate
		{
			get { return GetEndCoordinateDisplayProperty(); }
		}

		[Property(Group.Geometry, 
			true, 
			priority: 50, 
			preferedTemplate: nameof(PreferedTemplates.SelectableValueLabelLeft))]
        public SelectableValue<OffsetHandling> OffsetCompensationMethodDisplay
		{
			get
			{
                if (_offsetCompensationMethodDisplay == null)
				{
                    // Offers the two static options, shows the toy's current
                    // OffsetCompensationMethod and names each option with OffsetHandlingNamer; a
                    // change sets that property by name on this toy through
                    // SetPropertyOrFieldCommand.
                    _offsetCompensationMethodDisplay = new SelectableValue<OffsetHandling>(
						false,
						() => _offsetHandlingOptions,
						() => Toy.OffsetCompensationMethod,
						() => PropertyStrings.OffsetHandling,
						DisplayPropertyTooltip.OffsetHandlingMethodTooltip,
						namer: OffsetHandlingNamer)
					{
                        CommandWhenChanged =
							val => new SetPropertyOrFieldCommand(
								Facade,
								Toy.Yield(),
								nameof(Toy.OffsetCompensationMethod),
								val, 
								Toy.Yield()),
                        EnabledCheck = () => !Toy.Locked
					};
				}

                return _offsetCompensationMethodDisplay;
			}
		}

		[Property(Group.Geometry_ProjectedAngles, 
			true, 
			priority:10, 
			preferedTemplate: nameof(PreferedTemplates.ToyProjectedAnglesTemplate))]
		public ProjectedAnglesValue ProjectedAngles
		{
			get { return GetProjectedAnglesDisplayProperty(); }
		}
		#endregion

		protected override List<DimensionableCharacteristic> GetDimensionsInner()
		{
			var line = Toy.LineGeom;
			// Returns null, not an empty list, when the toy has no line geometry.
			if (line is null)
			{
				return null;
			}

			var result = new List<DimensionableCharacteristic>();
			// ReSharper disable once PossibleInvalidOperationException
			var p1 = line.Frame * new NVector3(0, 0, 0);
			var p2 = line.Frame * new NVector3(0, 0, line.Length); // the length is attached to the Z axis.

			// The shown text is the length converted into display form by the building's
			// converter; the points keep the raw length.
			var val = Facade!.Building.Converter.ToDisplay(line.Length);

			// The label anchor is (Length / 2, 0.225, 0), so a length of 10 gives (5, 0.225, 0);
			// the last argument is the frame's Y axis.
			result.Add(new DimensionableCharacteristicLength(
				(DimensionableCharacteristicID)1, // HACK: arbitrary ID.
				val.DisplayValue,
				null,
				null,
				p1,
				p2,
				new NVector3(line.Length / 2, 0.225, 0.0),
				line.Frame.GetYAxis()));

			return result;
		}
		
		public override ICalloutInformation CalloutInfo
		{
			get
			{
				// Created on first access and cached in _calloutInfo.
				return _calloutInfo ?? (_calloutInfo = new LineToyCalloutInformation(this));
			}
		}
	}
}
