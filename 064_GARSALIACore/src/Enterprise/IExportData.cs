using GARSALIA.Enterprise.Models;

namespace GARSALIA.Enterprise
{
    /// <summary>
    /// Uploads collected project data to the enterprise reporting server and reports the outcome.
    /// </summary>
    public interface IExportData
    {
        bool ShouldSendPDF { get; }
        bool ShouldSendCAD { get; }
        bool ShouldSendFeatures { get; }
        bool ShouldSendCriteria { get; }

        /// <summary>When true the exporter shows no dialogs of its own.</summary>
        bool BypassUI { get; set; }

        /// <summary>Raised once with the result of an upload started by ExportData.</summary>
        event EventHandler<EnterpriseUploadStatus> OnStatusUpdated;

        void ExportData(EnterpriseData data);
    }
}
