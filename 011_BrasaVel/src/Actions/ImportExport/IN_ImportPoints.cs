using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core.Annotations;
using System.ComponentModel;
using System.Linq.Expressions;
using UI.BusinessLogic;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;
using UI.BusinessLogic.Commands;
using UI.Localization;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Import;
using GARSALIA.Fitting;
using GARSALIA.GDT;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using Cubby = GARSALIA.Data.Framework.Cubby;
using ParseDetails = GARSALIA.Data.Metrology.Import.FileParseDetails;



/// <summary>
///     The Import Actions namespace.
/// </summary>
namespace BrasaVel.Actions.ImportExport
{
    /// <summary>
    ///     Imports points from an external text file.
    /// </summary>
    [Category("Import/Export")]
    [ExposeToScripting(Description = "File Import.")]
    public class IN_ImportPoints : ScriptingCommandWithFacade<ImportFileCommand>
    {
        #region Fields and Properties

        #region Inputs

        /// <summary>
        ///     Gets or sets any comment characters that appear in the parsed text file - Default is "#/\$'<>?*[]&".
        /// </summary>
        /// <value>The comment characters.</value>
        [Input("Any character(s) that indicate a commented line.", 8, false, "#/\\$'<>?*[]&",
            MappedArgument = $"{nameof(ParseDetails)}.{nameof(ParseDetails.CommentCharacters)}")]
        public string CommentCharacters { get; set; } = "#/\\$'<>?*[]&";

        /// <summary>
        ///     Gets or sets the length units of the file.
        /// </summary>
        /// <value>The name of the length unit.</value>
        [EnumInput("Length type (Inches, Meters, Centimeters, or Millimeters).", typeof(UnitOfLength.UnitType), 9, false, "Inches",
            MappedArgument = $"{nameof(ParseDetails)}.{nameof(ParseDetails.FileUnits)}.{nameof(ParseDetails.FileUnits.LengthUnits)}")]
        public string Distance { get; set; } = UnitOfLength.UnitType.Inches.ToString();

        /// <summary>
        ///     Gets or sets the angle units of the file.
        /// </summary>
        /// <value>The name of the angle unit.</value>
        [EnumInput("Angle type (Degrees, Radian, Gons, Milliradians, or Arcseconds).", typeof(UnitOfAngle.UnitType), 10, false, "Degrees",
            MappedArgument = $"{nameof(ParseDetails)}.{nameof(ParseDetails.FileUnits)}.{nameof(ParseDetails.FileUnits.AngleUnits)}")]
        public string Angle { get; set; } = UnitOfAngle.UnitType.Degrees.ToString();

        /// <summary>
        ///     Initializes a new instance of the <see cref="IN_ImportPoints" /> class.
        /// </summary>
        public IN_ImportPoints()
        {
            // Seeds every input from the saved import settings profile, so a script that sets only
            // the file path and columns still parses with the user's current import defaults.
            ParseDetailsToProperties(UI.Settings.Base.OverwriteSettingsProfile<UI.Settings.ImportSettings>
                .Instance
                .BuildParseDetails());
        }


        /// <summary>
        ///     Initializes a new instance of the <see cref="IN_ImportPoints" /> class.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="selectedColumnFormat">The selected column format.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="formatType">Type of the format.</param>
        /// <param name="delimiter">The delimiter.</param>
        /// <param name="decimalMarkSeparator">The decimal mark separator.</param>
        /// <param name="thousandsSeparator">The thousands separator.</param>
        /// <param name="otherDelimiter">The other delimiter.</param>
        /// <param name="commentsChars">The comments chars.</param>
        /// <param name="lengthUnits">The length units.</param>
        /// <param name="angleUnits">The angle units.</param>
        /// <param name="skipLines">The skip lines.</param>
        /// <param name="importAsMeasurements">if set to <c>true</c> [import as measurements].</param>
        /// <param name="instrument">The instrument.</param>
        public IN_ImportPoints(string filePath, string selectedColumnFormat, string parent = null, string formatType = "Points", string delimiter = "Comma", string decimalMarkSeparator = "Point", string thousandsSeparator = "Comma", string otherDelimiter = "", string commentsChars = "#/\\$'<>?*[]&", string lengthUnits = "Inches", string angleUnits = "Degrees", int skipLines = 0, bool importAsMeasurements = false, string instrument = null)
        {
            // The initializers for CommentCharacters, Distance and Angle run before this body, so
            // the parameter defaults here are what actually apply, not the property initializers.
            FilePath = filePath;
            SelectedColumnFormat = selectedColumnFormat;
            Parent = parent;
            ImportType = formatType;
            Delimiter = delimiter;
            DecimalSeparator = decimalMarkSeparator;
            ThousandsSeparator = thousandsSeparator;
            OtherDelimiter = otherDelimiter;
            CommentCharacters = commentsChars;
            Distance = lengthUnits;
            Angle = angleUnits;
            LinesToSkip = skipLines;
            ImportAsMeasurements = importAsMeasurements;
            Instrument = instrument;
        }

        /// <summary>
        ///     Gets or sets the file path.
        /// </summary>
        /// <value>The file path.</value>
        [Input("The absolute file path to import.", 0)]
        public string FilePath { get; set; }

        /// <summary>
        ///     Gets or sets the selected column format.
        /// </summary>
        /// <value>The selected column format.</value>
        [ListToStringInput("Format of columns to parse, e.g. [Name] [X] [Y] [Z]. ", typeof(string), null, 1, true,
            MappedArgument = $"{nameof(ParseDetails)}.{nameof(ParseDetails.FieldsToImport)}")]
        public string SelectedColumnFormat { get; set; }

        /// <summary>
        ///     Gets or sets the parent for imported points.
        /// </summary>
        /// <value>The parent.</value>
        [CanBeNull]
        [CubbyInput("Parent for imported points.", null, 2, false, "None")]
        public string Parent { get; set; }

        /// <summary>
        ///     Gets or sets the type of import.
        /// </summary>
        /// <value>The type of the format.</value>
        [EnumInput("Format type - Points, CloudData, or PointFeatures.", typeof(GARSALIA.Data.Metrology.Import.ImportType), 3, false, "Points",
            MappedArgument = $"{nameof(ParseDetails)}.{nameof(ParseDetails.ImportType)}")]
        public string ImportType { get; set; }

        /// <summary>
        ///     Gets or sets the Delimiter.
        /// </summary>
        [EnumInput("Delimiter (Comma, Space, Tab or Other).", typeof(DelimeterType), 4, false, "Comma",
            MappedArgument = $"{nameof(ParseDetails)}.{nameof(ParseDetails.DelimeterType)}")]
        public string Delimiter { get; set; }

        /// <summary>
        ///     Gets or sets the decimal separator.
        /// </summary>
        /// <value>The decimal separator.</value>
        [EnumInput("Decimals separator - Point('.') or Comma(',').", typeof(DecimalMark), 5, false, "Point",
            MappedArgument = $"{nameof(ParseDetails)}.{nameof(ParseDetails.DecimalMark)}")]
        public string DecimalSeparator { get; set; }

        /// <summary>
        ///     Gets or sets the thousands separator.
        /// </summary>
        /// <value>The thousands separator.</value>
        [EnumInput("Thousands separator - None, Comma(,), Space(' '), Single Quote('), or Point(.). ", typeof(GARSALIA.Data.Metrology.Import.ThousandsSeparator), 6, false, "Comma",
            MappedArgument = $"{nameof(ParseDetails)}.{nameof(ParseDetails.ThousandsSeparator)}")]
        public string ThousandsSeparator { get; set; }

        /// <summary>
        ///     Gets or sets the other delimiter.
        /// </summary>
        /// <value>The other delimiter.</value>
        [Input("Custom character as a delimiter for data.", 7, false,
            MappedArgument = $"{nameof(ParseDetails)}.{nameof(ParseDetails.OtherDelimiter)}")]
        public string OtherDelimiter { get; set; }

        /// <summary>
        ///     Gets or sets the number of lines to skip.
        /// </summary>
        [Input("Number of lines to initially skip in the file before import begins.", 11, false, "0",
            MappedArgument = $"{nameof(ParseDetails)}.{nameof(ParseDetails.LinesToSkip)}")]
        public int LinesToSkip { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether to import points as measured points.
        /// </summary>
        [Input("Import the data as measurements.", 12, false, "False",
            MappedArgument = $"{nameof(ImportFileCommand.TargetOptions)}.{nameof(ImportTargetOptions.ImportAsMeasurements)}")]
        public bool ImportAsMeasurements { get; set; }

        /// <summary>
        ///     Gets or sets the instrument.
        /// </summary>
        /// <value>The instrument.</value>
        [CanBeNull]
        [ToyInput("Instrument assigned to the measurements.", typeof(GARSALIA.Data.Metrology.Instrument), null, 13, false, "None",
            MappedArgument = $"{nameof(ImportFileCommand.TargetOptions)}.{nameof(ImportTargetOptions.MeasurementInstrument)}")]
        public string Instrument { get; set; }

        #endregion Inputs

        #region Outputs

        /// <summary>
        ///     Gets the import results.
        /// </summary>
        /// <value>The import results.</value>
        [Output("Objects created from Import")]
        public List<IN_Data> ImportResults { get; private set; }

        #endregion Outputs

        #endregion Fields and Properties

        #region OverRides 

        /// <summary>
        ///     Harvests the results from the completed command.
        /// </summary>
        protected override void HarvestResults()
        {
            // A null command and a false or null LastResult all fail the same way, since the
            // comparison is with true rather than a test for false.
            if (_command?.LastResult != true)
                throw new ScriptCommandException("Import Points failed.  Please check file path and format.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            // Each new cubby is waited on until its toy has a view model; Wrap below needs that
            // view model to exist.
            var newToysVms = _command.NewCubbiesCreated.ToList().Select(c => WaitForToyViewModel(c));

            // Nodes and instruments also created by the import are left out, so ImportResults
            // holds only the imported data objects.
            ImportResults = newToysVms.Where(ts => ts.GetToy() is not Node and not GARSALIA.Data.Metrology.Instrument).Select(tvm => tvm.Wrap()).ToList();
        }


        /// <summary>
        ///     Called when [set this from command].
        /// </summary>
        /// <param name="cmd">The command.</param>
        protected override void OnSetThisFromCommand(ImportFileCommand cmd)
        {
            // FieldsToImport is a list, so it is joined back into the same comma form that
            // GetImportFields splits, keeping a round trip stable.
            base.OnSetThisFromCommand(cmd);
            SelectedColumnFormat = string.Join(",", cmd.ParseDetails.FieldsToImport);
        }

        /// <summary>
        ///     Called when [get command from this].
        /// </summary>
        /// <returns>ImportFileCommand.</returns>
        protected override ImportFileCommand OnGetCommandFromThis()
        {
            // Parent may be "None" or null; whatever cubby the parse yields, null included, is
            // passed through as the target parent.
            InputValidator.Parse(() => Parent, out Cubby parent);
            var parseDetails = new FileParseDetails();
            // Each enum input that fails to parse falls back to a fixed default instead of failing
            // the script; only the column format throws on bad input.
            parseDetails.DecimalMark = InputValidator.Parse<DecimalMark>(() => DecimalSeparator, out Enum decimalMark)
                ? (DecimalMark)decimalMark
                : DecimalMark.Point;
            parseDetails.DelimeterType = InputValidator.Parse<DelimeterType>(() => Delimiter, out Enum delimeterType)
                ? (DelimeterType)delimeterType
                : DelimeterType.Comma;
            parseDetails.FieldsToImport = GetImportFields();
            parseDetails.FileUnits.AngleUnits = InputValidator.Parse<UnitOfAngle.UnitType>(() => Angle, out Enum angleUnit)
                ? (UnitOfAngle.UnitType)angleUnit
                : UnitOfAngle.UnitType.Degrees;
            parseDetails.FileUnits.LengthUnits = InputValidator.Parse<UnitOfLength.UnitType>(() => Distance, out Enum lenUnit)
                ? (UnitOfLength.UnitType)lenUnit
                : UnitOfLength.UnitType.Inches;
            parseDetails.ImportType = InputValidator.Parse<GARSALIA.Data.Metrology.Import.ImportType>(() => ImportType, out Enum importType)
                ? (GARSALIA.Data.Metrology.Import.ImportType)importType
                : GARSALIA.Data.Metrology.Import.ImportType.Points;
            // The fallback here is the enum's default value, while the other inputs fall back to
            // named members.
            parseDetails.ThousandsSeparator = InputValidator.Parse<GARSALIA.Data.Metrology.Import.ThousandsSeparator>(() => ThousandsSeparator,
                out Enum thouSep)
                ? (GARSALIA.Data.Metrology.Import.ThousandsSeparator)thouSep
                : default(GARSALIA.Data.Metrology.Import.ThousandsSeparator);
            parseDetails.CommentCharacters = CommentCharacters;
            parseDetails.LinesToSkip = LinesToSkip;
            parseDetails.OtherDelimiter = OtherDelimiter;
            var targetOptions = new ImportTargetOptions();
            targetOptions.ImportAsMeasurements = ImportAsMeasurements;
            // The instrument is looked up only when importing as measurements; otherwise
            // Instrument is ignored entirely.
            if (ImportAsMeasurements)
            {
                InputValidator.Parse(() => Instrument, out GARSALIA.Data.Metrology.Instrument instrument);

                if (instrument is not null)
                {
                    targetOptions.MeasurementInstrument = instrument;
                }
                else
                {
                    // A missing instrument is a warning, not a failure: ImportAsMeasurements stays
                    // true but no instrument is set on the options.
                    AddWarning(
                        $"Instrument \"{Instrument}\" not found.  Points will be imported as non-measured points");
                }
            }

            return new ImportFileCommand(CurrentFacade, FilePath,
             parseDetails, targetOptions,
                parent);
        }

        /// <summary>
        ///     Parses ParseDetails to properties.
        /// </summary>
        /// <param name="parseDetails">The parse details.</param>
        private void ParseDetailsToProperties(FileParseDetails parseDetails)
        {
            // Copies each profile setting into its string or int input so later edits and the
            // command build both start from the same values.
            Angle = parseDetails.FileUnits.AngleUnits.ToString();
            CommentCharacters = parseDetails.CommentCharacters;
            ImportType = parseDetails.ImportType.ToString();
            Delimiter = parseDetails.DelimeterType.ToString();
            OtherDelimiter = parseDetails.OtherDelimiter;
            Distance = parseDetails.FileUnits.LengthUnits.ToString();
            LinesToSkip = parseDetails.LinesToSkip;
            DecimalSeparator = parseDetails.DecimalMark.ToString();
            ThousandsSeparator = parseDetails.ThousandsSeparator.ToString();
            SelectedColumnFormat = string.Join(",", parseDetails.FieldsToImport);
        }

        /// <summary>
        ///     Gets the import fields.
        /// </summary>
        /// <returns>List&lt;ImportField&gt;.</returns>
        private List<ImportField> GetImportFields()
        {
            var returnValue = new List<ImportField>();
            // Valid field names are the exact ImportField member names, compared with
            // case-sensitive string matching.
            var fieldsToParse = Enum.GetNames(typeof(ImportField)).ToList();
            InputValidator.Parse(() => SelectedColumnFormat, out string format);
            // Fields must be comma separated with no spaces; "Name, X" yields " X", which is
            // rejected below.
            var parsed = format.Split(',');


            // Split always returns at least one element, so an empty format gives one empty field,
            // which then fails recognition.
            if (parsed.Any())
                foreach (var field in parsed)
                {
                    if (!fieldsToParse.Contains(field))
                        throw new ScriptCommandException("Field name not recognized!",
                            ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

                    // Cannot fail here, since the name was already checked against the enum's
                    // member names.
                    Enum.TryParse(field, out ImportField itemToAdd);
                    returnValue.Add(itemToAdd);
                }

            return returnValue;
        }

        #region Helpers

        /// <summary>
        ///     Auto completes the source.
        /// </summary>
        /// <param name="_">The facade.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>The enum type for the property.</returns>
        [AutoCompleteEnum]
        public static (Type enumType, List<string> valuesForList) AutoCompleteSource(IFacade _, string propertyName)
        {
            if (propertyName == nameof(Delimiter)) return (typeof(DelimeterType), null);
            if (propertyName == nameof(DecimalSeparator)) return (typeof(DecimalMark), null);
            if (propertyName == nameof(ThousandsSeparator)) return (typeof(GARSALIA.Data.Metrology.Import.ThousandsSeparator), null);
            if (propertyName == nameof(ImportType)) return (typeof(GARSALIA.Data.Metrology.Import.ImportType), null);

            // Distance and Angle are absent because Helper supplies their lists with translated
            // descriptions.
            return (null!, null);
        }


        /// <summary>
        ///     Helpers the specified property name.
        /// </summary>
        /// <param name="_">The facade.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>AutoCompleteItems.</returns>
        [AutoComplete]
        public static AutoCompleteItems Helper(IFacade _, string propertyName)
        {
            // Offers each saved column format from the import settings profile, joined with commas
            // to match what GetImportFields expects.
            if (propertyName == nameof(SelectedColumnFormat))
            {
                var acItem = new AutoCompleteItem(typeof(string));

                acItem.AddRange(
                    UI.Settings.Base.OverwriteSettingsProfile<UI.Settings.ImportSettings>.Instance.ImportFormats
                        .Select(
                            i => new ValueDetail { Value = string.Join(",", i) }));

                return new AutoCompleteItems { acItem };
            }

            if (propertyName == nameof(Distance))
            {
                var acItem = new AutoCompleteItem(typeof(string));
                // Lists every length unit by its enum name so the chosen value parses back in
                // OnGetCommandFromThis.
                acItem.AddRange(Enum.GetValues(typeof(UnitOfLength.UnitType)).Cast<UnitOfLength.UnitType>().ToList()
                    .Select(
                        i => new ValueDetail
                        {
                            Value = Enum.GetName(typeof(UnitOfLength.UnitType), i),
                            Description = EnumHelper.GetLocalizationKey(i).Translate()
                        }));

                return new AutoCompleteItems { acItem };
            }

            if (propertyName == nameof(Angle))
            {
                var acItem = new AutoCompleteItem(typeof(string));
                acItem.AddRange(Enum.GetValues(typeof(UnitOfAngle.UnitType)).Cast<UnitOfAngle.UnitType>().ToList()
                    .Select(
                        i => new ValueDetail
                        {
                            Value = Enum.GetName(typeof(UnitOfAngle.UnitType), i),
                            Description = EnumHelper.GetLocalizationKey(i).Translate()
                        }));

                return new AutoCompleteItems { acItem };
            }

            // Returning null means no completion list for any other property.
            return null;
        }

        /// <summary>
        /// Wait for the view model to be created.  Ensures the ToyVM is available in ToyVms collection.
        /// </summary>
        /// <param name="c">The cubby.</param>
        /// <returns>The view model of the cubby's toy.</returns>
        private IToyViewModel WaitForToyViewModel(Cubby c)
            => CurrentFacade.ViewModelManager.WaitForToyToBeWrapped(c.GetToy());

        #endregion Helpers

        #endregion OverRides
    }
}
