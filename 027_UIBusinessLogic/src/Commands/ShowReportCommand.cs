/*
 * Generates every report toy in Reports. Each resulting file is either opened through the shell
 * or, when SaveOnly is set, reported with a success toast. Before generating, it forces a sweep
 * and waits for building changes and refreshes to finish, so the reports use current data. The
 * command is not undoable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Injection;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Reporting.Reports;
namespace UI.BusinessLogic.Commands;


public class ShowReportCommand : CommandBase
{
    public override Exception CanExecuteException => null;

    public IEnumerable<ReportToy> Reports { get; set; }

    public bool SaveOnly { get; set; }

    public string ReportFileName { get; set; }

    public ShowReportCommand(IFacade facade, IEnumerable<ReportToy> reports) : base(facade)
    {
        Reports = reports;
    }

    /// <summary>
    /// The progress message names only the first report; with no reports, or a null list, it falls
    /// back to a generic report label.
    /// </summary>
    public override IProgressDialogBehavior ProgressDialogBehavior => new ProgressDialogBehavior()
    {
        LocalizedHeader = CommandStrings.Generating_Report,
        LocalizedMessage = string.Format(CommandStrings.Generating__0____, Reports?.FirstOrDefault()?.Name ?? Strings.Report)
    }.ShowsDialogImmediately();

    public override void Do(CancellationToken cancelToken = default(CancellationToken))
    {
        Facade.DemandSweep();
        Facade.WaitForBuildingChangeQueueToCatchUp();
        Facade.WaitForRefreshesToComplete();

        foreach (var r in Reports)
        {
            // Blocks until the report toy has a view model; the cast expects that model to be a
            // ReportToyViewModel.
            var rv = (ReportToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(r);

            var Dispatcher = GarsaliaLightVmBase.Dispatcher;
            // Waits on the shared view-model dispatcher before a generator is chosen and run for
            // this report.
            Dispatcher.Wait();

            // The same ReportFileName is passed for every report in the list.
            var fileName = IoC.Current.Container.GetInstance<IReportGeneratorFactory>().GetGenerator(rv).GenerateReport(rv, ReportFileName);
            // Outside SaveOnly the returned file is always opened; in SaveOnly mode a null or
            // empty file name shows no toast.
            if (!SaveOnly)
                // Open the file *after* the viewmodel has had a chance to process
                Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
            else if (!string.IsNullOrEmpty(fileName))
                ShowToastPayload.ToastSuccessfulSave(fileName);
        }
    }

    public override string Description
    {
        get { return Strings.Show_Report; }
        // This command is not undoable.  Therefore, description is read only.
        set { }
    }

    protected override bool Undoable { get { return false; } }
}
