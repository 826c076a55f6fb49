using GARSALIA.Core;

namespace GARSALIA.Data.Framework
{
    /// <summary>
    /// This gets implemented by any toy that supports getting marked as dirty, and understands how to perform Setting the dirty state.
    /// </summary>
    public interface IDirtManagement : IBlurSerializable
    {
        /// <summary>Marks the Toy as dirty or not dirty. When the Toy is set to Dirty it has to clean up
        /// any other data stored on the object that was saved because it wasn't dirty before.</summary>
        bool Dirty { get; set; }
    }
}
