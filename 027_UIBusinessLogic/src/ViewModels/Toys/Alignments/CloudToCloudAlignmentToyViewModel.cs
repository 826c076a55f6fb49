using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using System;
using System.Collections.Generic;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
namespace UI.BusinessLogic.ViewModels.Toys.Alignments
{
	/// <summary>
	/// ViewModel for the Alignment of one Cloud to one other Cloud
	/// </summary>
	[Blur]
	public class CloudToCloudAlignmentToyViewModel : AlignmentToyViewModel
	{
		#region Private Fields

		private ButtonValue _fixedCloud;
		private ButtonValue _movingCloud;
		private LengthValue _outlierRejectionTolerance;
		private ButtonValue _setGuidePoints;
		private FitSummaryAlignmentBindable _fitResults;

		#endregion Private Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the<see cref="CloudToCloudAlignmentToyViewModel" /> class.
		/// </summary>
		/// <param name="s">The s.</param>
		protected CloudToCloudAlignmentToyViewModel(GARSALIA.Core.BlurSerializer s) : base(s)
		{
		}

		/// <summary>
		/// Initializes a new instance of the<see cref="CloudToCloudAlignmentToyViewModel" /> class.
		/// </summary>
		/// <param name="toy">The toy.</param>
		/// <param name="facade">The facade.</param>
		public CloudToCloudAlignmentToyViewModel(CloudToCloudAlignmentToy toy, IFacade facade) : base(toy, facade)
		{
			CommonInit();
		}

		/// <summary>
		/// Called when [facade assigned].
		/// </summary>
		public override void OnFacadeAssigned()
		{
			base.OnFacadeAssigned();
			CommonInit();
		}

		#endregion Constructors

		#region Public Properties

		/// <summary>
		///		The model object that this view model decorates.
		/// </summary>
		/// <value>The toy.</value>
		public new CloudToCloudAlignmentToy Toy => (CloudToCloudAlignmentToy)base.Toy;

		#endregion Public Properties

		#region Private Methods

		/// <summary>
		/// Commons the initialize.
		/// </summary>
		private void CommonInit()
		{
			// Both the constructor and OnFacadeAssigned call this, so each run replaces every
			// bindable, and no state outlives a facade reassignment.
			_fixedCloud = new ButtonValue(() => Strings.Fixed, () => Toy.GetFixedCloud()?.Name ?? Strings.None);
			_fixedCloud.OnUserClicked = () =>
										{
											// The picker is given the fixed bucket as its target,
											// and is offered every cloud in either bucket as a
											// candidate.
											SelectFixedOrMovingCloudForCloudToCloudAlignmentStep step =
												new SelectFixedOrMovingCloudForCloudToCloudAlignmentStep(Facade,
													() => PromptingStrings.PickFixedCloudPrompt,
													() => Toy.GetFixedBucket(), GetInputClouds);
											// The click only starts the prompt and returns null,
											// and the cloud is assigned later when the step
											// completes.
											Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, step,
												() => PromptingStrings.PickFixedCloudPrompt));
											return null;
										};
			_movingCloud = new ButtonValue(() => Strings.Moving, () => (Toy.GetMovingCloud())?.Name ?? Strings.None);
			_movingCloud.OnUserClicked = () =>
										 {
											 SelectFixedOrMovingCloudForCloudToCloudAlignmentStep step =
												 new SelectFixedOrMovingCloudForCloudToCloudAlignmentStep(Facade,
													 () => PromptingStrings.PickMovingCloudPrompt,
													 () => Toy.GetMovingBucket(), GetInputClouds);
											 Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, step,
												 () => PromptingStrings.PickMovingCloudPrompt));
											 return null;
										 };
			_outlierRejectionTolerance = new LengthValue(() => Facade, () => PropertyStrings.Outlier_Rejection)
			{
				DataSource = () => Toy.TypedBehavior.TypedSettings.OutlierRejectionTolerance,
				CommandWhenChanged = newValue => new SetPropertyOrFieldCommand(Facade,
					Toy.TypedBehavior.TypedSettings.Yield(), nameof(AlignmentCloudToCloudSettings.OutlierRejectionTolerance),
					newValue, Toy.Yield())
			};

			// Passing null as the label gives a bare centred button, which matches the
			// ButtonNoLabelIgnoreLock template.
			_setGuidePoints = new ButtonValue(null, () => Strings.Set_Guide_Points_for_Alignment, horizontalAlignment: HorizontalAlignment.Center)
			{
				OnUserClicked = () =>
				{
					List<IPromptStep> steps = new List<IPromptStep>();
					// This one list is shared by both steps: the first step fills it and the
					// second step reads it for the fit, so the two steps must stay in this order.
					var guidePoints = new List<GARSALIA.Fitting.BestFitPoint>();
					// From the first step, we get the guide points
					steps.Add(new CloudToCloudGuidePointsStep(Facade, () => Toy, () => guidePoints));
					// Here we do the fit
					steps.Add(new AlignCloudToCloudWithGuidePointsStep(Facade, () => null, () => Toy, () =>guidePoints));
					
					Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, steps, () => Strings.Set_Guide_Points_for_Alignment));
					return null;
				},
				EnabledCheck = () =>
				{
					// A lock by the user disables the button unless the toy sits under an
					// SPCSampleNode, where the lock is ignored.
					bool containedInSPCSampleNode = Toy.GetFirstInstanceOfTypeInPathsToRoot<ContextNode>() is SPCSampleNode;

					if (!containedInSPCSampleNode && LockedByUser)
						return false;

					// The comparison is false when the cloud is null or holds no points, so the
					// button stays disabled until both clouds hold at least one point.
					if (!(Toy.GetFixedCloud()?.PointCount > 0))
						return false;

					if (!(Toy.GetMovingCloud()?.PointCount > 0))
						return false;

					return true;
				}
			};

			// The fit summary reads Toy.LastFitResults through a delegate, so it shows the latest
			// fit without being rebuilt.
			_fitResults = new FitSummaryAlignmentBindable(Facade, Toy, null, () => Toy.LastFitResults, IsOutsideTolerance);

			AdvancedContainer = ContainerDetail.CreateHiddenContainer();
		}

		/// <summary>
		/// Gets the input clouds.
		/// </summary>
		/// <returns></returns>
		private HashSet<Cloud> GetInputClouds()
		{
			// The set comes from the moving bucket and is extended in place with the fixed
			// bucket's clouds, so a cloud found in both buckets is listed once.
			HashSet<Cloud> inputs = Toy.GetMovingBucket().GetDescendentToysOfType<Cloud>();
			inputs.UnionWith(Toy.GetFixedBucket().GetDescendentToysOfType<Cloud>());
			return inputs;
		}

		#endregion Private Methods

		#region UI Bound Properties

		/// <summary>
		///    Gets the fixed cloud.
		/// </summary>
		/// <value>The fixed cloud.</value>
		[Property(Group.None, false, 20, "CapsuleLabelLeft")]
		public ButtonValue FixedCloud => _fixedCloud;

		/// <summary>
		///    Gets the moving cloud.
		/// </summary>
		/// <value>The moving cloud.</value>
		[Property(Group.None, false, 20, "CapsuleLabelLeft")]
		public ButtonValue MovingCloud => _movingCloud;

		/// <summary>
		/// Gets the outlier rejection tolerance.
		/// </summary>
		/// <value>The outlier rejection tolerance.</value>
		[Property(Group.None, PreferedTemplate = "TextEntryLabelLeft", Intersectable = true, Order = 20)]
		public LengthValue OutlierRejectionTolerance => _outlierRejectionTolerance;

		/// <summary>
		/// Gets the set guide points.
		/// </summary>
		/// <value>The set guide points.</value>
		[Property(Group.None, PreferedTemplate = "ButtonNoLabelIgnoreLock", Intersectable = true, Order = 20)]
		public ButtonValue SetGuidePoints => _setGuidePoints;

		/// <summary>
		/// Gets the fit summary alignment bindable.
		/// </summary>
		/// <value>The fit summary alignment bindable.</value>
		[Property(Group.Summary, false, 0, "AlignmentFitSummaryTemplate")]
		public FitSummaryAlignmentBindable FitSummaryAlignmentBindable => _fitResults;

		public override string IconResource => "CloudToCloudAlignmentIcon";

		/// <summary>
		///    Called when [build context menu].
		///    Hook point for toys to dynamically add their own commands.
		/// </summary>
		public override HashSet<Type> GetMenuItems()
		{
			var items = base.GetMenuItems();
			items.Add(typeof(AddPlayCloudToCloudGuidePointsUserAction));
			return items;
		}

		#endregion UI Bound Properties
	}
}
