/*
 * Base type for the WPF reports. The factory sets the view model, facade, generator, item options
 * and optional frame before GenerateReportItems runs. Derived reports read the display converter
 * and the reporting frame from here.
 */
namespace UI.Reporting.Wpf.Reports
{
    using System.Windows;
    using GARSALIA.Data.Framework;
    using GARSALIA.Data.Metrology;
    using GARSALIA.Core;
    using UI.BusinessLogic.ViewModels.Toys.ReportOptions;
    using UI.Interfaces;
    using UI.Interfaces.Data;
    using UI.Reporting.Reports;
    using UI.Reporting.Wpf.ReportGenerator;

    public abstract class Report : IReport
    {
        public abstract void GenerateReportItems();

        public IToyViewModel ToyVmToReport { get; set; }

        public IFacade Facade { get; set; }

        public ReportGenerator ReportGenerator { get; set; }

        public ReportItemOptionsToyViewModel ReportItemOptions { get; set; }

        public FrameToy NonWorkingFrameOfReference { get; set; }

        protected NTransform FrameOfReference
        {
            get
            {
                // The frame is chosen in this order: an explicitly given frame, then the criteria
                // toy's reporting frame, then the converter's working frame.
                if (NonWorkingFrameOfReference != null)
                {
                    return NonWorkingFrameOfReference.Frame;
                }

                var criteria = ToyVmToReport as ICriteria; //First use the VM. The VM has a better source of frames. It also has a frame to use for eval.
                var frame = criteria?.Toy.ReportingFrame;
                if (frame != null)
                {
                    return frame.Frame;
                }

                return Converter.WorkingFrameRef;
            }
        }

        /// <summary>
        /// This is null when no facade is set.
        /// </summary>
        protected DisplayConverter Converter => Facade?.Building.Converter;
    }
}
