/*
 * Writes criteria values for a list of items to a delimited text file whose separator follows the
 * current culture. A static column table, built once from the known criteria types, fixes the
 * header and the position of every value. Do resolves each item to its criteria view model and
 * reads nominal, actual, delta and tolerance values from display factories. It puts each non-null
 * value at the table index for its label and criteria type, writes one row per item and shows a
 * success toast once the file is closed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.BusinessLogic.ViewModels.Criteria.Factories;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class ExportCriteriaToCsvFileCommand : CommandBase
    {
        private readonly List<Toy> _toys;

        public override Exception CanExecuteException => null;

        public IEnumerable<Toy> Toys => _toys;

        public string FilePath { get; }

        /// <summary>
        /// The current culture's list separator, for example "," for en-US or ";" in many cultures
        /// that use a comma decimal; used between columns and in Quote's test.
        /// </summary>
        private readonly string _delimeter = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

        /// <summary>
        /// Each entry is one data column, and its index plus two is its place in a row because name
        /// and geometry type are inserted in front. Example: two ordinary types and one "gdt" type
        /// give 5 + 5 + 1 = 11 entries and 13 columns.
        /// </summary>
        private static readonly List<Tuple<CriteriaLabel, GARSALIA.Data.Metrology.Criteria>> _table;

        /// <summary>
        /// The types are the criteria the program makes (each has a behavior), sorted by name so the
        /// column order does not depend on enum declaration order.
        /// </summary>
        static ExportCriteriaToCsvFileCommand()
        {
            _table = new List<Tuple<CriteriaLabel, GARSALIA.Data.Metrology.Criteria>>();
            foreach (var type in CriteriaBehavior.CriteriaBehaviors.Keys.OrderBy(a=>a.ToString()))
            {
                // None has a behavior entry but gets no columns.
                if (type==GARSALIA.Data.Metrology.Criteria.None)
                {
                    continue;
                }

                // Types whose name starts with "gdt" only report an actual value, as
                // GetGdtToleranceCriteriaLabels does, so they get one column.
                if (type.ToString().ToLower().StartsWith("gdt"))
                {
                    _table.Add(new Tuple<CriteriaLabel, GARSALIA.Data.Metrology.Criteria>(CriteriaLabel.Actual, type));
                }
                else
                {
                    // These are the first five labels in declaration order. Every label
                    // GetStandardCriteriaLabels returns must be among them, or the IndexOf lookup
                    // in Do finds nothing and throws.
                    foreach (CriteriaLabel measurement in Enum.GetValues(typeof(CriteriaLabel)).OfType<CriteriaLabel>().Take(5))
                    {
                        _table.Add(new Tuple<CriteriaLabel, GARSALIA.Data.Metrology.Criteria>(measurement, type));
                    }
                }
            }
        }

        public ExportCriteriaToCsvFileCommand(IFacade facade, string newFilePath, List<Toy> toys) : base(facade)
        {
            _toys = toys;
            FilePath = newFilePath;
        }

        public static bool IsValidChild(IToyViewModel tvm)
        {
            return tvm is ICriteria;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            // Create truncates any existing file; FileShare.Read lets other processes read it
            // while it is written.
            using (FileStream fs = File.Open(FilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
            {
                using (var sw = new StreamWriter(fs))
                {

                    // After the two fixed columns, each header is the translated label followed by
                    // the translated criteria type, in table order.
                    var header = $"Name{_delimeter}Geometry Type{_delimeter}{string.Join(_delimeter, _table.Select(r => EnumHelper.GetLocalizationKey(r.Item1).Translate() + " " + EnumHelper.GetLocalizationKey(r.Item2).Translate()))}";
                    sw.WriteLine(header);
                    // Blocks until each item is wrapped. Items whose view model is not ICriteria
                    // are dropped and get no row.
                    foreach (ICriteria vm in _toys.Select(t => Facade.ViewModelManager.WaitForToyToBeWrapped(t) as ICriteria).Where(vm => vm != null))
                    {
                        // Starting with empty strings means a criterion the item lacks, or a null
                        // value, leaves a blank cell and every index still matches _table.
                        var values = new List<string>(_table.Count);
                        for (var i = 0; i < _table.Count; i++)
                        {
                            values.Add("");
                        }

                        ITolerancedCriteriaSetProvider criteriaSet = vm.CriteriaSetProvider;
                        foreach (ITolerancedCriteriaDouble criteria in criteriaSet.TolerancedCriteriaSet)
                        {
                            GARSALIA.Data.Metrology.Criteria criteriaType = criteria.Id.Tag;
                            var vmCriteria = CriteriaDetailViewModelBuilder.Create(Facade, criteria.Criteria, criteriaSet);
                            GetCriteriaLabels(vmCriteria).ForEach(info =>
                            {
                                double? val = info.NullableRawDisplayValue;
                                if (val == null)
                                {
                                    return;
                                }
                                // Tuple equality compares both components, so this finds the
                                // column built for this label and type.
                                var index = _table.IndexOf(new Tuple<CriteriaLabel, GARSALIA.Data.Metrology.Criteria>(info.Label, criteriaType));
                                if (index < 0)
                                {
                                    // A pair with no column stops the export here, and whatever
                                    // was already written stays in the file.
                                    throw new ArgumentOutOfRangeException();
                                }
                                values[index] = val.ToString();
                            });
                        }

                        // Inserting at 0 and then at 1 shifts the table values right by two, so a
                        // row reads name, geometry type, then the table columns.
                        values.Insert(0, Quote(vm.GetToy().Name)); //offset and insert in order.
                        // Items that are not a Construction, or have no behavior, get an empty
                        // geometry type.
                        values.Insert(1, Quote((vm.GetToy() as Construction)?.Behavior?.DescriptiveName ?? ""));

                        sw.WriteLine(string.Join(_delimeter, values));
                    }
                }
            }
            ShowToastPayload.ToastSuccessfulSave(FilePath);
        }

        /// <summary>
        /// Encloses a field holding the delimiter, a quote or a line break in quotes, doubling inner
        /// quotes, so it stays one column.
        /// </summary>
        private string Quote(string text) => text != null && (text.Contains(_delimeter) || text.IndexOfAny(new[] { '"', '\r', '\n' }) >= 0) ? "\"" + text.Replace("\"", "\"\"") + "\"" : text;

        /// <summary>
        /// The choice is made by view model type. It must agree with the "gdt" name test in the
        /// static constructor, which decides how many columns the type has.
        /// </summary>
        private List<CriteriaLabelInfo> GetCriteriaLabels(ICriteriaDetail detail)
        {
            if (detail is GDTCriteriaDetailViewModel)
            {
                return GetGdtToleranceCriteriaLabels(detail);
            }

            return GetStandardCriteriaLabels(detail);
        }

        private List<CriteriaLabelInfo> GetGdtToleranceCriteriaLabels(ICriteriaDetail detail)
        {
            double? actual = detail.CriteriaDisplayFactory.CreateActualDisplayProperty().GetCurrentRawDisplayValue();
            return new List<CriteriaLabelInfo>{ new CriteriaLabelInfo(CriteriaLabel.Actual, actual) };
        }
        
        private List<CriteriaLabelInfo> GetStandardCriteriaLabels(ICriteriaDetail detail)
        {
            var factory = detail.CriteriaDisplayFactory;

            // These three are always returned, even with null values, which Do then skips.
            double? nominal = factory.CreateNominalDisplayProperty().GetCurrentRawDisplayValue();
            double? actual = factory.CreateActualDisplayProperty().GetCurrentRawDisplayValue();
            double? delta = factory.CreateDeltaDisplayProperty().GetCurrentRawDisplayValue();
            var data =  new List<CriteriaLabelInfo>
            {
                new CriteriaLabelInfo(CriteriaLabel.Nominal, nominal),
                new CriteriaLabelInfo(CriteriaLabel.Actual, actual),
                new CriteriaLabelInfo(CriteriaLabel.Delta, delta)
            };

            var deviation = detail.ToleranceDisplayFactory as IToleranceDeviationDisplaySingleFactory;
            // Upper and lower limits are added only when the tolerance uses them; otherwise those
            // cells stay blank. A tolerance without deviation switches has only its upper value.
            if(deviation?.ToleranceProvider.GetTolerance().UseUpper == true)
            {
                var upper = deviation.CreateUpperDisplayProperty().GetCurrentRawDisplayValue();
                data.Add(new CriteriaLabelInfo(CriteriaLabel.HighTol, upper));
            }
            if (deviation?.ToleranceProvider.GetTolerance().UseLower == true)
            {
                var lower = deviation.CreateLowerDisplayProperty().GetCurrentRawDisplayValue();
                data.Add(new CriteriaLabelInfo(CriteriaLabel.LowTol, lower));
            }
            // With a deviation factory the list is complete even when neither limit is used, so
            // both tolerance cells stay blank.
            if (deviation != null)
            {
                return data;
            }

            // This is a direct cast, so a factory of neither kind throws InvalidCastException.
            // Otherwise the single value fills the HighTol column.
            var single = (IToleranceDisplaySingleFactory)detail.ToleranceDisplayFactory;
            var tolerance = single.CreateUpperDisplayProperty().GetCurrentRawDisplayValue();
            data.Add(new CriteriaLabelInfo(CriteriaLabel.HighTol, tolerance));
            return data;
        }

        protected override bool Undoable => false;
        public override string Description { get => Strings.ExportCriteriaToCSVFile; set { } }
    }
}
