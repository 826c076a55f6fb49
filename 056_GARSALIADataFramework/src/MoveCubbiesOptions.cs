namespace GARSALIA.Data.Framework
{
    /// <summary>Options of a <see cref="MoveCubbiesTracker"/> move.</summary>
    public class MoveCubbiesOptions
    {
        /// <summary>When false, cubbies with a prescribed role may not leave their parent.</summary>
        public bool AllowPrescribedChildrenToMove { get; set; }
    }
}
