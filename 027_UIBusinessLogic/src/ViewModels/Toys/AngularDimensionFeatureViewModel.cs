using System.Collections.Generic;
using Prism.Events;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Toys.ReportOptions;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Fitting;
using GARSALIA.Geometry;
using System.Linq;
using UI.BusinessLogic.Models;
using DryIoc.ImTools;
using UI.BusinessLogic.Mapping;

namespace UI.BusinessLogic.ViewModels.Toys
{
	using Criteria = GARSALIA.Data.Metrology.Criteria;

	/// <summary>
	/// Defines the <see
	/// cref="AngularDimensionFeatureViewModel" />
	/// </summary>
	[Blur("AngularDimensionFeatureViewModel", 0)]
	public class AngularDimensionFeatureViewModel : DimensionFeatureViewModel<AngularDimensionFeatureToy>, ICalloutProvider
	{
		/// <summary>
		/// The apex name
		/// </summary>
		public TextValue _apexToyName;
		/// <summary>
		/// The quadrant display value
		/// </summary>
		private ButtonValue _quadrantDisplayValue;
		/// <summary>
		/// The opposite angle
		/// </summary>
		private BoolValue _oppositeAngle;
		/// <summary>
		/// The three d angle nominal display
		/// </summary>
		private AngleValue _threeDAngleNominalDisplay;
		/// <summary>
		/// The x length nominal display
		/// </summary>
		private AngleValue _xLengthNominalDisplay;
		/// <summary>
		/// The y length nominal display
		/// </summary>
		private AngleValue _yLengthNominalDisplay;
		/// <summary>
		/// The z length nominal display
		/// </summary>
		private AngleValue _zLengthNominalDisplay;
		/// <summary>
		/// The three d length actual display
		/// </summary>
		private AngleValue _threeDLengthActualDisplay;
		/// <summary>
		/// The x length actual display
		/// </summary>
		private AngleValue _xLengthActualDisplay;
		/// <summary>
		/// The y length actual display
		/// </summary>
		private AngleValue _yLengthActualDisplay;
		/// <summary>
		/// The z length actual display
		/// </summary>
		private AngleValue _zLengthActualDisplay;

		/// <summary>
		/// Initializes a new instance of the <see cref="AngularDimensionFeatureViewModel"/> class.
		/// </summary>
		/// <param name="toy">The toy<see cref="AngularDimensionFeatureToy"/></param>
		/// <param name="facade">The facade<see cref="IFacade"/></param>
		public AngularDimensionFeatureViewModel(AngularDimensionFeatureToy toy, IFacade facade) : base(toy, facade) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="AngularDimensionFeatureViewModel"/> class.
		/// </summary>
		/// <param name="s">The s<see cref="BlurSerializer"/></param>
		protected AngularDimensionFeatureViewModel(BlurSerializer s) : base(s) { }

		/// <summary>
		/// Gets the IconResource
		/// </summary>
		public override string IconResource => "AngularDimensionFeatureIcon";

		/// <summary>
		/// Gets the CriteriaToDefaultToTrue
		/// </summary>
		protected sealed override Criteria CriteriaToDefaultToTrue => Criteria.AngleBetween;

		/// <summary>
		/// graphic items iaffect.
		/// </summary>
		public override HashSet<IToyViewModel> GraphicItemsIAffect(RecursionSafety safety = default)
		{
			// A null tracker marks the outermost call, so a fresh one is created here; nested
			// calls receive the caller's tracker so every view model in one walk shares it.
			if (safety == null)
			{
				safety = new();
			}
			else if (safety.HaveBeenHereBefore(this))
			{
				// Reaching this view model again within the same walk returns an empty set rather
				// than recursing. This stops the cycle where the input bucket's view model leads
				// back to this feature.
				return new();
			}

			// Push is paired with the Pop before the return. Every path that gets past the guard
			// must reach that Pop so the caller's tracker is left as it was found.
			safety.Push(this);

			// The base set is filled first, and the dimension and input view models are merged
			// into it.
			HashSet<IToyViewModel> temp = base.GraphicItemsIAffect(safety);

			// The capacity of seven matches the seven angle components queried below.
			List<AngularDimensionToy> dimensions = new List<AngularDimensionToy>(7);

			// GetDimension returns null for a component the feature does not have, and those are
			// skipped. The query order does not matter because the results end up in a set.
			AngularDimensionToy dimension = Toy.GetDimension(DimensionComponent.XAngle);

			if (dimension != null)
			{

				dimensions.Add(dimension);
			}

			// The same null-skip applies to each remaining component.
			dimension = Toy.GetDimension(DimensionComponent.YAngle);
			if (dimension != null)
			{

				dimensions.Add(dimension);
			}

			dimension = Toy.GetDimension(DimensionComponent.ZAngle);
			if (dimension != null)
			{

				dimensions.Add(dimension);
			}

			// The perpendicular angle components are collected as well, so their drawn dimensions
			// are redrawn along with the plain axis angles.
			dimension = Toy.GetDimension(DimensionComponent.XPerpAngle);
			if (dimension != null)
			{

				dimensions.Add(dimension);
			}

			dimension = Toy.GetDimension(DimensionComponent.YPerpAngle);
			if (dimension != null)
			{

				dimensions.Add(dimension);
			}

			dimension = Toy.GetDimension(DimensionComponent.ZPerpAngle);
			if (dimension != null)
			{

				dimensions.Add(dimension);
			}

			// The 3D angle is included alongside the per-axis angles.
			dimension = Toy.GetDimension(DimensionComponent.ThreeDAngle);
			if (dimension != null)
			{

				dimensions.Add(dimension);
			}

			//this doesn't  matter much because dimensions will only be in 1 dimension or the other.
			temp.UnionWith(
				dimensions.Select((item) => Facade.ViewModelManager.ViewModelForToy(item)).Where((vm) => vm != null)
				);

			// This view model can be null, for example when the feature has no input bucket or it
			// has no view model yet, and it is then skipped.
			var feature = Facade.ViewModelManager.ViewModelForToy(Toy.GetInputBucket());

			if (feature != null)
			{
				// The same tracker is passed on, so if the input's walk comes back to this
				// feature, the guard above returns an empty set.
				temp.UnionWith(feature.GraphicItemsIAffect(safety));

			}
			// Removes this view model from the tracker before returning, balancing the Push above.
			safety.Pop();

			return temp;
		}

		/// <summary>
		/// Gets the CalloutInfo
		/// </summary>
		public override ICalloutInformation CalloutInfo => _calloutInfo ?? (_calloutInfo = new AngularDimensionFeatureCalloutInformation(this));
		/// <summary>
		/// Gets a value indicating whether InCreationPrompt
		/// </summary>
		public bool InCreationPrompt { get; private set; } = false;

		/// <summary>
		/// The OnViewModelCreatedWithinPrompt
		/// </summary>
		/// <param name="promptIsActive">The promptIsActive<see cref="bool"/></param>
		public override void OnViewModelCreatedWithinPrompt(bool promptIsActive = true)
		{
			// The base handling runs first, before this class's own prompt state changes.
			base.OnViewModelCreatedWithinPrompt(promptIsActive);

			// The flag is set before the refresh below, so the pick-inputs button reads the new
			// prompt state when it re-evaluates.
			InCreationPrompt = promptIsActive;
			// Refreshing the pick-inputs button here lets it reflect whether the creation prompt
			// is active.
			DimensionInputsBindable.PickDimensionInputsButton.ProcessorRefresh();
		}

		#region Properties

		/// <summary>
		/// Gets the ApexToyName
		/// </summary>
		[Property(Group.DimensionInputs, true, 30, "TextReadOnlyLabelLeft", CompositeGroup.None, false, false)]
		public ITextValue ApexToyName => _apexToyName ?? (_apexToyName = new TextValue(() => Facade, () => Strings.Apex, DisplayPropertyTooltip.None, false)
		{
			DataSource = () =>
			{
				// Without an input bucket there is no apex, so the label source is null.
				InputBucket inputBucket = Toy.GetInputBucket();
				// The apex is taken as the third input (index 2). With fewer than three children,
				// or a child without a toy, the name is null.
				return inputBucket == null ? null : inputBucket.Children.ElementAtOrDefault(2)?.GetToy()?.Name;
			}
		});

		/// <summary>
		/// Gets the DimensionInputsBindable
		/// </summary>
		[Drillable(Group.DimensionInputs)]
		public DimensionInputsBindable DimensionInputsBindable => _dimensionInputsBindable ?? (_dimensionInputsBindable = new AngularDimensionInputsBindable(this, Facade));

		#region Settings

		/// <summary>
		/// Gets the QuadrantValue
		/// </summary>
		[Property(Group.Settings, true, 45, "CapsuleLabelLeft", CompositeGroup.None, false, false)]
		public ButtonValue QuadrantValue
		{
			// Toy.Quadrant is zero-based and shown one-based, so Quadrant 0 displays "1" and
			// Quadrant 3 displays "4". NextQuadrant() is read each time the click lambda runs, so
			// the command always uses the value current at the click. Clicking is disabled while
			// the toy is locked.
			get
			{
				// 1-4 are the display values.
				return _quadrantDisplayValue ?? (_quadrantDisplayValue = new ButtonValue(() => PropertyStrings.Quadrant, () => $"{Toy.Quadrant + 1}", DisplayPropertyTooltip.None, HorizontalAlignment.Left)
				{
					OnUserClicked = () => new SetPropertyOrFieldCommand(Facade, Toy, nameof(Toy.Quadrant), Toy.NextQuadrant(), Toy),

					EnabledCheck = () => !Toy.Locked
				});
			}
		}

		/// <summary>
		/// Gets the OppositeAngle
		/// </summary>
		[Property(Group.Settings, true, 40, "BoolEntryLabelLeft", CompositeGroup.None, false, false)]
		public BoolValue OppositeAngle => _oppositeAngle ?? (_oppositeAngle = new BoolValue(() => PropertyStrings.Opposite_Angle, DisplayPropertyTooltip.None)
		{
			DataSource = () => Toy.UseOppositeAngle,

			OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy, nameof(Toy.UseOppositeAngle), _oppositeAngle.BuildingValue, Toy),

			EnabledCheck = () => !Toy.Locked
		});


		/// <summary>
		/// Gets the ThreeDAngleNominalDisplay
		/// </summary>
		[Property(Group.Nominal, true, 5, "TextEntryLabelLeft", CompositeGroup.None, false, false)]
		public AngleValue ThreeDAngleNominalDisplay => _threeDAngleNominalDisplay ?? (_threeDAngleNominalDisplay = new AngleValue(() => Facade, () => "3D " + PropertyStrings.Angle, DisplayPropertyTooltip.None, true)
		{
			DataSource = () => Toy.GetDimension(DimensionComponent.ThreeDAngle)?.Nominal?.SpanDeg,

			VisibilityCheck = () => Toy.GetDimension(DimensionComponent.ThreeDAngle)?.Nominal != null,

			EnabledCheck = () => !Toy.Locked // don't let someone change the angle if it's being driven
		});

		/// <summary>
		/// Gets the XLengthNominalDisplay
		/// </summary>
		[Property(Group.Nominal, true, 10, "TextEntryLabelLeft", CompositeGroup.None, false, false)]
		public AngleValue XLengthNominalDisplay => _xLengthNominalDisplay ?? (_xLengthNominalDisplay = new AngleValue(() => Facade, () => "X " + PropertyStrings.Angle, DisplayPropertyTooltip.None, true)
		{
			DataSource = () => Toy.GetDimension(DimensionComponent.XAngle)?.Nominal?.SpanDeg,

			VisibilityCheck = () => Toy.GetDimension(DimensionComponent.XAngle)?.Nominal != null,

			EnabledCheck = () => !Toy.Locked // don't let someone change the angle if it's being driven
		});

		/// <summary>
		/// Gets the YLengthNominalDisplay
		/// </summary>
		[Property(Group.Nominal, true, 15, "TextEntryLabelLeft", CompositeGroup.None, false, false)]
		public AngleValue YLengthNominalDisplay => _yLengthNominalDisplay ?? (_yLengthNominalDisplay = new AngleValue(() => Facade, () => "Y " + PropertyStrings.Angle, DisplayPropertyTooltip.None, true)
		{
			DataSource = () => Toy.GetDimension(DimensionComponent.YAngle)?.Nominal?.SpanDeg,

			VisibilityCheck = () => Toy.GetDimension(DimensionComponent.YAngle)?.Nominal != null,

			EnabledCheck = () => !Toy.Locked // don't let someone change the angle if it's being driven
		});

		/// <summary>
		/// Gets the ZLengthNominalDisplay
		/// </summary>
		[Property(Group.Nominal, true, 20, "TextEntryLabelLeft", CompositeGroup.None, false, false)]
		public AngleValue ZLengthNominalDisplay => _zLengthNominalDisplay ?? (_zLengthNominalDisplay = new AngleValue(() => Facade, () => "Z " + PropertyStrings.Angle, DisplayPropertyTooltip.None, true)
		{
			DataSource = () => Toy.GetDimension(DimensionComponent.ZAngle)?.Nominal?.SpanDeg,

			VisibilityCheck = () => Toy.GetDimension(DimensionComponent.ZAngle)?.Nominal != null,

			EnabledCheck = () => !Toy.Locked // don't let someone change the angle if it's being driven
		});


		/// <summary>
		/// Gets the ThreeDLengthActualDisplay
		/// </summary>
		[Property(Group.Actual, true, 5, "TextEntryLabelLeft", CompositeGroup.None, false, false)]
		public AngleValue ThreeDLengthActualDisplay => _threeDLengthActualDisplay ?? (_threeDLengthActualDisplay = new AngleValue(() => Facade, () => "3D " + PropertyStrings.Angle, DisplayPropertyTooltip.None, true)
		{
			DataSource = () => Toy.GetDimension(DimensionComponent.ThreeDAngle)?.Actual?.SpanDeg,

			VisibilityCheck = () => Toy.GetDimension(DimensionComponent.ThreeDAngle)?.Actual != null,

			EnabledCheck = () => !Toy.Locked // don't let someone change the angle if it's being driven
		});

		/// <summary>
		/// Gets the XLengthActualDisplay
		/// </summary>
		[Property(Group.Actual, true, 10, "TextEntryLabelLeft", CompositeGroup.None, false, false)]
		public AngleValue XLengthActualDisplay => _xLengthActualDisplay ?? (_xLengthActualDisplay = new AngleValue(() => Facade, () => "X " + PropertyStrings.Angle, DisplayPropertyTooltip.None, true)
		{
			DataSource = () => Toy.GetDimension(DimensionComponent.XAngle)?.Actual?.SpanDeg,

			VisibilityCheck = () => Toy.GetDimension(DimensionComponent.XAngle)?.Actual != null,

			EnabledCheck = () => !Toy.Locked // don't let someone change the angle if it's being driven
		});

		/// <summary>
		/// Gets the YLengthActualDisplay
		/// </summary>
		[Property(Group.Actual, true, 15, "TextEntryLabelLeft", CompositeGroup.None, false, false)]
		public AngleValue YLengthActualDisplay => _yLengthActualDisplay ?? (_yLengthActualDisplay = new AngleValue(() => Facade, () => "Y " + PropertyStrings.Angle, DisplayPropertyTooltip.None, true)
		{
			DataSource = () => Toy.GetDimension(DimensionComponent.YAngle)?.Actual?.SpanDeg,

			VisibilityCheck = () => Toy.GetDimension(DimensionComponent.YAngle)?.Actual != null,

			EnabledCheck = () => !Toy.Locked // don't let someone change the angle if it's being driven
		});

		/// <summary>
		/// Gets the ZLengthActualDisplay
		/// </summary>
		[Property(Group.Actual, true, 20, "TextEntryLabelLeft", CompositeGroup.None, false, false)]
		public AngleValue ZLengthActualDisplay => _zLengthActualDisplay ?? (_zLengthActualDisplay = new AngleValue(() => Facade, () => "Z " + PropertyStrings.Angle, DisplayPropertyTooltip.None, true)
		{
			DataSource = () => Toy.GetDimension(DimensionComponent.ZAngle)?.Actual?.SpanDeg,

			VisibilityCheck = () => Toy.GetDimension(DimensionComponent.ZAngle)?.Actual != null,

			EnabledCheck = () => !Toy.Locked // don't let someone change the angle if it's being driven
		});

		#endregion
		#endregion
	}
}
