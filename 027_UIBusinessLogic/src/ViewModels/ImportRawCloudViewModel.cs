/*
 * Dialog for importing raw cloud data. It offers every instrument view model plus an add-new
 * entry, and a flag to import as measurements. The list and default selection are built once in
 * the constructor, and the user's choice reaches SelectedInstrument through the Instruments
 * selector. Import sets WasAccepted and closes, while Cancel closes without setting it, so the
 * outcome can be read after the window is gone.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels
{
	public class ImportRawCloudViewModel : ViewBoss
	{
		private bool _importAsMeasurements;
		private SelectableValue<InstrumentItem> _instruments;

		#region Constructor

		public ImportRawCloudViewModel(IFacade facade) : 
			base(new WindowParameters(null, true, null, true, true), null, true, true,
				true, true, facade)
		{
			AllInstruments =
				this.Facade.ViewModelManager.AllToyViewModelsOfType<InstrumentToyViewModel>().Select(i => new InstrumentItem(i)).ToList();
			// The entry at index 0 has no instrument, so its Description is the given name and its
			// Toy is null; it is also the default selection.
			AllInstruments.Insert(0, new InstrumentItem(null, PropertyStrings.Add_New_Instrument));
			SelectedInstrument = AllInstruments.First();
		}

		#endregion


		#region Private properties

		private List<InstrumentItem> AllInstruments { get; }
		#endregion

		#region public properties

		public override string Title { get; } = CommandStrings.ImportRawCloudData;

		public bool ImportAsMeasurements
		{
			get => _importAsMeasurements;
			set
			{
				// Setting the same value again raises no change notification.
				if (value == _importAsMeasurements)
				{
					return;
				}
				_importAsMeasurements = value;
				RaisePropertyChanged(nameof(ImportAsMeasurements));
			}
		}

		public InstrumentItem SelectedInstrument { get; private set; }

		[Refreshable]
		public SelectableValue<InstrumentItem> Instruments
		{
			get
			{
				if (_instruments == null)
				{
					// Built on first access and reused afterwards; when the user changes it, the
					// chosen item becomes SelectedInstrument.
					_instruments = new SelectableValue<InstrumentItem>(false, () => AllInstruments, () => SelectedInstrument, () => Strings.Instrument)
					{
						OnUserChanged= () =>
						{
                            SelectedInstrument = _instruments.BuildingValue;
							return null;
						}
					};
				}

				return _instruments;
			}
		}
		
		/// <summary>
		/// True if this ViewModel's accept command was executed
		/// </summary>
		public bool WasAccepted { get; private set; }
		#endregion

		#region Public commands

		public DelegateCommand ImportCommand => new DelegateCommand(()=>
		{
			WasAccepted = true;
			ForceClose();
		});

		public DelegateCommand CancelCommand => new DelegateCommand(()=>
		{
			ForceClose();
		});
		#endregion
	}

	/// <summary>
	/// Wraps an optional instrument view model for the selector; without one it shows the fixed
	/// name instead.
	/// </summary>
	public class InstrumentItem
	{
		private readonly InstrumentToyViewModel _instrument;
		private readonly string _name;

		public InstrumentItem(InstrumentToyViewModel toy, string name = null)
		{
            _name = name;
			_instrument = toy;
        }

		public string Description => _instrument?.Name.BindableText ?? _name;

		public GARSALIA.Data.Metrology.Instrument Toy => _instrument?.Toy;
	}
}
