/*
 * Creates report toys, either directly as a command or through an interactive prompt workflow.
 * CreateReportCommand adds a plain or SPC report to the building and gives it a first section.
 * Outside unit tests it also attaches the default report-section and quick-report drawings. It
 * then adds report items for any supplied cubbies that are reportable. CreateReportUserAction
 * takes one of two paths: with Control held it runs the command at once on the context cubbies and
 * opens the result, otherwise it starts a three-step prompt that adds the report, shows its
 * properties and lets the user add items to its section.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Prompting;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Injection;
using UI.Interfaces.Prompting;
using UI.Interfaces.Reports;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class CreateReportCommand : CommandWithToyResult<ReportToy>
    {
        /// <summary>
        /// Set once in the constructor; chooses an SPCReportToy named as a composite report instead
        /// of a ReportToy named as the user's report.
        /// </summary>
        private bool _spcReport;

        public override Exception? CanExecuteException { get { return null; } }

        public CreateReportCommand(IFacade facade, IEnumerable<Cubby>? cubbiesToAdd = null, bool spcReport = false) 
            : base(facade)
        {
            // A null sequence becomes an empty list, and a given sequence is copied into a list
            // once, so later changes to the caller's sequence do not reach Do.
            var cubbies = cubbiesToAdd?.ToList();
            cubbies ??= new List<Cubby>();

            CubbiesToReport = cubbies;
            _spcReport = spcReport;
        }
        
        public List<Cubby>? CubbiesToReport { get; private set; }

        public override string? Description
        {
            get { return CommandStrings.Create_Report; }
            set { }
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            SignalAnalytics("Report");
            Cubby newReportCubby;

            if (_spcReport)
            {
                newReportCubby = Building.AddReport(new SPCReportToy()
                    {
                        Name = CommandStrings.Composite_Report
                    }
                );
            }
            else
            {
                newReportCubby = Building.AddReport(new ReportToy()
                    {
                        Name = CommandStrings.My_Report
                    }
                );
            }
            
            // The report cubby goes on undo right after it is created, before the section and the
            // items are attached to it.
            AddToUndo(newReportCubby, cancelToken);
            var reportToy = (ReportToy)newReportCubby.GetToy()!;
            var sectionToy = new ReportSectionToy();
            Building.AddToy(reportToy, CommandStrings.Section_1, sectionToy!);

            // Drawing templates are fetched or created only outside unit tests; the section takes
            // the default report-section drawing as its template.
            if (!Globals.InUnitTest)
            {
                var getOrAddCommand = new GetOrAddDefaultDrawingCommand(Facade, DrawingType.ReportSection, false);
                DoNestedCommand(getOrAddCommand, cancelToken);
                var drawingToy = getOrAddCommand.ResultDrawingToy;
                sectionToy.SetSectionTemplateToy(drawingToy);
            }
            
            if (!Globals.InUnitTest)
            {
                var getOrAddCommand = new GetOrAddDefaultDrawingCommand(Facade, DrawingType.QuickReport, false);
                DoNestedCommand(getOrAddCommand, cancelToken);
                var drawingToy = getOrAddCommand.ResultDrawingToy;
                DoNestedCommand(getOrAddCommand, cancelToken);
                // The quick-report drawing is added as a report item of the section, named by
                // applying the NameWithInstanceCount format to the drawing's name, and the item
                // cubby is put on undo.
                var drawingCubby = Building.AddReportItem(sectionToy, 
                    string.Format(CommandStrings.NameWithInstanceCount, drawingToy?.Name),  
                    drawingToy!);
            
                AddToUndo(drawingCubby, cancelToken);
            }

            if (CubbiesToReport?.Any() == true)
            {
                // Only toys that GetReportableToys accepts for this report are passed on; if none
                // are accepted, no AddReportItemCommand runs.
                var reportableToys = AddReportItemCommand.GetReportableToys(CubbiesToReport.Select(c => c.GetToy()!), Facade , reportToy);

                if (reportableToys.Any())
                {
                    DoNestedCommand(new AddReportItemCommand(Facade, sectionToy!, reportableToys, -1), cancelToken);
                }
            }
            
            // The report is flagged as updated only after all its children are attached, and then
            // a dirt sweep is requested.
            Building.OnToyUpdate(reportToy);
             
            RequestDirtSweep();
        }
    }
    
    public class CreateReportUserAction : UserAction
    {
        private bool _spcReport;

        public override string IconResource { get; } = "ReportToyIcon";

        public CreateReportUserAction(IFacade facade, bool spcReport = false) : base(facade)
        {
            _spcReport = spcReport;
        }

        protected override async Task OnExecute()
        {
            var createQuickReport = false;

            // The Control key check uses the keyboard helper from the IoC container and is skipped
            // in unit tests, so tests always take the prompt path.
            if (!Globals.InUnitTest)
            {
                createQuickReport =
                    IoC.GetInstance<IKeyboardHelper>().IsModifierKeyPressed(ModifierKeys.Control);
            }
            
            if (createQuickReport)
            {
                // Only context cubbies that descend from the facade's data node are reported.
                // After the command runs, the action waits for the building change queue to catch
                // up, then shows the new report on a separate task, reading the report from the
                // command's first created cubby.
                var createReportCmd = new CreateReportCommand(Facade,
                  ContextCubbyViewModels.Where(cvm => cvm.IsDescendentOf(Facade.DataNode)).Select(cvm => cvm.Cubby), 
                  _spcReport);
                await createReportCmd.Run();
                Facade.WaitForBuildingChangeQueueToCatchUp();
                Task.Run(() => ShowReportUserAction.ShowReportForToys(Facade, (createReportCmd.FirstNewCubbyCreated!.Data as ReportToy).Yield()));
                return;
            }
            
            // The holder receives the toy made by AddToyStep; the later steps read it through
            // lambdas, so they see the report only after the first step has run. Both AddToyStep
            // and AddItemToReportStep get a factory that returns the same createReportSection
            // instance.
            var holder = new ToyHolder<ReportToy>();

            var createReportSection =
                new CreateReportCommand(Facade, spcReport: _spcReport);

            var addToyStep = new AddToyStep<ReportToy>(Facade, () => createReportSection, holder);
            var showPropertiesStep = new ShowToyPropertiesStep(Facade, () => holder.Toy.YieldList());
            var addItemToReport = new AddItemToReportStep(this.Facade, () => createReportSection,
                () => holder.Toy.GetSpecificSingleChild<ReportSectionToy>());

            var promptManager = Facade.PromptingManager;

            var workflow = new PromptWorkflow(this.Facade,
                new List<IPromptStep>() { addToyStep, showPropertiesStep, addItemToReport }, () => CommandStrings.Create_Report);
            // The script recorder logs this workflow as a single CreateReportCommand.
            workflow.LogSingleCommandToScriptRecorder = typeof(CreateReportCommand);
            promptManager.BeginPrompt(workflow);
        }
        
        public override string MenuTitle
        {
            get { return CommandStrings.Create_Report;}
        }

        public override string Tooltip
        {
            get { return TooltipStrings.CreateReportTooltip; }
        }
    }
    
/// <summary>
/// Passes true to the base constructor so the report is an SPC report; MenuTitle and Tooltip both
/// return the same SPC composite report string.
/// </summary>
public class CreateSPCReportUserAction : CreateReportUserAction
{
    public CreateSPCReportUserAction(IFacade facade) : base(facade, true)
    {
    }

    public override string MenuTitle
    {
        get { return Strings.SPC_Composite_Report_Tooltip; }
    }

    public override string IconResource
    {
        get { return "CompositeReportToyIcon"; }
    }

    public override string Tooltip
    {
        get { return Strings.SPC_Composite_Report_Tooltip; }
    }
}
}
