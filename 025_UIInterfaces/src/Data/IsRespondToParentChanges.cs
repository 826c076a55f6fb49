using GARSALIA.Core;

namespace UI.Interfaces.Data
{
    /// <summary>
    /// Use this to provide a simple hook that toyVms and cubbyVms can implement when they are willing to react to changes in their face.
    /// It is much more powerful and flexible then relying on updates within the face to be picked up via the normal refresh chain.
    /// It is NOT more powerful than the VmData extensions pattern in dealing with getting updates between nodes regardless of they are
    /// connect directly.
    /// </summary>
    public interface IsRespondToParentChanges : IToyViewModel
    {
        /// <summary>
        /// Called when the node's parent changes, so the node can update itself without waiting for
        /// a refresh.
        /// </summary>
        void OnParentChanged();
    }
}
