/*
 * A report toy view model that adds the report format and flags for a single Excel sheet and for
 * consolidated tables to its toy view model interfaces.
 */
using System.ComponentModel;
using GARSALIA.Data.Framework;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;

namespace UI.Reporting.Reports;

public interface IReportToyViewModel : IToyViewModel, INotifyPropertyChanged, IHaveToyVmEventManager, IExposeToy, IExposeToy<Toy>
{
    ReportFormats ReportFormat { get; }
    bool ExcelSingleSheet { get; }
    bool ConsolidateTables { get; }
}
