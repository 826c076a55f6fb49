namespace GARSALIA.Data.Framework.Interfaces
{
    /// <summary>
    /// Interface to denote that a toy is an output generated from an IComputable. Gives a reference
    /// to the IComputable.
    /// </summary>
    public interface ICanBeComputableOutput
    {
        /// <summary>
        /// For a toy that is itself computable, pointing at itself means it is not treated as an
        /// output when deleting.
        /// </summary>
        IComputable MyComputable { get; set; }
    }
}
