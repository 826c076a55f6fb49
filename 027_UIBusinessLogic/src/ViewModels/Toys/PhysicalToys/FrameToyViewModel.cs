/*
 * Presents a frame toy in the property panel: its size settings, X and Y axis directions,
 * transform, projected angles, measurement time and a button that makes it the working frame. The
 * shown size comes from two persisted fields, a stored size and a use-default flag, which
 * FrameSize combines with the application setting. The size controls edit those fields by name
 * through SetViewModelPropertyCommand. Display properties are built on first access, cached in
 * fields, and read live toy state through delegates. Serialize and the deserializing constructor
 * must keep the same field order, and CommonInit runs again once a facade is assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Resources;
using UI.BusinessLogic.Models;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys
{
	/// <summary>
	/// View model for a frame toy
	/// </summary>

	[Blur(nameof(FrameToyViewModel), 0)]
	// ReSharper disable once InconsistentNaming
	public class FrameToyViewModel : PhysicalToyViewModel<FrameToy>
	{
		#region Local Variables

		private LabelValue _graphicSizeLabel;
		/// <summary>
		/// Starts true, so a new frame follows the application-wide default size until the user
		/// clears the flag.
		/// </summary>
		private bool _useDefaultFrameSize = true;
		/// <summary>
		/// Custom size, used only while _useDefaultFrameSize is false; it keeps its value while the
		/// default is in use, so clearing the flag brings back the last custom size.
		/// </summary>
		private double _frameSize = 3.0;
		private LengthIterator _displaySizeValue;
		private BoolValue _useDefaultDisplaySizeValue;
		private DirectionBindable _directionBindable;
		private UnitVectorValue _directionX;
		private UnitVectorValue _directionY;
		private ButtonValue _makeFrameActive;
		private TextValue _timestamp;

		#endregion
		public FrameToyViewModel(FrameToy toy, IFacade facade) : base(toy, facade)
		{
			CommonInit();
		}

		/// <summary>
		/// Writes the base state, then the size, then the flag; the deserializing constructor reads
		/// them back in exactly this order, so changing one side alone breaks loading of saved
		/// data.
		/// </summary>
		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			s.Write(_frameSize);
			s.Write(_useDefaultFrameSize);
		}

		/// <summary>
		/// Does not call CommonInit, so IsFrozenDisplay is only created once OnFacadeAssigned runs.
		/// </summary>
		protected FrameToyViewModel(BlurSerializer s) : base(s)
		{
			_frameSize = s.ReadDouble();
			_useDefaultFrameSize = s.ReadBool();
		}

		public override void OnFacadeAssigned()
		{
			base.OnFacadeAssigned();
			CommonInit();
		}

		protected override void CommonInit()
		{
			base.CommonInit();
			// Reassigned on each CommonInit call, which comes from the public constructor and
			// again from OnFacadeAssigned.
			IsFrozenDisplay = GetFrozenDisplayProperty();
		}

		public bool UseDefaultFrameSize
		{
            get
            {
                return _useDefaultFrameSize;
            }
            set
            {
                _useDefaultFrameSize = value;
            }
        }

		public double FrameSize
		{
			get
			{
				// Example: with the flag set the getter returns the application's FrameDisplaySize
				// whatever _frameSize holds; with it cleared, a frame whose size was never edited
				// returns 3.0.
				if (_useDefaultFrameSize)
				{
					return OverwriteSettingsProfile<ApplicationSettings>.Instance.FrameDisplaySize;
				}

				return _frameSize;
			}
			set
			{
				// Stores the custom size even while the default is in use; it only takes effect
				// once the flag is cleared.
				_frameSize = value;
			}
		}

		[Refreshable]
		public UnitVectorValue DirectionX
		{
			get
			{
				// Built once; the DataSource delegate re-reads the toy's transform on each read,
				// and an invalid toy yields NVector3.Invalid instead of an axis.
				if (_directionX == null)
				{
					_directionX = new UnitVectorValue(() => Facade,
						() => Strings.Direction,
						DisplayPropertyTooltip.None, Toy.IsComputedOutput)
					{
						DataSource = () => Toy.Valid
							? Toy.Transform.GetXAxis()
							: NVector3.Invalid
					};
				}
				return _directionX;
			}
		}

		[Refreshable]
		public UnitVectorValue DirectionY
		{
			get
			{
				// Same as DirectionX but reads the transform's Y axis.
				if (_directionY == null)
				{
					_directionY = new UnitVectorValue(() => Facade,
						() => Strings.Direction,
						DisplayPropertyTooltip.None, Toy.IsComputedOutput)
					{
						DataSource = () => Toy.Valid
							? Toy.Transform.GetYAxis()
							: NVector3.Invalid
					};
				}
				return _directionY;
			}
		}

		public override string IconResource => nameof(Icons.FrameIcon);

		public override AdornmentIcon AdornmentIcon
		{
			get
			{
				AdornmentIcon icon = base.AdornmentIcon;
				// The invalid-frame tooltip is set before the active check, so for an invalid
				// working frame whose base icon is None the active-frame text below replaces it.
				if (!Toy.Valid)
				{
					AdornmentToolTip = PropertyStrings.This_invalid_frame_is_currently_active_;
				}

				// Keeps the base icon whenever it is not None or this toy is not the converter's
				// working frame; only a working frame with no other icon gets the Frame icon.
				if (icon != AdornmentIcon.None || Facade.Building.Converter.WorkingFrameToy != Toy)
				{
					return icon;
				}

				AdornmentToolTip = PropertyStrings.This_frame_is_currently_active_;
				return AdornmentIcon.Frame;
			}
		}

		[Property(Group.None, true, 5, PreferedTemplate = nameof(PreferedTemplates.BoolEntryLabelLeft))]
		public BoolValue IsFrozenDisplay { get; private set; }

		#region Graphic Size

		[Property(Group.None, true, 50, compositeGroup: CompositeGroup.GraphicSizeDisplay)]
		public LabelValue GraphicSizeLabel
		{
			get
			{
				// Disabled while the toy is locked by the user, like the other size controls.
				return _graphicSizeLabel ?? (_graphicSizeLabel =
						  new LabelValue(
							  () => Strings.Size)
						  {EnabledCheck = () => !LockedByUser});
			}
		}

		[Property(Group.None, true, 50, compositeGroup: CompositeGroup.GraphicSizeDisplay)]
		public LengthIterator DisplaySizeValue
		{
			get
			{
				if (_displaySizeValue == null)
				{
					// The inner LengthValue accepts 0.05 to 100. It is editable only with the
					// default flag cleared and the toy unlocked, and on change it sets the
					// _frameSize field by name through a SetViewModelPropertyCommand.
					var displaySizeModel = new LengthValue(
						()
							=> Facade,
						() => Strings.Size)
					{
						DataSource = () => FrameSize,
						EnabledCheck = () => !_useDefaultFrameSize && !LockedByUser,
						MinValue = .05,
						MaxValue = 100,
						CommandWhenChanged = val => new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_frameSize)), new List<Toy> {Toy}, toyVm => toyVm, val, () => PropertyStrings.SetFrameSize)
					};

					// The iterator wraps the same model; its step callback builds the equivalent
					// command and runs Do() itself instead of returning it.
					_displaySizeValue = new LengthIterator(
						() => Facade,
						displaySizeModel,
						value =>
						{
							var cmd = new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_frameSize)), new List<Toy> { Toy }, toyVm => toyVm, value, () => PropertyStrings.SetFrameSize);
							cmd.Do();
						})
					{
						// Constant step, so one click moves 3.0 to 3.5 or to 2.5.
						StepSizeFunction = x => 0.5
					};
				}

				return _displaySizeValue;
			}
		}


		[Property(Group.None, true, 50, compositeGroup: CompositeGroup.GraphicSizeDisplay)]
		public BoolValue UseDefaultDisplaySizeValue
		{
			get
			{
				if (_useDefaultDisplaySizeValue == null)
				{
					// Toggling sends a command on the _useDefaultFrameSize field. That flag
					// switches FrameSize between the application default and _frameSize, and it
					// enables or disables DisplaySizeValue.
					_useDefaultDisplaySizeValue = new BoolValue(() => PropertyStrings.Use_Default)
					{
						DataSource = () => _useDefaultFrameSize,
						CommandWhenChanged =
							value => new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_useDefaultFrameSize)), new List<Toy> { Toy }, toyVm => toyVm, value, () => PropertyStrings.ToggleDefaultFrameSize),
						EnabledCheck = () => !LockedByUser
					};
				}

				return _useDefaultDisplaySizeValue;
			}
		}
		#endregion

		[Property(Group.Geometry, true, 05, "ToyTransformTemplate")]
		public TransformValue Transform
		{
			get { return GetTransformDisplayProperty(true); }
		}

		[Composite(CompositeGroup.Direction, order: 70, liveUpdate: true)]
		[Drillable(Group.Geometry)]
		public DirectionBindable DirectionBindable
		{
			get
			{
				// Created once; the property panel is passed as a delegate, so it is looked up
				// through the facade when needed rather than captured now.
				return _directionBindable ??
					   (_directionBindable = new DirectionBindable(Facade, this, () => Facade.PropertyPanelViewModel));
			}
		}

		[Property(Group.Geometry_ProjectedAngles, true, 0, "ToyProjectedAnglesTemplate")]
		public ProjectedAnglesValue ProjectedAngles
		{
			get { return GetProjectedAnglesDisplayProperty(); }
		}

		#region Special Buttons

		/// <summary>
		/// Make the frame that this model represents the active frame
		/// </summary>
		[Property(Group.None, 
			true, 
			priority:100, 
			preferedTemplate: nameof(PreferedTemplates.ButtonNoLabel))]
		public ButtonValue MakeFrameActive
		{
			get
			{
				if (_makeFrameActive == null)
				{
					// Enabled only when this toy is not already the converter's working frame and
					// is not locked; clicking yields a SetWorkingFrameCommand for this toy.
					_makeFrameActive = new ButtonValue(() => Strings.Make_Active_Frame, () => Strings.Make_Active_Frame)
					{
						OnUserClicked = () => new SetWorkingFrameCommand(Facade, Toy),
						EnabledCheck = () => !Facade.Building.Converter.WorkingFrameToy.Equals(Toy) && !LockedByUser
					};
				}
				
				return _makeFrameActive;
			}
		}

		#endregion

		#region Timestamp

		[Property(Group.None, 
			true, 
			priority: 10, 
			PreferedTemplate = nameof(PreferedTemplates.TextEntryLabelLeft))]
		public TextValue Timestamp
		{
			get
			{
				if (_timestamp == null)
				{
					_timestamp = new TextValue(()=>Facade,
						()=> PropertyStrings.Measurement_Time,
						DisplayPropertyTooltip.None,
						true)
					{
						DataSource = () => Toy?.TimeStamp.ToString(),
						VisibilityCheck = () =>
						{
							// Shown only when the toy has exactly one contributor and that
							// contributor is an Instrument; zero contributors, several
							// contributors or one that is not an instrument all hide the
							// measurement time.
							var contributors = Toy.GetContributors();
							if (contributors.Count != 1)
							{
								return false;
							}

							return contributors.First() is Instrument;
						}
					};
				}
				return _timestamp;
			}
		}


		#endregion

		public override HashSet<Type> GetMenuItems()
		{
			// Adds the two working-frame actions to the base set; because it is a HashSet, a type
			// the base already added is not duplicated.
			var listOfTypes = base.GetMenuItems();
			listOfTypes.Add(typeof(SetWorkingFrameUserAction));
			listOfTypes.Add(typeof(AddPlaySetWorkingFrameUserAction));
			return listOfTypes;
		}

		public override ICalloutInformation CalloutInfo
		{
			get
			{
				// Created on first access and cached in _calloutInfo.
				return _calloutInfo ??
					   (_calloutInfo = new FrameToyCalloutInformation(this));
			}
		}
	}
}
