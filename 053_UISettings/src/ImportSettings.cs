/*
 * Keeps the options for reading metrology import files: lines to skip, comment characters,
 * delimiter, number format, units, and, per import type, the field layouts (formats) and available
 * fields. Formats come from a shared, lazily created ImportDefaults and are seeded only where a
 * type has none. Custom formats sit beside the defaults and are matched by content through
 * SameFormat. Serialize and the protected constructor share one field order, and the constructor
 * upgrades older schemas. BuildParseDetails reseeds defaults and then copies the current options
 * into a FileParseDetails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.Settings.Base;
using UI.Settings.SettingsModels;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Import;
using SettingType = UI.Settings.SettingType;

namespace UI.Settings
{
    [Setting(SettingType.Application), Blur(nameof(ImportSettings), 4)]
    public class ImportSettings : OverwriteSettingsProfile<ImportSettings>, IBlurSerializable
    {
        /// <summary>
        /// Static, so every instance shares one ImportDefaults, created on first use by the
        /// property below.
        /// </summary>
        private static ImportDefaults _importDefaults;
        private ImportType _importType;
        private int _linesToSkip;
        private string _commentCharacters = @"#/\$'<>?*[]&";
        private DelimeterType _delimeterType;
        private string _otherDelimeter;
        /// <summary>
        /// Each import type maps to its formats, and each format is an ordered list of fields; both
        /// the defaults and user-added formats live here. Not readonly because the deserializing
        /// constructor replaces it.
        /// </summary>
        private Dictionary<ImportType, List<List<ImportField>>> _allImportFormats = new Dictionary<ImportType, List<List<ImportField>>>();
        private readonly Dictionary<ImportType, List<ImportField>> _allImportFields = new Dictionary<ImportType, List<ImportField>>();
        /// <summary>
        /// Stays null until BuildParseDetails picks the first format of the selected type.
        /// </summary>
        private List<ImportField> _selectedImportFormat;
        private UnitsProfile _fileUnits;
        private DecimalMark _decimalMark;
        private ThousandsSeparator _thousandsSeparator;
        private ImportType _selectedImportType = ImportType.Points;
        private bool _importAsMeasurements;
        private bool _reverseDirections;

        private static ImportDefaults ImportDefaults => _importDefaults ?? (_importDefaults = new ImportDefaults());

        /// <summary>
        /// Setting through the properties raises change notifications only for values that differ
        /// from the field defaults. The format and field tables are filled last.
        /// </summary>
        public ImportSettings()
        {
            ImportType = ImportType.Points;
            LinesToSkip = 0;
            CommentCharacters = @"#/\$'<>?*[]&";
            DelimeterType = DelimeterType.Tab;
            FileUnits = new UnitsProfile();
            DecimalMark = DecimalMark.Point;
            ThousandsSeparator = ThousandsSeparator.Comma;
            ImportAsMeasurements = false;
            ReverseDirections = false;
            SetupDefaultFormatsAndFields();
        }

        /// <summary>
        /// Field order must match the deserializing constructor. ReverseDirections is written last
        /// because schemas below 4 end before it.
        /// </summary>
        public void Serialize(BlurSerializer s)
        {
            s.Write(_importType);
            s.Write(_linesToSkip);
            s.Write(_commentCharacters);
            s.Write(_delimeterType);
            s.Write(_otherDelimeter);
            s.Write(_fileUnits);
            s.Write(_decimalMark);
            s.Write(_thousandsSeparator);
            s.Write(_importAsMeasurements);
            s.WriteDictionaryValueNestedListOfValue(_allImportFormats);
            s.WriteDictionaryValueListOfValue(_allImportFields);
            s.Write(_selectedImportType);
            s.Write(_selectedImportFormat);
            s.Write(_reverseDirections);
        }

        protected ImportSettings(BlurSerializer s)
        {
            // The saved schema drives the upgrade steps below.
            var schema = s.GetSavedSchema(typeof(ImportSettings));
            _importType = s.Read<ImportType>();
            _linesToSkip = s.ReadInt();
            _commentCharacters = s.ReadString();
            _delimeterType = s.Read<DelimeterType>();
            _otherDelimeter = s.ReadString();
            _fileUnits = (UnitsProfile)s.ReadObject();
            _decimalMark = s.Read<DecimalMark>();
            _thousandsSeparator = s.Read<ThousandsSeparator>();
            _importAsMeasurements = s.ReadBool();
            // Data older than schema 2 has its formats cleared and reseeded before the saved
            // tables are read.
            if (schema < 2)
            {
                ClearImportFormats();
                SetupDefaultFormatsAndFields();
            }

            // For schemas below 3 the Points formats are rebuilt from the current defaults, and
            // saved formats that match no current default are appended after them. With saved [D1,
            // C1] and defaults [D1, D2], Points becomes [D1, D2, C1]. The saved table must contain
            // a Points entry, since GetCustomFormats indexes it.
            if (schema < 3)
            {
                _allImportFormats = s.ReadDictionaryValueNestedListOfValue<ImportType, ImportField>();
                var customFormats = GetCustomFormats(ImportType.Points);
                _allImportFormats[ImportType.Points] = ImportDefaults.GetDefaultFormats(ImportType.Points);
                if (customFormats.Any())
                {
                    _allImportFormats[ImportType.Points].AddRange(customFormats);
                }
                _allImportFields = s.ReadDictionaryValueListOfValue<ImportType, ImportField>();
                _selectedImportType = s.Read<ImportType>();
                _selectedImportFormat = s.ReadList<ImportField>();
            }
            else
            {
                // These reads are the same four, in the same order, as in the upgrade branch, so
                // the stream stays aligned.
                _allImportFormats = s.ReadDictionaryValueNestedListOfValue<ImportType, ImportField>();
                _allImportFields = s.ReadDictionaryValueListOfValue<ImportType, ImportField>();
                _selectedImportType = s.Read<ImportType>();
                _selectedImportFormat = s.ReadList<ImportField>();
            }

            // Older data stops before this flag, so it keeps the field default of false.
            if (schema >= 4)
            {
                _reverseDirections = s.ReadBool();
            }
        }

        public ImportType ImportType
        {
            get => _importType;
            set
            {
                if (value == _importType)
                {
                    return;
                }
                _importType = value;
                RaisePropertyChanged(nameof(ImportType));
            }
        }

        public int LinesToSkip
        {
            get => _linesToSkip;
            set
            {
                if (value == _linesToSkip)
                {
                    return;
                }
                _linesToSkip = value;
                RaisePropertyChanged(nameof(LinesToSkip));
            }
        }

        public string CommentCharacters
        {
            get => _commentCharacters;
            set
            {
                if (value == _commentCharacters)
                {
                    return;
                }
                _commentCharacters = value;
                RaisePropertyChanged(nameof(CommentCharacters));
            }
        }

        public DelimeterType DelimeterType
        {
            get => _delimeterType;
            set
            {
                if (value == _delimeterType)
                {
                    return;
                }
                _delimeterType = value;
                RaisePropertyChanged(nameof(DelimeterType));
            }
        }

        public string OtherDelimiter
        {
            get => _otherDelimeter;
            set
            {
                if (value == _otherDelimeter)
                {
                    return;
                }
                _otherDelimeter = value;
                RaisePropertyChanged(nameof(OtherDelimiter));
            }
        }

        /// <summary>
        /// Indexes by the selected type, so it throws if that type has no entry.
        /// SetupDefaultFormatsAndFields creates entries only for types with default formats.
        /// </summary>
        public List<List<ImportField>> ImportFormats => _allImportFormats[_selectedImportType];

        public List<ImportField> SelectedImportFormat
        {
            get => _selectedImportFormat;
            set
            {
                // Lists compare by reference here, so assigning a new list with the same fields
                // still counts as a change.
                if (value == _selectedImportFormat)
                {
                    return;
                }
                _selectedImportFormat = value;
                RaisePropertyChanged(nameof(SelectedImportFormat));
            }
        }

        /// <summary>
        /// Does nothing for a type with no entry or for a format whose fields match an existing one
        /// in order. Otherwise it appends the format and calls Save.
        /// </summary>
        public void AddImportFormat(ImportType importType, List<ImportField> newFormat)
        {
            if (!_allImportFormats.TryGetValue(importType, out var importFormats))
            {
                return;
            }

            if (importFormats.Any(f => SameFormat(f, newFormat)))
            {
                return;
            }

            importFormats.Add(newFormat);
            Save();
        }

        public void RemoveImportFormat(ImportType importType, List<ImportField> removeFormat)
        {
            if (!_allImportFormats.TryGetValue(importType, out var importFormats))
            {
                return;
            }

            // Presence is checked by content with SameFormat, while List.Remove matches by the
            // list's own equality.
            if (importFormats.Any(f => SameFormat(f, removeFormat)) == false)
            {
                return;
            }

            importFormats.Remove(removeFormat);
            Save();
        }

        /// <summary>
        /// Rebuilds one type's formats as the current defaults followed by its custom formats, as
        /// the schema-3 upgrade does for Points. It neither saves nor notifies, and it throws if
        /// the type has no entry.
        /// </summary>
        public void RestoreDefaultsForType(ImportType importType)
        {
            var customFormats = GetCustomFormats(importType);
            _allImportFormats[importType] = ImportDefaults.GetDefaultFormats(importType);
            if (customFormats.Any())
            {
                _allImportFormats[importType].AddRange(customFormats);
            }
        }

        /// <summary>
        /// Like ImportFormats, this throws when the selected type has no entry.
        /// </summary>
        public List<ImportField> ImportFields => _allImportFields[_selectedImportType];

        public ImportType SelectedImportType
        {
            get => _selectedImportType;
            set
            {
                if (value == _selectedImportType)
                {
                    return;
                }
                // The selected format is not reset here; BuildParseDetails checks it against the
                // new type's formats.
                _selectedImportType = value;
                RaisePropertyChanged(nameof(SelectedImportType));
            }
        }

        public UnitsProfile FileUnits
        {
            get => _fileUnits;
            set
            {
                if (value == _fileUnits)
                {
                    return;
                }
                _fileUnits = value;
                RaisePropertyChanged(nameof(FileUnits));
            }
        }

        public DecimalMark DecimalMark
        {
            get => _decimalMark;
            set
            {
                if (value == _decimalMark)
                {
                    return;
                }
                _decimalMark = value;
                RaisePropertyChanged(nameof(DecimalMark));
            }
        }

        public ThousandsSeparator ThousandsSeparator
        {
            get => _thousandsSeparator;
            set
            {
                if (value == _thousandsSeparator)
                {
                    return;
                }
                _thousandsSeparator = value;
                RaisePropertyChanged(nameof(ThousandsSeparator));
            }
        }

        public bool ImportAsMeasurements
        {
            get => _importAsMeasurements;
            set
            {
                if (value == _importAsMeasurements)
                {
                    return;
                }
                _importAsMeasurements = value;
                RaisePropertyChanged(nameof(ImportAsMeasurements));
            }
        }

        public bool ReverseDirections
        {
            get => _reverseDirections;
            set
            {
                if (value == _reverseDirections)
                {
                    return;
                }
                _reverseDirections = value;
                RaisePropertyChanged(nameof(ReverseDirections));
            }
        }

        public FileParseDetails BuildParseDetails()
        {
            // Reseeding first ensures the selected type has formats when defaults exist for it,
            // and refreshes its fields.
            SetupDefaultFormatsAndFields();
            var details = new FileParseDetails
            {
                ImportType = SelectedImportType,
                CommentCharacters = CommentCharacters,
                DecimalMark = DecimalMark,
                DelimeterType = DelimeterType,
                FieldsToImport = SelectedImportFormat ?? (SelectedImportFormat = ImportFormats.First()),
                FileUnits = FileUnits.MakeCopy(),
                LinesToSkip = LinesToSkip,
                OtherDelimiter = OtherDelimiter,
                ThousandsSeparator = ThousandsSeparator
            };

            // A selection left over from another type, or no longer listed, falls back to the
            // first format, or null if none. SelectedImportFormat itself keeps the old value.
            if (ImportFormats.Any(f => SameFormat(f, details.FieldsToImport)) == false)
            {
                details.FieldsToImport = ImportFormats.FirstOrDefault();
            }
            return details;
        }

        /// <summary>
        /// Fields are overwritten with defaults every call; formats are only seeded for types that
        /// have none, so custom formats survive. Every import type that has defaults is seeded, and
        /// these are the types the import dialog offers.
        /// </summary>
        public void SetupDefaultFormatsAndFields()
        {
            foreach (var importType in Enum.GetValues(typeof(ImportType)).OfType<ImportType>())
            {
                var defaultFormats = ImportDefaults.GetDefaultFormats(importType);
                if (defaultFormats == null)
                {
                    continue;
                }
                _allImportFields[importType] = ImportDefaults.GetDefaultFields(importType);
                AddIfNeeded(defaultFormats, importType);
            }
        }

        public void ClearImportFormats()
        {
            // Only the formats are cleared; the field table is untouched, and the next
            // SetupDefaultFormatsAndFields reseeds every type with defaults.
            lock (_allImportFormats)
            {
                _allImportFormats.Clear();
            }
        }

        /// <summary>
        /// Compares element by element, so order matters: [X, Y] and [Y, X] differ, and lists of
        /// different length differ at once. Null lists throw.
        /// </summary>
        public bool SameFormat(List<ImportField> list1, List<ImportField> list2)
        {
            if (list1.Count != list2.Count)
            {
                return false;
            }

            for (var i = 0; i < list1.Count; i++)
            {
                if (list1[i] != list2[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns, in their stored order, the formats of the type that match none of the current
        /// defaults. It throws if the type has no entry.
        /// </summary>
        private List<List<ImportField>> GetCustomFormats(ImportType importType)
        {
            var customFormats = new List<List<ImportField>>();
            var defaultFormats = ImportDefaults.GetDefaultFormats(importType);
            foreach (var format in _allImportFormats[importType])
            {
                if (defaultFormats.Any(f => SameFormat(f, format)) == false)
                {
                    customFormats.Add(format);
                }
            }

            return customFormats;
        }

        /// <summary>
        /// Seeds the defaults only when the type's list is missing or empty. A list holding even
        /// one format, custom or default, is left alone, so defaults a user removed are not added
        /// back while others remain.
        /// </summary>
        private void AddIfNeeded(List<List<ImportField>> defaultImportFields, ImportType importType)
        {
            var anyDontMatch = 0;
            foreach (var importFields in defaultImportFields)
            {
                // A missing entry is created empty and counted as all defaults unmatched, which
                // meets the seeding test below.
                if (_allImportFormats.TryGetValue(importType, out var val) == false)
                {
                    _allImportFormats[importType] = new List<List<ImportField>>();
                    anyDontMatch = defaultImportFields.Count;
                    break;
                }

                var matches = false;
                foreach (var importFormat in _allImportFormats[importType])
                {
                    if (SameFormat(importFields, importFormat))
                    {
                        matches = true;
                        break;
                    }
                }

                if (!matches)
                {
                    anyDontMatch++;
                }
            }

            // Both tests hold only when the list is empty. For example, a list [C1] with defaults
            // [D1, D2] gives 2 unmatched but a count of 1, so nothing is added. With an empty
            // default list the loop creates no entry, so this lookup needs one to exist.
            if (anyDontMatch == defaultImportFields.Count && _allImportFormats[importType].Count == 0)
            {
                if (_allImportFormats.TryGetValue(importType, out var val) == false)
                {
                    _allImportFormats[importType] = new List<List<ImportField>>();
                }
                _allImportFormats[importType].AddRange(ImportDefaults.GetDefaultFormats(importType));
            }
        }
    }
}
