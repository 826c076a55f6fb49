using System;
using GARSALIA.Core.Annotations;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Tolerance.Label;

namespace UI.BusinessLogic.ViewModels.Criteria;

/// <summary>
/// Detail view model for one geometric tolerance criterion; all tolerance, nominal, deviation and
/// out-of-tolerance labels come from a label factory that is rebuilt on each processor refresh.
/// </summary>
public class GDTCriteriaDetailViewModel : CriteriaDetailViewModel
	{
		private IGdtLabelFactory _labelFactory;

		public override string ToleranceString => _labelFactory.CreateToleranceLabel();

		public IGdtCriteriaDisplayFactory GdtDisplayFactory { get; }
		[Refreshable] public IGDTViewModel GDTViewModel { get; }
		[Refreshable] public IBoolValue DidPass { get; }
		[Refreshable] public ITextValue ErrorMessage { get; }
		[Refreshable] public ITextValue WarningMessages { get; }
		public override string AmountOutString
		{
			get {
				// Label factories without the non-dimension interface fall back to the base
				// out-of-tolerance label.
				if (!(_labelFactory is INonDimensionGdtLabelFactory amtOutFac))
					return base.AmountOutString;
				return amtOutFac.CreateAmountOutLabel();
			}
		}
		/// <summary>
		/// Returns a non-null tooltip if this is a GDT ToleranceCriteria with bonus tolerance, null otherwise.
		/// </summary>
		[CanBeNull]
		public string BonusToleranceTooltip{
			get {
				// A tooltip is returned only when the factory supports bonus tolerance and reports
				// one, so dimension factories always give null.
				if (_labelFactory is INonDimensionGdtLabelFactory amtOutFac && amtOutFac.HasBonusTolerance(out var bonusToleranceLabel))
					return bonusToleranceLabel;
				return null;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the criteria value should be indented in the FCF.
		/// </summary>
		public bool IndentFCF { get; set; }

		public override string NominalString => _labelFactory.CreateNominalLabel();

		/// <summary>
		/// Gets the [A] label (name of column in dimensions list).
		/// </summary>
		public override string ActualString => _labelFactory.CreateMeasuredDeviationLabel();

		/// <summary>
		/// Gets the [D] label (name of column in dimensions list).
		/// </summary>
		public override string DeltaString => _labelFactory.CreateMeasuredDeviationLabel();

		/// <summary>
		/// The label factory is created last, after the display properties and the inner view model
		/// have been obtained from the same factory.
		/// </summary>
		public GDTCriteriaDetailViewModel(Action<IRefreshable> onRefresh, IFacade facade,
			IGdtCriteriaDisplayFactory gdtCriteriaDisplayFactory, IToleranceDisplayFactory toleranceDisplayFactory) : base(
			onRefresh, gdtCriteriaDisplayFactory, toleranceDisplayFactory)
		{
			GdtDisplayFactory = gdtCriteriaDisplayFactory;
			ErrorMessage = GdtDisplayFactory.CreateErrorMessageDisplayProperty();
			DidPass = GdtDisplayFactory.CreateDidPassDisplayProperty();
			GDTViewModel = GdtDisplayFactory.CreateGDTViewModel(facade);
			WarningMessages = GdtDisplayFactory.CreateWarningMessagesDisplayProperty();
			_labelFactory = GdtDisplayFactory.CreateGdtLabelFactory();
		}

		public override void ProcessorRefresh()
		{
			// The factory is replaced before any notification so that the label getters raised
			// below read the new factory.
			_labelFactory = GdtDisplayFactory.CreateGdtLabelFactory();
			// The tooltip is raised here because the base refresh does not cover this property.
			RaisePropertyChanged(nameof(BonusToleranceTooltip));
			base.ProcessorRefresh();
		}

		protected override void OnDispose()
		{
			((IDisposable)GDTViewModel)?.Dispose();
			base.OnDispose();
		}
	}
