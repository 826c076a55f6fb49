/*
 * Builds the view model for a pattern toy. It exposes a datum label editor, a frozen-display
 * toggle, a criteria-set button, and a wrapper for adding feature inputs to the toy's features
 * bucket. Criteria state lives in _activeCriteria: the deserializing constructor reads it,
 * Serialize writes it, and the ActiveCriteria property creates it lazily with all GD&T criteria
 * active if nothing was restored. CommonInit runs from the facade constructor and again from
 * OnFacadeAssigned, but the deserializing constructor does not call it. Most other exposed members
 * are built on first access and then cached in their backing fields.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using Container = UI.BusinessLogic.Mapping.ContainerAttribute;
using Group = UI.BusinessLogic.Mapping.Group;
namespace UI.BusinessLogic.ViewModels.Toys
{
	[Blur("PatternToyViewModel", 1)]
	public class PatternToyViewModel : ToyViewModel<PatternToy>, ICriteria, IExposeToy, IExposeToy<Toy>, IRefreshable, IHaveToyVmEventManager, IToyViewModel<IToyWithTolerancedCriteriaSet>, INotifyPropertyChanged, ICalloutProvider, IToyViewModel, IBlurSerializable, ICanBeDatumViewModel
	{
		private ContainerDetail _patternInputs;
		private ITolerancedCriteriaSetProvider _criteriaSetProvider;
		private ActiveCriteria _activeCriteria;
		private PromptInputsWrapper _featuresInputWrapper;
		private TextValue _datumLabel;
		private ICalloutInformation _calloutInfo;
		public PatternToyViewModel(PatternToy toy, IFacade facade)
			: base(toy, facade)
		{
			CommonInit();
		}
		protected PatternToyViewModel(BlurSerializer s)
			: base(s)
		{
			// Data saved under a schema below 1 holds ActiveCriteriaSettings, which is converted
			// here. From schema 1 the ActiveCriteria object itself is stored. Either branch reads
			// exactly one object, matching the single write in Serialize.
			if (s.GetSavedSchema<PatternToyViewModel>(this) < 1)
			{
				ActiveCriteriaSettings activeCriteriaSettings = (ActiveCriteriaSettings)s.ReadObject();
				_activeCriteria = activeCriteriaSettings?.ToActiveCriteria();
			}
			else
			{
				_activeCriteria = (ActiveCriteria)s.ReadObject();
			}
			// When nothing was saved, _activeCriteria stays null and the ActiveCriteria property
			// creates it later with the same defaults.
			_activeCriteria?.SetOrAddActiveStartingStates(ActiveCriteriaDefaults.AllGDTCriteriaActive);
		}
		private void CommonInit()
		{
			// Tells bindings to re-read CriteriaSetProvider, which is created lazily on that read.
			RaisePropertyChanged("CriteriaSetProvider");
			IsFrozenDisplay = GetFrozenDisplayProperty();
		}
		public override void OnFacadeAssigned()
		{
			base.OnFacadeAssigned();
			CommonInit();
		}
		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			s.Write(_activeCriteria);
		}
		public override string IconResource => "PatternIcon";
		/// <summary>
		/// The result is the base set of affected view models plus those affected by the features
		/// bucket's view model. A top-level call creates its own RecursionSafety. A nested call
		/// that reaches this view model again returns an empty set, which cuts cycles. Push and Pop
		/// bracket the nested calls.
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
			safety.Push(this);
			HashSet<IToyViewModel> hashSet = base.GraphicItemsIAffect(safety);
			// When the features bucket has no view model, only the base results are returned.
			IToyViewModel toyViewModel = Facade.ViewModelManager.ViewModelForToy(Toy.GetFeaturesBucket());
			if (toyViewModel != null)
			{
				hashSet.UnionWith(toyViewModel.GraphicItemsIAffect(safety));
			}
			safety.Pop();
			return hashSet;
		}
		/// <summary>
		/// The container is created once. Its lock check reads Toy.Locked on every call rather than
		/// capturing the value at creation.
		/// </summary>
		[@Container(Group.PatternInputs, Group.None, 1000, null, false, Order = 30)]
		public ContainerDetail PatternInputs => this._patternInputs ?? (this._patternInputs = new ContainerDetail
		{
			IsExpanded = true,
			IsContentLocked = () => Toy.Locked
		});
		/// <summary>
		/// OnDispose disposes the provider through this property, so a provider is created there if
		/// it was never read. The provider is given ActiveCriteria, which may create the criteria
		/// at that moment.
		/// </summary>
		[Refreshable]
		public ITolerancedCriteriaSetProvider CriteriaSetProvider => this._criteriaSetProvider ?? (this._criteriaSetProvider = new TolerancedCriteriaSetProvider(this, GetFrameOfReference, ActiveCriteria));
		/// <summary>
		/// A set reporting frame is cast to PhysicalToy and its transform is used. When no frame is
		/// set, the null-conditional falls through to the building converter's working frame.
		/// </summary>
		private NTransform GetFrameOfReference()
		{
			return ((PhysicalToy)Toy.ReportingFrame)?.Transform ?? Facade.Building.Converter.WorkingFrame;
		}
		public ActiveCriteria ActiveCriteria => _activeCriteria ?? (_activeCriteria = new ActiveCriteria(ActiveCriteriaDefaults.AllGDTCriteriaActive));
		[UI.BusinessLogic.Mapping.Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, PreferedTemplate = "ButtonNoLabelIgnoreLock", Intersectable = true, Order = 20)]
		public MultiCriteriaButtonValue ShowCriteriaSet => GetShowCriteriaSetButtonValue();
		protected override void OnDispose()
		{
			CriteriaSetProvider.Dispose();
			base.OnDispose();
		}
		[UI.BusinessLogic.Mapping.Property(Group.None, true, 5, null, CompositeGroup.None, false, false, PreferedTemplate = "BoolEntryLabelLeft")]
		public BoolValue IsFrozenDisplay { get; private set; }
		public override void ProcessorRefresh()
		{
			// DatumLabel is raised before the base refresh so the label re-reads Toy.DatumLabel.
			RaisePropertyChanged("DatumLabel");
			base.ProcessorRefresh();
		}
		/// <summary>
		/// The source data is this toy alone, and the displayed inputs are each pattern's features
		/// bucket. Adding runs one AddToPatternInputBucketStep over those buckets. Editing is
		/// allowed only when none of the source toys is locked.
		/// </summary>
		[UI.BusinessLogic.Mapping.Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, Group = Group.PatternInputs, Intersectable = true, Order = 10, PreferedTemplate = "WrappedPhysicalToyInputsDataTemplateWithoutXYZ")]
		public PromptInputsWrapper FeaturesInputWrapper => _featuresInputWrapper ?? (_featuresInputWrapper = new PromptInputsWrapper(this.Facade, () => this.Toy.Yield(), (IEnumerable<Toy> sourceData) => from pt in sourceData.Cast<PatternToy>()
			select pt.GetFeaturesBucket(), (IEnumerable<Toy> sourceData) => new AddToPatternInputBucketStep(this.Facade, () => sourceData.Cast<PatternToy>().Select((PatternToy pt) => (Toy)pt.GetFeaturesBucket()).ToList()).Yield(), () => Strings.Features, () => Strings.Add_Features, (IEnumerable<Toy> sourceData) => sourceData.All((Toy t) => !t.Locked)));
		[UI.BusinessLogic.Mapping.Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, Intersectable = true, Order = 5, PreferedTemplate = "TextEntryLabelLeft")]
		public ITextValue DatumLabel
		{
			get
			{
				// The label reads Toy.DatumLabel and is always visible, but editable only while
				// the toy is unlocked. A user edit that passes ValidDatumLabel becomes a
				// SetDatumLabelCommand carrying the entered BuildingValue.
				if (this._datumLabel == null)
				{
					this._datumLabel = new TextValue(() => Facade,  () => PropertyStrings.Datum, DisplayPropertyTooltip.None, false);
					this._datumLabel.DataSource = () => Toy.DatumLabel;
					this._datumLabel.OnUserChanged = () => new SetDatumLabelCommand(this.Facade, Toy, this._datumLabel.BuildingValue);
					this._datumLabel.ValidChange = SetDatumLabelCommand.ValidDatumLabel;
					this._datumLabel.VisibilityCheck = () => true;
					this._datumLabel.EnabledCheck = () => !Toy.Locked;
				}
				return this._datumLabel;
			}
		}
		public ICalloutInformation CalloutInfo => _calloutInfo ?? (_calloutInfo = new PatternToyCalloutInformation(this));
		public string ReportingFrame
		{
			get
			{
				Toy reportingFrame = Toy.ReportingFrame;
				// Returns null when no reporting frame is set.
				return reportingFrame?.Name;
			}
		}
		/// <summary>
		/// The explicit interface member returns the same Toy as the typed property.
		/// </summary>
		IToyWithTolerancedCriteriaSet IToyViewModel<IToyWithTolerancedCriteriaSet>.Toy => Toy;
	}
}
