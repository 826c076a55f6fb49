namespace GARSALIA.Core
{
    /// <summary>
    /// One outline of a scan region; inclusions are scanned, exclusions cut out.
    /// </summary>
    public interface IPerimeterParameter : IHavePtsParameter
    {
        bool isInclusion { get; set; }
    }
}
