// Stand-in for Contracts.IWizardRemoteControl, the WCF contract served by the TrackerPilot wizard host.
using System.ServiceModel;

namespace Contracts
{
    /// <summary>
    /// Remote control of a running TrackerPilot wizard dialog.
    /// </summary>
    [ServiceContract]
    public interface IWizardRemoteControl
    {
        /// <summary>
        /// Version of the wizard SDK that serves this endpoint.
        /// </summary>
        [OperationContract]
        Version GetVersion();

        /// <summary>
        /// Presses the named button of the current dialog.
        /// </summary>
        [OperationContract]
        void PressButton(string buttonName);

        /// <summary>
        /// Puts the text into the named text box of the current dialog.
        /// </summary>
        [OperationContract]
        void SetFieldValue(string fieldName, string fieldValue);
    }
}
