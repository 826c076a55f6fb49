/*
 * Builds the view model for a perimeter feature. It exposes a frozen-display toggle, a subtractive
 * toggle, a close-perimeter toggle, and a button that starts a prompt to redefine the boundary
 * points. CommonInit builds all four display values; it runs in the toy and copy constructors and
 * again in OnFacadeAssigned, but not in the deserializing constructor. InCreationPrompt, set when
 * the view model is created inside a prompt, keeps the define button disabled. Toggle changes
 * become SetPropertyOrFieldCommand instances that name the toy member by string.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using Container = UI.BusinessLogic.Mapping.ContainerAttribute;
using Group = UI.BusinessLogic.Mapping.Group;
namespace UI.BusinessLogic.ViewModels.Toys
{
	[Blur("PerimeterFeatureViewModel")]
	public class PerimeterFeatureViewModel : ToyViewModel<PerimeterFeature>, IRespondToRename
	{
		public PerimeterFeatureViewModel(PerimeterFeature toy, IFacade facade)
			: base(toy, facade)
		{
			CommonInit();
		}
		public PerimeterFeatureViewModel(ToyViewModel<PerimeterFeature> source)
			: base(source)
		{
			CommonInit();
		}
		protected PerimeterFeatureViewModel(BlurSerializer s)
			: base(s)
		{
		}
		public override void OnFacadeAssigned()
		{
			base.OnFacadeAssigned();
			CommonInit();
		}
		private void CommonInit()
		{
			IsFrozenDisplay = GetFrozenDisplayProperty();
			SelectItemsForPerimeterButtonDisplay = new ButtonValue(() => BuildingStrings.BoundaryPoints,  () => XamlStrings.Define, DisplayPropertyTooltip.SelectItemsForPerimeterTooltip, HorizontalAlignment.Stretch)
			{
				OnUserClicked = () =>
				{
					// The steps run in order: the inputs bucket and the perimeters bucket are both
					// cleared before new boundary points are selected. The click handler returns
					// null and only begins the prompt.
					PromptWorkflow workflow = new PromptWorkflow(Facade, new List<IPromptStep>
					{
						new ClearInputBucketStep(Facade, () => Toy.GetInputsBucket()),
						new ClearInputBucketStep(Facade, () => Toy.GetPerimetersBucket()),
						new SelectItemsForPerimeterStep(Facade, () => Toy)
					},  () => PropertyStrings.DefinePerimeterPoints, null);
					Facade.PromptingManager.BeginPrompt(workflow);
					return null;
				},
				EnabledCheck = () => !InCreationPrompt && !Toy.Locked
			};
			IsSubtractiveDisplay = new BoolValue(() => PropertyStrings.Subtractive, DisplayPropertyTooltip.SubtractivePerimeterTooltip)
			{
				DataSource = () => Toy.Subtractive,
				EnabledCheck = () => !Toy.Locked,
				CommandWhenChanged = (bool bldVal) => new SetPropertyOrFieldCommand(Facade, Toy.Yield(), "Subtractive", bldVal, Toy.Yield())
			};
			// Closing is enabled only for an unlocked, non-subtractive toy with an additive
			// perimeter of more than two points. For example, a three-point perimeter qualifies
			// and a two-point one does not.
			IsClosedDisplay = new BoolValue(() => PropertyStrings.Close_Perimeter, DisplayPropertyTooltip.ClosePerimeterTooltip)
			{
				DataSource = () => Toy.IsPerimeterClosed(),
				EnabledCheck = () =>
				{
					// AdditivePerimeters is enumerated while holding the actual toy's lock object.
					PerimeterToy actual = Toy.GetActual();
					lock (actual.GetLockObject())
					{
						return !Toy.Locked && !Toy.Subtractive && actual.AdditivePerimeters.Any((Perimeter p) => p.Points.Count > 2);
					}
				},
				CommandWhenChanged = (bool bldVal) => new SetPropertyOrFieldCommand(Facade, Toy.Yield(), "ClosePerimeter", bldVal, Toy.Yield())
			};
		}
		public bool InCreationPrompt { get; private set; }
		/// <summary>
		/// Refreshing the button makes its EnabledCheck re-read the new InCreationPrompt value.
		/// </summary>
		public override void OnViewModelCreatedWithinPrompt(bool promptIsActive = true)
		{
			base.OnViewModelCreatedWithinPrompt(promptIsActive);
			InCreationPrompt = promptIsActive;
			SelectItemsForPerimeterButtonDisplay.ProcessorRefresh();
		}
		public override string IconResource => "PerimeterFeatureIcon";
		[UI.BusinessLogic.Mapping.Property(Group.None, true, 5, null, CompositeGroup.None, false, false, PreferedTemplate = "BoolEntryLabelLeft")]
		public BoolValue IsFrozenDisplay { get; private set; }
		[UI.BusinessLogic.Mapping.Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, Intersectable = true, Order = 10, PreferedTemplate = "BoolEntryLabelLeft")]
		public virtual BoolValue IsSubtractiveDisplay { get; private set; }
		[UI.BusinessLogic.Mapping.Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, Intersectable = true, Order = 15, PreferedTemplate = "BoolEntryLabelLeft")]
		public virtual BoolValue IsClosedDisplay { get; private set; }
		[UI.BusinessLogic.Mapping.Property(Group.None, true, 20, "CapsuleLabelLeft")]
		public ButtonValue SelectItemsForPerimeterButtonDisplay { get; private set; }
		public void OnToyRenamed(List<Toy> runningListOfRenamedToys)
		{
			// Only the input bucket child is renamed.
			RenamePrescribedChildIfApplicable(PrescribedChild.InputBucket, runningListOfRenamedToys);
		}
		/// <summary>
		/// This version has no Push or Pop around the base call; only a repeated visit is cut
		/// short.
		/// </summary>
		public override HashSet<IToyViewModel> GraphicItemsIAffect(RecursionSafety safety = null)
		{
			if (safety == null)
			{
				safety = new RecursionSafety();
			}
			else if (safety.HaveBeenHereBefore(this))
			{
				return new HashSet<IToyViewModel>();
			}
			HashSet<IToyViewModel> hashSet = base.GraphicItemsIAffect(safety);
			// The toys in the inputs bucket, drill containers included in order, are collected
			// first. The actual perimeter toy is appended so that its view model is in the set as
			// well.
			List<Toy> list = new InputBucketContents(Toy.GetInputsBucket().GetChildToysAndDrillContainersOrdered(), true).AllToys.ToList();
			list.Add(Toy.GetActual());
			hashSet.UnionWith(from t in list
				select Facade.ViewModelManager.ViewModelForToy(t));
			return hashSet;
		}
	}
}
