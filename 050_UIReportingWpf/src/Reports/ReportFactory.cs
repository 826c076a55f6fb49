/*
 * Chooses and wires up the report for a toy. GetNewReportFromObjectType picks a report class from
 * the toy's runtime type, settling drawings and SPC composite requests before the type switch.
 * GetReport then fills in the new report's facade, view model, options, frame and generator.
 * GetReportItems runs that whole path against a fresh WPF generator and returns the elements it
 * produced. A toy that no report handles yields null, which GetReportItems turns into an empty
 * list.
 */
namespace UI.Reporting.Wpf.Reports
{
    using System.Collections.Generic;
    using System.Windows;
    using GARSALIA.Core;
    using GARSALIA.Data.Framework;
    using GARSALIA.Data.Metrology;
    using UI.BusinessLogic.ViewModels.Toys;
    using UI.BusinessLogic.ViewModels.Toys.ReportOptions;
    using UI.BusinessLogic.ViewModels.Toys.Drawings;
    using UI.Interfaces;
    using UI.Interfaces.Data;
    using UI.Interfaces.Reports;
    using UI.Reporting.Reports;
    using UI.Reporting.Wpf.Reports.AlignmentReports;
    using UI.Reporting.Wpf.Reports.PhysicalToyReports;
    using UI.Reporting.Wpf.Reports.ConstructionReports;
    using UI.Reporting.Wpf.ReportGenerator;
    using ReportingGeneratorInterface = UI.Reporting.Reports.IReportGenerator;
    using System.Composition;
    using UI.Localization;
    using UI.Interfaces.UI;

    /// <summary>
    /// System.Composition exports the factory as IReportFactory, and Shared makes the container
    /// hand out a single instance. The class keeps no fields, so calls share no state.
    /// </summary>
    [Export(typeof(IReportFactory)), Shared]
    public class ReportFactory : IReportFactory
    {
        public IReport GetReport(Toy toy, IFacade facade, IReportItemOptionsToyViewModel itemOptions, FrameToy frameOfReference, ReportingGeneratorInterface generator, bool SPCReport = false)
        {
            // The cast requires that each returned report derive from Report. A null result passes
            // through the cast and is returned as null.
            var report = (Report)GetNewReportFromObjectType(toy, facade, SPCReport);
            if (report == null)
            {
                return null;
            }

            report.Facade = facade;
            report.ToyVmToReport = facade.ViewModelManager.ViewModelForToy(toy);
            // Both casts use as, so an options object or generator of another type leaves the
            // property null instead of throwing.
            report.ReportItemOptions = itemOptions as ReportItemOptionsToyViewModel;
            report.NonWorkingFrameOfReference = frameOfReference;
            report.ReportGenerator = generator as ReportGenerator;

            return report;
        }

        /// <summary>
        /// The options and frame default to null, which leaves the report with no item options and
        /// no explicit frame.
        /// </summary>
        public List<FrameworkElement> GetReportItems(Toy reportableToy, IFacade facade, IReportItemOptionsToyViewModel itemOptions = null, FrameToy frameOfReference = null)
        {
            var items = new List<FrameworkElement>();
            // A new generator per call keeps the elements of separate reports apart.
            // GeneratedElements is read only after GenerateReportItems has filled it.
            var reportGen = new WpfReportGenerator(facade);
            var report = GetReport(reportableToy, facade, itemOptions, frameOfReference, reportGen);

            if (report == null)
            {
                return items;
            }

            report.GenerateReportItems();
            return reportGen.GeneratedElements;
        }

        public IReport GetNewReportFromObjectType(Toy toy, IFacade facade, bool SPCComposite = false)
        {
            // Drawings other than drill keys get a drawing report before any other rule, even when
            // the SPC flag is set. Drill-key drawings go on to the checks below.
            if (toy is DrawingToy dt && ((DrawingToyViewModel)facade.ViewModelManager.WaitForToyToBeWrapped(dt)).DrawingType != DrawingType.DrillKey)
            {
                return new DrawingReport();
            }

            // With the SPC flag, only toys whose view model is ICriteria get a report, and the
            // type switch is never reached.
            if (SPCComposite)
            {
                if (facade.ViewModelManager.ViewModelForToy(toy) is not ICriteria)
                {
                    return null; // we only support SPC composite reports, not single run SPC Reports
                }
                return new SPCCriteriaReport();
            }

            // The first matching case wins, so a toy whose type fits several cases takes the
            // earliest one listed.
            switch (toy)
            {
                case null:
                    return null;

                // Physical
                case PointToy _:
                    return new PointToyReport();

                case CircleToy _:
                    return new CircleToyReport();

                case ConeToy _:
                    return new ConeToyReport();

                case CylinderToy _:
                    return new CylinderToyReport();

                case EllipseToy _:
                    return new EllipseToyReport();

                case FrameToy _:
                    return new FrameToyReport();

                case LineToy _:
                    return new LineToyReport();

                case MeshToy _:
                    return new MeshToyReport();

                case ParaboloidToy _:
                    return new ParaboloidToyReport();

                case PlaneToy _:
                    return new PlaneToyReport();

                case PointGroupToy _:
                    return new PointGroupToyReport();

                case SlotToy _:
                    return new SlotToyReport();

                case SphereToy _:
                    return new SphereToyReport();

                case TorusToy _:
                    return new TorusToyReport();

                case PatternToy _:
                    return new PatternToyReport();

                case CircularPatternDimensionToy _:
                    return new CircularPatternDimensionToyReport();

                case LinearDimensionToy _:
                    return new LinearDimensionToyReport();

                case AngularDimensionToy _:
                    return new AngularDimensionToyReport();

                // An alignment is matched first by its behaviour object, then by being an
                // AlignmentNetwork, then by having a criteria view model. One that matches none of
                // these breaks out and yields null.
                case Alignment a:
                    switch (a.Behavior)
                    {
                        case AlignmentBestFit _:
                            return new AlignmentBestFitReport();

                        case AlignmentCloudToCADOrMesh _:
                            return new AlignmentCloudToCadOrMeshReport();

                        case AlignmentFeaturePoints _:
                            return new AlignmentFeaturePointsReport();

                        case AlignmentQuickAlign _:
                            return new AlignmentQuickAlignReport();

                        case AlignmentRelationship _:
                            return new AlignmentRelationshipReport();

                        case AlignmentCloudToCloud _:
                            return new CloudToCloudAlignmentReport();
                    }

                    if (a is AlignmentNetwork)
                    {
                        return new AlignmentNetworkReport();
                    }

                    if (facade.ViewModelManager.ViewModelForToy(toy) is ICriteria)
                    {
                        return new CriteriaReport();
                    }
                    break;

                case GeometryConstruction _:
                    return new GeometryConstructionReport();

                case ImageToy _:
                    return new ImageReport();

                case CrossSectionCutToy _:
                    return new CrossSectionReport();

                case VectorGroupToy _:
                    return new VectorGroupToyReport();

                case GARSALIA.Data.Metrology.Physical_Toys.Cloud _:
                    return new CloudReport();

                case ComparisonToy _:
                    return new ComparisonToyReport();

                case ScaleBarToy _:
                    return new ScaleBarReport();

                case CrossSectionAnalysis _:
                    return new CrossSectionAnalysisReport();

                case PointGroupMeasurement _:
                    return new PointGroupMeasurementReport();

                case Instrument _:
                    return new InstrumentReport();

                case GDTCheckToy _:
                    return new GDTCheckReport();

                // Any other toy gets the generic criteria report when its view model is ICriteria,
                // and null otherwise.
                default:
                    if (facade.ViewModelManager.ViewModelForToy(toy) is ICriteria)
                    {
                        return new CriteriaReport();
                    }
                    break;
            }
            return null;
        }
    }
}
