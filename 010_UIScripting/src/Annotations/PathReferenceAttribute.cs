using System;

namespace UI.Scripting.Annotations {
    /// <summary>
    /// Metadata only; marks a parameter that holds a path to a file or folder. Base of the more
    /// specific path annotations.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Method)]
    public class PathReferenceAttribute : Attribute
    {
    }
}
