/*
 * Changes the format shown by a report toy's view model and saves that format as the
 * application-wide report format setting, with undo. Do records the view model's current format
 * before changing it. Undo writes that recorded format back to both the view model and the
 * settings, then refreshes the view.
 */
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands;

public class SetReportFormatCommand : CommandBase
{
    public override Exception CanExecuteException
    {
        get
        {
            if (ReportToy.Locked)
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            return null;
        }
    }

    private ReportFormats _oldFormat;
    public ReportToy ReportToy { get; set; }

    public ReportFormats NewFormat { get; set; }

    public SetReportFormatCommand(IFacade facade, ReportToy reportToy, ReportFormats format) : base(facade)
    {
        ReportToy = reportToy;
        NewFormat = format;
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        if (CanExecuteException != null) throw CanExecuteException;
        // The hard cast throws if the view model for this toy is not a ReportToyViewModel.
        var reportToyViewModel = (ReportToyViewModel)Facade.ViewModelManager.ViewModelForToy(ReportToy);

        // Recorded on each Do, so Undo returns to the format the view model had just before this
        // run.
        _oldFormat = reportToyViewModel.ReportFormat;

        reportToyViewModel.ReportFormat = NewFormat;

        ApplicationSettings.Instance.ReportFormat = NewFormat;
        // The setting is saved straight away, so the new format persists beyond this view model.
        ApplicationSettings.Save();

        Facade.RequestRefresh(reportToyViewModel);
    }

    public override void Undo()
    {
        var reportToyViewModel = (ReportToyViewModel)Facade.ViewModelManager.ViewModelForToy(ReportToy);

        reportToyViewModel.ReportFormat = _oldFormat;

        // The setting is restored to the view model's previous format, which is not necessarily
        // the value the setting held before Do.
        ApplicationSettings.Instance.ReportFormat = _oldFormat;
        ApplicationSettings.Save();

        Facade.RequestRefresh(reportToyViewModel);
    }

    public override string Description
    {
        // The getter builds the text from localized strings each time, and the empty setter
        // discards assignments.
        get { return string.Format(Strings.Set__0_, Strings.Report_Format); }
        set { }
    }
}
