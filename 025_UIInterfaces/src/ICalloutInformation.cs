using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.Interfaces
{
    /// <summary>
    /// Exposes functionality to allow for determining if a reporting item is of a certain message template type etc..
    /// Basically used as the in-between until we move some type data into the actual messages themselves
    /// </summary>
    public interface ICalloutInformation
    {
        /// <summary>
        /// Template key used to sort reporting items by message type.
        /// </summary>
        string Template { get; }
        bool HasCalloutData { get; }
        bool HasDeviationData { get; }
        bool CanAnchorPointBeRepositioned { get; }
        /// <summary>
        /// Works out the callout anchor from a custom point and the list of candidate providers.
        /// </summary>
        NVector3 ComputeAnchorPosition(NVector3 customAnchor, List<ICalloutProvider> trueOptions);
        /// <summary>
        /// With no filter given, all target options are returned.
        /// </summary>
        List<ICalloutProvider> TargetOptions(HashSet<object>? optionalFilter = null);
    }
    /// <summary>
    /// A toy view model that can supply callout information and a reporting frame.
    /// </summary>
    public interface ICalloutProvider : IToyViewModel, IRefreshable
    {
        ICalloutInformation CalloutInfo { get; }
        string ReportingFrame { get;}
    }

}
