// Stand-in for the uploader to the enterprise metrology reporting server (no server here): it asks for no PDF, CAD,
// features or criteria, and each upload reports a server error through OnStatusUpdated, since no server is reached.
using System.Composition;
using GARSALIA.Enterprise.Models;

namespace GARSALIA.Enterprise
{
    [Export(typeof(IExportData))]
    [Shared]
    public class ExportDataStandIn : IExportData
    {
        public bool ShouldSendPDF => false;
        public bool ShouldSendCAD => false;
        public bool ShouldSendFeatures => false;
        public bool ShouldSendCriteria => false;

        public bool BypassUI { get; set; }

        public event EventHandler<EnterpriseUploadStatus> OnStatusUpdated;

        public void ExportData(EnterpriseData data)
        {
            OnStatusUpdated?.Invoke(this, EnterpriseUploadStatus.ServerError);
        }
    }
}
