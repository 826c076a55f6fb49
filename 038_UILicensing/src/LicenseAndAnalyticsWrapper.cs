/*
 * Wraps a licensing service and an analytics service behind one shared export. It exposes the
 * demo-license flag, builds prefixed analytics keys, forwards exceptions, and pairs feature begin
 * and end signals. A feature name goes into a thread-safe set only after its begin signal is sent.
 * An end signal goes out only for a name still in that set, so an end with no earlier begin sends
 * nothing.
 */
using System;
using System.Threading.Tasks;
using System.Composition;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;

namespace UI.Licensing
{
    [Export(typeof(ILicenseAndAnalyticsWrapper))]
    [Export]
    [Shared]
    public class LicenseAndAnalyticsWrapper : GarsaliaLightVmBase, ILicenseAndAnalyticsWrapper
    {
        private readonly IGarsaliaLicensing _licenseService;
        private readonly IGarsaliaAnalytics _analyticsService;

        public bool DemoLicense => _licenseService.DemoLicense;

        [ImportingConstructor]
        public LicenseAndAnalyticsWrapper(IGarsaliaLicensing service, IGarsaliaAnalytics analytics)
        {
            _licenseService = service;
            _analyticsService = analytics;
        }

        /// <summary>
        /// Each key is the prefix followed by the name as given; for example, a behavior class
        /// "Plane" gives "Align/Plane".
        /// </summary>
        public string GetAlignmentAnalyticsKey(string behaviorClassName) => "Align/" + behaviorClassName;

        public string GetFeatureAnalyticsKey(string behaviorClassName) => "Feat/" + behaviorClassName;

        public string GetInstrumentAnalyticsKey(string name) => "Inst/" + name;

        public void SignalException(string code, string description) => _analyticsService.SignalException(code, description, "");

        private readonly GarsaliaThreadSafeHashSet<string> featureTransactionIdCache = new GarsaliaThreadSafeHashSet<string>();

        public async Task SignalFeatureUse(string featName)
        {
            // Runs the begin signal on a thread-pool task; the returned task completes once both
            // the begin call and the set insertion have finished.
            await Task.Run(() => SignalFeatureStart(featName));
        }

        public void SignalFeatureEnd(string featName)
        {
            if (featureTransactionIdCache.Contains(featName))
            {
                _analyticsService.SignalFeatureEnd(featName, "");
                featureTransactionIdCache.Remove(featName);
            }
        }

        private void SignalFeatureStart(string featName)
        {
            _analyticsService.SignalFeatureBegin(featName, "");
            featureTransactionIdCache.Add(featName);
        }


    }
}
