using GARSALIA.Core;

namespace GARSALIA.Data.Framework.Interfaces
{

    /// <summary>
    /// Any computable that wants to avoid copying the cloud and potentially the kd-tree that is possibly on it,
    /// should implement this class, and as long as they have subscribed (via IRespondToCloudFinalization) to the
    /// cloud prescribed as a computable input, this interface will be used instead of a normal compute cascade.
    /// </summary>
    public interface IRespondToCloudFinalization : IComputable, IDirtManagement, IBlurSerializable
    {

        /// <summary>
        /// Interface to notify toy that the prescribed cloud toy input has been finalized.
        /// Happens on a thread.
        /// </summary>
        void OnInputCloudFinalized();

    }
}
