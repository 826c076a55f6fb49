/*
 * Presents an alignment whose behavior is an AlignmentRelationship: a constraint-status line, a
 * per-feature residual summary, overall fit results, buttons to add or remove related features,
 * and toggles for weights and direct search. Display wrappers are created on first read and cached
 * in fields, and their delegates read the current Toy and Facade each time they run. A
 * subscription to the prompting manager is made through CommonInit and released in OnDeleted.
 * Serialize and the serializer constructor must handle the two weight flags in the same order,
 * after the base data.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using GARSALIA.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.BusinessLogic.Commands.AlignmentUserActions;

namespace UI.BusinessLogic.ViewModels.Toys.Alignments
{
	[Blur("RelationshipAlignmentViewModel")]
	public class RelationshipAlignmentViewModel : AlignmentToyViewModel
	{
		#region Fields

		/// <summary>
		/// Created on the first read of RelationshipSummary and reused afterwards; its contents
		/// come from InputList.
		/// </summary>
		private CollectionValue<ResidualContributorSummaryBindable> _relationshipSummary;

		/// <summary>
		/// Backing value for ShowOverallWeight, written by SetViewModelPropertyCommand through
		/// reflection on this field name and persisted by Serialize.
		/// </summary>
		[ExposeFieldToScripting("_showTheOverallWeight", "Show Overall Weight", "Show Overall Weight.", "")]
		private bool _showTheOverallWeight = false;

		private BoolValue _showOverallWeight;

		[ExposeFieldToScripting("_showTheComponentWeights", "Show Component Weights", "Show Component Weights.", "")]
		private bool _showTheComponentWeights = false;

		private BoolValue _showComponentWeights;
		private ButtonValue _removeAllFeatures;
		private ButtonValue _addFeatures;
		private RelationshipAlignmentSettingsBindable _settings;
		private LinearAngularFitResultsBindable _overrallFitResults;
		/// <summary>
		/// Prompting subscription handle; null means no subscription, which CommonInit checks so
		/// repeated calls never stack subscriptions.
		/// </summary>
		private IDisposable _observer;
		private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("RelationshipAlignmentViewModel");
		private BoolValue _directSearchDisplay;
		#endregion

		#region Properties
		[Container(Group.Tolerances, Group.None, Order = 10)]
		public ContainerDetail TolerancesContainer { get; } =
			new ContainerDetail() { IsExpanded = true };

		#endregion

		#region Constructors

		public RelationshipAlignmentViewModel(GARSALIA.Data.Metrology.Alignment toy, IFacade facade)
			: base(toy, facade)
		{
			CommonInit();
		}

		/// <summary>
		/// Reads the flags in the order Serialize writes them. No subscription is made here;
		/// CommonInit runs later from OnFacadeAssigned or OnRestored.
		/// </summary>
		protected RelationshipAlignmentViewModel(BlurSerializer s)
			: base(s)
		{
			_showTheOverallWeight = s.ReadBool();
			_showTheComponentWeights = s.ReadBool();
		}

		#endregion

		#region Methods
		private void CommonInit()
		{
			if (_observer == null)
			{
				// Only PromptingActive changes pass the filter. Each one asks the facade to
				// refresh the RemoveAllFeatures button, so its enabled check is evaluated again
				// when a prompt starts or ends.
				_observer = Facade.PromptingManager
					.ObservePropertyChanged()
					.Where(args => args.EventArgs.PropertyName == nameof(IPromptingManager.PromptingActive))
					.Subscribe(_ =>
					{
						Facade.RequestRefresh(RemoveAllFeatures);
					});
			}
		}

		public override void OnFacadeAssigned()
		{
			base.OnFacadeAssigned();
			CommonInit();
		}

		/// <summary>
		/// The order here must match the deserializing constructor, or the flags are read into the
		/// wrong fields.
		/// </summary>
		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			s.Write(_showTheOverallWeight);
			s.Write(_showTheComponentWeights);
		}

		public override string IconResource { get { return "RelationshipAlignmentIcon"; } }

		/// <summary>
		/// LastConstraintSituation has no backing field, so it is raised on each refresh for the UI
		/// to read the behavior again.
		/// </summary>
		public override void ProcessorRefresh()
		{
			base.ProcessorRefresh();
			RaisePropertyChanged(nameof(LastConstraintSituation));
		}

		[Property(Group.None, true, Hide = true)]
		public override List<IToyViewModel> InstrumentsForScale { get { return base.InstrumentsForScale; } }
		#endregion

		#region Static Methods

		/// <summary>
		/// Constrained and OverConstrained return an empty string, so no warning text is shown.
		/// NoConstraint shows the null placeholder, and any value not listed falls back to Unknown.
		/// </summary>
		public static string GetConstraintSituationText(AlignmentRelationship.ConstraintSituation constraintSituation)
		{
			switch (constraintSituation)
			{
				case AlignmentRelationship.ConstraintSituation.OverConstrained:
				case AlignmentRelationship.ConstraintSituation.Constrained:
					return string.Empty;

				case AlignmentRelationship.ConstraintSituation.FailedToSolve:
					return Strings.Solver_Failed;
				case AlignmentRelationship.ConstraintSituation.Underconstrained:
					return PropertyStrings.Underconstrained;
				case AlignmentRelationship.ConstraintSituation.Redundancy:
					return PropertyStrings.Redundancy_Detected;
				case AlignmentRelationship.ConstraintSituation.NoConstraint:
					return DisplayTypeBase.NullText;
				default:
					return PropertyStrings.Unknown;
			}
		}

		[Property(
			group: Group.Summary,
			Composite = CompositeGroup.RelationshipSummary)]
		public AlignmentRelationship.ConstraintSituation? LastConstraintSituation
		{
			// Null when there is no Toy or its behavior is not an AlignmentRelationship.
			get { return (Toy?.Behavior as AlignmentRelationship)?.LastConstraintSituation; }
		}

		[Property(
			 group: Group.Summary,
			 order: 20,
			 Composite = CompositeGroup.RelationshipSummary)]
		public ButtonValue RemoveAllFeatures
		{
			get
			{
				if (_removeAllFeatures == null)
				{
					_removeAllFeatures = new ButtonValue(
						null,
						() => Strings.Remove_All);
					// Deletes every child under the RelationshipReferences prescribed child in one
					// command. The command runs on the thread pool and is not awaited, so the
					// click returns at once with null.
					_removeAllFeatures.OnUserClicked = () =>
					{
						DeleteCommand cmd = new DeleteCommand(Facade, Toy?.GetPrescribedChildsToy(PrescribedChild.RelationshipReferences)?.Children);
						System.Threading.Tasks.Task.Run(async () => await cmd.Run());
						return null;
					};
					// Enabled only when the toy is not frozen and the references child exists with
					// at least one child. A missing references child yields false.
					_removeAllFeatures.EnabledCheck = () => !Toy.IsFrozen && (Toy.GetPrescribedChildsToy(PrescribedChild.RelationshipReferences)?.Children.Any() ?? false);
				}
				return _removeAllFeatures;
			}
		}

		[Property(
			 group: Group.Summary,
			 order: 20,
			 Composite = CompositeGroup.RelationshipSummary)]
		public ButtonValue AddFeatures
		{
			get
			{
				// The button is built once and cached; later reads return the same instance.
				return _addFeatures = _addFeatures ?? new ButtonValue(
					() => Strings.Add,
					() => Strings.Add,
					horizontalAlignment: HorizontalAlignment.Left)
				{
					EnabledCheck = () => !Toy.IsFrozen,
					OnUserClicked = () =>
					{
						// GetRelationshipAddInputs fills the step list through ref. The filled
						// list is then started as a single prompt workflow.
						List<IPromptStep> steps = new List<IPromptStep>();
						AddRelationshipAlignmentUserAction.GetRelationshipAddInputs(Facade, () => Toy, ref steps);
						Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, steps, () => PropertyStrings.AddRelationships));
						return null;
					},
				};
			}
		}

		[Drillable(Group.None)]
		public RelationshipAlignmentSettingsBindable Settings
		{
			get { return _settings = _settings ?? new RelationshipAlignmentSettingsBindable(this.Facade, Toy); }
		}

		/// <summary>
		/// Kept between calls so existing bindables are updated in place rather than recreated on
		/// every refresh.
		/// </summary>
		private GarsaliaThreadSafeList<ResidualContributorSummaryBindable> InputList { get; set; }

		[Property(
			group: Group.Summary,
			order: 20,
			Composite = CompositeGroup.RelationshipSummary)]
		public CollectionValue<ResidualContributorSummaryBindable> RelationshipSummary
		{
			get
			{
				if (_relationshipSummary == null)
				{
					// Matches bindables to results by the toy in ResidualCubbyToyPair. For
					// example, with InputList {A, B} and results {B', C}: A is removed, B is
					// updated only if B' is not IsEqual to it, and C is added, leaving {B, C}.
					Func<IEnumerable<ResidualContributorSummaryBindable>> getSummaries = () =>
					{
						if (InputList == null) { InputList = new GarsaliaThreadSafeList<ResidualContributorSummaryBindable>(); }
						List<ResidualContributorSummary> list = (Toy.Behavior as AlignmentRelationship)?.RelationshipResults?.ToList();
						if (list != null)
						{
							List<ResidualContributorSummary> bindableSummaries;
							// Loops over a copy because entries are removed from InputList inside
							// the loop.
							foreach (ResidualContributorSummaryBindable input in InputList.ToList())
							{
								ResidualContributorSummary result = list.FirstOrDefault(c => c.ResidualCubbyToyPair.toy == input.Summary.ResidualCubbyToyPair.toy);
								if (result == null)
								{
									InputList.Remove(input);
								}
								else if (!result.IsEqual(input.Summary))
								{
									input.UpdateSummary(result);
									logger.Debug($"updated summary for {result.ResidualCubbyToyPair.toy}");
								}
							}
							// Taken after removals and updates, so only toys not yet present get a
							// new bindable below.
							bindableSummaries = InputList.Select(i => i.Summary).ToList();
							foreach (ResidualContributorSummary result in list)
							{
								if (bindableSummaries.FirstOrDefault(c => c.ResidualCubbyToyPair.toy == result.ResidualCubbyToyPair.toy) == null)
								{
									InputList.Add(new ResidualContributorSummaryBindable(Toy, result, Facade, Settings, () => !Toy.IsFrozen, IsOutsideTolerance, IsOutsideAngularTolerance));
								}
							}
						}
						else { InputList.Clear(); }
						return InputList;
					};

					_relationshipSummary = new CollectionValue<ResidualContributorSummaryBindable>(
						getSummaries,
						null,
						() => !Toy.Locked,
						PropertyStrings.Summary)
					{
						VisibilityCheck = () =>
						{
							// Calls the same reconciliation, so checking visibility also updates
							// InputList. The summary is visible only when at least one entry
							// exists.
							var infoList = getSummaries();
							if (infoList == null)
							{
								return false;
							}
							return infoList.Any();
						}
					};
				}
				return _relationshipSummary;
			}
		}

		/// <summary>
		/// Checks against the tolerance of the angular-tolerance toy in Settings, so it follows
		/// changes made there.
		/// </summary>
		private bool IsOutsideAngularTolerance(double angVal) => Settings.ToyWithAngularTolerance.GetTolerance().IsOutsideTolerance(angVal);

		[Drillable(Group.Summary)]
		public LinearAngularFitResultsBindable OverrallFitResults
		{
			get
			{
				// The two delegates supply the linear and angular results, each wrapped by
				// YieldList as a single-item list, or null when the behavior is not an
				// AlignmentRelationship.
				return _overrallFitResults =
					_overrallFitResults ?? new LinearAngularFitResultsBindable(Facade, Toy, () =>
					{

						AlignmentRelationship behavior = Toy.Behavior as AlignmentRelationship;
						if (behavior == null) { return null; }
						return behavior.RelationshipLinearResults.YieldList();
					}
																										, () =>
																										{
																											AlignmentRelationship behavior = Toy.Behavior as AlignmentRelationship;
																											if (behavior == null) { return null; }
																											return behavior.RelationshipAngularResults.YieldList();
																										}
																										, IsOutsideTolerance
																										, IsOutsideAngularTolerance);
			}
		}

		[Property(
		Group.Advanced,
		true,
		Order = 40,
		PreferedTemplate = "BoolEntryLabelLeft")]
		public BoolValue DirectSearch
		{
			get
			{
				if (_directSearchDisplay == null)
				{
					// DataSource is null when the behavior settings are not
					// AlignmentRelationshipSettings. A user change creates a
					// SetPropertyOrFieldCommand with the value being entered, and editing is
					// disabled while the toy is locked.
					_directSearchDisplay = new BoolValue(
						() => CommandStrings.Direct_Search,
						DisplayPropertyTooltip.UseDirectSearchTooltip)
					{
						DataSource = () => (Toy.Behavior.Settings as AlignmentRelationshipSettings)?.UseDirectSearch,
						OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, Toy.Behavior.Settings as AlignmentRelationshipSettings, nameof(AlignmentRelationshipSettings.UseDirectSearch), _directSearchDisplay.BuildingValue, Toy),
						EnabledCheck = () => !Toy.Locked,
					};
				}
				return _directSearchDisplay;
			}
		}

		/// <summary>
		/// Returns the same BoolValue instance as the Summary property, so both places show and
		/// change one flag.
		/// </summary>
		[Property(
			group: Group.Advanced,
			order: 50,
			templateName: "RelationshipAlignmentOverallWeightsTemplate")]
		public BoolValue ShowOverallWeightInAdvanced { get { return ShowOverallWeight; } }

		[Property(
			group: Group.Advanced,
			order: 50,
			templateName: "RelationshipAlignmentComponentWeightsTemplate")]
		public BoolValue ShowComponentWeightsInAdvanced { get { return ShowComponentWeights; } }


		[Property(
			group: Group.Summary,
			order: 20,
			Composite = CompositeGroup.RelationshipSummary)]
		public BoolValue ShowOverallWeight
		{
			get
			{
				// Reads the field directly. A change goes through SetViewModelPropertyCommand,
				// which finds the field by the nameof string, so renaming the field changes what
				// that lookup targets.
				return _showOverallWeight = _showOverallWeight ?? new BoolValue(
					() => PropertyStrings.Overall_Weight)
				{
					DataSource = () => _showTheOverallWeight,
					CommandWhenChanged = (value) => new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_showTheOverallWeight)), Toy,
						toyVm => toyVm, value),
				};
			}
		}

		[Property(
			group: Group.Summary,
			order: 20,
			Composite = CompositeGroup.RelationshipSummary)]
		public BoolValue ShowComponentWeights
		{
			get
			{
				// Follows the same pattern as ShowOverallWeight, using _showTheComponentWeights as
				// its backing field.
				return _showComponentWeights = _showComponentWeights ?? new BoolValue(
					() => PropertyStrings.Component_Weights)
				{
					DataSource = () => _showTheComponentWeights,
					CommandWhenChanged = (value) => new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_showTheComponentWeights)), Toy,
						toyVm => toyVm, value),
				};

			}
		}

		public override void OnDeleted()
		{
			// Set to null after disposing so that CommonInit in OnRestored can subscribe again.
			_observer?.Dispose();
			_observer = null;
			base.OnDeleted();
		}

		public override void OnRestored()
		{
			base.OnRestored();
			// Subscribes again after a restore, since OnDeleted dropped the subscription.
			CommonInit();
		}
		#endregion
	}
}
