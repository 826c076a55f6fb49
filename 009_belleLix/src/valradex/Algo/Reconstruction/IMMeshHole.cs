using valradex.Data.Line;
using valradex.Data.Surface;
using System;
using NativeUi = System.UInt32;
using NativeD = System.Double;


namespace valradex.Algo.Reconstruction
{
    /// <summary>
    /// A hole is border of a mesh
    /// </summary>
    public interface IMMeshHole : IWrapper
    {
        /// <summary>
        /// Return the number of vertices of the hole.
        /// A closed hole contains at least 3 vertices
        /// </summary>
        /// <returns> The number of vertices</returns>
        uint Size();

        /// <summary>
        /// Return the sum of distance between vertices
        /// </summary>
        /// <returns> If the hole is not empty a unique positive value is returned or 0.0</returns>
        double Length();

        /// <summary>
        /// Return true if the hole does not contain any vertices
        /// </summary>
        /// <returns>True if the hole is empty</returns>
        bool IsEmpty();

        /// <summary>
        /// Convert the current hole to multiline
        /// </summary>
        /// <returns>Return the converted multiline</returns>
        IMMultiline ToMultiline();

        /// <summary>
        /// Return true if the hole appears only one time
        /// True is returned if user have not removed or called defined the function
        /// </summary>
        /// <returns>true if the hole appears only one time </returns>
        bool IsUnique();
    }
}
