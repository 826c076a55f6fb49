/*
 * Backs an import-text-file dialog: it shows a raw excerpt of a file and lets the user choose how
 * the file is parsed (import type, delimiter, comment characters, lines to skip, units, number
 * format, field layout) and where the data goes, then shows a parsed preview of the first rows.
 * Each bindable property is built lazily, reads from CurrentFileParseDetails or
 * CurrentImportTargetOptions, and on a user change writes back and requests a refresh.
 * ProcessorRefresh re-runs the preview and re-checks whether Import may run. Initialize supplies
 * the path and the first preview. On Import the choices are copied into the ImportSettings
 * profile, UserCancelled is cleared and the window closes, leaving the result in the two option
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Prism.Events;
using UI.BusinessLogic;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Settings;
using UI.Settings.SettingsModels;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Import;
using UnitType = GARSALIA.Core.UnitOfLength.UnitType;
using UI.Settings.Base;
using static UI.Interfaces.Dialogs.DialogButton;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments;
using DelegateCommand = Prism.Commands.DelegateCommand;

namespace UI.Navigation.ViewModels
{
	[Export]
    [Export(typeof (IImportFileViewModel))]
	public sealed class ImportFileViewModel : ViewBoss, IImportFileViewModel, IRefreshable
	{
		/// <summary>
		/// Backing fields for the lazily built bindables below; each is created on first get and
		/// then reused, so its callbacks keep working on the same option objects for the dialog's
		/// lifetime.
		/// </summary>
		private SelectableValue<ImportType> _importTypes;
		private BoolValue _importAsMeasurements;
		private BoolValue _reverseDirections;
		private IntValue _linesToSkip;
		private IntIterator _linesToSkipIterator;
		private TextValue _commentCharacters;
        private SelectableValue<DelimeterType> _delimiterType;
		private TextValue _otherDelimiter;
		private SelectableValue<UnitType> _fileLengthUnits;
        private SelectableValue<GARSALIA.Core.UnitOfAngle.UnitType> _fileAngleUnits;
		private SelectableValue<DecimalMark> _decimalMarkValue;
		private SelectableValue<ThousandsSeparator> _thousandsValue;
		private InstrumentItem _selectedInstrument;
		private SelectableValue<InstrumentItem> _instruments;
		private SelectableValue<List<ImportField>> _importFormats;
		private AsyncDelegateCommand _onImport;

		/// <summary>
		/// Placeholder kept at the head of the instrument list; it is the initial selection, and
		/// picking it copies its Toy into MeasurementInstrument like any other entry.
		/// </summary>
		private readonly InstrumentItem _addNewInstrumentItem = new InstrumentItem(null, PropertyStrings.Add_New_Instrument);

		public ImportFileViewModel() : base(new WindowParameters(null, true, null, true, true), null, true, true, true, true, null)
		{
			_selectedInstrument = _addNewInstrumentItem;
			// A freshly created settings profile takes its file units from the building's display
			// units, so a first import defaults to the units already shown to the user.
			if (OverwriteSettingsProfile<ImportSettings>.IsNew)
			{
				OverwriteSettingsProfile<ImportSettings>.Instance.FileUnits.AngleUnits = Facade.Building.Converter.DisplayFormatter.AngleUnits;
				OverwriteSettingsProfile<ImportSettings>.Instance.FileUnits.LengthUnits = Facade.Building.Converter.DisplayFormatter.LengthUnits;
			}
			// Parse details and target options start from the persisted settings; of the target
			// options only ImportAsMeasurements is seeded here.
			CurrentFileParseDetails = OverwriteSettingsProfile<ImportSettings>.Instance.BuildParseDetails();
			CurrentImportTargetOptions = new ImportTargetOptions { ImportAsMeasurements = OverwriteSettingsProfile<ImportSettings>.Instance.ImportAsMeasurements };
		}

		public override string Title => string.Format(UI.Localization.Strings.Import_Text_File___0__, FilePath);
		/// <summary>
		/// Starts true and is cleared only by OnImport just before closing, so closing by any other
		/// route reads as cancelled.
		/// </summary>
		public bool UserCancelled { get; private set; } = true;
		public FileParseDetails CurrentFileParseDetails { get; }
		public ImportTargetOptions CurrentImportTargetOptions { get; }
		public string FilePath { get; set; }

		[Refreshable]
		public SelectableValue<ImportType> ImportTypes
		{
			get
			{
				if (_importTypes == null)
				{
					// Only the types with import defaults, which are the ones the settings seed and
					// the importer reads.
					var importDefaults = new ImportDefaults();
					var types = Enum.GetValues(typeof(ImportType)).OfType<ImportType>().Where(t => importDefaults.GetDefaultFormats(t) != null).ToList();
					_importTypes = new SelectableValue<ImportType>(false, () => types, () => CurrentFileParseDetails.ImportType, () => Strings.Import_As);
					// Changing the type also picks a new layout: SelectedImportType is stored
					// first, then the first entry of the profile's ImportFormats becomes both the
					// selected format and FieldsToImport; with no formats FirstOrDefault gives
					// null.
					_importTypes.OnUserChanged = () =>
					{
						CurrentFileParseDetails.ImportType = _importTypes.BuildingValue;
						OverwriteSettingsProfile<ImportSettings>.Instance.SelectedImportType = _importTypes.BuildingValue;
						OverwriteSettingsProfile<ImportSettings>.Instance.SelectedImportFormat = OverwriteSettingsProfile<ImportSettings>.Instance.ImportFormats.FirstOrDefault();
						CurrentFileParseDetails.FieldsToImport = OverwriteSettingsProfile<ImportSettings>.Instance.SelectedImportFormat;
						Facade.RequestRefresh(this);
						return null;
					};
					_importTypes.NamerFunc = (ImportType type) => EnumHelper.GetLocalizationKey(type).Translate();
				}
				return _importTypes;
			}
		}

		[Refreshable]
		public BoolValue ImportAsMeasurements
		{
			get { return _importAsMeasurements ?? (_importAsMeasurements = new BoolValue(() => PropertyStrings.Measurements) { DataSource = () => CurrentImportTargetOptions.ImportAsMeasurements, OnUserChanged = () => { CurrentImportTargetOptions.ImportAsMeasurements = _importAsMeasurements.BuildingValue; Facade.RequestRefresh(this); return null; } }); }
		}

		[Refreshable]
		public BoolValue ReverseDirections
		{
			get
			{
				return _reverseDirections ?? (_reverseDirections = new BoolValue(() => XamlStrings.ReverseDirections, DisplayPropertyTooltip.SpecsMetrologyImportReverseDirections)
				{
					DataSource = () => CurrentImportTargetOptions.ReverseDirections,
					CommandWhenChanged = (val) => { CurrentImportTargetOptions.ReverseDirections = val; Facade.RequestRefresh(this); return null; },
					EnabledCheck = () =>
					{
						// Reverse directions applies only to Geoblock imports whose layout
						// contains NorthDirection, DecAngle or AzAngle; any other type or layout
						// disables the checkbox.
						if (ImportTypes.CurrentSelection != ImportType.Geoblock) return false;
						var currentFields = CurrentFileParseDetails.FieldsToImport;
						if (!currentFields.Contains(ImportField.NorthDirection) && !currentFields.Contains(ImportField.DecAngle) && !currentFields.Contains(ImportField.AzAngle)) return false;
						return true;
					}
				});
			}
		}

		[Refreshable]
		public IntValue LinesToSkip
		{
			// MinValue 0 keeps the skip count non-negative; the handler copies BuildingValue into
			// the parse details and refreshes.
			get { return _linesToSkip ?? (_linesToSkip = new IntValue(() => Facade, () => Strings.Skip_the_first) { DataSource = () => CurrentFileParseDetails.LinesToSkip, MinValue = 0, CommandWhenChanged = (value) => { CurrentFileParseDetails.LinesToSkip = _linesToSkip.BuildingValue; Facade.RequestRefresh(this); return null; } }); }
		}

		[Refreshable]
		public IntIterator LinesToSkipIterator
		{
			// The iterator steps the LinesToSkip value and writes each step straight into the
			// parse details.
			get { return _linesToSkipIterator ?? (_linesToSkipIterator = new IntIterator(() => Facade, LinesToSkip, value => { CurrentFileParseDetails.LinesToSkip = value; })); }
		}

		[Refreshable]
		public TextValue CommentCharacters
		{
			get { return _commentCharacters ?? (_commentCharacters = new TextValue(() => Facade, () => Strings.Comment_Characters) { DataSource = () => CurrentFileParseDetails.CommentCharacters, OnUserChanged = () => { CurrentFileParseDetails.CommentCharacters = _commentCharacters.BuildingValue; Facade.RequestRefresh(this); return null; } }); }
		}

		[Refreshable]
		public SelectableValue<DelimeterType> DelimiterType
		{
			get
			{
				if (_delimiterType == null)
				{
                    _delimiterType = new SelectableValue<DelimeterType>(false,
                        () => new List<DelimeterType>() { DelimeterType.Comma, DelimeterType.Tab, DelimeterType.Space, DelimeterType.Other},
                        () => CurrentFileParseDetails.DelimeterType,
                        () => Strings.Delimiter);
					// OtherDelimiter is refreshed here because its visibility depends on this
					// selection.
					_delimiterType.OnUserChanged = () => { CurrentFileParseDetails.DelimeterType = _delimiterType.BuildingValue; OtherDelimiter.ProcessorRefresh(); Facade.RequestRefresh(this); return null; };
					_delimiterType.NamerFunc = (DelimeterType type) => EnumHelper.GetLocalizationKey(type).Translate();
				}
                return _delimiterType;
			}
		}

		[Refreshable]
		public TextValue OtherDelimiter
		{
            get
            {
                return _otherDelimiter ?? (_otherDelimiter = new TextValue(() => Facade, () => Strings.Other)
                {
                    DataSource = () => CurrentFileParseDetails.OtherDelimiter ?? "",
                    VisibilityCheck = () => DelimiterType.CurrentSelection == GARSALIA.Data.Metrology.Import.DelimeterType.Other,
                    OnUserChanged = () => { CurrentFileParseDetails.OtherDelimiter = _otherDelimiter.BuildingValue; Facade.RequestRefresh(this); return null; }
                });
            }
		}

		[Refreshable]
		public SelectableValue<UnitType> FileLengthUnits
		{
			get
			{
				if (_fileLengthUnits == null)
				{
                    // Offers every UnitType value, named through its localization key.
                    _fileLengthUnits = new SelectableValue<UnitType>(false,
                        () => new List<UnitType>(Enum.GetValues(typeof(UnitType)).Cast<UnitType>()),
						() => CurrentFileParseDetails.FileUnits.LengthUnits,
                        () => Strings.Length,
						namer: v => v.GetLocalizationKey().Translate());
					_fileLengthUnits.OnUserChanged = () =>
						{
							CurrentFileParseDetails.FileUnits.LengthUnits = _fileLengthUnits.BuildingValue;
							Facade.RequestRefresh(this);
							return null;
						};
				}
                return _fileLengthUnits;
            }
		}

		[Refreshable]
		public SelectableValue<GARSALIA.Core.UnitOfAngle.UnitType> FileAngleUnits
		{
			get { return _fileAngleUnits ?? (_fileAngleUnits = new SelectableValue<GARSALIA.Core.UnitOfAngle.UnitType>(false, () => new List<GARSALIA.Core.UnitOfAngle.UnitType>(Enum.GetValues(typeof (GARSALIA.Core.UnitOfAngle.UnitType)).Cast<GARSALIA.Core.UnitOfAngle.UnitType>()), () => CurrentFileParseDetails.FileUnits.AngleUnits, () => PropertyStrings.Angle) { OnUserChanged = () => { CurrentFileParseDetails.FileUnits.AngleUnits = _fileAngleUnits.BuildingValue; Facade.RequestRefresh(this); return null; }, NamerFunc = (type) => type.GetLocalizationKey().Translate() }); }
		}

		[Refreshable]
		public SelectableValue<DecimalMark> DecimalMarkValue
		{
			get { return _decimalMarkValue ?? (_decimalMarkValue = new SelectableValue<DecimalMark>(false, () => new List<DecimalMark>() { DecimalMark.Point, DecimalMark.Comma, DecimalMark.Space }, () => CurrentFileParseDetails.DecimalMark, () => Strings.Decimal) { OnUserChanged = () => { CurrentFileParseDetails.DecimalMark = _decimalMarkValue.BuildingValue; Facade.RequestRefresh(this); return null; }, NamerFunc = (type) => type.GetLocalizationKey().Translate() }); }
		}

		[Refreshable]
		public SelectableValue<ThousandsSeparator> ThousandsValue
		{
			get { return _thousandsValue ?? (_thousandsValue = new SelectableValue<ThousandsSeparator>(false, () => new List<ThousandsSeparator>() { ThousandsSeparator.None, ThousandsSeparator.Point, ThousandsSeparator.Space, ThousandsSeparator.Comma, ThousandsSeparator.Single_Quote }, () => CurrentFileParseDetails.ThousandsSeparator, () => PropertyStrings.Thousands) { OnUserChanged = () => { CurrentFileParseDetails.ThousandsSeparator = _thousandsValue.BuildingValue; Facade.RequestRefresh(this); return null; }, NamerFunc = (type) => type.GetLocalizationKey().Translate() }); }
		}

		private List<InstrumentItem> AllInstruments
		{
			get
			{
				// Rebuilt on every read from the instrument view models present at that moment,
				// with the placeholder inserted at index 0 so it is always the first choice.
				var list = Facade.ViewModelManager.AllToyViewModelsOfType<InstrumentToyViewModel>().Select(i => new InstrumentItem(i, null)).ToList();
				list.Insert(0, _addNewInstrumentItem);
				return list;
			}
		}

		[Refreshable]
		public SelectableValue<InstrumentItem> Instruments
		{
			get
			{
				// Enabled only while ImportAsMeasurements is checked; a choice stores the entry's
				// Toy as MeasurementInstrument.
				return _instruments ?? (_instruments = new SelectableValue<InstrumentItem>(false, () => AllInstruments, () => _selectedInstrument, () => Strings.Instrument)
				{
					OnUserChanged = () =>
					{
						_selectedInstrument = _instruments.BuildingValue;
						CurrentImportTargetOptions.MeasurementInstrument = _selectedInstrument.Toy;
						Facade.RequestRefresh(this);
						return null;
					},
					EnabledCheck = () => ImportAsMeasurements.BuildingValue
				});
			}
		}

		[Refreshable]
		public SelectableValue<List<ImportField>> ImportFormats
		{
			get
			{
				// Choices come from the profile's ImportFormats and the current selection from
				// FieldsToImport; a user change stores the chosen list both in the parse details
				// and as the profile's SelectedImportFormat.
				return _importFormats ?? (_importFormats = new SelectableValue<List<ImportField>>(true,
					() => OverwriteSettingsProfile<ImportSettings>.Instance.ImportFormats,
					() => CurrentFileParseDetails.FieldsToImport,
					() => Strings.Format)
				{
					OnUserChanged = () =>
					{
						CurrentFileParseDetails.FieldsToImport = _importFormats.BuildingValue;
						OverwriteSettingsProfile<ImportSettings>.Instance.SelectedImportFormat = _importFormats.BuildingValue;
						Facade.RequestRefresh(this);
						return null;
					},
					UpdateCurrentSelectionWhenNull = true
				});
			}
		}

		private void SaveFormatForSelectedType(List<ImportField> newFormat)
		{
			// Falls back to CsvOrTxt when the ImportTypes selector has not been built yet, so the
			// format is still stored under a type.
			var type = _importTypes?.CurrentSelection ?? ImportType.CsvOrTxt;
			OverwriteSettingsProfile<ImportSettings>.Instance.AddImportFormat(type, newFormat );
		}

		private void RemoveFormatForSelectedType(List<ImportField> removeFormat)
		{
            var type = _importTypes?.CurrentSelection ?? ImportType.CsvOrTxt;
			OverwriteSettingsProfile<ImportSettings>.Instance.RemoveImportFormat(type, removeFormat);
		}

		private void RestoreDefaultFormatsForSelectedType()
		{
			// Unlike save and remove, restoring does nothing when the ImportTypes selector has not
			// been built, since the nullable type then has no value.
			var type = _importTypes?.CurrentSelection;
			if (type.HasValue)
				OverwriteSettingsProfile<ImportSettings>.Instance.RestoreDefaultsForType(type.Value);
		}
        
        public string ErrorsInDataRead { get; set; }
        public string RawPreview { get; set; }
        public List<object> ImportPreviewResults { get; set; }
		/// <summary>
		/// False both when the results are null (the lifted comparison with null is false) and when
		/// the list is empty.
		/// </summary>
		public bool PreviewVisible => ImportPreviewResults?.Count > 0;
		/// <summary>
		/// Labelled with the display length units because PreviewResults sets DisplayUnits to the
		/// display profile before reading.
		/// </summary>
		public string PreviewTitle => PropertyStrings.Preview + " (" + Facade.Building.Converter.DisplayFormatter.LengthUnits.GetLocalizationKey().Translate() + ")";
        /// <summary>
        /// A new command is created on each read.
        /// </summary>
        public ICommand OnCancel => new DelegateCommand(ForceClose);

		public AsyncDelegateCommand OnImport
		{
            get 
            {
            	// Warns on large files, persists the choices and closes; it can execute only while
            	// the field layout is non-empty, and ProcessorRefresh re-raises that check.
            	return _onImport ?? (_onImport = new AsyncDelegateCommand(async _ =>
                    {
                        //Check for large point imports
                        if (CurrentFileParseDetails.ImportType != ImportType.Geoblock && CheckForLargePointImport())
                        {
                            var options = new GarsaliaMessageBox()
                                          {
                                              Title = PropertyStrings.Performance_Warning,
                                              Header = PropertyStrings.Large_Point_Import,
                                              Message = PropertyStrings.Large_Point_Import_Message,
                                              IconResource = "ExclamationIconForDialog",
                                              MiddleButton = DialogButton.Open,
                                              MiddleButtonShortcut = 'O',
                                              RightButton = DialogButton.Cancel,
                                              RightButtonShortcut = 'C',
                                              CancelButton = DialogButton.Cancel,
                                              DefaultButton = DialogButton.Cancel,
                                          };

                            if (Injector.GetInstance<IGarsaliaMessageBoxService>().ShowCustom(options) == DialogButton.Cancel)
                                return;
                        }

						// Clears the 20-line limit that PreviewResults sets, so the preview limit
						// is not left in the parse details handed back.
						CurrentFileParseDetails.LinesToImport = 0;
						// Each parse option is written to the ImportSettings profile so the next
						// dialog starts from these choices; a null OtherDelimiter is stored as an
						// empty string.
						OverwriteSettingsProfile<ImportSettings>.Instance.ImportAsMeasurements = CurrentImportTargetOptions.ImportAsMeasurements;
						CurrentImportTargetOptions.ImportAsMeasurements = CurrentImportTargetOptions.ImportAsMeasurements;
						OverwriteSettingsProfile<ImportSettings>.Instance.CommentCharacters = CurrentFileParseDetails.CommentCharacters;
						OverwriteSettingsProfile<ImportSettings>.Instance.DecimalMark = CurrentFileParseDetails.DecimalMark;
						OverwriteSettingsProfile<ImportSettings>.Instance.DelimeterType = CurrentFileParseDetails.DelimeterType;
						OverwriteSettingsProfile<ImportSettings>.Instance.FileUnits.AngleUnits = CurrentFileParseDetails.FileUnits.AngleUnits;
						OverwriteSettingsProfile<ImportSettings>.Instance.FileUnits.LengthUnits = CurrentFileParseDetails.FileUnits.LengthUnits;
						OverwriteSettingsProfile<ImportSettings>.Instance.ImportType = CurrentFileParseDetails.ImportType;
						OverwriteSettingsProfile<ImportSettings>.Instance.LinesToSkip = CurrentFileParseDetails.LinesToSkip;
						OverwriteSettingsProfile<ImportSettings>.Instance.OtherDelimiter = CurrentFileParseDetails.OtherDelimiter?.ToString() ?? "";
						OverwriteSettingsProfile<ImportSettings>.Instance.SelectedImportFormat = CurrentFileParseDetails.FieldsToImport;
						OverwriteSettingsProfile<ImportSettings>.Instance.ThousandsSeparator = CurrentFileParseDetails.ThousandsSeparator;

						// Cleared before ForceClose so the caller sees an accepted import once the
						// window closes.
						UserCancelled = false;
						ForceClose();
                    }, o => CurrentFileParseDetails.FieldsToImport.Count > 0));
            }
		}

        public ICommand OnAddFormat => new AsyncDelegateCommand(async _ =>
        {
            // The editor is seeded with the profile's ImportFields; a null NewFormat leaves the
            // settings untouched.
            var vm = new ImportFormatEditorViewModel(OverwriteSettingsProfile<ImportSettings>.Instance.ImportFields);
            await vm.Show();

            if (vm.NewFormat != null)
            {
                SaveFormatForSelectedType(vm.NewFormat);
                Facade.RequestRefresh(this);                    
            }
        });

        public ICommand OnRemoveFormat => new DelegateCommand(() =>
        {
			// After removal the first remaining format is selected, or null when none is left,
			// which PreviewResults treats as no layout; the profile is then saved.
			RemoveFormatForSelectedType(ImportFormats.CurrentSelection);
			ImportFormats.CurrentSelection = OverwriteSettingsProfile<ImportSettings>.Instance.ImportFormats.FirstOrDefault();
            OverwriteSettingsProfile<ImportSettings>.Save();
            Facade.RequestRefresh(this);
        });

        public ICommand RestoreDefaultFormats => new DelegateCommand(() =>
        {
            // Defaults are restored and saved before reselecting, so the first restored format
            // becomes the selection.
            RestoreDefaultFormatsForSelectedType();
            OverwriteSettingsProfile<ImportSettings>.Save();
            ImportFormats.CurrentSelection = OverwriteSettingsProfile<ImportSettings>.Instance.ImportFormats.FirstOrDefault();
            Facade.RequestRefresh(this);
        });

        public bool Initialize(string filePath)
        {
            try
            {
                using (var sr = new StreamReader(filePath, Encoding.UTF8))
                {
                    var line = "";
                    var counter = 1u;
                    while ((line = sr.ReadLine()) != null && counter++ < 40)
                    {
                        RawPreview += line + "\n";
                    }
                    if (!sr.EndOfStream)
                    {
                        RawPreview += "...";
                    }
                }
            }
            catch
            {
                // Any failure opening or reading returns false before FilePath is set and before
                // any preview runs.
                return false;
            }
            // FilePath is set only after the read succeeds; PreviewResults and the title depend on
            // it.
            FilePath = filePath;
            PreviewResults();
            return true;
        }

        /// <summary>
        /// Each refresh re-parses the preview and then re-evaluates OnImport, whose can-execute
        /// depends on FieldsToImport that PreviewResults may clear.
        /// </summary>
        public override void ProcessorRefresh()
        {
            PreviewResults();
            OnImport.RaiseCanExecuteChangedOnUi();
            base.ProcessorRefresh();
        }

		private void PreviewResults()
		{
			// With no layout selected (null or empty), FieldsToImport becomes an empty list rather
			// than null, which keeps OnImport's Count check and the ReverseDirections check off
			// null; the preview and error text are cleared.
			if ((ImportFormats.CurrentSelection?.Count ?? 0) < 1)
			{
				CurrentFileParseDetails.FieldsToImport = new List<ImportField>();
				CurrentFileParseDetails.LinesToImport = 0;
				ImportPreviewResults = null;
				ErrorsInDataRead = "";
			}
			else
			{
				var importer = new FileImporter();
				// Only 20 lines are parsed for the preview, converted through DisplayUnits;
				// ReadData gets a default token, which can never be cancelled.
				CurrentFileParseDetails.LinesToImport = 20;
				CurrentFileParseDetails.DisplayUnits = Facade.Building.Converter.DisplayFormatter.UnitsProfile;
				var results = importer.ReadData( FilePath, CurrentFileParseDetails, default(CancellationToken), null);

				// Each parsed result becomes a preview object, and the error text reports how many
				// lines were skipped.
				ImportPreviewResults = results.Results.Select(r => (object)(r.GeneratePreviewForData(CurrentFileParseDetails))).ToList();
				ErrorsInDataRead = results.Errors.Count > 0 ? String.Format(PropertyStrings.Skipped__0__lines_that_did_not_match_the_specified_format_, results.Errors.Count) : "";
			}
			// These are plain properties, so the view is notified explicitly after they change.
			RaisePropertyChanged(nameof(PreviewVisible));
            RaisePropertyChanged(nameof(ImportPreviewResults));
            RaisePropertyChanged(nameof(ErrorsInDataRead));
		}

		/// <summary>
		/// Returns true when the file has more than LinesToSkip + 1000 counted lines, reading 1 MiB
		/// chunks and stopping once that count is passed. Each byte is taken as a char. A line is
		/// not counted when its first character is in CommentCharacters. Example: LinesToSkip 5
		/// gives a limit of 1005, and counting the 1006th line returns true.
		/// </summary>
		private bool CheckForLargePointImport()
		{
			var lineCount = 0;
			var buffer = new byte[1048576];

			char eol = '\0';
			char firstChar = '\0';

			// Called at each line end; firstChar is reset so the next line's first character is
			// captured. A line with no characters keeps firstChar '\0' and is counted unless
			// CommentCharacters contains '\0'.
			void DetectedEOL()
			{
				if (!CurrentFileParseDetails.CommentCharacters.Contains(firstChar))
					++lineCount;
				firstChar = '\0';
			}

			var maxLineCount = CurrentFileParseDetails.LinesToSkip + 1000;

			int read;
			var stream = File.OpenRead(FilePath);
			while (lineCount <= maxLineCount && (read = stream.Read(buffer, 0, buffer.Length)) > 0)
			{
				for (int i = 0; i < read; ++i)
				{
					var c = (char)buffer[i];

					// Once set, eol alone ends lines; the break leaves the chunk loop when the
					// limit is passed, and the while condition then stops reading further chunks.
					// Text after the last line ending is never counted.
					if (eol != '\0' && c == eol)
					{
						DetectedEOL();
						if (lineCount <= maxLineCount)
							continue;
						else
							break;
					}

					if (c == '\n' || c == '\r')
					{
						// Only the first newline byte seen fixes eol, so in a CRLF file '\r' ends
						// lines and the following '\n' is neither counted nor taken as a line's
						// first character.
						if (eol == '\0')
						{
							eol = c;
							DetectedEOL();
						}
					}
					else
					{
						if (firstChar == '\0')
							firstChar = c;
					}
				}
			}

			stream.Close();
			return lineCount > maxLineCount;
		}
        
	}
}
