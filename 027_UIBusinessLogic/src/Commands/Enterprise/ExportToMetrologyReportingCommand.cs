/*
 * Builds an enterprise upload package for one or more context nodes and passes it to an exporter
 * resolved from the injector. Do picks the contexts: every SPC node when SPC is active, otherwise
 * the control node. For each context, ExportContext builds the data through
 * GenerateEnterpriseDataFromFacade. That method fetches the exporter, subscribes the status
 * handler and adds reports, CAD files, features and criteria dimensions, each according to one of
 * the exporter's flags. The exporter runs on the dispatcher, and a ManualResetEventSlim shared
 * with the status handler holds the worker until the handler shows a toast and sets the handle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands.DisplayPropertyCommands;
using UI.BusinessLogic.Factory.DoubleDisplay;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.BusinessLogic.ViewModels.Criteria.Factories;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Reporting.Reports;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Enterprise.Models;
using GARSALIA.Geometry;
using GARSALIA.GDT;

using EnterpriseFeature = GARSALIA.Enterprise.Models.EnterpriseFeature;
using EnterpriseUploadStatus = GARSALIA.Enterprise.EnterpriseUploadStatus;

namespace UI.BusinessLogic.Commands.Enterprise
{
    [Obsolete("SA-13140 No longer exporting to MR.  Leaving this in the codebase for future reference.")]
    public class ExportToMetrologyReportingCommand : CommandBase
    {

        #region private members


        /// <summary>
        /// Replaced on every GenerateEnterpriseDataFromFacade call; ExportContext and the status
        /// handler both use the instance stored last.
        /// </summary>
        private GARSALIA.Enterprise.IExportData _dataExporter;
        /// <summary>
        /// Created fresh for each context in ExportContext and set by the status handler; the Wait
        /// in ExportContext depends on that Set.
        /// </summary>
        private ManualResetEventSlim _enterpriseWaiter;

        #endregion

        #region properties

        /// <summary>
        /// Null means the command is never prevented from running.
        /// </summary>
        public override Exception CanExecuteException => null;
        /// <summary>
        /// Uploads are not recorded for undo.
        /// </summary>
        protected override bool Undoable => false;

        #endregion

        #region ctor

        public ExportToMetrologyReportingCommand(IFacade facade) : base(facade) { }

        #endregion

        #region public methods

        /// <summary>
        /// Contexts are exported one after another, and each ExportContext call returns only after
        /// its upload has reported a status.
        /// </summary>
        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            // if SPC is active we want to iterate through all the contexts
            if (Facade.SPCManager.SPCActive)
            {
                List<ContextNode> spcContexts = Facade.SPCManager.GetSPCNodes(false);
                foreach (ContextNode context in spcContexts)
                {
                    ExportContext(context, cancelToken);
                }
            }
            // otherwise just use the current control node
            else
            {
                ExportContext(Facade.SPCManager.ControlNode, cancelToken);
            }
        }

        #endregion

        #region public properties

        ///<summary>
        ///A description of the command convenient for display.
        ///</summary>
        public override string Description
		{
			
			get	
			{ 
                    
                    return TooltipStrings.Send_to_Metrology_Reporting;
                    
			}
			set	{  }
		}
        

        public override IProgressDialogBehavior ProgressDialogBehavior
        {
            get
            {
                // Keeps the base behaviour and only makes it non-modal.
                IProgressDialogBehavior progressDialogBehavior = base.ProgressDialogBehavior;
                progressDialogBehavior.IsModal = false;
                return progressDialogBehavior;
            }
        }
        #endregion 


        #region private methods

        /// <summary>
        /// Builds the data on the calling thread, runs ExportData through the dispatcher, then
        /// blocks on the wait handle until the status arrives.
        /// </summary>
        private void ExportContext(ContextNode contextToExport, CancellationToken cancelToken)
        {
            if (Facade.SPCManager.SPCActive)
            {
                // Progress text naming the context is shown only in SPC mode, where several
                // contexts are sent in sequence.
                StatusUpdater.Update("Uploading " + contextToExport.Name + " to Nexus");
            }

            EnterpriseData dataToExport = GenerateEnterpriseDataFromFacade(contextToExport, cancelToken);
            // A new handle has to exist before ExportData runs, because the status handler calls
            // Set on whatever _enterpriseWaiter holds.
            _enterpriseWaiter = new ManualResetEventSlim();
            // Dispatcher.Invoke runs ExportData synchronously on the dispatcher's thread.
            GarsaliaLightVmBase.Dispatcher.Invoke(() =>
            {
                _dataExporter.ExportData(dataToExport);
            });
            // Returns only once DataExporterOnOnStatusUpdated sets the handle; the cancellation
            // token is not passed to this wait.
            _enterpriseWaiter.Wait();
            _enterpriseWaiter.Dispose();
        }

        /// <summary>
        /// Also initialises the exporter, so _dataExporter is only ready once this has run.
        /// Evaluation starts as Accept, and only ExportCriteria can lower it to Reject. Sections
        /// are added in the order reports, CAD, features, criteria, each only when the exporter's
        /// matching flag is true.
        /// </summary>
        public EnterpriseData GenerateEnterpriseDataFromFacade(ContextNode contextToExport, CancellationToken cancelToken)
        {
            InitializeDataExporter();

            EnterpriseData dataToExport = new EnterpriseData();
            dataToExport.ProgramName = Path.GetFileName(Facade.FilePathForDisplay);
            dataToExport.ProgramId = Facade.ProjectID;
            // The context's serial number is the sample ID, so each SPC context is sent as its own
            // sample.
            dataToExport.SampleId = contextToExport.SerialNumber;
            dataToExport.Evaluation = MeasurementDimensionEvaluationType.Accept;
            UpdateTraceFields(dataToExport);

            if (_dataExporter.ShouldSendPDF)
            {
                ExportReports(contextToExport, dataToExport);
            }
            if (_dataExporter.ShouldSendCAD)
            {
                ExportCADModels(dataToExport, cancelToken);
            }
            if (_dataExporter.ShouldSendFeatures)
            {
                ExportFeatures(contextToExport, dataToExport);
            }
            if (_dataExporter.ShouldSendCriteria)
            {
                ExportCriteria(contextToExport, dataToExport);
            }

            return dataToExport;
        }

        private void InitializeDataExporter()
        {
            // Resolved from the injector and subscribed to on every call; the handler removes
            // itself after its first status.
            _dataExporter = GarsaliaLightVmBase.Injector.GetInstance<GARSALIA.Enterprise.IExportData>();
            //when in SPC mode we don't want to kick off any Nexus UI dialogs
            _dataExporter.BypassUI = Facade.SPCManager.SPCActive;
            _dataExporter.OnStatusUpdated += DataExporterOnOnStatusUpdated;
        }

        /// <summary>
        /// Runs once per upload. It unsubscribes first, maps the status to a localized message and
        /// severity, publishes a toast, and only then sets the wait handle so ExportContext can
        /// continue. Completed and Canceled map to Info; every other value, unlisted ones included,
        /// maps to Error.
        /// </summary>
        private void DataExporterOnOnStatusUpdated(object sender, EnterpriseUploadStatus e)
        {
            _dataExporter.OnStatusUpdated -= DataExporterOnOnStatusUpdated;
            string message = "";
            ToastSeverity severity;
            switch (e)
            {
                case EnterpriseUploadStatus.Completed:
                    message = Strings.Data_upload_to_Nexus_complete_;
                    severity = ToastSeverity.Info;
                    break;
                case EnterpriseUploadStatus.AuthenticationFailed:
                    message = Strings.Data_upload_to_Nexus_failed_due_to_authentication;
                    severity = ToastSeverity.Error;
                    break;
                case EnterpriseUploadStatus.BadData:
                    message = Strings.Data_upload_to_Nexus_failed_due_to_a_problem_with_data_format;
                    severity = ToastSeverity.Error;
                    break;
                case EnterpriseUploadStatus.ServerError:
                    message = Strings.Data_upload_to_Nexus_failed_due_to_server_error_;
                    severity = ToastSeverity.Error;
                    break;
                case EnterpriseUploadStatus.Canceled:
                    message = Strings.Data_upload_to_Nexus_was_cancelled_;
                    severity = ToastSeverity.Info;
                    break;
                default:
                    message = Strings.Unknown_response_received_from_the_Metrology_Reporting_server_;
                    severity = ToastSeverity.Error;
                    break;
            }

            // ToastID ties the toast to this command instance.
            ShowToastPayload payload = new ShowToastPayload(message, severity) { ToastID = this };
            GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(payload);
            // Releasing the handle lets ExportContext dispose it and move on to the next context.
            _enterpriseWaiter.Set();
        }

        /// <summary>
        /// Source is always added. The other four trace fields are added only when their setting is
        /// non-empty, so a blank user name leaves that field out.
        /// </summary>
        private void UpdateTraceFields(EnterpriseData dataToExport)
        {
            dataToExport.TraceFields.Add(new TraceField("Source", "Inspire"));
            if (!string.IsNullOrEmpty(Facade.Settings.UserName))
                dataToExport.TraceFields.Add(new TraceField(PropertyStrings.User_Name, Facade.Settings.UserName));
            if (!string.IsNullOrEmpty(Facade.Settings.JobName))
                dataToExport.TraceFields.Add(new TraceField(PropertyStrings.Job_Name, Facade.Settings.JobName));
            if (!string.IsNullOrEmpty(Facade.Settings.PartNumber))
                dataToExport.TraceFields.Add(new TraceField(PropertyStrings.Part_Number, Facade.Settings.PartNumber));
            if (!string.IsNullOrEmpty(Facade.Settings.SerialNumber))
                dataToExport.TraceFields.Add(new TraceField(PropertyStrings.Serial_Number, Facade.Settings.SerialNumber));
        }

        private void ExportFeatures(ContextNode context, EnterpriseData dataToExport)
        {
            // Collected from the whole subtree of the context; the HashSet yields each
            // construction once.
            HashSet<GeometryConstruction> features = context.GetDescendentToysOfType<GeometryConstruction>();
            // The ! operator applied to the working frame gives the transform that is
            // premultiplied onto each copied geometry frame below.
            NTransform viewTransfm = !Facade.Building.Converter.WorkingFrame;
            foreach (var feature in features)
            {
                EnterpriseFeature entFeature = new EnterpriseFeature {FeatureId = feature.SerialNumber, FeatureName = feature.Name };
                // The ?. chain leaves NominalGeometry null when there is no nominal, and frames
                // are changed only on the MakeCopy results.
                entFeature.NominalGeometry =  feature.GetNominalOrComputedNominal()?.GetGeometry().MakeCopy();
                if (entFeature.NominalGeometry != null)
                {
                    entFeature.NominalGeometry.Frame.Set(viewTransfm * entFeature.NominalGeometry.Frame);
                }

                entFeature.SourceUnits = Facade.Building.Converter.BuildingUnits;

                // Actual geometry is sent only for a physical toy that exists and is Valid;
                // otherwise ActualGeometry stays unset.
                var physical = feature.GetActualPhysicalToy();
                if (physical != null && physical.Valid)
                {

                    entFeature.ActualGeometry = physical.GetGeometry()
                        .MakeCopy();
                    entFeature.ActualGeometry.Frame.Set(viewTransfm * entFeature.ActualGeometry.Frame);
                }
                // Nominal geometry wins over actual. With neither, null reaches the converter's
                // switch, falls to default and gives Unknown.
                entFeature.FeatureType =
                    FeatureTypeConverter.FeatureTypeForGeometry(entFeature.NominalGeometry ?? entFeature.ActualGeometry);

                dataToExport.Features.Add(entFeature);
            }
        }

        /// <summary>
        /// Criteria tags that each name one coordinate of a position. DetermineDimensionType
        /// reports these as Point when the displayed name does not parse.
        /// </summary>
        private static HashSet<GARSALIA.Data.Metrology.Criteria> PositionCriteria = new HashSet<GARSALIA.Data.Metrology.Criteria>()
        {
            GARSALIA.Data.Metrology.Criteria.OriginX,
            GARSALIA.Data.Metrology.Criteria.OriginY,
            GARSALIA.Data.Metrology.Criteria.OriginZ,
            GARSALIA.Data.Metrology.Criteria.CenterX,
            GARSALIA.Data.Metrology.Criteria.CenterY,
            GARSALIA.Data.Metrology.Criteria.CenterZ,
            GARSALIA.Data.Metrology.Criteria.VertexX,
            GARSALIA.Data.Metrology.Criteria.VertexY,
            GARSALIA.Data.Metrology.Criteria.VertexZ,
            GARSALIA.Data.Metrology.Criteria.FocalPointX,
            GARSALIA.Data.Metrology.Criteria.FocalPointY,
            GARSALIA.Data.Metrology.Criteria.FocalPointZ,
            GARSALIA.Data.Metrology.Criteria.NominalSphericalXPosition,
            GARSALIA.Data.Metrology.Criteria.NominalSphericalYPosition,
            GARSALIA.Data.Metrology.Criteria.NominalSphericalZPosition,
            GARSALIA.Data.Metrology.Criteria.ActualSphericalXPosition,
            GARSALIA.Data.Metrology.Criteria.ActualSphericalYPosition,
            GARSALIA.Data.Metrology.Criteria.ActualSphericalZPosition
        };

        /// <summary>
        /// Builds one dimension per active toleranced criterion of each toy under the context that
        /// has a criteria view model. A toy is skipped when its computation is invalid, when it is
        /// a construction without a nominal, or when no toleranced set is produced. Any Fail row
        /// sets the overall Evaluation to Reject: three passing rows and one failing row give
        /// Reject.
        /// </summary>
        private void ExportCriteria(ContextNode context, EnterpriseData dataToExport)
        {
            // Only toys whose view model implements ICriteria reach the loop; OfType drops the
            // rest.
            foreach (ICriteria critVm in context.GetChildToysOfTypeAndDrillContainers<IToyWithTolerancedCriteriaSet>()
                .Select(t => Facade.ViewModelManager.ViewModelForToy(t.GetToy())).OfType<ICriteria>())
            {
                var toy = critVm.GetToy();
                if (toy is IComputable comp && comp.InvalidComputationReason != null)
                    continue;
                if (toy is Construction constr && constr.GetNominalOrComputedNominal() == null) //Probably already handled by ^, but just incase
                    continue;

                var linked = DetermineLinkedFeatures(toy);

                // Criteria are evaluated in the toy's reporting frame when it has one, otherwise
                // in the building's working frame.
                var criteriaSetProvider = new TolerancedCriteriaSetProvider(critVm, () => critVm.Toy.ReportingFrame?.Frame ?? Facade.Building.Converter.WorkingFrame, critVm.ActiveCriteria);
                var tolCritSet = criteriaSetProvider.TolerancedCriteriaSet;
                if (tolCritSet == null)
                    continue;

                foreach (ITolerancedCriteriaDouble tolCrit in tolCritSet)
                {
                    var critDetail = CriteriaDetailViewModelBuilder.Create(Facade,
                        tolCrit.Criteria,
                        criteriaSetProvider);
                    if (!critDetail.Active)
                        continue;

                    if (critDetail.CriteriaDeviationState == CriteriaDeviationState.Fail)
                        dataToExport.Evaluation = MeasurementDimensionEvaluationType.Reject;

                    EnterpriseDimension newDim = new EnterpriseDimension();
                    // The ID is derived from the toy's serial number and the criterion's displayed
                    // name joined by a space. The name joins the toy name and criterion name with
                    // a dot, e.g. "Hole1.Diameter".
                    newDim.DimensionId = $"{toy.SerialNumber} {critDetail.Name.BindableText}".GenerateUniqueGuidFromString();
                    // Linked features come first. GDT rows then add every construction under the
                    // check, with no removal of repeats.
                    newDim.FeatureIds.AddRange(linked);
                    newDim.DimensionName = toy.Name + "." + critDetail.Name.BindableText;

                    if (critDetail is GDTCriteriaDetailViewModel gdtCritRow)
                    {
                        var fcf = FeatureControlFrame.CreateFeatureControlFrame((Bindables.Components.GDTViewModel)gdtCritRow.GDTViewModel);
                        newDim.Specification = fcf.GetFCFPlainText();
                        //Y14.5-2009 is sent for gdts instead of specific version
                        newDim.SpecificationFont = "Y14.5-2009";
                        var gdt = (gdtCritRow.GdtDisplayFactory as IGdtCriteriaDisplaySingleFactory).CriteriaGDT;
                        var gdtCheckToy = gdt.Check;
                        foreach (var geoToy in gdtCheckToy.GetDescendentToysOfType<GeometryConstruction>())
                        {
                            newDim.FeatureIds.Add(geoToy.SerialNumber);
                        }
                        // The check's last status maps Fail to Reject, NotChecked to NotChecked,
                        // Pass to Accept and anything else to Unknown. This per-dimension value
                        // does not affect the overall Evaluation, which follows the row's
                        // deviation state.
                        newDim.Evaluation = gdtCheckToy.LastEvalResults.GetStatus() switch 
                        {
                            GDTResults_old.Status.Fail => MeasurementDimensionEvaluationType.Reject,
                            GDTResults_old.Status.NotChecked => MeasurementDimensionEvaluationType.NotChecked,
                            GDTResults_old.Status.Pass => MeasurementDimensionEvaluationType.Accept,
                            _ => MeasurementDimensionEvaluationType.Unknown
                        };
                    }
                    else
                    {
                        // For ordinary criteria only Pass gives Accept; any other deviation state,
                        // not just Fail, gives Reject.
                        newDim.Evaluation = critDetail.CriteriaDeviationState == CriteriaDeviationState.Pass
                            ? MeasurementDimensionEvaluationType.Accept
                            : MeasurementDimensionEvaluationType.Reject;
                        newDim.Specification = critDetail.ToleranceString;

                    }
                    newDim.DimensionType = DetermineDimensionType(critDetail);
                    newDim.Units = DetermineUnits(critDetail);
                    // Missing display values become 0 through GetValueOrDefault, while AmountOut
                    // keeps its nullable raw value here.
                    newDim.Nominal = critDetail.Nominal.RawDisplayValue.GetValueOrDefault();
                    newDim.Measured = critDetail.Actual.RawDisplayValue.GetValueOrDefault();
                    newDim.Deviation = critDetail.Delta.RawDisplayValue.GetValueOrDefault();
                    newDim.AmountOut = critDetail.AmtOut.RawDisplayValue;
                    // For GDT rows, the four values just set are overwritten with figures from the
                    // GDT factory and its results.
                    if (critDetail is GDTCriteriaDetailViewModel gdtCriteria)
                    {
                        if (gdtCriteria.CriteriaDisplayFactory is IGdtCriteriaDisplaySingleFactory fac)
                        {
                            GDTEvalAttempt evalRes = fac.CriteriaGDT.Results;
                            IDoubleDisplayFactory dispFac = fac.DoubleDisplayFactory;
                            // Deviation comes from the evaluation only when it reports a measured
                            // deviation; otherwise null is converted and ends up as 0.
                            double? genError = evalRes.HasMeasuredDeviation(out var error) ? error : null;
                            var deviationDisplay = dispFac.ConvertValueToDisplayUnit(genError);
                            // Amount out exists only when the results are a GDTEvalFailed; for any
                            // other result it is null and becomes 0.
                            var amountOutDisplay = dispFac.ConvertValueToDisplayUnit((evalRes as GDTEvalFailed)?.AmountOut);
                            newDim.Nominal = fac.CreateNominalDisplayProperty().RawDisplayValue.GetValueOrDefault();
                            newDim.Measured = fac.CreateActualDisplayProperty().RawDisplayValue.GetValueOrDefault();
                            newDim.Deviation = deviationDisplay.GetValueOrDefault();
                            newDim.AmountOut = amountOutDisplay.GetValueOrDefault(); //duplicated here as well
                        }
                    }
                    // Limits are filled last, after values and units.
                    DetermineTolerance(critDetail, newDim);
                    dataToExport.Dimensions.Add(newDim);
                }
            }
        }

        /// <summary>
        /// Returns the feature IDs a criteria toy is tied to. A geometry construction contributes
        /// its own serial number. A dimension feature or circular pattern dimension adds every
        /// construction under its Inputs child. Any other toy gives an empty list.
        /// </summary>
        private List<Guid> DetermineLinkedFeatures(Toy criteriaToy)
        {
            List<Guid> featureIds = new List<Guid>();
            if (criteriaToy is GeometryConstruction geoToy)
            {
                featureIds.Add(criteriaToy.SerialNumber);
            }

            if (criteriaToy is DimensionFeatureToy dimFeatureToy || criteriaToy is CircularPatternDimensionToy circPatDimToy)
            {
                InputBucket input = (InputBucket)criteriaToy.GetPrescribedChildsToy(PrescribedChild.Inputs);
                // A missing Inputs child leaves the list as it is.
                if (input != null)
                {
                    foreach (GeometryConstruction inputGeoToy in input.GetDescendentToysOfType<GeometryConstruction>())
                    {
                        featureIds.Add(inputGeoToy.SerialNumber);
                    }
                }
            }

            return featureIds;
        }

        /// <summary>
        /// Sets USL and LSL in display units. A deviation tolerance gives each bound only when its
        /// Use flag is on, a high-only tolerance gives just USL, and any other tolerance leaves
        /// both unset.
        /// </summary>
        private void DetermineTolerance(ICriteriaDetail critDetail, EnterpriseDimension entDim)
        {
            var tolProvider = (critDetail.ToleranceDisplayFactory as IToleranceDisplaySingleFactory).ToleranceProvider;
            ISetHighTolerance tol = tolProvider.GetTolerance();
            if (tol is IToleranceDeviation tolDev)
            {
                if (tolDev.UseUpper)
                {
                    entDim.USL = Facade.Building.Converter.ToDisplay(tolDev.Upper).Value;
                }

                if (tolDev.UseLower)
                {
                    entDim.LSL = Facade.Building.Converter.ToDisplay(tolDev.Lower).Value;
                }
            }
            else if (tol is IHighTolerance highTol)
            {
                entDim.USL = Facade.Building.Converter.ToDisplay(highTol.Upper).Value;
            }

        }
        /// <summary>
        /// Picks length units when the row's double display factory is a LengthDisplayFactory and
        /// angle units otherwise. It then matches the unit's name to a MeasurementUnitsType member.
        /// </summary>
        private MeasurementUnitsType DetermineUnits(ICriteriaDetail critDetail)
        {
            string units = "";

            if ((critDetail.CriteriaDisplayFactory as ICriteriaDisplaySingleFactory).DoubleDisplayFactory is LengthDisplayFactory)
            {
                units = Facade.Building.Converter.DisplayFormatter.UnitsProfile.LengthUnits.ToString();
            }
            else
            {
                units = Facade.Building.Converter.DisplayFormatter.UnitsProfile.AngleUnits.ToString();
            }
            try
            {
                // This Enum.Parse overload is case sensitive and throws for a name with no
                // matching member, which the catch turns into Unknown.
                return (MeasurementUnitsType)Enum.Parse(typeof(MeasurementUnitsType), units);
            }
            catch (Exception)
            {
                return MeasurementUnitsType.Unknown;
            }
        }

        /// <summary>
        /// First tries the displayed criterion name as a MeasurementDimensionType name. On failure,
        /// a tag in PositionCriteria gives Point, a length-valued row gives Distance and anything
        /// else gives Custom. For example, a row tagged CenterX whose name does not parse becomes
        /// Point.
        /// </summary>
        private MeasurementDimensionType DetermineDimensionType(ICriteriaDetail critDetail)
        {
            try
            {
                return (MeasurementDimensionType)Enum.Parse(typeof(MeasurementDimensionType), critDetail.Name.BindableText);
            }
            catch (Exception)
            {
                if (PositionCriteria.Contains(critDetail.Tag))
                {
                    return MeasurementDimensionType.Point;
                }

                if ((critDetail.CriteriaDisplayFactory as ICriteriaDisplaySingleFactory).DoubleDisplayFactory is LengthDisplayFactory)
                {

                    return MeasurementDimensionType.Distance;
                }

                return MeasurementDimensionType.Custom;
            }
        }

        /// <summary>
        /// Generates one report file for each report toy under the context and lists it as a PDF
        /// keyed by the toy's serial number.
        /// </summary>
        private void ExportReports(ContextNode context, EnterpriseData dataToExport)
        {
            foreach (ReportToyViewModel rtvm in context.GetChildToysOfTypeAndDrillContainers<ReportToy>().Select(t => (ReportToyViewModel)Facade.ViewModelManager.ViewModelForToy(t)))
            {
                // A generator is picked per report view model, and the path it returns becomes the
                // listed file name.
                string filename = GarsaliaLightVmBase.Injector.GetInstance<IReportGeneratorFactory>().GetGenerator(rtvm).GenerateReport(rtvm, "");

                EnterpriseFile entFile = new EnterpriseFile();            
                entFile.DisplayName = rtvm.Name.BindableText;
                entFile.FileId = rtvm.Toy.SerialNumber;
                entFile.FileType = GARSALIA.Enterprise.FileType.PDF;
                entFile.Filename = filename;

                dataToExport.FileList.Add(entFile);
            }
        }

        /// <summary>
        /// Exports every CAD toy in the building, not only those under the context, to a .glb file
        /// in the temp folder and lists it. In SPC mode the same CAD files are therefore added for
        /// each context.
        /// </summary>
        private void ExportCADModels(EnterpriseData dataToExport, CancellationToken cancelToken)
        {
            string tempPath = Path.GetTempPath();
            foreach (CADToy cadToy in Facade.Building.Root.GetDescendentToysOfType<CADToy>())
            {
                // GetTempPath ends with a separator, so concatenation gives the temp folder plus
                // "Housing.glb" for a toy named Housing. Two toys with the same name get the same
                // path.
                string exportFilePath = tempPath + cadToy.Name + ".glb";
                var cmdToExport = new ExportToCADFileCommand(Facade, cadToy.Name, exportFilePath, new List<Toy>() { cadToy }, UnitsProfile.Default);
                // The nested export shows no toast of its own.
                cmdToExport.SuppressToast = true;
                // Runs as a nested command with the same cancellation token, before the file is
                // listed.
                DoNestedCommand(cmdToExport, cancelToken);

                EnterpriseFile entFile = new EnterpriseFile();
                
                entFile.DisplayName = cadToy.Name;
                entFile.FileId = cadToy.SerialNumber;
                entFile.FileType = GARSALIA.Enterprise.FileType.CAD;
                entFile.Filename = exportFilePath;
                dataToExport.FileList.Add(entFile);
            }
        }

        #endregion
    }

    /// <summary>
    /// Maps geometry to feature kinds with a type switch in which the first matching case wins, so
    /// case order decides the result for a type matching more than one case. A Square slot is
    /// reported as Rectangle and other slots as Slot; null or any unlisted type gives Unknown.
    /// </summary>
    public static class FeatureTypeConverter
    {
        public static MeasurementFeatureType FeatureTypeForGeometry(GeometryBase geo)
        {
            switch (geo)
            {
                case Circle circle:
                    return MeasurementFeatureType.Circle;
                case PointGeometry pt:
                    return MeasurementFeatureType.Point;
                case Line line:
                    return MeasurementFeatureType.Line;
                case Ellipse ell:
                    return MeasurementFeatureType.Ellipse;
                case Plane plane:
                    return MeasurementFeatureType.Plane;
                case Slot slot:
                    if (slot.SlotType == Slot.TypeOfSlot.Square)
                    {
                        return MeasurementFeatureType.Rectangle;
                    }

                    return MeasurementFeatureType.Slot;

                case Torus torus:
                    return MeasurementFeatureType.Torus;
                case Cone cone:
                    return MeasurementFeatureType.Cone;
                case Cylinder cylinder:
                    return MeasurementFeatureType.Cylinder;
                case Sphere sphere:
                    return MeasurementFeatureType.Sphere;
                default:
                    return MeasurementFeatureType.Unknown;
            }
        }

    }
}
